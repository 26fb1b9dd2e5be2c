/*
 * Checks what the game's drawing routines queue for a frame by reading the lines the run prints
 * and keeping the draw commands. Each test builds a fresh Run and returns at once when
 * Run.Elsewhere says so. It then sets only the game state the routine under test reads, calls the
 * routine through run.Call or the game object, and advances the engine with run.Frames. Where one
 * frame must be checked alone, run.Lines() is read once beforehand so the next read holds only
 * that frame's output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Drawing: what the game's draw calls queue and the start prints each frame.
public class DrawTests
{
	/// <summary>
	/// Keeps only the lines carrying ": draw ", dropping text and other printed output, so an index
	/// such as draws[0] counts only queued draws in the order the frame drew them.
	/// </summary>
	static string[] Draws(Run run)
	{
		return run.Lines().Where(l => l.Contains(": draw ")).ToArray();
	}

	[Fact]
	public void The_saving_notice_fades_in_holds_and_fades_out()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		run.game.requestNotifySaveNow_ScrSub(run.app, false);
		run.Frames(1);
		string[] first = Draws(run);
		// On the first frame the black screen cover is still at alpha 0; it is draw 0 and the
		// notice text is draw 2.
		Assert.Contains("fill 0 0 960x640 #000000 a0", first[0]);
		Assert.Contains("\"Saving data...\"", first[2]);
		run.Frames(20);
		// After 21 frames the cover has climbed to alpha 127 and holds there until
		// closeNotifySaveNow_ScrSub is called.
		Assert.Contains("fill 0 0 960x640 #000000 a127", Draws(run).Last(l => l.Contains("960x640")));
		run.game.closeNotifySaveNow_ScrSub();
		run.Frames(10);
		string fading = Draws(run).Last(l => l.Contains("960x640"));
		Assert.DoesNotContain("a127", fading);
		run.Frames(7);
		// Reading the lines here throws away the fade's frames; 18 frames after the close, the
		// notice queues nothing and reports itself no longer drawn.
		run.Lines();
		run.Frames(1);
		Assert.Empty(Draws(run));
		Assert.False(run.game.isDrawNotifySaveNow_ScrSub());
	}

	[Fact]
	public void The_battle_background_draws_its_layers_and_shakes_about_the_given_offset()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		run.Call("image_ptn_set_name_png", run.app, "set1", 50, run.Get<short[]>("btbg_ptn"), 441, 30, 120);
		run.Lines();
		// The test expects the call ending in 1 to queue the single backdrop and the call ending
		// in 0 to queue the two cloud strips, in that order.
		run.Call("btl_map_draw", run.app, 10, 100, 1);
		run.Call("btl_map_draw", run.app, 10, 100, 0);
		run.Frames(1);
		string[] draws = Draws(run);
		Assert.Equal(3, draws.Length);
		Assert.Contains("img50 set1/30 10 0 from 0,0 960x400", draws[0]);
		// The clouds have moved one of their 60 frames from 0 toward -480, drawn twice side by side.
		Assert.Contains(" 2 300 from 0,400 480x120", draws[1]);
		Assert.Contains(" 482 300 from 0,400 480x120", draws[2]);

		// With the shake on, the backdrop's x moves about the given 10: 15 on the first call, then
		// 5 once cam_shake_time is 4.
		run.game.cam_shake_flg = true;
		run.Call("btl_map_draw", run.app, 10, 100, 1);
		run.game.cam_shake_time = 4;
		run.Call("btl_map_draw", run.app, 10, 100, 1);
		run.Frames(1);
		draws = Draws(run);
		Assert.Contains("img50 set1/30 15 0 ", draws[0]);
		Assert.Contains("img50 set1/30 5 0 ", draws[1]);
	}

	[Fact]
	public void Field_characters_are_clipped_at_the_screen_edge_and_drawn_by_depth()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		run.Call("image_ptn_set_name_png", app, "set1", 57, run.Get<short[]>("chr_frm_ptn"), 425, 30, 120);
		// Three event characters, with every special index set to -1 so that none of them is drawn
		// as the player or zoomed.
		app.eveChrCnt = 3;
		app.ply_sub_num = app.ply_act_num = app.chr_eve_num = app.chr_eve_num_sub = -1;
		app.draw_chr_zoom_idx = app.draw_chr_zoom_idx_sub = -1;
		app.scr_put_dot_size_x = app.scr_max_x = app.v2_scr_put_dot_size_x[0] = 960;
		app.scr_put_dot_size_y = app.draw_chr_line = app.scr_max_y = app.v2_scr_put_dot_size_y[0] = 640;
		app.scr_put_dot_size_x *= 2;
		app.scr_put_dot_size_y *= 2;
		app.draw_chr_line *= 2;
		// A left bound of -60 keeps the character at x -30 in the drawn range, so its clipping can
		// be seen.
		app.scr_min_x = -60;
		int[][] pos = { new[] { 600, 300 }, new[] { 300, 200 }, new[] { -30, 250 } };
		for (int i = 0; i < 3; i++)
		{
			app.gchr_flg[i] = 1;
			app.gchr_x[i] = pos[i][0];
			app.gchr_y[i] = pos[i][1];
			app.gchr_image_num[i] = 1;
			app.gchr_talk_flg[i] = -1;
		}
		app.gchr_muki[0] = 3;
		run.Lines();
		run.Call("gctrl_char_disp", app, 0);
		run.Frames(1);
		string[] draws = Draws(run);
		Assert.Equal(3, draws.Length);
		// The draws come in order of y (200, 250, 300). The one at x -30 loses its left 30 pixels
		// and is drawn at x 0 from source x 30, 30 wide. Character 0, facing 3, takes its frame
		// from source x 720.
		Assert.Contains(" 300 200 from 0,0 60x60 ", draws[0]);
		Assert.Contains(" 0 250 from 30,0 30x60 ", draws[1]);
		Assert.Contains(" 600 300 from 720,0 60x60 ", draws[2]);
	}

	[Fact]
	public void An_effect_request_makes_its_particle_after_its_wait()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		run.Call("effect_request", 10, 50, 0, 0, 0, 2, 1.5f, new Vector3(1, 0, 0), new Vector3(2, 0, 0));
		// The wait of 2 holds the effect back through two calls, and the third call makes
		// ef010(Clone).
		for (int i = 0; i < 2; i++)
		{
			run.Call("draw_req_effect", 0, 0);
			Assert.Null(GameObject.Find("ef010(Clone)"));
		}
		run.Call("draw_req_effect", 0, 0);
		GameObject ef = GameObject.Find("ef010(Clone)");
		Assert.NotNull(ef);
		Assert.Equal(new Vector3(0.5f, 0, 5), ef.transform.position);
		Assert.Equal(1.5f, run.game.req_efe_size);
		Assert.Equal(1, run.game.req_efe_idx);

		// An effect whose prefab is missing is given back.
		Resources.Add("Effect/ef011", null);
		// The null asset is found by Resources.Load's lookup and returned as null, not as a blank
		// prefab. The request's slot is therefore freed and req_efe_idx stays at 1.
		run.Call("effect_request", 11, 0, 0, 0, 0, 0, 1f, new Vector3(), new Vector3());
		run.Call("draw_req_effect", 0, 0);
		Assert.Equal(1, run.game.req_efe_idx);
	}

	[Fact]
	public void A_linked_effect_of_the_actor_itself_is_placed_at_the_actor()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		app.btl_ply_max = 1;
		app.btl_chr_pos_dat[0, 0] = 2;
		app.btl_chr_pos_dat[0, 1] = 0.5f;
		app.btl_chr_pos_dat[0, 2] = 1;
		// Link 511 ends with effect 13, which mov_efe_tbl places at the acting character.
		int idx = (int)run.Call("effect_request", 511, 0, 0, 0, 1, 0, 1f, new Vector3(), new Vector3());
		var data = run.Get<gameSystem.SHARED_DATA>("shared_data");
		Assert.Equal(13, data.efe_buff_data_efe_no[idx]);
		// Character 0's battle position (2, 0.5, 1) comes back in the effect buffer scaled by 100.
		Assert.Equal(new[] { 200, 50, 100 }, new int[] { data.efe_buff_data_x[idx], data.efe_buff_data_y[idx], data.efe_buff_data_z[idx] });
	}

	[Fact]
	public void A_screen_fade_runs_its_frames_then_hands_over_to_the_waiting_phase()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		run.game.efe_set(app, 13, 4, 0, 0, 0);
		run.Lines();
		run.game.disp_efe_ctrl(app);
		run.game.efe_draw(app);
		app.efe_end_next_pha = 13;
		// Four disp_efe_ctrl calls in all, matching the 4 given to efe_set, end the fade. The flag
		// keeps effect 13 with bit 0x80 set, the phase becomes 13 and efe_end_next_pha becomes -1.
		for (int i = 0; i < 3; i++) run.game.disp_efe_ctrl(app);
		Assert.Equal(0x80 | 13, app.efe_draw_flg);
		Assert.Equal(13, app.gamPha);
		Assert.Equal(-1, app.efe_end_next_pha);
		run.Frames(1);
		Assert.Contains("fill 0 0 960x640 #000000 a192", Draws(run)[0]);
		// The frame took note of the handover.
		Assert.Equal(0, app.efe_end_next_pha);
	}

	[Fact]
	public void Fixed_point_angles_distances_and_roots()
	{
		if (Run.Elsewhere(this)) return;
		gameSystem game = new Run().game;
		// 4096 is 1.0 and pi is 12867: a quarter turn is 6433, a half turn 12867.
		Assert.Equal(6433, game._atan2(1, 0));
		Assert.Equal(12867, game._atan2(0, -1));
		Assert.InRange(game._atan2(10, 10), 3212, 3217);
		Assert.Equal(game._atan2(10, 10) - 12867, game._atan2(-10, -10));
		// 4096 steps a turn, counted from the right toward the bottom of the screen.
		Assert.Equal(0, game.search_deg4096(0, 0, 10, 0));
		Assert.Equal(1024, game.search_deg4096(0, 0, 0, 10));
		Assert.InRange(game.search_deg4096(0, 0, 10, 10), 511, 512);
		Assert.InRange(game.search_deg4096(0, 0, 0, -10), 3072, 3073);
		// A 3-4-5 triangle; get_sqrt rounds down, so 15 gives 3.
		Assert.Equal(5, game.get_distance(0, 0, 3, 4));
		Assert.Equal(3, game.get_sqrt(15));
		Assert.Equal(4, game.get_sqrt(16));
		Assert.Equal(1000, game.get_sqrt(1000000));
	}
}
