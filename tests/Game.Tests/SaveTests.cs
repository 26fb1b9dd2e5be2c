/*
 * Drives the save, load and quick save code through the Run harness. The harness calls game
 * methods by name, steps frames with given keys and collects the printed draw lines. Tests build a
 * field in one of two ways: by hand (OnTheMeadow), or by letting phase 11 load the new game's
 * field until phase 13 (NewField). Results are checked through sav_tmp_dat, the drawn strings and
 * phase changes. One test points the persistent data path under a temp file so the save folder
 * cannot be made.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Saves: the save and load screens, the quick save continue loads, and a save folder that cannot
// be written.
public class SaveTests
{
	/// <summary>
	/// Builds a field without running the phases: map 0 is loaded, one event character is flagged
	/// on, and character 0 is warped to cell 4,3 facing 0. The later load restores this place as
	/// map_next_x 4 and map_next_y 3.
	/// </summary>
	static Run OnTheMeadow()
	{
		var run = new Run();
		gameSystem.GameLib app = run.app;
		run.Call("game_data_init", app);
		run.Call("map_load", app, 0);
		app.eveChrCnt = 1;
		app.gchr_flg[0] = 1;
		run.Call("gctrl_chara_worp", app, 0, (short)4, (short)3, (sbyte)0);
		return run;
	}

	// One frame of the menu on top of the menu stack, with these keys.
	static void Menu(Run run, params KeyCode[] keys)
	{
		// menu_ctrl runs after the frame, so it reads the key state that frame left.
		run.Frames(1, keys);
		run.Call("menu_ctrl", run.app);
	}

	[Fact]
	public void A_game_saved_in_slot_3_is_listed_and_loads_back_as_it_was()
	{
		if (Run.Elsewhere(this)) return;
		Run run = OnTheMeadow();
		gameSystem.GameLib app = run.app;
		// Values to be saved and checked after the load; the load listing shows scr_hensu[308] as
		// the gold figure, 1234 G.
		app.scr_hensu[308] = 1234;
		app.scr_flg[140] = 2;
		run.Call("menu_save_init", app);
		// Three downs move the cursor from slot 0 to slot 3; the keyless Menu call separates the
		// last arrow from Return.
		for (int i = 0; i < 3; i++) Menu(run, KeyCode.DownArrow);
		Menu(run);
		Menu(run, KeyCode.Return);
		Menu(run);
		Assert.Contains(run.Lines(), l => l.Contains("\"Saving...\""));
		Assert.Equal(1, app.dialogFlg);
		Assert.Equal(1, app.sav_tmp_dat[3][0]);

		// Cleared so that the checks after the load pass only if the load restores these values.
		app.scr_hensu[308] = 0;
		app.scr_flg[140] = 0;
		app.dialogFlg = 0;
		run.Call("kill_menu");
		run.Call("menu_load_init", app);
		// Drops the lines printed so far, so the listing check sees only the load screen's draw.
		run.Lines();
		Menu(run);
		Assert.Contains(run.Lines(), l => l.Contains("\"No.04  Meadow  0:00:00  1234 G\""));
		for (int i = 0; i < 3; i++) Menu(run, KeyCode.DownArrow);
		Menu(run);
		Menu(run, KeyCode.Return);
		// The load goes through phase 11, and the party's place comes back as the next map
		// position 4,3.
		Assert.Equal(11, app.gamPha);
		Assert.Equal(1234, app.scr_hensu[308]);
		Assert.Equal(2, app.scr_flg[140]);
		Assert.Equal(4, run.Get<int>("map_next_x"));
		Assert.Equal(3, run.Get<int>("map_next_y"));
	}

	[Fact]
	public void Loading_an_empty_slot_does_nothing()
	{
		if (Run.Elsewhere(this)) return;
		Run run = OnTheMeadow();
		// Phase 13 is set first, so an unchanged phase after Return shows that the slot, never
		// saved to, started no load.
		run.app.gamPha = 13;
		run.Call("menu_load_init", run.app);
		Menu(run, KeyCode.Return);
		Assert.Equal(13, run.app.gamPha);
	}

	[Fact]
	public void The_quick_save_is_found_and_continue_puts_it_back()
	{
		if (Run.Elsewhere(this)) return;
		Run run = OnTheMeadow();
		gameSystem.GameLib app = run.app;
		// 0 before any quick save and 1 after quick_save_make.
		Assert.Equal(0, run.Call("quick_save_chk", app));
		app.scr_hensu[308] = 77;
		run.Call("quick_save_make", app);
		Assert.Equal(1, run.Call("quick_save_chk", app));
		app.scr_hensu[308] = 0;
		// Loading slot 3 brings back the quick save's 77 and sets continue_flg.
		run.Call("game_load", app, 3);
		Assert.Equal(77, app.scr_hensu[308]);
		Assert.Equal(11, app.gamPha);
		Assert.Equal(1, app.continue_flg);
	}

	// The new game's field, loaded through phase 11.
	internal static Run NewField()
	{
		var run = new Run();
		gameSystem.GameLib app = run.app;
		run.Call("game_data_init", app);
		run.Call("char_font_set", app, 1);
		app.gamPha = 11;
		// Up to 2000 frames for the load phases to reach phase 13; the loop itself does not fail
		// if that never happens.
		for (int n = 0; n < 2000 && app.gamPha != 13; n++) run.Frames(1);
		return run;
	}

	[Fact]
	public void A_load_from_the_field_menu_closes_the_menu_and_the_arrows_walk_again()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewField();
		gameSystem.GameLib app = run.app;
		// A save in slot 0 gives the load screen a slot to load; Z then opens the field menu.
		run.Call("game_save", app, 0);
		run.Frames(1, KeyCode.Z);
		// The grid's System entry, its Load button, the first slot.
		foreach (KeyCode k in new[] { KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.RightArrow, KeyCode.Return, KeyCode.Return })
		{
			run.Frames(4);
			run.Frames(1, k);
		}
		Assert.Equal(11, app.gamPha);
		for (int n = 0; n < 2000 && app.gamPha != 13; n++) run.Frames(1);
		// The menu is closed after the load, and the arrow check shows character 0 walks again.
		Assert.Equal(0, app.mnuFlg);
		int x = app.gchr_x[0];
		run.Frames(4, KeyCode.RightArrow);
		Assert.NotEqual(x, app.gchr_x[0]);
	}

	[Fact]
	public void A_new_game_after_the_clear_data_save_saves_without_the_clear_mark()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		// Phase 44 with Return sets save_clear_mark. Phase 57 with Return then starts a new game
		// in phase 11, whose save leaves sav_tmp_dat[0][1] at 0.
		app.gamPha = 44;
		run.Frames(1);
		run.Frames(1, KeyCode.Return);
		Assert.Equal(1, run.Get<int>("save_clear_mark"));
		app.gamPha = 57;
		run.Call("icade_key_csr_init");
		run.Frames(1);
		run.Frames(1, KeyCode.Return);
		Assert.Equal(11, app.gamPha);
		run.Call("game_save", app, 0);
		Assert.Equal(0, app.sav_tmp_dat[0][1]);
	}

	[Fact]
	public void A_warps_quick_save_shows_the_saving_data_notice()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewField();
		gameSystem.GameLib app = run.app;
		// A warp to map 1, cell 4,2 goes through the load phases; the first field frame after it
		// draws the notice and leaves a quick save.
		run.Call("scr_warp", app, 1, 4, 2, 0);
		for (int n = 0; n < 2000 && app.gamPha != 13; n++) run.Frames(1);
		run.Lines();
		run.Frames(1);
		Assert.Contains(run.Lines(), l => l.Contains("\"Saving data...\""));
		Assert.Equal(1, run.Call("quick_save_chk", app));
	}

	[Fact]
	public void A_save_folder_that_cannot_be_written_gives_the_error_path()
	{
		if (Run.Elsewhere(this)) return;
		Run run = OnTheMeadow();
		gameSystem.GameLib app = run.app;
		// GetTempFileName creates a file, so a save folder under that path cannot be created.
		string file = Path.GetTempFileName();
		Application.persistentDataPath = Path.Combine(file, "save");
		// On this path file_free_size reports 0 and _initRecordStore sets err_code 1.
		Assert.Equal(0L, run.Call("file_free_size", app));
		run.Call("_initRecordStore", app);
		Assert.Equal(1, run.Get<gameSystem.SHARED_DATA>("shared_data").err_code);
		run.Call("menu_save_init", app);
		Menu(run, KeyCode.Return);
		Menu(run);
		run.Lines();
		// The "rewrite" dialog step is called directly; the frame after it draws the failure
		// message, and slot 0's entry stays 0.
		run.Call("dialog", app, "rewrite");
		run.Frames(1);
		Assert.Contains(run.Lines(), l => l.Contains("\"The game could not be saved.\""));
		Assert.Equal(0, app.sav_tmp_dat[0][0]);
	}
}
