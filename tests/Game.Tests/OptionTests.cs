using System.Linq;
using UnityEngine;
using Xunit;

// The options screen (from the system menu and from the title) and the help screen.
public class OptionTests
{
	static Run InTheField()
	{
		var run = new Run();
		run.Call("game_data_init", run.app);
		run.app.gamPha = 13;
		run.Lines();
		return run;
	}

	// One frame of the menu on top of the menu stack, with these keys.
	static void Menu(Run run, params KeyCode[] keys)
	{
		run.Frames(1, keys);
		run.Call("menu_ctrl", run.app);
	}

	static void MenuClick(Run run, int x, int y)
	{
		run.player.Click(x, y);
		run.Call("menu_ctrl", run.app);
	}

	// The options in the field, opened from the system menu, on row row.
	static Run OptionsOnRow(int row)
	{
		Run run = InTheField();
		run.Call("menu_sys_init", run.app);
		Menu(run, KeyCode.RightArrow);
		Menu(run, KeyCode.DownArrow);
		Menu(run, KeyCode.Return);
		for (int i = 0; i < row; i++)
		{
			Menu(run, KeyCode.DownArrow);
			while (run.app.menu_pos_spd_x != 0) Menu(run);
		}
		return run;
	}

	// The title's jump to a screen it hosts (phase pha), and its first frame.
	static void TitleJump(Run run, int pha, int sel)
	{
		gameSystem.GameLib app = run.app;
		app.selOpt = app.selOptSta = 0;
		app.help_idx = app.help_sub_idx = 0;
		app.selMnu = 10;
		app.title_jump = 1;
		app.selSys = app.selGrp = sel;
		app.gamPha = pha;
		run.Frames(1);
	}

	static void TitleFrame(Run run, params KeyCode[] keys)
	{
		run.Frames(1, keys);
	}

	[Fact]
	public void A_bgm_volume_changed_in_the_options_is_saved_and_reaches_the_bgm_source()
	{
		if (Run.Elsewhere(this)) return;
		Run run = OptionsOnRow(5);
		gameSystem.GameLib app = run.app;
		Assert.Equal("Option", app.menu_title);
		Assert.Equal(5, app.selOpt);
		Assert.Equal(4, app.selOptSta);
		Menu(run, KeyCode.LeftArrow);
		Menu(run);
		Assert.Contains(run.Lines(), l => l.Contains("text 909 ") && l.Contains("\"90\""));
		Assert.Equal(90, app.sys_save[2]);
		Assert.Equal(0.9f, Run.Source("MainCamera").volume, 3);
		Menu(run, KeyCode.X);
		Assert.Equal("Menu", app.menu_title);
		var saved = new sbyte[256];
		run.game.data_idx_load(app, saved, 0, 256);
		Assert.Equal(90, saved[2]);
	}

	[Fact]
	public void Help_from_the_title_pages_forward_and_back_returns_to_the_title()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		TitleJump(run, 14, 3);
		Assert.Equal(18, app.gamPha);
		TitleFrame(run, KeyCode.Return);
		TitleFrame(run, KeyCode.RightArrow);
		TitleFrame(run);
		Assert.Equal(1, app.help_idx);
		Assert.Contains(run.Lines(), l => l.Contains("\"Walk the map with the arrow keys.\""));
		TitleFrame(run, KeyCode.X);
		Assert.Equal(0, app.sys_menu_pha);
		Assert.Equal(1, app.help_sub_idx);
		TitleFrame(run);
		TitleFrame(run, KeyCode.X);
		Assert.Equal(18, app.gamPha);
		// The title's menu slides out, then the title is back.
		for (int i = 0; i < 3; i++) TitleFrame(run);
		Assert.Equal(6, app.gamPha);
		Assert.Equal(0, app.title_menu_end_flg);
	}

	[Fact]
	public void Choices_go_round_their_list_volumes_stop_at_the_ends_and_taps_pick_then_change()
	{
		if (Run.Elsewhere(this)) return;
		Run run = OptionsOnRow(1);
		gameSystem.GameLib app = run.app;
		// Text speed: three choices, right from the last goes round to the first.
		Menu(run, KeyCode.LeftArrow);
		Assert.Equal(2, app.sys_save[29]);
		Menu(run);
		Menu(run, KeyCode.RightArrow);
		Assert.Equal(0, app.sys_save[29]);
		// A tap on row 3 picks it; a tap on its value box changes it.
		Menu(run);
		MenuClick(run, 100, 171 + 3 * 102 + 10);
		Assert.Equal(3, app.selOpt);
		Assert.Equal(0, app.sys_save[63]);
		Menu(run);
		MenuClick(run, 600, 171 + 3 * 102 + 10);
		Assert.Equal(1, app.sys_save[63]);
		// The voice volume stops at 100, and a tap on its gauge sets it there; the taps of the
		// frames the change from keys to touch takes are not placed, and change nothing.
		run = OptionsOnRow(7);
		app = run.app;
		Menu(run, KeyCode.RightArrow);
		Assert.Equal(100, app.sys_save[27]);
		MenuClick(run, 359 + 252, 185 + 3 * 102 + 10);
		Assert.Equal(100, app.sys_save[27]);
		for (int i = 0; i < 5; i++) Menu(run);
		MenuClick(run, 359 + 252, 185 + 3 * 102 + 10);
		Assert.Equal(50, app.sys_save[27]);
	}

	[Fact]
	public void A_text_speed_chosen_in_the_options_is_in_force_after_a_new_start()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run(0);
		for (int n = 0; n < 400 && run.app.gamPha != 9; n++) run.Frames(1);
		TitleJump(run, 17, 4);
		TitleFrame(run, KeyCode.DownArrow);
		TitleFrame(run, KeyCode.RightArrow);
		TitleFrame(run);
		TitleFrame(run, KeyCode.RightArrow);
		Assert.Equal(2, run.app.sys_save[29]);
		TitleFrame(run, KeyCode.X);
		// The title's menu slides out, and the settings are kept.
		for (int i = 0; i < 3; i++) TitleFrame(run);
		run = new Run(0, Application.persistentDataPath);
		for (int n = 0; n < 400 && run.app.gamPha != 9; n++) run.Frames(1);
		Assert.Equal(9, run.app.gamPha);
		Assert.Equal(2, run.Get<int>("txt_spd"));
	}

	[Fact]
	public void On_location_settings_the_pad_follows_a_drag_and_confirm_keeps_its_place()
	{
		if (Run.Elsewhere(this)) return;
		Run run = OptionsOnRow(4);
		gameSystem.GameLib app = run.app;
		Menu(run, KeyCode.Return);
		Menu(run);
		Menu(run, KeyCode.LeftArrow);
		Menu(run, KeyCode.Return);
		Menu(run);
		// A fresh system save draws the pad opaque.
		Assert.Equal(100, app.sys_save[44]);
		Assert.Contains(run.Lines(), l => l.Contains("\"100%\""));
		// Held from (100,400) to (40,200): the pad is centred on the pointer, inside the area.
		for (int i = 0; i <= 5; i++) MenuClick(run, 100 - 12 * i, 400 - 40 * i);
		Menu(run);
		int h = (int)run.Call("get_sys_image_size", 2, 1);
		int y = System.Math.Max(170 - 340, 200 - h / 2 - 340);
		Assert.Equal(y, app.genCnt);
		Menu(run, KeyCode.Return);
		Assert.Equal("Option", app.menu_title);
		Assert.Equal(y, run.Get<gameSystem.SHARED_DATA>("shared_data").key_disp_ofs[0].ofsY);
	}

	[Fact]
	public void The_arrows_turn_the_page_with_a_slide_and_round_the_ends_with_a_jump()
	{
		if (Run.Elsewhere(this)) return;
		Run run = OptionsOnRow(1);
		gameSystem.GameLib app = run.app;
		MenuClick(run, 920, 270);
		Assert.Equal(5, app.selOpt);
		Assert.Equal(-1, app.menu_pos_spd_x);
		for (int i = 0; i < 10; i++) Menu(run);
		Assert.Equal(4, app.selOptSta);
		Assert.Equal(0, app.menu_pos_add_x);
		// Back from the first page lands on the last.
		run = OptionsOnRow(0);
		app = run.app;
		Menu(run, KeyCode.UpArrow);
		Assert.Equal(11, app.selOpt);
		Assert.Equal(8, app.menu_flick_jump_idx);
		for (int i = 0; i < 10; i++) Menu(run);
		Assert.Equal(8, app.selOptSta);
		Assert.Equal(-1, app.menu_flick_jump_idx);
	}

	[Fact]
	public void The_setting_rows_ask_first_and_yes_opens_their_screen()
	{
		if (Run.Elsewhere(this)) return;
		Run run = OptionsOnRow(4);
		gameSystem.GameLib app = run.app;
		Menu(run, KeyCode.Return);
		Assert.Equal(1, app.selSubMnu);
		Menu(run);
		Assert.Contains(run.Lines(), l => l.Contains("\"Set the gamepad position?\""));
		// Back closes the question only; yes (left of no) opens the pad position.
		Menu(run, KeyCode.X);
		Assert.Equal(0, app.selSubMnu);
		Assert.Equal("Option", app.menu_title);
		Menu(run, KeyCode.Return);
		Menu(run, KeyCode.LeftArrow);
		Menu(run, KeyCode.Return);
		Assert.Equal("Location Settings", app.menu_title);
		// No closes the button settings question; yes leaves for phase 58, which returns to bk_gamPha.
		run = OptionsOnRow(11);
		app = run.app;
		Menu(run, KeyCode.Return);
		Menu(run);
		Menu(run, KeyCode.Return);
		Assert.Equal(0, app.selSubMnu);
		Assert.Equal(13, app.gamPha);
		Menu(run);
		Menu(run, KeyCode.Return);
		Menu(run, KeyCode.LeftArrow);
		Menu(run, KeyCode.Return);
		Assert.Equal(58, app.gamPha);
		Assert.Equal(13, app.bk_gamPha);
	}

	[Fact]
	public void From_the_title_the_difficulty_is_fixed_and_back_saves_and_returns_to_the_title()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		TitleJump(run, 17, 4);
		Assert.Equal(19, app.gamPha);
		TitleFrame(run, KeyCode.RightArrow);
		TitleFrame(run);
		Assert.Equal(0, app.sys_save[25]);
		string[] lines = run.Lines();
		Assert.Contains(lines, l => l.Contains("\"Cannot be changed from the title screen.\""));
		Assert.Contains(lines, l => l.Contains("\"－－－\""));
		TitleFrame(run, KeyCode.DownArrow);
		TitleFrame(run, KeyCode.RightArrow);
		TitleFrame(run, KeyCode.X);
		Assert.Equal(19, app.gamPha);
		// The title's menu slides out, then the title is back.
		for (int i = 0; i < 3; i++) TitleFrame(run);
		Assert.Equal(6, app.gamPha);
		var saved = new sbyte[256];
		run.game.data_idx_load(app, saved, 0, 256);
		Assert.Equal(1, saved[29]);
	}

	[Fact]
	public void Help_in_the_field_goes_from_a_page_to_the_topics_and_then_closes()
	{
		if (Run.Elsewhere(this)) return;
		Run run = InTheField();
		gameSystem.GameLib app = run.app;
		run.Call("menu_help_init", app);
		Menu(run, KeyCode.DownArrow);
		Menu(run, KeyCode.Return);
		Assert.Equal(2, app.help_idx);
		Menu(run);
		Assert.Contains(run.Lines(), l => l.Contains("\"Menu\"") && l.Contains("centre"));
		Menu(run, KeyCode.X);
		Assert.Equal(0, app.sys_menu_pha);
		Menu(run);
		Menu(run, KeyCode.X);
		Assert.Equal("Menu", app.menu_title);
		Assert.False((bool)run.Call("menu_ctrl", app));
	}
}
