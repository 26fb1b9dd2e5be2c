using System.Linq;
using UnityEngine;
using Xunit;

// The magic screen and its use and warp, the formation and tactics tabs of strategy, the unison
// screen and the AMP shop, on the new game's party.
public class SkillMenuTests
{
	static Run NewGame()
	{
		var run = new Run();
		run.Call("game_data_init", run.app);
		// The system images the start loads, and the tables Awake fills.
		run.Call("char_font_set", run.app, 1);
		run.Call("skill_menu_tbl_init");
		run.Call("kakin_menu_tbl_init");
		run.Lines();
		return run;
	}

	// A second member: character 1, of the wind (element 2), who knows Wind.
	static void Join(Run run)
	{
		gameSystem.GameLib app = run.app;
		app.scr_hensu[270] = 1;
		app.scr_hensu[395] = 50;
		app.scr_hensu[403] = 50;
		app.scr_hensu[411] = 10;
		app.scr_hensu[419] = 10;
		app.scr_hensu[875] = 2;
		run.Call("skill_learn_set", app, 1, 20);
		app.player_max = 2;
	}

	// The open dialog closed with confirm (paint_sub holds the keys five frames after).
	static void CloseDialog(Run run)
	{
		run.Frames(1);
		run.Frames(1, KeyCode.Return);
		run.Frames(5);
	}

	// One press of key on the open menu: a frame with it let go, one with it down, and the menu's frame.
	static void Press(Run run, KeyCode key)
	{
		run.Frames(1);
		run.Frames(1, key);
		run.Call("menu_ctrl", run.app);
	}

	// What was drawn since the last look, printed by the next frame.
	static string[] Draws(Run run)
	{
		run.Frames(1);
		return run.Lines().Where(l => l.Contains(": draw ")).ToArray();
	}

	[Fact]
	public void Magic_heals_the_member_chosen_and_pays_its_mp()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		app.scr_hensu[873] = 1;
		app.scr_hensu[394] = 20;
		run.Call("menu_skill_init", app);
		// The cursor starts on the party; confirm goes to the element tabs, right to water, whose
		// list holds Heal, and confirm into the list.
		Press(run, KeyCode.Return);
		Press(run, KeyCode.RightArrow);
		Assert.Contains(Draws(run), l => l.Contains("\"Heal\""));
		Press(run, KeyCode.Return);
		Press(run, KeyCode.Return);
		Assert.Equal(5, app.item_use_mode);
		run.Frames(3);
		Press(run, KeyCode.Return);
		// 4 HP a point of INT (5), for 3 MP.
		Assert.Equal(40, app.scr_hensu[394]);
		Assert.Equal(9, app.scr_hensu[410]);
		Assert.Equal("Chara 1 recovered 20 HP.", run.Get<string>("dialog_msg"));
	}

	[Fact]
	public void The_use_step_heals_up_to_the_most_costs_nothing_when_useless_and_closes_on_back()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		Join(run);
		app.scr_hensu[395] = 45;
		app.scr_hensu[873] = 1;
		run.Call("menu_skill_init", app);
		// The use step as menu_skill_ctrl opens it for Heal, drawn once so it opens.
		app.item_use_mode = 5;
		app.use_item_num = 10;
		app.use_item_chr = 0;
		app.mnuFlg |= 8192;
		gameSystem.sel_ctrl_sub_init(app, 1, 0, 2, 1, 1);
		run.Call("menu_skill_draw", app);
		Press(run, KeyCode.Return);
		Assert.Equal(12, app.scr_hensu[410]);
		Assert.Equal("Cannot use.", run.Get<string>("dialog_msg"));
		CloseDialog(run);
		Press(run, KeyCode.RightArrow);
		Press(run, KeyCode.Return);
		Assert.Equal(50, app.scr_hensu[395]);
		Assert.Equal(9, app.scr_hensu[410]);
		CloseDialog(run);
		Press(run, KeyCode.X);
		Assert.Equal(0, app.mnuFlg & 8192);
		Assert.Equal(0, app.item_use_mode);
		Assert.Equal(1, run.Get<int>("delegate_idx"));
		// Cleared from outside (paint_sub, no MP left), the step closes by itself.
		app.mnuFlg |= 8192;
		app.item_use_mode = 5;
		run.Call("menu_skill_draw", app);
		Assert.Equal(2, run.Get<int>("delegate_idx"));
		app.mnuFlg &= ~8192;
		run.Call("menu_ctrl", app);
		Assert.Equal(1, run.Get<int>("delegate_idx"));
	}

	[Fact]
	public void The_warp_skill_lists_the_maps_and_sends_the_party_to_the_one_chosen()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		run.Call("map_tbl_init");
		run.Call("map_load", app, 1);
		app.scr_hensu[873] = 2;
		run.Call("skill_learn_set", app, 0, 21);
		run.Call("menu_skill_init", app);
		Press(run, KeyCode.Return);
		Press(run, KeyCode.RightArrow);
		Press(run, KeyCode.Return);
		Press(run, KeyCode.Return);
		Assert.NotEqual(0, app.mnuFlg & 1048576);
		run.Frames(1);
		run.Call("menu_ctrl", app);
		string[] draws = Draws(run);
		Assert.Contains(draws, l => l.Contains("\"Meadow\""));
		Assert.Contains(draws, l => l.Contains("\"Hut\""));
		Press(run, KeyCode.Return);
		// To the meadow's start, through its load; 8 MP paid and the menu closed.
		Assert.Equal(11, app.gamPha);
		Assert.Equal(0, run.Get<int>("map_next_no"));
		Assert.Equal(new[] { 2, 2, 3 }, new[] { run.Get<int>("map_next_x"), run.Get<int>("map_next_y"), run.Get<int>("map_next_muki") });
		Assert.Equal(4, app.scr_hensu[410]);
		Assert.Equal(0, run.Get<int>("delegate_idx"));
		Assert.Equal(0, app.mnuFlg);
		// On the map it is on, the party is put at its start at once.
		app.gamPha = 13;
		app.plyIdx = 0;
		app.use_item_num = 21;
		app.use_item_chr = 0;
		run.Call("warp_exec", app, 1);
		Assert.Equal(13, app.gamPha);
		Assert.Equal(new[] { 60, 60, 0 }, new[] { (int)app.gchr_x[0], (int)app.gchr_y[0], app.gchr_muki[0] });
	}

	[Fact]
	public void Formation_swaps_two_members_and_the_new_leader_walks_the_field()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		Join(run);
		run.Call("menu_senryaku_init", app);
		run.Call("menu_ctrl", app);
		// Each member walks at half size in its row's box.
		Assert.Contains(Draws(run), l => l.Contains(" ptn437 ") && l.Contains("zoom 50/50"));
		Press(run, KeyCode.Return);
		Press(run, KeyCode.DownArrow);
		Press(run, KeyCode.Return);
		Assert.Equal(1, app.scr_hensu[269]);
		Assert.Equal(0, app.scr_hensu[270]);
		Press(run, KeyCode.X);
		Press(run, KeyCode.X);
		Assert.Equal(0, run.Get<int>("delegate_idx"));
		Assert.Equal(54, app.image_ptn[1]);
	}

	[Fact]
	public void Formation_closes_gaps_in_the_party_and_moves_a_member_to_the_rear()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		Join(run);
		app.scr_hensu[270] = -1;
		app.scr_hensu[272] = 1;
		run.Call("menu_senryaku_init", app);
		Assert.Equal(new short[] { 0, 1, -1 }, app.scr_hensu.Skip(269).Take(3).ToArray());
		Assert.Equal(2, app.player_max);
		// Picked up, moved right to the rear row and put down on its own slot.
		Press(run, KeyCode.Return);
		Press(run, KeyCode.RightArrow);
		Press(run, KeyCode.Return);
		Assert.Equal(1, app.scr_hensu[538]);
		Assert.Equal(0, app.scr_hensu[539]);
	}

	[Fact]
	public void Tactics_sets_a_members_semi_auto_action_and_the_last_row_resets_all()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		run.Call("menu_senryaku_init", app);
		// Out of the formation to the tab bar, right to Tactics, confirm shows it, again enters it.
		Press(run, KeyCode.X);
		Press(run, KeyCode.RightArrow);
		Press(run, KeyCode.Return);
		Assert.Equal(1, app.selEqu);
		Press(run, KeyCode.Return);
		Assert.Contains(Draws(run), l => l.Contains("\"< Attack >\""));
		Press(run, KeyCode.RightArrow);
		Assert.Equal(1, app.scr_hensu[984]);
		Press(run, KeyCode.Return);
		Assert.Equal(1, app.genCnt);
		Press(run, KeyCode.Return);
		Assert.Equal(0, app.genCnt);
		Assert.Equal(30, app.scr_hensu[992]);
		Assert.Contains(Draws(run), l => l.Contains("\"< Power Slash >\""));
		// Magic and item lists hold what the battle would list: Flame, and the Herbs.
		Press(run, KeyCode.RightArrow);
		Press(run, KeyCode.Return);
		Assert.Equal(new short[] { 0 }, app.have_item_list.Take(app.have_item_list_max).ToArray());
		Press(run, KeyCode.X);
		Assert.Equal(0, app.genCnt);
		Press(run, KeyCode.RightArrow);
		Assert.Equal(5, app.scr_hensu[984]);
		Press(run, KeyCode.Return);
		Assert.Equal(new short[] { 0, 2, 3 }, app.have_item_list.Take(app.have_item_list_max).ToArray());
		Press(run, KeyCode.X);
		// The last row sets everyone to attack.
		Press(run, KeyCode.DownArrow);
		Press(run, KeyCode.Return);
		Assert.Equal(0, app.scr_hensu[984]);
		Assert.Equal(-1, app.scr_hensu[992]);
	}

	[Fact]
	public void Unison_adds_the_pair_of_an_initiators_and_a_collaborators_skill()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		Join(run);
		run.Call("menu_brave_init", app);
		// From the party into the slots, the first (empty) slot opens the pickers: confirm into
		// the fire tab's list, Flame, then Wind of the second member, Confirm and yes.
		Press(run, KeyCode.Return);
		Press(run, KeyCode.Return);
		Assert.Equal(2, app.selGrp);
		Press(run, KeyCode.Return);
		Press(run, KeyCode.Return);
		Assert.Equal(1, app.skill_gousei[0]);
		Assert.Equal(1, app.selAsk);
		Press(run, KeyCode.Return);
		Assert.Equal(1 << 12 | 21, app.skill_gousei[1]);
		Assert.Equal(1, app.selGrp);
		Press(run, KeyCode.Return);
		Assert.Equal(1, app.selOpt);
		Press(run, KeyCode.Return);
		Assert.Equal(2, app.selOpt);
		Assert.Equal(0 << 8 | 20, app.scr_hensu[3074]);
		Press(run, KeyCode.Return);
		Assert.Equal(0, app.selGrp);
		Assert.Equal(1 << 12 | 155, app.have_item_list[0]);
		Assert.Contains(Draws(run), l => l.Contains("\"Twin Flame\""));
		// A set slot asks first; Remove empties it.
		Press(run, KeyCode.Return);
		Assert.Equal(1, app.selOpt);
		Press(run, KeyCode.RightArrow);
		Press(run, KeyCode.Return);
		Assert.Equal(0, app.scr_hensu[3074]);
		Assert.Equal(0, app.have_item_list[0]);
	}

	[Fact]
	public void Buying_with_amp_lowers_the_saved_balance_and_adds_the_items()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		run.Call("sint_add", app, app.kakin_hensu, 0, 1000);
		run.Call("menu_kakin_init", app);
		run.Call("kakin_menu_draw", app, 1);
		string[] draws = Draws(run);
		Assert.Contains(draws, l => l.Contains("\"AMP: 1000\""));
		Assert.Contains(draws, l => l.Contains("\"Herb\""));
		Press(run, KeyCode.Return);
		Assert.Equal(1, app.shop_sel_flg);
		Press(run, KeyCode.Return);
		Assert.Equal(900, run.Call("sint_get", app, app.kakin_hensu, 0));
		Assert.Equal(15, app.scr_flg[660]);
		short[] saved = new short[16];
		run.Call("data_idx_load_short", app, saved, 6, 32);
		Assert.Equal(900, run.Call("sint_get", app, saved, 0));
	}

	[Fact]
	public void The_shop_refuses_what_the_amp_does_not_cover_caps_the_count_and_closes_on_back()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		run.Call("sint_add", app, app.kakin_hensu, 0, 250);
		app.scr_flg[660] = 95;
		run.Call("menu_kakin_init", app);
		// Revival Feathers (300) are past 250: no question.
		Press(run, KeyCode.DownArrow);
		Assert.Equal(2, app.itemIdx);
		Press(run, KeyCode.Return);
		Assert.Equal(0, app.selSys);
		// Herbs: Back closes the question, No buys nothing, yes buys ten, which stop at 99.
		Press(run, KeyCode.UpArrow);
		Press(run, KeyCode.Return);
		Assert.Equal(1, app.selSys);
		Press(run, KeyCode.X);
		Assert.Equal(0, app.selSys);
		Assert.Equal(1, run.Get<int>("delegate_idx"));
		Press(run, KeyCode.Return);
		Press(run, KeyCode.RightArrow);
		Press(run, KeyCode.Return);
		Assert.Equal(250, run.Call("sint_get", app, app.kakin_hensu, 0));
		Press(run, KeyCode.Return);
		Press(run, KeyCode.Return);
		Assert.Equal(99, app.scr_flg[660]);
		Assert.Equal(150, run.Call("sint_get", app, app.kakin_hensu, 0));
		CloseDialog(run);
		// At the most held they are not sold; Back leaves the shop.
		Press(run, KeyCode.Return);
		Assert.Equal(0, app.selSys);
		Press(run, KeyCode.X);
		Assert.Equal(0, run.Get<int>("delegate_idx"));
		Assert.Equal(0, app.kakin_shop_flg);
		Assert.Equal(12, app.selMnu);
	}

	[Fact]
	public void The_review_question_of_the_title_returns_to_the_title()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		// As phase 80 sets it, and phase 81's frame.
		app.selGrp = 5;
		app.selSys = 1;
		app.gamPha = 81;
		run.Call("kakin_menu_draw", app, 0);
		Assert.Contains(Draws(run), l => l.Contains("\"Would you like to review this game?\""));
		run.Frames(1, KeyCode.Return);
		run.Call("kakin_chk_ctrl", app);
		Assert.Equal(6, app.gamPha);
		Assert.Equal(1, app.review_flg);
		app.gamPha = 81;
		app.review_flg = 0;
		run.Frames(1);
		run.Frames(1, KeyCode.X);
		run.Call("kakin_chk_ctrl", app);
		Assert.Equal(6, app.gamPha);
		Assert.Equal(0, app.review_flg);
	}

	[Fact]
	public void The_battle_target_starts_on_the_first_one_the_skill_can_aim_at()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		app.btl_ply_max = 2;
		app.btl_act_que_tbl[0] = 1;
		app.btl_chr_hp[0] = 0;
		app.btl_chr_hp[1] = 30;
		app.btl_chr_hp[3] = 12;
		int[] tag = new int[4];
		short[] skill = { 0, 10, 11, 12 };
		for (int i = 0; i < 4; i++)
		{
			app.btl_chr_skill[1] = skill[i];
			run.Call("fast_tag_set", app, 0);
			tag[i] = run.Get<int>("btl_tag_idx");
		}
		// A monster, the actor, the fallen member, everyone.
		Assert.Equal(new[] { 3, 1, 0, -1 }, tag);
		Assert.True(app.tag_set_flg);
	}
}
