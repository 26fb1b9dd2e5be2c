/*
 * Checks the sound layer through the AudioSource objects that Run.Source finds by name and the
 * sound lines printed to run.output. Requests made before five frames have passed after a new Run
 * do not play at once. Music loops on MainCamera and effects play as one-shots on SEObject.
 * Volumes come from sys_save entries 2, 26 and 27 as hundredths. A voice from SndDrv lowers the
 * music while it plays.
 */
using UnityEngine;
using Xunit;

public class SoundTests
{
	[Fact]
	public void Bgm_starts_after_the_startup_wait_and_a_second_one_replaces_it()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		AudioSource bgm = Run.Source("MainCamera");
		run.game.bgm_req(run.app, 1);
		// The music request is held through the startup wait and starts once five frames have run,
		// without being made again.
		Assert.False(bgm.isPlaying);
		run.Frames(5);
		Assert.True(bgm.isPlaying);
		Assert.Equal("Sound/bgm01", bgm.clip.name);
		Assert.True(bgm.loop);

		// A second request swaps the clip at once and prints a stop line for the first.
		run.game.bgm_req(run.app, 2);
		Assert.Equal("Sound/bgm02", bgm.clip.name);
		Assert.True(bgm.isPlaying);
		Assert.Contains("sound stop MainCamera Sound/bgm01", run.output.ToString());

		run.game.bgm_stop(run.app);
		Assert.False(bgm.isPlaying);
	}

	[Fact]
	public void Se_plays_on_the_se_source_and_not_during_the_startup_wait()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		AudioSource se = Run.Source("SEObject");
		// This request falls in the startup wait and is dropped, so it is made again after five
		// frames.
		gameSystem.snd_req_sub(run.app, 22, 1);
		Assert.False(se.isPlaying);
		run.Frames(5);
		gameSystem.snd_req_sub(run.app, 22, 1);
		Assert.True(se.isPlaying);
		Assert.False(Run.Source("MainCamera").isPlaying);
		Assert.Contains("sound oneshot SEObject Sound/se22", run.output.ToString());
	}

	[Fact]
	public void Volume_settings_reach_the_sources()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		run.app.sys_save[2] = 50;
		run.app.sys_save[26] = 30;
		run.app.sys_save[27] = 80;
		run.game.snd_on_off_chk(run.app);
		// 50, 30 and 80 hundredths reach MainCamera, SEObject and SEObject(Clone) as 0.5, 0.3 and
		// 0.8.
		Assert.Equal(0.5f, Run.Source("MainCamera").volume, 3);
		Assert.Equal(0.3f, Run.Source("SEObject").volume, 3);
		Assert.Equal(0.8f, Run.Source("SEObject(Clone)").volume, 3);
	}

	[Fact]
	public void A_delayed_voice_lowers_the_music_while_it_plays_and_the_music_comes_back()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		AudioSource bgm = Run.Source("MainCamera");
		run.app.sys_save[2] = 60;
		run.game.snd_on_off_chk(run.app);
		run.game.bgm_req(run.app, 2);
		run.Frames(5);
		Velroren.SndDrv.voi_trans_name("Sound/voice01");
		Velroren.SndDrv.voice_req(-1);
		// The voice waits 0.5 s, then plays its clip's second.
		for (int i = 0; i < 40; i++)
		{
			run.Frames(1);
			Assert.True(Velroren.SndDrv.voice_isplaying());
			Assert.Equal(0.18f, bgm.volume, 3);
		}
		run.Frames(10);
		Assert.False(Velroren.SndDrv.voice_isplaying());
		// After the voice ends, the music is back at 0.6 within 40 more frames.
		run.Frames(40);
		Assert.Equal(0.6f, bgm.volume, 3);
	}
}
