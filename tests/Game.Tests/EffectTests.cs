/*
 * Runs each effect script on the objects Effects.Make builds for it, then advances engine frames
 * and checks what the script did. The checks cover the effect object, the actor and target that
 * Effects provides, and the game's camera, flash, animation and request state. An effect's end is
 * seen as its GameObject comparing equal to null. Animation.playing shows which clips were
 * started, since Play and CrossFade leave only the new clip in it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The effect scripts, on the objects the example builds as their prefabs would, run by the
// engine's frames as Unity runs them.
public class EffectTests
{
	static GameObject Make(Run run, string script)
	{
		// The lasts value from Make is thrown away; each test counts frames itself.
		return Effects.Make(run.game, script, out float lasts);
	}

	[Fact]
	public void Star_keeps_the_end_camera_layer_and_goes_when_its_particles_die()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		GameObject ef = Make(run, "star");
		run.Frames(1);
		// Setting the layer by hand between frames shows the script puts end_cam_layer back on a
		// later frame, not only at the start.
		ef.layer = 0;
		run.Frames(1);
		Assert.Equal(run.game.end_cam_layer, ef.layer);
		run.Frames(29);
		Assert.True(ef == null);
	}

	[Fact]
	public void Star3_goes_when_its_particles_die_and_asks_for_an_unload()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		GameObject ef = Make(run, "star3");
		run.Frames(30);
		Assert.True(ef != null);
		// Alive after 30 frames and gone on the 31st, when it also raises the resource unload
		// request.
		run.Frames(1);
		Assert.True(ef == null);
		Assert.Equal(1, GSYS.res_unload_req_flg);
	}

	[Fact]
	public void Star2_waits_its_delay_then_drives_the_shake_and_flash_and_gives_back_its_index()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		GameObject ef = Make(run, "star2");
		gameSystem game = run.game;
		run.Frames(6);
		Assert.False(game.cam_shake_flg);
		Assert.False(game.cam_flush_flg[0]);
		// Nothing happens in the first 6 frames. By frame 8 the shake runs with set id 1, and
		// flash channel 0 is on with count 4 and green 0.5.
		run.Frames(2);
		Assert.True(game.cam_shake_flg);
		Assert.Equal(1, game.cam_shake_set_id);
		Assert.True(game.cam_flush_flg[0]);
		Assert.Equal(4, game.cam_flush_num[0]);
		Assert.Equal(0.5f, game.cam_flush_col[0].g);
		run.Frames(15);
		Assert.False(game.cam_shake_flg);
		Assert.Equal(-1, game.cam_shake_set_id);
		run.Frames(15);
		Assert.True(ef == null);
		Assert.Equal(0, game.req_efe_idx);
	}

	[Fact]
	public void Motion_plays_its_list_on_the_actor_and_returns_to_its_own_motion()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		Make(run, "motion");
		Animation anim = Effects.actor.GetComponent<Animation>();
		run.Frames(1);
		// After one frame the list's first clip plays alone at speed 1.5 and is recorded as the
		// actor's current animation.
		Assert.Equal(new[] { "attack" }, anim.playing);
		Assert.Equal(1.5f, anim["attack"].speed);
		Assert.Equal("attack", run.game.btl_ani_name[0]);
		run.Frames(25);
		Assert.Equal(new[] { "wait" }, anim.playing);
		Assert.Equal(1f, anim["attack"].speed);
	}

	[Fact]
	public void Motion_cross_faded_in_keeps_playing_once_its_fade_has_ended()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		GameObject ef = Make(run, "motion");
		// A fade time above zero makes the script cross-fade. After 10 frames the clip still plays
		// alone, so the end of the fade does not stop it.
		ef.GetComponent<motion>().mo_dat[0].fade_time = 0.2f;
		Animation anim = Effects.actor.GetComponent<Animation>();
		run.Frames(10);
		Assert.Equal(new[] { "attack" }, anim.playing);
	}

	[Fact]
	public void Tag_mov_moves_the_target_through_its_points()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		Make(run, "tag_mov");
		// Halfway, at frame 16, the target stands on the second point; by frame 32 it has moved on
		// to the last.
		run.Frames(16);
		Assert.Equal(new Vector3(3, 1, 0), Effects.target.transform.position);
		run.Frames(16);
		Assert.Equal(new Vector3(1, 0, 0), Effects.target.transform.position);
	}

	[Fact]
	public void Parts_pos_mov_starts_at_the_named_part_and_parts_stalker_follows_it()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		GameObject ef = Make(run, "parts_pos_mov");
		run.Frames(1);
		// The Move's start point is the named part's position when the effect begins;
		// parts_stalker keeps taking the Head's position after it moves.
		Assert.Equal(new Vector3(0.4f, 1f, 0.2f), ef.GetComponent<Move>().trigger);
		ef = Make(run, "parts_stalker");
		Effects.actor.transform.Find("Head").position = new Vector3(2, 2, 2);
		run.Frames(1);
		Assert.Equal(new Vector3(2, 2, 2), ef.GetComponent<Move>().trigger);
	}

	[Fact]
	public void ParticleScript_makes_its_particle_at_depth_200_on_the_end_camera_layer()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		GameObject ef = Make(run, "ParticleScript");
		// The particle takes the given x and y but is always put at depth 200.
		Assert.Equal(new Vector3(1, 2, 200), ef.transform.position);
		Assert.Equal(run.game.end_cam_layer, ef.layer);
	}

	[Fact]
	public void ParticleScript2_places_the_moves_camera_and_sound_from_actor_and_target()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		GameObject ef = Make(run, "ParticleScript2");
		Move move = ef.GetComponentsInChildren<Move>().Single();
		Assert.Equal(new Vector3(3, 0, 0), move.trigger);
		Assert.Equal(new Vector3(0, 1, 0), move.target);
		Assert.Equal(0.1f, move.wait);
		Assert.Equal(Effects.actor, ef.GetComponent<ObjStalker>().tag_obj);
		Assert.Equal(new Vector3(0, 0, 5), ef.transform.position);
		run.Frames(4);
		Assert.True(ef.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0.8f, ef.GetComponent<AudioSource>().volume);
		run.Frames(12);
		// By frame 16 the actor has moved to 2.5 on x and turned 90 degrees about y. The stalking
		// effect follows it, keeping its z of 5.
		Assert.Equal(new Vector3(2.5f, 0, 0), Effects.actor.transform.position);
		Assert.Equal(new Vector3(2.5f, 0, 5), ef.transform.position);
		Assert.Equal(90f, Effects.actor.transform.eulerAngles.y, 3);
		run.Frames(16);
		Assert.Equal(new Vector3(0, 0, 0), run.game.gcam_kp.transform.position);
	}

	[Fact]
	public void ParticleScript2_without_motion_is_silent_and_leaves_the_actor_alone()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		GameObject prefab = Make(run, "ParticleScript2");
		var spawner = GameObject.Find("Spawner").GetComponent<ParticleScript2>();
		// Make has already built one clone, so Last picks the newer clone from this call, made
		// with the final flag false.
		spawner.make_particle2("Effect/ef_ParticleScript2", 0, 0, 0, 1, 1, 1, 0, 1, new Vector3(3, 0, 0), new Vector3(), 0.8f, "", 1, false);
		GameObject ef = Engine.objects.Last(go => go.name == "ef_ParticleScript2(Clone)");
		Assert.False(ef.GetComponent<chr_mov>().enabled);
		Assert.False(ef.GetComponent<cam_set>().enabled);
		Assert.False(ef.GetComponent<chr_rot>().enabled);
		Assert.Null(ef.GetComponent<ObjStalker>().tag_obj);
		Assert.Equal(0f, ef.GetComponent<SeWait>().set_vol);
	}
}
