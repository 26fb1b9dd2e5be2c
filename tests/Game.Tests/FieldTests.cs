using UnityEngine;
using Xunit;

// The field's map: walking, moving floors and warps.
public class FieldTests
{
	static gameSystem.GameLib Meadow(Run run, int x, int y)
	{
		gameSystem.GameLib app = run.app;
		run.Call("map_tbl_init");
		run.Call("map_load", app, 0);
		app.eveChrCnt = 1;
		app.plyIdx = 0;
		app.gchr_flg[0] = 1;
		run.Call("mov_yuka_chk_init", app);
		run.Call("gctrl_chara_worp", app, 0, (short)x, (short)y, (sbyte)3);
		return app;
	}

	static void Walk(Run run, int frames, params KeyCode[] held)
	{
		for (int i = 0; i < frames; i++)
		{
			run.Frames(1, held);
			GSYS.route_ctrl_exec();
		}
	}

	static int[] Cell(gameSystem.GameLib app)
	{
		return new[] { app.gchr_x[0] / 60, app.gchr_y[0] / 60, app.gchr_x[0] % 60 + app.gchr_y[0] % 60 };
	}

	[Fact]
	public void A_step_moves_one_cell_and_walls_stop_it()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = Meadow(run, 2, 2);
		Walk(run, 4, KeyCode.RightArrow);
		Assert.Equal(new[] { 3, 2, 0 }, Cell(app));
		Assert.Equal(0, app.gchr_muki[0]);
		Walk(run, 1);
		Assert.Equal(new[] { 3, 2, 0 }, Cell(app));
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
	public void A_warp_puts_the_player_on_its_cell_or_waits_for_the_effect()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = Meadow(run, 2, 2);
		run.Call("chara_worp", app, (short)6, (short)8, (sbyte)2);
		Assert.Equal(new[] { 6, 8, 0 }, Cell(app));
		Assert.Equal(2, app.gchr_muki[0]);
		Assert.True(app.q_save_flg);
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
		Assert.Equal(0, run.Call("dram_item_list_ctrl", app, 0, 0L));
		Assert.Equal(4, run.Call("dram_item_list_ctrl", app, 0, 1L));
		for (int i = 0; i < 3; i++) Assert.Equal(4, run.Call("dram_item_list_ctrl", app, 0, 1L));
		Assert.Equal(3, run.Call("dram_item_list_ctrl", app, 0, 1L));
		for (int i = 0; i < 3; i++) run.Call("dram_item_list_ctrl", app, 0, 0L);
		Assert.Equal(4, run.Call("dram_item_list_ctrl", app, 0, 8L));
		for (int i = 0; i < 3; i++) run.Call("dram_item_list_ctrl", app, 0, 0L);
		Assert.Equal(0, run.Call("dram_item_list_ctrl", app, 0, 8L));
		for (int i = 0; i < 3; i++) run.Call("dram_item_list_ctrl", app, 0, 0L);
		// A click on the top row (entry 3 now) picks it and confirms.
		run.player.Click(400, 262 + 4 + 30);
		Assert.Equal(3, run.Call("dram_item_list_ctrl", app, 0, 0L));
		Assert.NotEqual(0, app.joyTrg & gameSystem._KEY_DIR_SELECT);
	}
}
