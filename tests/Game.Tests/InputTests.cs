/*
 * Drives the game through Run and checks key input, the touch areas, the soft key label, the
 * system save records and the button settings screen. Each test first reruns itself in an isolated
 * load context through Run.Elsewhere, so its statics start fresh. Run.Frames feeds held keys for a
 * number of frames. Reflection calls through Run.Call and Run.Get reach the private screen methods
 * and fields. Saved records are read back into a fresh GameLib to show they reached the save
 * folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Input, the system save records and the button settings screen.
public class InputTests
{
	[Fact]
	public void A_held_key_is_held_every_frame_and_new_once()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		run.Frames(1, KeyCode.RightArrow);
		// A key held on its first frame sets its bit (64 for the right arrow) in both the
		// new-press mask joyTrg and the held mask joyCnt.
		Assert.Equal(64, run.app.joyTrg);
		Assert.Equal(64, run.app.joyCnt);
		run.Frames(1, KeyCode.RightArrow);
		Assert.Equal(0, run.app.joyTrg);
		Assert.Equal(64, run.app.joyCnt);
		run.Frames(1, KeyCode.RightArrow, KeyCode.Return);
		// Right is already held, so only the Return bit is new.
		Assert.Equal(gameSystem._KEY_DIR_SELECT, run.app.joyTrg);
		Assert.Equal(64 | gameSystem._KEY_DIR_SELECT, run.app.joy);
		run.Frames(1);
		Assert.Equal(0, run.app.joy);
		run.Frames(1, KeyCode.X);
		Assert.Equal(gameSystem._KEY_DIR_SOFT1, run.app.joyTrg);
	}

	[Fact]
	public void While_joy_wait_counts_down_no_key_gets_through()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		// Two frames are swallowed; the third frame's still-held key then counts as a new press.
		run.app.joy_wait = 2;
		run.Frames(2, KeyCode.UpArrow);
		Assert.Equal(0, run.app.joyCnt);
		run.Frames(1, KeyCode.UpArrow);
		Assert.Equal(1, run.app.joyTrg);
	}

	[Fact]
	public void A_click_presses_the_touch_key_registered_under_it()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		// The area registered last lies on top.
		gameSystem.sys_key_req(14, 0, 0, 960, 640, 1, 2);
		gameSystem.sys_key_req(15, 100, 100, 200, 100, 1, 2);
		run.player.Click(150, 150);
		Assert.Equal(gameSystem._KEY_DIR_1, run.app.joyTrg);
		// After this second registration, neither a click outside area 15 nor one inside it
		// presses anything.
		gameSystem.sys_key_req(15, 100, 100, 200, 100, 1, 2);
		run.player.Click(50, 50);
		Assert.Equal(0, run.app.joyTrg);
		run.player.Click(150, 150);
		Assert.Equal(0, run.app.joyTrg);
		// joyTrg adds no bit here, so the _KEY_DIR_1 bit alone maps to index 1.
		Assert.Equal(1, gameSystem.get_sc_key_idx(run.app.joyTrg | gameSystem._KEY_DIR_1));
	}

	[Fact]
	public void A_tap_on_the_soft_key_label_presses_that_soft_key_on_every_screen()
	{
		if (Run.Elsewhere(this)) return;
		// The world map from the field menu: back to the field.
		Run run = SaveTests.NewField();
		gameSystem.GameLib app = run.app;
		MenuTests.Keys(run, KeyCode.Z, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
		run.Frames(2);
		Assert.Equal(41, app.gamPha);
		run.player.Click(30, 620);
		// Bounded wait for the phase change, so a failure ends in the assert rather than a hang.
		for (int n = 0; n < 100 && app.gamPha != 13; n++) run.Frames(1);
		Assert.Equal(13, app.gamPha);
		// The system menu over the field menu: one screen closes.
		run = SaveTests.NewField();
		app = run.app;
		MenuTests.Keys(run, KeyCode.Z, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.Return);
		run.Frames(6);
		Assert.Equal(1, run.Get<int>("delegate_idx"));
		run.player.Click(30, 620);
		Assert.Equal(0, run.Get<int>("delegate_idx"));
		// Bit 1 of mnuFlg still set shows that the field menu under the closed screen stays open.
		Assert.Equal(1, app.mnuFlg & 1);
		// The difficulty screen, as the title's new game entry leaves it: back to the title.
		app.gamPha = 57;
		app.sftKeyChg = 3;
		run.Call("icade_key_csr_init");
		run.Frames(2);
		run.player.Click(30, 620);
		Assert.Equal(6, app.gamPha);
	}

	[Fact]
	public void The_system_save_is_read_back_as_it_was_written()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		app.sys_save[31] = 1;
		app.sys_save[255] = -7;
		run.game.bdat_set(app, app.sys_save, 110, unchecked((int)0xDEADBEEF), 4);
		run.game.data_idx_save(app, app.sys_save, 0, 0, 256);
		var fresh = new gameSystem.GameLib();
		run.game.data_idx_load(fresh, fresh.sys_save, 0, fresh.sys_save.Length);
		Assert.Equal(app.sys_save, fresh.sys_save);
		// The record's bytes go to rec0.dat, and byte 110 holds 0xEF, the lowest byte of the
		// value.
		Assert.Equal(0xEF, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "rec0.dat"))[110]);
		Assert.Equal(unchecked((int)0xDEADBEEF), run.game.bdat_get(fresh, fresh.sys_save, 110, 4));
		var none = new sbyte[4] { 1, 1, 1, 1 };
		// Record 3 was never written, and loading it zeroes the whole buffer.
		run.game.data_idx_load(app, none, 3, 4);
		Assert.Equal(new sbyte[4], none);
	}

	[Fact]
	public void Values_of_two_words_carry_and_keep_their_bits()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		run.game.sint_add(app, app.kakin_hensu, 0, 0xFFFF);
		run.game.sint_add(app, app.kakin_hensu, 0, 2);
		// 0xFFFF + 2 = 0x10001: the low word is 1 and the carry makes the high word at index 1
		// equal 1.
		Assert.Equal(0x10001, run.game.sint_get(app, app.kakin_hensu, 0));
		Assert.Equal(1, app.kakin_hensu[1]);
		Assert.True(run.game.sint_cmp(app, app.kakin_hensu, 0, 0x10002) < 0);
		run.game.data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
		var fresh = new gameSystem.GameLib();
		// The load length is kakin_hensu.Length * 2.
		run.game.data_idx_load_short(fresh, fresh.kakin_hensu, 6, fresh.kakin_hensu.Length * 2);
		Assert.Equal(app.kakin_hensu, fresh.kakin_hensu);
		app.scr_hensu[603] = 0x0004;
		// Bit 18 is bit 2 of the second word (18 - 16), which 0x0004 sets; bit 2 of the first
		// word, index 602, is clear.
		Assert.Equal(1, run.game.sint_bit_get(app, app.scr_hensu, 602, 15, 18));
		Assert.Equal(0, run.game.sint_bit_get(app, app.scr_hensu, 602, 15, 2));
	}

	[Fact]
	public void Button_settings_swap_two_buttons_and_keep_them()
	{
		if (Run.Elsewhere(this)) return;
		var run = new Run();
		gameSystem.GameLib app = run.app;
		app.bk_gamPha = 17;
		run.Call("icade_config_init", app);
		run.Frames(1, KeyCode.DownArrow);
		run.Call("icade_config_ctrl", app);
		run.Frames(1);
		// Clears the output captured so far, so the later Lines call sees only what follows.
		run.Lines();
		run.Frames(1, KeyCode.Return);
		run.Call("icade_config_ctrl", app);
		run.Frames(1);
		// Down then Return swapped the two mappings, 4 and 5.
		Assert.Equal(5, app.sys_save[102]);
		Assert.Equal(4, app.sys_save[103]);
		Assert.Contains(run.Lines(), l => l.Contains("\"Button Settings\""));
		var fresh = new gameSystem.GameLib();
		run.game.data_idx_load(fresh, fresh.sys_save, 0, fresh.sys_save.Length);
		Assert.Equal(5, fresh.sys_save[102]);
		// Now "B" confirms and Enter goes back; on End, "B" leaves.
		run.Frames(1, KeyCode.Return);
		Assert.Equal(gameSystem._KEY_DIR_SOFT1, run.app.joyTrg);
		for (int i = 0; i < 2; i++)
		{
			run.Frames(1, KeyCode.DownArrow);
			run.Call("icade_config_ctrl", app);
			run.Frames(1);
		}
		run.Frames(1, KeyCode.X);
		run.Call("icade_config_ctrl", app);
		// Leaving returns to the phase stored in bk_gamPha before init.
		Assert.Equal(17, app.gamPha);
	}
}
