using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The menu base: the main menu, the status panel, equipment, the dialog, the menu stack and the
// selection cursor, on the new game's party.
public class MenuTests
{
	static Run NewGame()
	{
		var run = new Run();
		run.Call("game_data_init", run.app);
		run.Lines();
		return run;
	}

	static string[] Draws(Run run)
	{
		run.Frames(1);
		return run.Lines().Where(l => l.Contains(": draw ")).ToArray();
	}

	[Fact]
	public void The_main_menu_draws_its_entries_the_party_the_time_and_the_gold()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		run.Call("menu_main_draw", run.app, 0, 0);
		string[] draws = Draws(run);
		Assert.Contains(draws, l => l.Contains("\"500 G\""));
		Assert.Contains(draws, l => l.Contains("\"0:00:00\""));
		Assert.Contains(draws, l => l.Contains(" ptn343 "));
		// The unison entry is dimmed with one in the party.
		Assert.Contains(draws, l => l.Contains(" ptn351 ") && l.EndsWith(" a50"));
		Assert.Contains(draws, l => l.Contains(" ptn460 "));
	}

	[Fact]
	public void The_status_panel_shows_a_characters_hp_and_mp()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		run.app.scr_hensu[394] = 35;
		run.app.scr_hensu[410] = 7;
		run.Call("ply_stat_one_draw", run.app, 8, 478, 0, 0, 0, false, false, false);
		string[] draws = Draws(run);
		Assert.Contains(draws, l => l.Contains("text 153 479 \"35\""));
		Assert.Contains(draws, l => l.Contains("text 165 510 \"7\""));
		// The HP gauge is 35/60 of 120 pixels.
		Assert.Contains(draws, l => l.Contains("fill 101 502 70x5 #40FF40"));
	}

	[Fact]
	public void Best_equipment_puts_on_the_strongest_of_each_slot()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		app.scr_flg[660 + 181] = 1;
		// The broadsword (ATK 10) is worn and a long sword (16) is in the stock; leather armour
		// (DEF 5) is worn and the chain mail (10) is held.
		Assert.Equal(10, run.Call("get_equ_wep_atk", app, 0, 3));
		run.Call("saikyou_soubi_set", app, 0, 0);
		Assert.Equal(61, app.scr_hensu[514]);
		Assert.Equal(16, run.Call("get_equ_wep_atk", app, 0, 3));
		Assert.Equal(181, app.scr_hensu[522]);
		// What was worn goes back: the broadsword to the stock, the armour to the items.
		Assert.Contains(Enumerable.Range(0, 150), i => (app.scr_hensu[1700 + i] & 255) + 60 == 60 && app.scr_hensu[1700 + i] != -1);
		Assert.Equal(1, app.scr_flg[660 + 180]);
		Assert.Equal(0, app.scr_flg[660 + 181]);
	}

	[Fact]
	public void The_dialog_shows_its_text_until_confirm_or_a_click_closes_it()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		run.Call("dialog", app, "Hello");
		Assert.NotEqual(0, app.dialogFlg);
		Assert.Contains(Draws(run), l => l.Contains("\"Hello\""));
		run.Frames(1, KeyCode.RightArrow);
		Assert.NotEqual(0, app.dialogFlg);
		run.player.Click(100, 100);
		Assert.Equal(0, app.dialogFlg);
		// The keys are held off five frames after a close.
		run.Call("dialog", app, "Hello");
		run.Frames(5, KeyCode.Return);
		Assert.NotEqual(0, app.dialogFlg);
		run.Frames(1);
		run.Frames(1, KeyCode.Return);
		Assert.Equal(0, app.dialogFlg);
	}

	[Fact]
	public void The_menu_stack_runs_the_top_screen_and_back_runs_its_ret()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		Type del = typeof(gameSystem).GetNestedType("Delegate", System.Reflection.BindingFlags.NonPublic);
		string log = "";
		Func<string, Delegate> screen = name => Delegate.CreateDelegate(del, ((Action<gameSystem.GameLib>)(a => log += name + " ")).Target, ((Action<gameSystem.GameLib>)(a => log += name + " ")).Method);
		Action<gameSystem.GameLib> killer = a => { log += "ret "; run.Call("kill_menu"); };
		run.Call("add_menu", screen("ctrl1"), screen("draw1"), screen("ret1"));
		run.Call("add_menu", screen("ctrl2"), screen("draw2"), Delegate.CreateDelegate(del, killer.Target, killer.Method));
		Assert.True((bool)run.Call("menu_ctrl", app));
		Assert.Equal("ctrl2 draw2 ", log);
		log = "";
		run.Frames(1, KeyCode.X);
		Assert.True((bool)run.Call("menu_ctrl", app));
		Assert.Equal("ret draw1 ", log);
		run.Call("kill_menu");
		Assert.False((bool)run.Call("menu_ctrl", app));
	}

	[Fact]
	public void The_cursor_moves_on_held_keys_and_wraps_or_stops_at_the_ends()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		gameSystem.sel_ctrl_sub_init(app, 0, 2, 3, 1, 1);
		run.Frames(1, KeyCode.DownArrow);
		Assert.Equal(0, gameSystem.sel_ctrl(app));
		gameSystem.sel_ctrl_sub_init(app, 0, 2, 3, 1, 0);
		Assert.Equal(2, gameSystem.sel_ctrl(app));
		gameSystem.sel_ctrl_sub_init(app, 2, 1, 6, 3, 1);
		run.Frames(1, KeyCode.DownArrow);
		Assert.Equal(4, gameSystem.sel_ctrl(app));
	}

	[Fact]
	public void The_main_menu_opens_the_system_menu_and_its_options_entry_and_back_returns_to_the_grid()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		Action<KeyCode[]> step = keys => { run.Frames(1, keys); run.Call("menu_main_ctrl", app); };
		run.Call("menu_main_init", app);
		for (int i = 0; i < 4; i++) step(new KeyCode[0]);
		foreach (KeyCode k in new[] { KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.DownArrow })
		{
			step(new[] { k });
			step(new KeyCode[0]);
		}
		Assert.Equal(7, app.selMnu);
		step(new[] { KeyCode.Return });
		Assert.Equal(1, run.Get<int>("delegate_idx"));
		foreach (KeyCode k in new[] { KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.Return })
		{
			step(new[] { k });
			step(new KeyCode[0]);
		}
		Assert.Equal(15, app.selMnu);
		Assert.Equal(2, run.Get<int>("delegate_idx"));
		for (int i = 0; i < 2; i++)
		{
			step(new[] { KeyCode.X });
			for (int j = 0; j < 20; j++) step(new KeyCode[0]);
		}
		Assert.Equal(0, run.Get<int>("delegate_idx"));
		Assert.Equal(7, app.selMnu);
		Assert.Equal(1, app.mnuFlg & 1);
	}
	// Keys pressed one by one on the field and its menus, each after the frames that the last
	// one's wait (a dialog's close holds keys off for five) takes.
	internal static void Keys(Run run, params KeyCode[] keys)
	{
		foreach (KeyCode k in keys)
		{
			run.Frames(6);
			run.Frames(1, k);
		}
	}

	[Fact]
	public void The_quest_screens_tabs_move_with_the_arrows_and_back_leaves_them()
	{
		if (Run.Elsewhere(this)) return;
		Run run = SaveTests.NewField();
		gameSystem.GameLib app = run.app;
		run.Frames(1, KeyCode.Z);
		// The grid's Quest entry; Back puts the cursor on the tabs.
		Keys(run, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.Return, KeyCode.X, KeyCode.RightArrow);
		Assert.Equal(1, app.selOpt);
		Keys(run, KeyCode.Return);
		Assert.Equal(1, app.show_quest);
		Keys(run, KeyCode.X, KeyCode.LeftArrow);
		Assert.Equal(0, app.selOpt);
		Keys(run, KeyCode.X);
		Assert.Equal(0, run.Get<int>("delegate_idx"));
	}

	[Fact]
	public void The_system_menu_is_titled_again_after_a_save_and_to_title_asks_before_it_goes()
	{
		if (Run.Elsewhere(this)) return;
		Run run = SaveTests.NewField();
		gameSystem.GameLib app = run.app;
		run.Frames(1, KeyCode.Z);
		// System, Save, the first slot; the notice, then the dialog closed and Back.
		Keys(run, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return, KeyCode.Return);
		run.Frames(20);
		Keys(run, KeyCode.Return, KeyCode.X);
		Assert.Equal("Menu", app.menu_title);
		// To title, the question, Yes.
		Keys(run, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.RightArrow);
		string[] draws = Draws(run);
		Assert.Contains(draws, l => l.Contains("\"Return to the title?\""));
		Assert.Contains(draws, l => l.Contains("\"Yes\""));
		Keys(run, KeyCode.Return);
		for (int n = 0; n < 100 && app.gamPha != 5; n++) run.Frames(1);
		Assert.Equal(5, app.gamPha);
	}
}
