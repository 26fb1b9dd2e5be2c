using System.Linq;
using UnityEngine;
using Xunit;

// Battles of the new game's party, from the encounter to the field.
public class BattleTests
{
	static Run NewGame()
	{
		var run = new Run();
		run.Call("game_data_init", run.app);
		run.Call("char_font_set", run.app, 1);
		run.Call("set_seed", run.app, 0, 1);
		run.Lines();
		return run;
	}

	static void Step(Run run, params KeyCode[] keys)
	{
		run.Frames(1, keys);
	}

	// Frames until the phase, with key pressed and let go by turns.
	static void Until(Run run, System.Func<bool> done, KeyCode key = KeyCode.None)
	{
		for (int n = 0; n < 3000 && !done(); n++)
		{
			Step(run, n % 2 == 0 ? key : KeyCode.None);
		}
		Assert.True(done());
	}

	static void Press(Run run, KeyCode key)
	{
		Step(run, key);
		Step(run);
	}

	static bool Asking(Run run)
	{
		return run.app.gamPha == 34 && run.app.btl_pha == 2;
	}

	[Fact]
	public void An_attack_each_turn_wins_and_the_party_returns_to_the_field_with_the_gold()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		run.Call("btl_encount", app, new[] { 0 }, true);
		Until(run, () => Asking(run));
		Assert.Equal(3, run.Get<gameSystem.SHARED_DATA>("shared_data").bgm_no);
		// Attack, then the first monster: the log says so.
		Press(run, KeyCode.Return);
		Assert.Equal(7, app.btl_pha);
		Press(run, KeyCode.Return);
		Step(run);
		Step(run);
		string[] lines = run.Lines();
		Assert.Contains(lines, l => l.Contains("text 100 52 \"Chara 1 attacks!\""));
		Assert.Contains(lines, l => l.Contains("text 100 82 \"Monster 1 takes "));
		// The status panel: the HP, MP and BP labels and numbers.
		foreach (string n in new[] { "text 191 421 \"H\"", "text 191 452 \"M\"", "text 191 483 \"B\"", "text 245 452 \"12\"" })
			Assert.Contains(lines, l => l.Contains(n));
		Until(run, () => app.gamPha == 37, KeyCode.Return);
		Until(run, () => app.gamPha == 71, KeyCode.Return);
		Assert.Equal(508, run.Call("sint_get", app, app.scr_hensu, 308));
		Assert.False(app.battle_flg);
		// Monster 0 is in the bestiary, and the party keeps the HP it had left.
		Assert.Equal(1, gameSystem.byte_bit_get(app, app.scr_flg, 1331, 100, 0));
		Assert.Equal(app.btl_chr_hp[0], app.scr_hensu[394]);
		Assert.True(app.scr_hensu[394] < 60);
	}

	[Fact]
	public void Fleeing_through_the_escape_icon_ends_the_battle_as_it_was()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		run.Call("btl_encount", app, new[] { 0 }, true);
		Until(run, () => Asking(run));
		// Left to the left side, left again to the escape icon; its question; yes.
		Press(run, KeyCode.LeftArrow);
		Press(run, KeyCode.LeftArrow);
		Assert.Equal(1, app.btl_com_pha);
		Press(run, KeyCode.Return);
		Assert.Equal(49, app.btl_pha);
		Press(run, KeyCode.Return);
		Until(run, () => app.gamPha == 71);
		Assert.Equal(500, run.Call("sint_get", app, app.scr_hensu, 308));
		Assert.Equal(0, gameSystem.byte_bit_get(app, app.scr_flg, 1331, 100, 0));
	}

	[Fact]
	public void Without_an_escape_the_icon_is_not_reached()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		run.Call("btl_encount", app, new[] { 0 }, false);
		Until(run, () => Asking(run));
		Press(run, KeyCode.LeftArrow);
		Press(run, KeyCode.LeftArrow);
		Assert.Equal(0, app.btl_com_pha);
		Assert.Equal(1, app.selBtlBk);
	}

	[Fact]
	public void A_fallen_party_leads_to_the_game_over_and_a_retry_starts_the_battle_again()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		app.scr_hensu[394] = 1;
		// Monster 1 is faster than the party: it strikes first.
		run.Call("btl_encount", app, new[] { 1 }, true);
		Until(run, () => app.gamPha == 38);
		Assert.Equal(0, app.btl_chr_hp[0]);
		Assert.True(app.btl_end_flg);

		// Retry asks first; No leaves the choice open, Yes fights again.
		Until(run, () => app.gamPha == 39 && app.q_active == 1);
		Press(run, KeyCode.DownArrow);
		Press(run, KeyCode.Return);
		Assert.Equal(2, app.q_active2);
		Assert.Equal(0, app.q_selAsk);
		Press(run, KeyCode.DownArrow);
		run.Lines();
		Step(run);
		// The chosen answer's band stands out.
		Assert.Contains(run.Lines(), l => l.Contains("fill 82 370 800x42 #3060C0"));
		Press(run, KeyCode.Return);
		Assert.Equal(0, app.q_active2);
		Assert.Equal(39, app.gamPha);
		Press(run, KeyCode.Return);
		Press(run, KeyCode.Return);
		Until(run, () => app.gamPha == 34);
		Assert.Equal(1, app.btl_chr_hp[0]);
		Assert.Equal(120, app.btl_chr_hp[1]);
	}

	[Fact]
	public void A_game_loaded_from_the_title_after_a_game_over_is_no_longer_in_battle()
	{
		if (Run.Elsewhere(this)) return;
		Run run = SaveTests.NewField();
		gameSystem.GameLib app = run.app;
		run.Call("game_save", app, 0);
		short hp = app.scr_hensu[394];
		run.Call("set_seed", app, 0, 1);
		app.scr_hensu[394] = 1;
		run.Call("btl_encount", app, new[] { 1 }, true);
		Until(run, () => app.gamPha == 39 && app.q_active == 1);
		// Title, and yes.
		Press(run, KeyCode.DownArrow);
		Press(run, KeyCode.DownArrow);
		Press(run, KeyCode.Return);
		Assert.Equal(3, app.q_active2);
		Press(run, KeyCode.Return);
		Until(run, () => app.gamPha == 7);
		// The title's load entry, and No.01.
		app.title_jump = 1;
		app.gamPha = 20;
		Until(run, () => app.gamPha == 11, KeyCode.Return);
		Until(run, () => app.gamPha == 13);
		// The field menu's status panel shows the saved HP in white.
		run.Frames(6);
		Press(run, KeyCode.Z);
		run.Lines();
		run.Frames(1);
		Assert.Contains(run.Lines(), l => l.Contains("draw text 153 479 \"" + hp + "\" #FFFFFF"));
	}

	[Fact]
	public void On_a_first_run_two_blows_of_the_same_character_can_differ()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		run.Call("game_data_init", app);
		run.Call("btl_encount", app, new[] { 0 }, true);
		Until(run, () => Asking(run));
		var dams = Enumerable.Range(0, 20).Select(n => (int)run.Call("btl_atk_dam_get", app, 0, 1)).Distinct();
		Assert.True(dams.Count() > 1);
	}

	[Fact]
	public void The_fastest_act_first_and_blows_follow_attack_defence_guard_and_rows()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		run.Call("btl_encount", app, new[] { 0, 1, 0, 2 }, true);
		Until(run, () => app.gamPha == 34);
		Step(run);
		// Speeds: the party 7, monsters 5, 9, 5, 6.
		Assert.Equal(new short[] { 2, 0, 4, 1, 3 }, app.btl_act_que_tbl.Take(5).ToArray());
		// STR 8 and the sword's 10, less half of monster 0's 4, and up to 18/8 more.
		for (int n = 0; n < 20; n++)
		{
			int dam = (int)run.Call("btl_atk_dam_get", app, 0, 1);
			Assert.InRange(dam, 16, 18);
		}
		app.btl_chr_flg[1] |= 16;
		Assert.InRange((int)run.Call("btl_atk_dam_get", app, 0, 1), 8, 9);
		// Monster 0 hits for 8 less half of VIT 6 and the armour's 5, never under 1.
		Assert.InRange((int)run.Call("btl_atk_dam_get", app, 1, 0), 3, 4);
		app.scr_hensu[490] = 100;
		Assert.Equal(1, (int)run.Call("btl_atk_dam_get", app, 1, 0));
		// The rear row (monster 2 in area 3) is out of reach while the front one stands.
		Assert.Equal(0, run.Call("btl_atk_chk", app, 4));
		app.btl_chr_hp[1] = app.btl_chr_hp[2] = app.btl_chr_hp[3] = 0;
		Assert.Equal(1, run.Call("btl_atk_chk", app, 4));
	}

	[Fact]
	public void Magic_from_the_magic_menu_costs_mp_and_hurts_the_monster()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		run.Call("btl_encount", app, new[] { 0 }, true);
		Until(run, () => Asking(run));
		// Down twice to Magic; Flame; the monster.
		Press(run, KeyCode.DownArrow);
		Press(run, KeyCode.DownArrow);
		Assert.Equal(1, app.selBtlBk);
		Press(run, KeyCode.Return);
		Assert.Equal(1, run.Get<int>("delegate_idx"));
		Press(run, KeyCode.Return);
		Assert.Equal(7, app.btl_pha);
		Press(run, KeyCode.Return);
		Assert.Equal(0, run.Get<int>("delegate_idx"));
		Assert.Equal(8, app.btl_chr_sp_write[0]);
		// INT 5 twice, less half the monster's wisdom 3.
		Assert.InRange(app.btl_chr_hp[1], 60 - 10, 60 - 9);
	}

	[Fact]
	public void A_herb_from_the_item_list_heals_the_member_chosen()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		app.scr_hensu[394] = 20;
		run.Call("btl_encount", app, new[] { 0 }, true);
		Until(run, () => Asking(run));
		Press(run, KeyCode.DownArrow);
		Assert.Equal(4, app.selBtlBk);
		Press(run, KeyCode.Return);
		Press(run, KeyCode.Return);
		Assert.Equal(6, app.btl_pha);
		Press(run, KeyCode.Return);
		Assert.Equal(4, app.scr_flg[660]);
		Assert.Equal(60, app.btl_chr_hp[0]);
	}

	[Fact]
	public void Auto_fights_on_without_input_until_the_end_and_back_stops_it()
	{
		if (Run.Elsewhere(this)) return;
		Run run = NewGame();
		gameSystem.GameLib app = run.app;
		run.Call("btl_encount", app, new[] { 0, 0 }, true);
		Until(run, () => Asking(run));
		Press(run, KeyCode.LeftArrow);
		Assert.Equal(7, app.selBtlBk);
		Press(run, KeyCode.Return);
		Assert.True(app.btl_auto_flg);
		Until(run, () => app.gamPha == 37);

		run.Call("btl_encount", app, new[] { 0, 0 }, true);
		Until(run, () => Asking(run));
		Press(run, KeyCode.LeftArrow);
		Press(run, KeyCode.Return);
		Press(run, KeyCode.X);
		Assert.False(app.btl_auto_flg);
		Until(run, () => Asking(run));
		Assert.Equal(0, app.btl_act_que_tbl[0]);
	}
}
