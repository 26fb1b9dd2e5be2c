/*
 * Drives the field through the game's own phases and key input, frame by frame. Meadow starts a
 * new game, sets phase 11 so the map loads, waits for phase 13, where the field runs, then warps
 * the player to a cell facing 3. Until steps at most 2000 frames and holds the key only on even
 * frames, so each press is let go before the next. Cell turns the player's pixel position into
 * 60-pixel cells. For example, (150, 120) gives {2, 2, 30}, and a third entry of 0 means the
 * player stands exactly on a cell.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The field: the map load, walking, moving floors, the map's events, the world map and the
// game over.
public class FieldTests
{
	// A new game's field: its map loaded through phase 11, the player put on (x,y) facing down.
	static gameSystem.GameLib Meadow(Run run, int x, int y)
	{
		gameSystem.GameLib app = run.app;
		run.Call("game_data_init", app);
		run.Call("char_font_set", app, 1);
		app.gamPha = 11;
		Until(run, () => app.gamPha == 13);
		run.Call("gctrl_chara_worp", app, 0, (short)x, (short)y, (sbyte)3);
		return app;
	}

	static void Until(Run run, System.Func<bool> done, KeyCode key = KeyCode.None)
	{
		// Fails the test if the phase is not reached within the frame limit.
		for (int n = 0; n < 2000 && !done(); n++) run.Frames(1, n % 2 == 0 ? key : KeyCode.None);
		Assert.True(done());
	}

	static void Walk(Run run, int frames, params KeyCode[] held)
	{
		run.Frames(frames, held);
	}

	static int[] Cell(gameSystem.GameLib app)
	{
		return new[] { app.gchr_x[0] / 60, app.gchr_y[0] / 60, app.gchr_x[0] % 60 + app.gchr_y[0] % 60 };
	}

	[Fact]
	public void From_phase_11_the_map_loads_and_the_field_starts_on_its_start_cell()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		run.Call("game_data_init", app);
		run.Call("char_font_set", app, 1);
		app.gamPha = 11;
		Until(run, () => app.gamPha == 13);
		// With no warp applied, the map's start cell is (2,2).
		Assert.Equal(new[] { 2, 2, 0 }, Cell(app));
		run.Lines();
		run.Frames(1);
		string[] lines = run.Lines();
		// The meadow's wall tile at its corner, the player, the map's name and its music.
		Assert.Contains(lines, l => l.Contains("ptn501 120 20 "));
		Assert.Contains(lines, l => l.Contains("img57 set1/30 240 140 from 720,0 60x60 "));
		Assert.Contains(lines, l => l.Contains("\"Meadow\""));
		Assert.Equal(2, run.Get<gameSystem.SHARED_DATA>("shared_data").bgm_no);
	}

	[Fact]
	public void A_step_moves_one_cell_and_walls_stop_it()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = Meadow(run, 2, 2);
		// Four frames of Right cover one 60-pixel cell and turn the player to facing 0.
		Walk(run, 4, KeyCode.RightArrow);
		Assert.Equal(new[] { 3, 2, 0 }, Cell(app));
		Assert.Equal(0, app.gchr_muki[0]);
		Walk(run, 1);
		Assert.Equal(new[] { 3, 2, 0 }, Cell(app));
		// Eight frames of Up would cover two cells, but the wall above (3,1) stops the player
		// there.
		Walk(run, 8, KeyCode.UpArrow);
		Assert.Equal(new[] { 3, 1, 0 }, Cell(app));
	}

	[Fact]
	public void A_conveyor_moves_one_cell_a_tile_and_lets_go_after_the_last()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = Meadow(run, 2, 4);
		// Two frames a cell; the keys are not taken while the floor moves the player.
		Walk(run, 2, KeyCode.UpArrow);
		Assert.Equal(new[] { 3, 4, 0 }, Cell(app));
		// Five more frames carry the player two cells further right to the conveyor's end. From
		// there, four frames of Down move one cell, so the keys work again.
		Walk(run, 5, KeyCode.UpArrow);
		Assert.Equal(new[] { 5, 4, 0 }, Cell(app));
		Walk(run, 4, KeyCode.DownArrow);
		Assert.Equal(new[] { 5, 5, 0 }, Cell(app));
	}

	[Fact]
	public void Ice_slides_until_blocked_and_a_key_sets_off_again()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = Meadow(run, 10, 5);
		// Four frames of Left start the step onto the ice, and the ten idle frames let the slide
		// run out.
		Walk(run, 4, KeyCode.LeftArrow);
		Walk(run, 10);
		// (9,5) is ice; the wall at (8,5) stops the slide there.
		Assert.Equal(new[] { 9, 5, 0 }, Cell(app));
		Walk(run, 1, KeyCode.DownArrow);
		Walk(run, 10);
		// Down over the ice at (9,6) and off it onto the floor at (9,7).
		Assert.Equal(new[] { 9, 7, 0 }, Cell(app));
	}

	[Fact]
	public void A_warp_cell_leads_to_the_other_map_with_a_quick_save_and_back()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = Meadow(run, 9, 1);
		// Stepping right from (9,1) onto the warp cell sends the game back to phase 11 to load map
		// 1.
		Walk(run, 4, KeyCode.RightArrow);
		Assert.Equal(11, app.gamPha);
		Until(run, () => app.gamPha == 13);
		Assert.Equal(1, run.Get<int>("map_no"));
		Assert.Equal(new[] { 2, 4, 0 }, Cell(app));
		run.Frames(1);
		// The frame after arriving on the new map has a quick save.
		Assert.Equal(1, run.Call("quick_save_chk", app));
		// Going back left through the other map's warp lands on (10,2) of map 0, not the cell the
		// player left from.
		Walk(run, 4, KeyCode.LeftArrow);
		Until(run, () => app.gamPha == 13 && run.Get<int>("map_no") == 0);
		Assert.Equal(new[] { 10, 2, 0 }, Cell(app));
	}

	[Fact]
	public void A_treasure_is_taken_once_and_counted_and_a_character_speaks_until_confirm()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = Meadow(run, 1, 7);
		Walk(run, 4, KeyCode.DownArrow);
		Walk(run, 1);
		// Stepping down onto the chest raises the herb count to 6 and sets the counter at 1105 to
		// 1; walking off and back leaves the count at 6.
		Assert.Equal(6, app.scr_flg[660]);
		Assert.Equal(1, app.scr_hensu[1105]);
		Assert.Contains(run.Lines(), l => l.Contains("\"Found Herb!\""));
		Walk(run, 4, KeyCode.UpArrow);
		Walk(run, 4, KeyCode.DownArrow);
		Assert.Equal(6, app.scr_flg[660]);

		// In the hut the character stands in the way and speaks when faced.
		run.Call("scr_warp", app, 1, 4, 2, 0);
		Until(run, () => app.gamPha == 13);
		// The character in the hut blocks the step right, so the player stays on (4,2) facing it,
		// and Return starts the talk.
		Walk(run, 4, KeyCode.RightArrow);
		Assert.Equal(new[] { 4, 2, 0 }, Cell(app));
		Walk(run, 1);
		Walk(run, 1, KeyCode.Return);
		Walk(run, 8);
		// The message stays waiting for a confirm after it is fully shown.
		Assert.Equal(1, app.scr_msg_wait);
		Assert.Contains(run.Lines(), l => l.Contains("\"Welcome.\""));
		Walk(run, 1, KeyCode.Return);
		Assert.Equal(0, app.scr_msg_wait);
	}

	[Fact]
	public void A_message_appears_at_the_text_speed_and_confirm_shows_the_rest()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = Meadow(run, 2, 2);
		run.Call("scr_warp", app, 1, 4, 2, 0);
		Until(run, () => app.gamPha == 13);
		Walk(run, 4, KeyCode.RightArrow);
		Walk(run, 1);
		// Slow: a letter a frame.
		app.sys_save[29] = 0;
		run.Call("option_save", app);
		Walk(run, 1, KeyCode.Return);
		Walk(run, 3);
		// Three frames after the confirm that opens the talk, three letters are out.
		Assert.Contains(run.Lines(), l => l.Contains("\"Wel\""));
		Walk(run, 1, KeyCode.Return);
		// A confirm during the message shows the rest but keeps waiting; only the next confirm
		// closes it.
		Assert.Equal(1, app.scr_msg_wait);
		Walk(run, 1);
		Assert.Contains(run.Lines(), l => l.Contains("\"Welcome.\""));
		Walk(run, 1, KeyCode.Return);
		Assert.Equal(0, app.scr_msg_wait);
		// Fast: four a frame.
		app.sys_save[29] = 2;
		run.Call("option_save", app);
		Walk(run, 1);
		Walk(run, 1, KeyCode.Return);
		Walk(run, 1);
		Assert.Contains(run.Lines(), l => l.Contains("\"Welc\""));
	}

	[Fact]
	public void An_encounter_starts_a_battle_once_and_the_game_overs_retry_fights_it_again()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = Meadow(run, 5, 2);
		app.scr_hensu[394] = 1;
		Walk(run, 4, KeyCode.RightArrow);
		Assert.Equal(32, app.gamPha);
		// The party falls: the game over, without the AMP to go on, offers retry (down) and the title.
		Until(run, () => app.gamPha == 34 && app.btl_pha == 2);
		// Return on alternate frames takes the battle turns until the party falls and the game
		// over's question opens.
		Until(run, () => app.gamPha == 39 && app.q_active == 1, KeyCode.Return);
		run.Frames(1, KeyCode.Return);
		Assert.Equal(0, app.q_active2);
		run.Frames(1);
		run.Frames(1, KeyCode.DownArrow);
		run.Frames(1);
		run.Frames(1, KeyCode.Return);
		// The first Return leaves the question closed (0). Down then Return selects retry, which
		// is choice 2.
		Assert.Equal(2, app.q_active2);
		run.Frames(1);
		run.Frames(1, KeyCode.Return);
		Until(run, () => app.gamPha == 34);
		// The retried battle starts again with the party at the HP it had entering it, 1.
		Assert.Equal(1, app.btl_chr_hp[0]);
		// Fled, the party is back on the field, and the encounter is gone.
		Until(run, () => app.btl_pha == 2);
		// Left twice reaches the escape icon, and the Return presses in Until confirm fleeing.
		run.Frames(1, KeyCode.LeftArrow);
		run.Frames(1);
		run.Frames(1, KeyCode.LeftArrow);
		run.Frames(1);
		Until(run, () => app.gamPha == 13, KeyCode.Return);
		Assert.Equal(new[] { 6, 2, 0 }, Cell(app));
		// Stepping off and back onto (6,2) keeps phase 13, so the encounter does not fire a second
		// time.
		Walk(run, 4, KeyCode.LeftArrow);
		Walk(run, 4, KeyCode.RightArrow);
		Assert.Equal(13, app.gamPha);
	}

	[Fact]
	public void The_field_menus_map_entry_shows_the_world_map_and_back_fades_to_the_field()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = Meadow(run, 2, 2);
		// Z opens the field menu, marked by bit 1 of mnuFlg.
		run.Frames(1, KeyCode.Z);
		Assert.Equal(1, app.mnuFlg & 1);
		foreach (KeyCode k in new[] { KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return })
		{
			// Four idle frames before each key give the menu time to accept the next press.
			run.Frames(4);
			run.Frames(1, k);
		}
		// The map entry enters phase 40, which becomes 41 two frames later with the menu closed; X
		// then fades back to the field.
		Assert.Equal(40, app.gamPha);
		run.Frames(2);
		Assert.Equal(41, app.gamPha);
		Assert.Equal(0, app.mnuFlg);
		run.Frames(1, KeyCode.X);
		Until(run, () => app.gamPha == 13);
	}

	[Fact]
	public void A_warp_puts_the_player_on_its_cell_or_waits_for_the_effect()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = Meadow(run, 2, 2);
		// With no effect waiting, the player is placed on (6,8) at once, facing 2, and a quick
		// save is flagged.
		run.Call("chara_worp", app, (short)6, (short)8, (sbyte)2);
		Assert.Equal(new[] { 6, 8, 0 }, Cell(app));
		Assert.Equal(2, app.gchr_muki[0]);
		Assert.True(app.q_save_flg);
		// While an effect waits, the warp only stores its target, here x 1, and leaves the player
		// where it was.
		app.efe_wait_pha = 1;
		run.Call("chara_worp", app, (short)1, (short)1, (sbyte)0);
		Assert.Equal(new[] { 6, 8, 0 }, Cell(app));
		Assert.Equal(1, app.efe_wait_worp_x);
	}

	[Fact]
	public void The_drum_roll_turns_a_row_at_a_time_wraps_and_picks_a_clicked_row()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		for (short i = 0; i < 5; i++) app.have_item_list[i] = i;
		run.Call("dram_roll_init", 0, 1, 300, 262, app.have_item_list, null, null, 300, 60, 5, 5, -2, 2);
		// With no key the roll stays on the first entry, 0.
		Assert.Equal(0, run.Call("dram_item_list_ctrl", app, 0, 0L));
		// Key bit 1 steps back from entry 0 and wraps to the last entry, 4. The roll returns 4 for
		// three more calls, then the fifth call with the bit held moves on to 3.
		Assert.Equal(4, run.Call("dram_item_list_ctrl", app, 0, 1L));
		for (int i = 0; i < 3; i++) Assert.Equal(4, run.Call("dram_item_list_ctrl", app, 0, 1L));
		Assert.Equal(3, run.Call("dram_item_list_ctrl", app, 0, 1L));
		// Idle calls let the roll settle before the next key.
		for (int i = 0; i < 3; i++) run.Call("dram_item_list_ctrl", app, 0, 0L);
		// Key bit 8 steps forward: from 3 to 4, and after settling from 4 round to 0.
		Assert.Equal(4, run.Call("dram_item_list_ctrl", app, 0, 8L));
		for (int i = 0; i < 3; i++) run.Call("dram_item_list_ctrl", app, 0, 0L);
		Assert.Equal(0, run.Call("dram_item_list_ctrl", app, 0, 8L));
		for (int i = 0; i < 3; i++) run.Call("dram_item_list_ctrl", app, 0, 0L);
		// A click on the top row (entry 3 now) picks it and confirms.
		run.player.Click(400, 262 + 4 + 30);
		Assert.Equal(3, run.Call("dram_item_list_ctrl", app, 0, 0L));
		// The click also sets the select bit in joyTrg, which the test treats as a confirm.
		Assert.NotEqual(0, app.joyTrg & gameSystem._KEY_DIR_SELECT);
	}
}
