using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The bestiary and its habitat map, the quest screen, the record screen, and the rules they rest
// on: the monster flag bits and the quest list with its search.
public class ZukanTests
{
	static Run NewGame()
	{
		var run = new Run();
		run.Call("game_data_init", run.app);
		run.Lines();
		return run;
	}

	// One frame of the menu on top of the menu stack, with these keys.
	static void Menu(Run run, params KeyCode[] keys)
	{
		run.Frames(1, keys);
		run.Call("menu_ctrl", run.app);
	}

	// What the last menu frame drew.
	static string[] Draws(Run run)
	{
		run.Lines();
		Menu(run);
		run.Frames(1);
		return run.Lines().Where(l => l.Contains(": draw ")).ToArray();
	}

	// Opens a screen whose init pushes no menu, with its ctrl, draw and ret.
	static void Push(Run run, string ctrl, string draw, string ret)
	{
		Type del = typeof(gameSystem).GetNestedType("Delegate", System.Reflection.BindingFlags.NonPublic);
		run.Call("add_menu", Delegate.CreateDelegate(del, run.game, ctrl), Delegate.CreateDelegate(del, run.game, draw), Delegate.CreateDelegate(del, run.game, ret));
	}

	// The bestiary as the main menu opens it (cursor on its entry), with monster 1 (the second)
	// met and known: its bits 2 (details) and 3 (viewed) of scr_flg 1331 on.
	static Run Bestiary()
	{
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		gameSystem.byte_bit_set(app, app.scr_flg, 1331, 100, 2, 1);
		app.selMnu = 2;
		run.Call("menu_zukan_init", app);
		return run;
	}

	[Fact]
	public void The_bestiary_shows_a_met_monsters_entry_and_question_marks_for_one_not_met()
	{
		if (Run.Elsewhere(this)) return;
		Run run = Bestiary();
		gameSystem.GameLib app = run.app;
		// The cursor starts on the list's heading; below it monster 0, not met: its name and
		// figures are hidden.
		string[] draws = Draws(run);
		Assert.Contains(draws, l => l.Contains("text 150 138 \"【M】\" #FFFF00"));
		Menu(run, KeyCode.DownArrow);
		for (int i = 0; i < 6; i++) Menu(run);
		draws = Draws(run);
		Assert.Contains(draws, l => l.Contains("text 150 138 \"???\" #FFFF00"));
		Assert.Contains(draws, l => l.Contains("\"Monster 2\""));
		Assert.Contains(draws, l => l.Contains("text 359 20 \"-----\""));
		Assert.DoesNotContain(draws, l => l.Contains("3d model"));

		// Down: monster 1; its model loads after five frames, and it is marked as viewed.
		Menu(run, KeyCode.DownArrow);
		for (int i = 0; i < 6; i++) Menu(run);
		draws = Draws(run);
		Assert.Contains(draws, l => l.Contains("text 150 138 \"Monster 2\" #FFFF00"));
		Assert.Contains(draws, l => l.Contains("3d model mon001_0"));
		// HP 2 x100 at 60% (difficulty 0), its element, EXP, gold and three drops.
		Assert.Contains(draws, l => l.Contains("\"120\""));
		Assert.Contains(draws, l => l.Contains("\"Elemental: Water\""));
		Assert.Contains(draws, l => l.Contains("text 630 20 \"8\""));
		Assert.Contains(draws, l => l.Contains("text 550 49 \"Fine Herb\""));
		Assert.Contains(draws, l => l.Contains("text 550 81 \"Herb\""));
		Assert.Contains(draws, l => l.Contains("text 550 113 \"None\""));
		Assert.Equal(1, gameSystem.byte_bit_get(app, app.scr_flg, 1331, 100, 3));

		// Back closes it and frees the model.
		Menu(run, KeyCode.X);
		Assert.False((bool)run.Call("menu_ctrl", app));
		Assert.True(GSYS.cobj_data_obj[8] == null);
	}

	[Fact]
	public void Search_jumps_to_the_lists_heading()
	{
		if (Run.Elsewhere(this)) return;
		Run run = Bestiary();
		gameSystem.GameLib app = run.app;
		foreach (KeyCode k in new[] { KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.DownArrow })
		{
			Menu(run, k);
			Menu(run);
		}
		Assert.Equal(1, app.itemIdx);
		Menu(run, KeyCode.Return);
		Assert.Equal(0, app.itemIdx);
		Assert.True(app.have_item_list[0] < -1);
	}

	[Fact]
	public void The_location_button_shows_the_habitat_on_the_world_map_and_back_closes_it()
	{
		if (Run.Elsewhere(this)) return;
		Run run = Bestiary();
		gameSystem.GameLib app = run.app;
		// Not for a monster not met.
		Menu(run, KeyCode.DownArrow);
		Menu(run, KeyCode.RightArrow);
		Menu(run, KeyCode.Return);
		Assert.Equal(0, app.zukan_jump_flg);

		Menu(run, KeyCode.LeftArrow);
		Menu(run, KeyCode.DownArrow);
		Menu(run, KeyCode.RightArrow);
		Menu(run, KeyCode.Return);
		// Monster 1 lives in habitat 0: map point 0 at 300,260.
		Assert.Equal(1, app.zukan_jump_flg);
		string[] draws = Draws(run);
		Assert.Contains(draws, l => l.Contains("spr img1 wmap/0 0 0"));
		Assert.Contains(draws, l => l.Contains("fill 292 252 16x16 #FF0000"));

		Menu(run, KeyCode.X);
		Assert.Equal(0, app.zukan_jump_flg);
		Assert.DoesNotContain(Draws(run), l => l.Contains("wmap"));
	}

	[Fact]
	public void The_quest_screen_shows_the_quest_in_progress_and_flicks_to_the_next()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		// Subquest 1 (quest 96) in progress with 1 of 3 monsters down, subquest 2 resolved.
		app.scr_flg[400 + 97] = 2;
		app.scr_flg[400 + 96] = 1;
		app.scr_flg[1500] = 1;
		app.scr_flg[1501] = 1;
		app.selSys = 1;
		run.Call("menu_quest_init", app);
		Push(run, "menu_quest_ctrl", "menu_quest_draw", "menu_quest_ret");
		string[] draws = Draws(run);
		Assert.Contains(draws, l => l.Contains("\"Subquest 1\""));
		Assert.Contains(draws, l => l.Contains("\"：Client 1\""));
		Assert.Contains(draws, l => l.Contains("\"Subquest 1, line 1.\""));
		Assert.Contains(draws, l => l.Contains("\"Left to kill:  2\""));
		// Its reward, the sixth of its seven lines.
		Assert.Contains(draws, l => l.Contains("\"Herb\""));
		Assert.DoesNotContain(draws, l => l.Contains("\"Resolved\""));

		Menu(run, KeyCode.RightArrow);
		for (int i = 0; i < 10; i++) Menu(run);
		Assert.Equal(1, app.itemIdx);
		draws = Draws(run);
		Assert.Contains(draws, l => l.Contains("\"Subquest 2\""));
		Assert.Contains(draws, l => l.Contains("\"Resolved\""));
		Assert.DoesNotContain(draws, l => l.Contains("\"Subquest 1\""));
	}

	[Fact]
	public void The_record_screen_shows_the_counters_over_two_pages()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		app.scr_hensu[1097] = 1234;
		app.scr_hensu[1078] = 7;
		run.Call("menu_rireki_init", app);
		string[] draws = Draws(run);
		Assert.Contains(draws, l => l.Contains("text 156 110 \"Record 1\""));
		Assert.Contains(draws, l => l.Contains("text 723 113 \"1234\""));
		Assert.DoesNotContain(draws, l => l.Contains("\"Items found\""));

		Menu(run, KeyCode.RightArrow);
		for (int i = 0; i < 10; i++) Menu(run);
		draws = Draws(run);
		Assert.Contains(draws, l => l.Contains("text 156 110 \"Record 12\""));
		Assert.Contains(draws, l => l.Contains("text 771 113 \"7\""));
		// The items found over the items the maps hold.
		Assert.Contains(draws, l => l.Contains("\"Items found\""));
		Assert.Contains(draws, l => l.Contains("text 735 189 \"/\""));
	}

	// The field's menu grid, the keys pressed one by one after its opening.
	static Run FieldMenu(params KeyCode[] keys)
	{
		Run run = SaveTests.NewField();
		run.Frames(1, KeyCode.Z);
		MenuTests.Keys(run, keys);
		run.Frames(10);
		return run;
	}

	[Fact]
	public void A_drag_turns_the_bestiary_list_and_a_clicked_row_stays_selected()
	{
		if (Run.Elsewhere(this)) return;
		Run run = FieldMenu(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);
		gameSystem.GameLib app = run.app;
		Assert.Equal(0, app.itemIdx);
		// A row (60 pixels) up: nothing is chosen while the drag runs.
		run.player.Drag(160, 364, 160, 304, 4);
		Assert.Equal(1, gameSystem.drag_button_stat_chk(0));
		Assert.Equal(0, app.itemIdx);
		run.Frames(1);
		Assert.Equal(0, gameSystem.drag_button_stat_chk(0));
		Assert.Equal(1, app.itemIdx);
		// The row below the select row.
		run.player.Click(160, 424);
		run.Frames(10);
		Assert.Equal(2, app.itemIdx);
	}

	[Fact]
	public void A_flick_turns_the_record_page_and_goes_round_from_the_last()
	{
		if (Run.Elsewhere(this)) return;
		// System, its record button.
		Run run = FieldMenu(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return);
		gameSystem.GameLib app = run.app;
		run.player.Drag(700, 300, 300, 300, 5);
		run.Frames(30);
		Assert.Equal(1, app.selGrp);
		// A slow drag is no flick.
		run.player.Drag(700, 300, 300, 300, 30);
		run.Frames(30);
		Assert.Equal(1, app.selGrp);
		run.player.Drag(700, 300, 300, 300, 5);
		run.Frames(30);
		Assert.Equal(0, app.selGrp);
	}

	[Fact]
	public void A_monster_bit_is_bit_n_of_the_block_low_bit_first_and_set_leaves_the_others()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		sbyte[] flg = run.app.scr_flg;
		flg[1332] = 1;
		gameSystem.byte_bit_set(run.app, flg, 1331, 100, 11, 1);
		Assert.Equal(9, flg[1332]);
		Assert.Equal(1, gameSystem.byte_bit_get(run.app, flg, 1331, 100, 11));
		Assert.Equal(1, gameSystem.byte_bit_get(run.app, flg, 1331, 100, 8));
		Assert.Equal(0, gameSystem.byte_bit_get(run.app, flg, 1331, 100, 10));
		gameSystem.byte_bit_set(run.app, flg, 1331, 100, 11, 0);
		Assert.Equal(1, flg[1332]);
		// The top bit of a byte.
		gameSystem.byte_bit_set(run.app, flg, 1331, 100, 7, 1);
		Assert.Equal(-128, flg[1331]);
		Assert.Equal(1, gameSystem.byte_bit_get(run.app, flg, 1331, 100, 7));
	}

	[Fact]
	public void The_quest_list_holds_the_shown_quests_and_the_search_finds_the_next_in_progress_round_the_end()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		app.scr_flg[400 + 0] = 1;
		app.scr_flg[400 + 1] = 2;
		app.scr_flg[400 + 3] = 1;
		app.scr_flg[400 + 96] = 1;
		run.Call("set_quest_list", app, 0);
		Assert.Equal(new short[] { 0, 1, 3 }, app.have_item_list.Take(app.have_item_list_max));
		Assert.Equal(2, run.Call("get_quest_no_end_num", app, 0, 0, 1));
		Assert.Equal(0, run.Call("get_quest_no_end_num", app, 0, 2, 1));
		Assert.Equal(2, run.Call("get_quest_no_end_num", app, 0, 1, 1));
		// None other in progress.
		app.scr_flg[400 + 3] = 2;
		Assert.Equal(-1, run.Call("get_quest_no_end_num", app, 0, 0, 1));
		run.Call("set_quest_list", app, 1);
		Assert.Equal(new short[] { 96 }, app.have_item_list.Take(app.have_item_list_max));
		// Quest texts name the hero where they say %N.
		Assert.Equal("Main quest 1, line 2: Chara 1.", run.Call("get_quest_setumei_chg", app, "Main quest 1, line 2: %N."));
	}
}
