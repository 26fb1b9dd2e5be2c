/*
 * Runs the boot from phase 0 and the title's screens frame by frame through Run, reading phases,
 * the drawn lines and the saved system data. Until steps up to 400 frames for a condition and
 * fails if it is not met. Set writes any gameSystem field by reflection, public or not, instance
 * or static, to force the map coroutine state. Screens past the title are reached by setting
 * gamPha and the fields the title entry would leave. Two tests point the persistent data path
 * under a temp file to reach the storage error paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The boot (from phase 0), the logo, the loading and the title, as paint_sub runs them; the Steam
// check always refuses, so a screen behind the title is opened by setting its phase.
public class TitleTests
{
	static void Until(Run run, Func<bool> done)
	{
		// done is checked once more after the loop, so a condition not met within 400 frames fails
		// the test.
		for (int n = 0; n < 400 && !done(); n++) run.Frames(1);
		Assert.True(done());
	}

	static void Set(Run run, string field, object value)
	{
		// GetField returns null for an unknown name, so a misspelt field fails with a
		// NullReferenceException.
		typeof(gameSystem).GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(run.game, value);
	}

	[Fact]
	public void The_boot_runs_through_the_logo_to_the_title_where_the_steam_refusal_stays()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run(0);
		gameSystem.GameLib app = run.app;
		var phases = new List<int> { app.gamPha };
		for (int i = 0; i < 200; i++)
		{
			run.Frames(1);
			// Only changes are recorded, so the list is the order of phases, from boot 0 through
			// logo 4 to title 7, where the Steam message is up.
			if (phases.Last() != app.gamPha) phases.Add(app.gamPha);
		}
		Assert.Equal(new[] { 0, 9, 2, 4, 5, 7 }, phases);
		string[] lines = run.Lines();
		Assert.Contains(lines, l => l.Contains("draw spr img1 set/1 -88 0 "));
		Assert.Contains(lines, l => l.Contains("draw spr img1 set/0 ptn420 "));
		Assert.Contains(lines, l => l.Contains("\"Please log in to Steam.\""));
		Assert.Equal(1, app.dialogFlg);
		// Closed, the message comes back with the next title frame.
		run.Frames(1, KeyCode.Return);
		Assert.Equal(0, app.dialogFlg);
		run.Frames(1);
		Assert.Equal(1, app.dialogFlg);
		Assert.Equal(7, app.gamPha);
	}

	[Fact]
	public void A_first_run_grants_1500_amp_and_writes_the_first_run_mark()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run(0);
		gameSystem.GameLib app = run.app;
		// By phase 9 the first run setup has written its records: record 6 holds an AMP balance of
		// 1500, and byte 0 of the system save is the mark.
		Until(run, () => app.gamPha == 9);
		var rec = new short[16];
		run.Call("data_idx_load_short", app, rec, 6, 32);
		Assert.Equal(1500, run.Call("sint_get", app, rec, 0));
		var sys = new sbyte[256];
		run.game.data_idx_load(app, sys, 0, 256);
		Assert.Equal(1, sys[0]);
	}

	[Fact]
	public void A_saved_system_save_is_taken_with_its_volume_seed_and_pad_place_and_no_new_points()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run(0);
		gameSystem.GameLib app = run.app;
		var saved = new sbyte[256];
		// A stored system save with the mark set, 40 at index 2, 7 at index 110 and a pad offset
		// of -21 written by bdat_set at 202.
		saved[0] = 1;
		saved[2] = 40;
		saved[110] = 7;
		// The pad moved up on the location screen.
		run.game.bdat_set(app, saved, 202, -21, 2);
		run.game.data_idx_save(app, saved, 0, 0, 256);
		Until(run, () => app.gamPha == 9);
		Assert.Equal(40, app.sys_save[2]);
		Assert.Equal(-21, run.Get<gameSystem.SHARED_DATA>("shared_data").key_disp_ofs[0].ofsY);
		Assert.Equal(7, app.srnd_x[1]);
		// AMP stays 0, as a save with the mark is not a first run.
		Assert.Equal(0, run.Call("sint_get", app, app.kakin_hensu, 0));
		// On the PC keys and pads are always there.
		Assert.Equal(1, app.sys_save[101]);
	}

	[Fact]
	public void The_boot_load_fills_the_gauge_step_by_step_and_a_map_load_waits_for_the_map_coroutine()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run(0);
		gameSystem.GameLib app = run.app;
		// Mode 1 is the boot load; the gauge length is recorded each time it changes and goes up
		// in steps of 90, from 0 to 360.
		Until(run, () => app.get_res_mode == 1);
		var gauge = new List<int> { app.draw_gage_len };
		while (app.get_res_mode == 1)
		{
			run.Frames(1);
			if (gauge.Last() != app.draw_gage_len) gauge.Add(app.draw_gage_len);
		}
		Assert.Equal(new[] { 0, 90, 180, 270, 360 }, gauge);
		Assert.Contains(run.Lines(), l => l.Contains("draw fill 300 560 270x8 #FFFFFF"));

		// With coroutine_pha held at 1, a map load (mode 2) stops at index 3 and shows Now
		// Loading; set back to 0, it ends within 12 frames.
		Set(run, "coroutine_pha", 1);
		app.get_res_mode = 2;
		app.get_res_mode_idx = 0;
		run.Frames(10);
		Assert.Equal(3, app.get_res_mode_idx);
		Assert.Contains(run.Lines(), l => l.Contains("\"Now Loading"));
		Set(run, "coroutine_pha", 0);
		run.Frames(12);
		Assert.Equal(0, app.get_res_mode);
	}

	[Fact]
	public void Confirm_once_the_logo_has_faded_in_ends_it_five_frames_on()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run(0);
		gameSystem.GameLib app = run.app;
		// Phase 4 with fade_cnt 0 is the logo fully faded in.
		Until(run, () => app.gamPha == 4 && app.fade_cnt == 0);
		run.Frames(1, KeyCode.Return);
		// Return and four frames keep phase 4; the fifth frame after the press moves to 5.
		run.Frames(4);
		Assert.Equal(4, app.gamPha);
		run.Frames(1);
		Assert.Equal(5, app.gamPha);
	}

	[Fact]
	public void The_difficulty_choice_moves_on_a_first_tap_and_starts_the_game_on_a_second()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		// As the title's new game entry leaves it.
		app.gamPha = 57;
		// selNum 1 highlights Normal when the choice opens.
		app.selNum = 1;
		run.Call("icade_key_csr_init");
		// An entry in the message history checks that starting the new game empties it.
		run.Get<List<string>>("msg_rireki_tbl").Add("old");
		run.Frames(1);
		Assert.Contains(run.Lines(), l => l.Contains("\"Normal\" #FFFF00"));
		// The first click at 580,420 only moves the choice to 2. The second, a frame later, starts
		// the game: phase 11, scr_flg[140] at 2 and byte 25 of the system save at 2.
		run.player.Click(580, 420);
		Assert.Equal(2, app.selNum);
		Assert.Equal(57, app.gamPha);
		run.Frames(1);
		run.player.Click(580, 420);
		Assert.Equal(11, app.gamPha);
		Assert.Equal(2, app.scr_flg[140]);
		var sys = new sbyte[256];
		run.game.data_idx_load(app, sys, 0, 256);
		Assert.Equal(2, sys[25]);
		Assert.Empty(run.Get<List<string>>("msg_rireki_tbl"));
	}

	[Fact]
	public void The_difficulty_is_chosen_with_the_arrows_and_return()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		// As the title's new game entry leaves it.
		app.gamPha = 57;
		// sftKeyChg 3 with sel_ctrl_init sets up key control of the choice; each RightArrow
		// follows a keyless frame, so both presses count.
		app.sftKeyChg = 3;
		run.Call("icade_key_csr_init");
		run.Call("sel_ctrl_init", app, 1, 1, 2);
		run.Frames(1);
		run.Frames(1, KeyCode.RightArrow);
		run.Frames(1);
		run.Frames(1, KeyCode.RightArrow);
		run.Frames(1);
		Assert.Contains(run.Lines(), l => l.Contains("\"Hard\" #FFFF00"));
		Assert.Equal(57, app.gamPha);
		run.Frames(1, KeyCode.Return);
		Assert.Equal(11, app.gamPha);
		Assert.Equal(2, app.scr_flg[140]);
		// The screens after it read the arrows themselves.
		Assert.Equal(-1, run.Get<gameSystem.SHARED_DATA>("shared_data")._selNum);
	}

	[Fact]
	public void Options_from_the_title_slide_out_on_back_and_the_title_refuses_again()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		// As the title's options entry leaves it.
		app.selMnu = 10;
		app.title_jump = 1;
		app.selSys = app.selGrp = 4;
		app.gamPha = 17;
		run.Frames(1);
		Assert.Equal(19, app.gamPha);
		run.Lines();
		// Alpha of the last full-screen black fill: Back makes it 153, then 102 and 51 as options
		// slide out, before phase 6 and the title's 7 with its dialog.
		Func<string> backdrop = () => run.Lines().Last(l => l.Contains("draw fill 0 0 960x640 #000000 a")).Split(' ').Last();
		run.Frames(1, KeyCode.X);
		Assert.Equal("a153", backdrop());
		run.Frames(1);
		Assert.Equal("a102", backdrop());
		run.Frames(1);
		Assert.Equal("a51", backdrop());
		Assert.Equal(19, app.gamPha);
		run.Frames(1);
		Assert.Equal(6, app.gamPha);
		run.Frames(1);
		Assert.Equal(7, app.gamPha);
		Assert.Equal(1, app.dialogFlg);
	}

	[Fact]
	public void Equipment_left_in_a_slot_it_does_not_fit_goes_back_to_what_was_kept()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		run.Call("game_data_init", app);
		short weapon = app.scr_hensu[514];
		// The kept equipment is taken before 200 goes in the weapon slot and 181 in the armour
		// slot.
		run.Call("chr_soubi_keep", app);
		// Armour in the weapon slot does not fit; the chain mail as armour does.
		app.scr_hensu[514] = 200;
		app.scr_hensu[522] = 181;
		run.Call("ijyou_soubi_chk", app);
		// The weapon slot returns to the kept weapon, while 181 stays as armour.
		Assert.Equal(weapon, app.scr_hensu[514]);
		Assert.Equal(181, app.scr_hensu[522]);
	}

	[Fact]
	public void A_fade_out_on_the_title_stops_once_it_has_run()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		app.gamPha = 6;
		// fade_cnt -2 on phase 6 starts a fade out; two black fills are drawn over the first title
		// frames and none after the next.
		app.fade_cnt = -2;
		run.Lines();
		run.Frames(1);
		// The title runs on for a frame each time its Steam message is closed.
		Action again = () => { run.Frames(5); run.Frames(1, KeyCode.Return); run.Frames(1); };
		again();
		Assert.Equal(2, run.Lines().Count(l => l.Contains("fill 0 0 960x640 #000000")));
		again();
		Assert.DoesNotContain(run.Lines(), l => l.Contains("fill 0 0 960x640 #000000"));
	}

	[Fact]
	public void The_title_s_last_entry_ends_the_program()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		// game_end_flg 1 on phase 6 sets Application.quit within one frame.
		run.app.game_end_flg = 1;
		run.app.gamPha = 6;
		run.Frames(1);
		Assert.True(Application.quit);
	}

	[Fact]
	public void The_prologue_scrolls_its_lines_faster_on_confirm_and_ends_in_the_clear_data_notice()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		app.gamPha = 42;
		// proPha 6 is the scroll; Return held each frame brings it to 7 within 400 frames.
		Until(run, () => app.proPha == 6);
		run.Lines();
		for (int n = 0; n < 400 && app.proPha == 6; n++) run.Frames(1, KeyCode.Return);
		Assert.Contains(run.Lines(), l => l.Contains("\"Prologue line 1\""));
		Assert.Equal(7, app.proPha);
		// Phase 44 with Return moves to 24 with clr_save_flg set.
		Until(run, () => app.gamPha == 44);
		run.Frames(1);
		run.Frames(1, KeyCode.Return);
		Assert.Equal(24, app.gamPha);
		Assert.Equal(1, app.clr_save_flg);
	}

	[Fact]
	public void A_boot_on_a_save_folder_that_cannot_be_used_holds_on_its_error()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run(0);
		// A folder under a temp file cannot be made, so after 30 frames the boot is still in phase
		// 0, drawing the storage error.
		Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempFileName(), "save");
		run.Frames(30);
		Assert.Equal(0, run.app.gamPha);
		Assert.Contains(run.Lines(), l => l.Contains("\"The save data cannot be stored.\""));
	}
}
