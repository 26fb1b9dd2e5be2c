/*
 * Runs two screens of the in-game menu: the quest memo screen, which lists story or subquest
 * entries, and the record screen, which shows two pages of counters. menu_memo_draw draws a
 * two-button row that sets app.selSys, and menu_quest_init turns selSys into show_quest and builds
 * the quest list. After that, menu_quest_ctrl and menu_quest_draw share a small set of state.
 * itemIdx is the chosen entry and itemIdxSta is the shown page. menu_pos_add_x and menu_pos_spd_x
 * drive the horizontal slide, and menu_flick_jump_idx holds a pending jump target, with -1 meaning
 * none. The ctrl functions only start slides; the index change is committed when menu_flick_ctrl
 * reports that the slide has ended. menu_rireki_init registers its own ctrl, draw and ret
 * functions through add_menu.
 */
using UnityEngine;

public partial class gameSystem {

void	menu_memo_draw( GameLib app )
{
	// page is fixed at 1, so each button's x, width and spacing come from row 1 of
	// sel_btn_pos_tbl; a=0 and a=1 give the two buttons side by side.
	int	a, b, x, y, h, i, page = 1;

	/* メニュー */
	for( a = 0; a < 2; a++ ) {
		x = 8 + sel_btn_pos_tbl[page, 0] + (a*sel_btn_pos_tbl[page, 2]);
		y = 556;

		__setColor( app, (int)color_w );

		// Defaults are h (frame flags) 0, i (window flags) 16 and b (brightness) 100. While the
		// row itself has focus (selOptSta 0), the selected button takes the value from
		// icade_col_par_get(0). While focus is on the list below, every button except the selected
		// one is dimmed to 50.
		h = 0;
		i = 16;
		b = 100;
		if( 0 == app.selOptSta ) {
			if( a == app.selOpt ) {
				b = icade_col_par_get(0);
			}
		} else {
			if( a != app.selOpt ) {
				b = 50;
			}
		}
		// When sys_save[31] is set and the row has focus, the selected button gets extra flag bits
		// and yellow text. menu_quest_draw uses the same bits and the same sys_save[31] check for
		// its search button when the list has focus.
		if( a == app.selOpt && 0 != app.sys_save[31] && 0 == app.selOptSta ) {
			h |= 4;
			i |= 16384;
			__setColor( app, (int)color_y );
		}

		window_draw( app, x, y, sel_btn_pos_tbl[page, 1], 70, i, h, b );
		if (japan) {
			drawString_sub( app, menu_sel_ans_str_tbl[29][a], x+sel_btn_pos_tbl[page, 1]/2, y+24, FNT_SIZ_MC | ANCHOR_HCENTER );
		}
		else {
			drawString_sub( app, e_menu_sel_ans_str_tbl[29][a], x+sel_btn_pos_tbl[page, 1]/2, y+24, FNT_SIZ_MC | ANCHOR_HCENTER );
		}

		// A larger frame, 6 px bigger on each side, marks the button whose list is currently shown
		// (selSys), separately from the cursor highlight.
		if( a == app.selSys ) window_draw( app, x-6, y-6, sel_btn_pos_tbl[page, 1]+12, 82, 256, 11, 100 );
		// Registers a touch area for each button as KEY_DIR_1+a, so button a answers as its own
		// direction key.
		sys_key_req( KEY_DIR_1+a, x, y, sel_btn_pos_tbl[page, 1], 70, 1, 2 );
	}

	// The quest page is drawn on every frame under this row, so the list of the current selSys
	// stays visible while the row has focus.
	menu_quest_draw( app );

}

void	menu_memo_ret( GameLib app )
{
	// A back press first only moves focus from the list back up to the button row. A tap-return
	// skips that step and leaves the screen at once.
	if( 0 != app.selOptSta && !isTapReturn() ) {
		app.selOptSta = 0;
		return;
	}
	// Puts the main menu cursor back on selMnu before kill_menu removes this screen, so the parent
	// menu resumes where it was.
	sel_ctrl_sub_init( app, 2, app.selMnu, 16, 4, 1 );
	app.sub_cock_draw_cancel_flg = 0;
	app.genCnt = 0;

	kill_menu();
}

void	menu_quest_init( GameLib app )
{
	// The button picked in menu_memo_draw decides the list type: 0 builds the story list and 1
	// builds the subquest list. The list functions below branch on show_quest.
	app.show_quest = (sbyte)app.selSys;
	app.sftKeyChg = 3;
	app.sftKeyChg2 = 0;
	app.selCurPos = -1;

	// Both branches build the list and then derive the shown page from get_top_quest_no. A
	// negative result falls back to entry 0. A result at or past the last entry pins itemIdxSta to
	// the last entry, and any other result of 1 or more shows that entry's page. For example, with
	// 5 entries, a top result of 2 gives itemIdxSta 2, and a top result of 7 gives itemIdxSta 4.
	if( 0 == app.show_quest ) {
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		app.have_item_list_max = 0;
		set_quest_list( app, app.selSys );

		app.itemIdx = get_top_quest_no( app );
		if( app.itemIdx < 0 ) {
			app.itemIdx = 0;
		}
		else {
			if( app.have_item_list_max > 1 && app.itemIdx >= app.have_item_list_max-1 ) {
				app.itemIdxSta = app.have_item_list_max-1;
			}
			else if( app.itemIdx >= 1 ) {
				app.itemIdxSta = app.itemIdx;
			}
		}
	}
	else {
		set_quest_list( app, app.selSys );
		app.itemIdxSta = 0;
		app.itemIdx = get_top_quest_no( app );
		if( app.itemIdx < 0 ) {
			app.itemIdx = 0;
		}
		else {
			if( app.have_item_list_max > 1 && app.itemIdx >= app.have_item_list_max-1 ) {
				app.itemIdxSta = app.have_item_list_max-1;
			}
			else if( app.itemIdx >= 1 ) {
				app.itemIdxSta = app.itemIdx;
			}
		}
	}

	// For subquests, genCnt ends up as the number of listed entries whose scr_flg[400+id] equals
	// 1. The ctrl and draw code use that count to decide whether the search button is offered.
	app.genCnt = 0;

	if (japan) {
		app.menu_title = "STORY";
	}
	else {
		app.menu_title = "Story";
	}

	if( 1 == app.show_quest ) {
		for( int n = 0; n < app.have_item_list_max; n++ ) {
			if( 1 == app.scr_flg[400+app.have_item_list[n]] ) app.genCnt++;
		}

		// サブクエストの条件分け
		if (japan) {
			app.menu_title = "クエスト";
		}
		else {
			app.menu_title = "Quest";
		}
	}

	// Flick and page-touch state are reset here so that no drag or slide left over from another
	// screen carries into the new list.
	menu_flick_init(app);
	page_window_touch_init(app);

	// Stays 1 while the quest screen is open; menu_quest_ret and menu_memo_ret set it back to 0.
	app.sub_cock_draw_cancel_flg = 1;
}

void	menu_quest_ctrl( GameLib app )
{
	int	x, y, p, q, up;
	int	show_quest = app.show_quest;

	// Soft keys 106 and 107 are turned into joyCnt bits 128 and 64, but only while no move key is
	// held. The up/down code further down treats those bits as page back and page forward.
	if ((app.joy & DEF_KEY_MOVE) == 0) {
		if (IsButtonDownSoftKey(true, 106)) {
			app.joyCnt |= 128L;
		}
		else if (IsButtonDownSoftKey(true, 107)) {
			app.joyCnt |= 64L;
		}
	}

	// フリック動作
	p = menu_flick_chk(app, app.itemIdxSta, app.have_item_list_max-1);
	if( 0 == p ) {
		// ページ送りボタンのタッチ操作
		if (app.show_quest == 0) {
			// The story list shows ten entries per page indicator step, so the page count rounds
			// up and the current page is itemIdxSta/10. For example, 23 entries give 3 pages, and
			// itemIdxSta 14 lies on page 1. The subquest list uses one page per entry.
			p = page_window_touch_ctrl(app, 480, 94, 28, 36, (app.have_item_list_max + 10 - 1) / 10, app.itemIdxSta / 10);
		} else {
			p = page_window_touch_ctrl(app, 480, 94, 28, 36, app.have_item_list_max, app.itemIdxSta);
		}
		// p is 1-based here. Tapping the page already shown only clears the touch state and starts
		// no slide.
		if( p > 0 ) {
			if (app.show_quest == 0) {
				if ((p - 1) * 10 != app.itemIdxSta) {
					snd_req_sub(app, 22, 1);
					menu_flick_set(app, (p - 1) * 10, app.itemIdxSta, 1, 0);
				} else {
					page_window_touch_init(app);
				}

			}
			else {
				if (p - 1 != app.itemIdxSta) {
					snd_req_sub(app, 22, 1);
					menu_flick_set(app, (p - 1), app.itemIdxSta, 1, 0);
				}
				else {
					page_window_touch_init(app);
				}
			}
		}
	}
	else if (p == 2) {	// 端からフリック
		menu_flick_set(app, 0, app.itemIdxSta, 1, 1);
	}
	else if (p == 3) {	// 端からフリック
		menu_flick_set(app, app.have_item_list_max - 1, app.itemIdxSta, 1, 1);
	}

	// p was reused for the page touch result, so a page tap in this frame also skips all key
	// handling below.
	if( 0 == p ) {
		// 進行中クエスト検索 or サブクエスト検索
		x = 0;
		// The direction-0 trigger counts as a search press only when none of the joyCnt bits in
		// mask 1225 are set.
		if( 0 == (app.joyCnt & 1225L) && 0 != (app.joyTrg & _KEY_DIR_0) ) {
			x = 1;
		}
		if( 0 != ( app.joyTrg & _KEY_DIR_SELECT ) || 0 != x ) {
			// The search is offered only when there is somewhere to go. Story mode needs the
			// cursor to be before the last entry. Subquest mode needs at least two entries with
			// flag 1, or exactly one that is not the current entry. menu_quest_draw uses the same
			// test to show the search button.
			if( (show_quest == 0/*ストーリークエスト*/ && app.itemIdx != app.have_item_list_max-1)
			 || (show_quest == 1/*サブクエスト*/ && (app.genCnt >= 2 || (app.genCnt == 1 && 1 != app.scr_flg[400+app.have_item_list[app.itemIdx]])))) {
				y = get_quest_no_end_num(app, 0, app.itemIdx, 1);
				if( y >= 0 ) {
					snd_req_sub(app, 22, 1);
					q = app.itemIdx;
					up = app.itemIdxSta;
					// When the list has more than one entry, the branches below always leave
					// itemIdxSta equal to y. That value is stored as the jump target, and itemIdx
					// and itemIdxSta are then put back. The real move happens only when
					// menu_flick_ctrl finishes the leftward slide started here.
					app.itemIdx = y;
					if( app.have_item_list_max > 1 ) {
						if( app.itemIdx > app.itemIdxSta ) app.itemIdxSta = app.itemIdx;
						else if( app.itemIdx < app.itemIdxSta ) {
							if( app.itemIdx < 1 ) app.itemIdxSta = 0;
							else app.itemIdxSta = app.itemIdx;
						}
					}
					app.menu_flick_jump_idx = app.itemIdxSta;
					app.menu_pos_add_x = 0;
					app.menu_pos_spd_x = -1;
					app.itemIdx = q;
					app.itemIdxSta = up;
				}
			}
		}
		else if( 0 != (app.joyCnt & 9L) ) {
			snd_req_sub(app, 21, 1);
			app.selOptSta = 0;
			app.selOpt = app.selSys;
			sel_ctrl_sub_init( app, 1, app.selOpt, 2, 1, 1 );
		}
		else if( app.have_item_list_max > 1 ) {
			// Page back slides right (spd +1) to the previous entry. On entry 0 it instead wraps
			// by a flick to the last entry. Page forward does the opposite, wrapping from the last
			// entry to entry 0.
			if( 0 != (app.joyCnt & 128L) || 0 != (app.joyTrg & _KEY_DIR_SC_UP) ) {
				snd_req_sub(app, 21, 1);
				if( app.itemIdx > 0 ) {
					app.menu_pos_add_x = 0;
					app.menu_pos_spd_x = 1;
				}
				else {
					menu_flick_set(app, app.have_item_list_max - 1, app.itemIdxSta, 1, 1);
				}
			}
			else if( 0 != (app.joyCnt & 64L) || 0 != (app.joyTrg & _KEY_DIR_SC_DN) ) {
				snd_req_sub(app, 21, 1);
				if( app.itemIdx < app.have_item_list_max-1 ) {
					app.menu_pos_add_x = 0;
					app.menu_pos_spd_x = -1;
				}
				else {
					menu_flick_set(app, 0, app.itemIdxSta, 1, 1);
				}
			}
		}
	}

	// menu_flick_ctrl moves itemIdxSta along the slide and returns nonzero once the slide ends. A
	// pending jump target then replaces both indices and is cleared to -1; otherwise the cursor
	// simply follows the page.
	p = menu_flick_ctrl(app, ref app.itemIdxSta, 1);
 	if( 0 != p ) {
		if( app.menu_flick_jump_idx >= 0 ) {
			app.itemIdx = app.itemIdxSta = app.menu_flick_jump_idx;
			app.menu_flick_jump_idx = -1;
		}
		else {
			app.itemIdx = app.itemIdxSta;
		}
	}
}

void	menu_quest_draw( GameLib app )
{
	int	a, b, w, h, x, y, i, p, q, r, t, up, uv;
	int	show_quest = app.show_quest;
	string	z;
	string	str;

	int ilp_max = 1;

	x = 24;
	y = 130;
	w = 916;
	h = 410;
	window_draw( app, x, y, w, h, 4, 1, 100 );

	int		ah = 0;
	// ah is 1 only when the list has focus and holds exactly one entry. It is passed on to
	// page_window_draw.
	if( 1 == app.selOptSta && 1 == app.have_item_list_max ) {
		ah = 1;
	}

	if( 0 == show_quest ) {
		if( app.menu_flick_jump_idx >= 0 ) {
			page_window_draw(app, 960/2, 94, 28, 36, (app.have_item_list_max + 10 - 1) / 10, app.menu_flick_jump_idx / 10, 0, 960, ah);
		}
		else {
			// The story page indicator slides only when the item slide also crosses a group of
			// ten. A left slide moves it only from the last entry of a group, and a right slide
			// only from the first. For example, sliding from itemIdxSta 9 to 10 moves the
			// indicator, while sliding from 4 to 5 does not.
			p = 0;
			if( 0 > app.menu_pos_add_x ) {
				if( 0 == (app.itemIdxSta + 1) % 10 ) p = app.menu_pos_add_x;
			}
			else if( 0 < app.menu_pos_add_x ) {
				if( 0 == (app.itemIdxSta) % 10 ) p = app.menu_pos_add_x;
			}
			if( 0 == app.selOptSta ) {
				if( 0 == p ) {
					ah = -1;
				}
			}
			page_window_draw(app, 960 / 2, 94, 28, 36, (app.have_item_list_max + 10 - 1) / 10, app.itemIdxSta / 10, p, 960, ah);
		}

		__setColor(app, color_w);

		// Draws the position as a counter in the form "current/total" in the top right, using
		// itemIdxSta+1 so the count starts at 1.
		draw_kazu_str_sub( app, app.itemIdxSta+1, 1, 776, 94, 1, FNT_SIZ_MC, 20 );
		if( japan ) {
			drawString_sub( app, "／", 800, 94, FNT_SIZ_MC );
		}
		else {
			drawString_sub( app, "/", 800, 94, FNT_SIZ_MC );
		}
		draw_kazu_str_sub( app, app.have_item_list_max, 1, 864, 94, 1, FNT_SIZ_MC, 20 );
	}
	else {
		if( app.menu_flick_jump_idx >= 0 ) {
			page_window_draw(app, 960 / 2, 94, 28, 36, app.have_item_list_max, app.menu_flick_jump_idx, 0, 960, ah);
		}
		else {
			if( 0 == app.selOptSta && 0 == app.menu_pos_add_x ) {
				ah = -1;
			}
			page_window_draw(app, 960/2, 94, 28, 36, app.have_item_list_max, app.itemIdxSta, app.menu_pos_add_x, 960, ah);
		}
	}

	if( 0 < app.have_item_list_max ) {
		// During a slide, queued drawing is flushed and drawing is pointed at a shifted area with
		// clipping off. Two pages are then drawn, so the neighbouring entry can enter from off
		// screen. y is reset so that it becomes -screen_ofy.
		if( 0 != app.menu_pos_add_x ) {
			req_flush(1);
			g2d_req_init(layer_zoom[cam_layer],screen_ofx,y-screen_ofy,960,410,480,205);
			clip_enable_flg = false;

			x -= screen_ofx;
			y -= y + screen_ofy;
			ilp_max = 2;
		}

		uv = app.itemIdxSta;
		a = app.have_item_list[uv];

		for( up = 0; up < ilp_max; up++ ) {

			// Each pass places its page 960 px from the last. p is -1 only on the second pass of a
			// right slide, so the previous entry is drawn on the left. For example, with
			// itemIdxSta 3 and add_x -200, entry 3 is drawn at x-200 and entry 4 at x+760. A
			// pending jump draws the jump target as the second page instead.
			w = x + app.menu_pos_add_x;
			p = 1;
			if( 1 == up && 0 < app.menu_pos_add_x ) {
				p = -1;
			}
			if( app.menu_flick_jump_idx >= 0 && up > 0 ) {
				uv = app.menu_flick_jump_idx;
			}
			else {
				uv = uv+(up*p);
			}
			w = w+((960)*(up*p));

			a = app.have_item_list[uv];

			__setColor( app, 0xFFB000 );

			setShadowColor(app, @color_k);
			if (japan) {
				if (app.show_quest == 0) {
					// The shown number is the entry's position in quest_narabi_tbl plus 1. For
					// subquests, 96 is subtracted from that number.
					r = System.Array.IndexOf(quest_narabi_tbl, (short)a);
					z = string.Format("メインクエスト{0}", get_str_large_num(app, r+1, 2));
					drawString_sub(app, z, w + 456, y + 18, FNT_SIZ_MC | ANCHOR_HCENTER);
				}
				else {
					r = System.Array.IndexOf(quest_narabi_tbl, (short)a);
					z = string.Format("クエスト{0}", get_str_large_num(app, r + 1 - 96, 2));
					drawString_sub(app, z, w + 456, y + 18, FNT_SIZ_MC | ANCHOR_HCENTER);
				}
			}
			else {
				if (app.show_quest == 0) {
					r = System.Array.IndexOf(quest_narabi_tbl, (short)a);
					z = string.Format("Main Quest {0}", get_str_large_num(app, r + 1, 2));
					drawString_sub(app, z, w + 456, y + 18, FNT_SIZ_MC | ANCHOR_HCENTER);
				}
				else {
					r = System.Array.IndexOf(quest_narabi_tbl, (short)a);
					z = string.Format("Subquest {0}", get_str_large_num(app, r + 1 - 96, 2));
					drawString_sub(app, z, w + 456, y + 18, FNT_SIZ_MC | ANCHOR_HCENTER);
				}
			}

			// While the quest's flag is 0, only its number header is drawn; the name, status,
			// details and kill count are all skipped.
			if (app.scr_flg[400 + a] == 0) {
				continue;
			}

			__setColor(app, color_w);
			if (japan) {
				drawString_sub(app, get_pname_chg(app, quest_name_tbl[a]), w + 456, y + 18 + 30 + 15, FNT_SIZ_MC | ANCHOR_HCENTER);
			}
			else {
				drawString_sub(app, get_pname_chg(app, e_quest_name_tbl[a]), w + 456, y + 18 + 30 + 15, FNT_SIZ_MC | ANCHOR_HCENTER);
			}

			if (show_quest == 1) {
				// For subquests, flag 2 adds a red status label and flag 3 adds a green one at the
				// top left of the card.
				if (app.scr_flg[400 + a] == 2) {
					__setColor(app, color_r);
					setShadowColor(app, @color_k);
					if (japan) {
						drawString_sub(app, "解決済み", w + 38 + 48, y + 13, FNT_SIZ_MC | ANCHOR_HCENTER);
					}
					else {
						drawString_sub(app, "Resolved", w + 38 + 48, y + 13, FNT_SIZ_MC | ANCHOR_HCENTER);
					}
					__setColor(app, color_w);
				}
				else if (app.scr_flg[400 + a] == 3) {
					__setColor(app, color_g);
					setShadowColor(app, @color_k);
					if (japan) {
						drawString_sub(app, "再受付可能", w + 38 + 48, y + 13, FNT_SIZ_MC | ANCHOR_HCENTER);
					}
					else {
						drawString_sub(app, "Available", w + 38 + 48, y + 13, FNT_SIZ_MC | ANCHOR_HCENTER);
					}
					__setColor(app, color_w);
				}
			}

			// クエスト詳細
			__setColor(app, color_w);
			// Story entries draw every description line centred, 30 px apart, from y+109 down.
			if( 0 == show_quest ) {
				int	x1 = w+456, xw = FNT_SIZ_MC | ANCHOR_HCENTER;
				if (japan) {
					i = quest_setumei_tbl[a].Length;
					for (t = 0; t < i; t++) {
						drawString_sub(app, get_quest_setumei_chg(app, quest_setumei_tbl[a][t]), x1, y + 79 + 30 + t * 30, xw);
					}
				}
				else {
					i = e_quest_setumei_tbl[a].Length;
					for (t = 0; t < i; t++) {
						drawString_sub(app, get_quest_setumei_chg(app, e_quest_setumei_tbl[a][t]), x1, y + 79 + 30 + t * 30, xw);
					}
				}

			}
			else {
				int	qYoffset = 16;
				if ((japan && quest_setumei_tbl[a].Length >= 2) ||
					(!japan && e_quest_setumei_tbl[a].Length >= 2)) {
					__setColor(app, color_y);

					int	szLen1 = 0, szLen2 = 0;

					if (japan) {
						szLen1 += get_str_width("■依頼主：") + get_str_width(quest_setumei_tbl[a][0]);
						szLen2 += get_str_width("■場所：") + get_str_width(quest_setumei_tbl[a][1]);
					}
					else {
						szLen1 += get_str_width("■Client：") + get_str_width(e_quest_setumei_tbl[a][0]);
						szLen2 += get_str_width("■Location") + get_str_width(e_quest_setumei_tbl[a][1]);
					}

					int	drawX = w + 456 - szLen1 / 2;
					int	drawX2 = w + 456 - szLen2 / 2;
					if (japan) {
						drawString_sub(app, "■依頼主", drawX, y + 79 + 30, FNT_SIZ_MC);
						__setColor(app, 0x00FFFF);

						drawString_sub(app, "■場所", drawX2, y + 79 + 60, FNT_SIZ_MC);
						__setColor(app, 0xFFFFFF);

						drawString_sub(app, "：" + quest_setumei_tbl[a][0], drawX + get_str_width("■依頼主"), y + 79 + 30, FNT_SIZ_MC);
						drawString_sub(app, "：" + quest_setumei_tbl[a][1], drawX2  + get_str_width("■場所"), y + 79 + 60, FNT_SIZ_MC);
					}
					else {
						drawString_sub(app, "■Client", drawX, y + 79 + 30, FNT_SIZ_MC);
						__setColor(app, 0x00FFFF);

						drawString_sub(app, "■Location", drawX2, y + 79 + 60, FNT_SIZ_MC);
						__setColor(app, 0xFFFFFF);

						drawString_sub(app, "：" + e_quest_setumei_tbl[a][0], drawX + get_str_width("■Client"), y + 79 + 30, FNT_SIZ_MC);
						drawString_sub(app, "：" + e_quest_setumei_tbl[a][1], drawX2 + get_str_width("■Location") , y + 79 + 60, FNT_SIZ_MC);
					}
				}

				if ((japan && quest_setumei_tbl[a].Length >= 5) ||
					(!japan && e_quest_setumei_tbl[a].Length >= 5)) {
					int x1 = w + 456, xw = FNT_SIZ_MC | ANCHOR_HCENTER;
					for (t = 0; t < 3; t++) {
						if (japan) {
							drawString_sub(app, get_quest_setumei_chg(app, quest_setumei_tbl[a][t + 2]), x1, y + 79 + 30 * (3 + t)+qYoffset, xw);
						}
						else {
							drawString_sub(app, get_quest_setumei_chg(app, e_quest_setumei_tbl[a][t + 2]), x1, y + 79 + 30 * (3 + t) + qYoffset, xw);
						}
					}
				}
				qYoffset += 16;

				__setColor(app, 0xFFB000);
				if (japan) {
					drawString_sub(app, "報酬", w + 456, y + 288 - 60 + 30 + qYoffset, FNT_SIZ_MC | ANCHOR_HCENTER);
				}
				else {
					drawString_sub(app, "Prize: ", w + 456, y + 288 - 60 + 30 + qYoffset, FNT_SIZ_MC | ANCHOR_HCENTER);
				}

				if ((japan && quest_setumei_tbl[a].Length >= 7) ||
					(!japan && e_quest_setumei_tbl[a].Length >= 7)) {
					__setColor(app, color_w);
					for (t = 0; t < 2; t++) {
						if (japan) {
							drawString_sub(app, get_quest_setumei_chg(app, quest_setumei_tbl[a][5 + t]), w + 456, y + 288 + 30 * t + qYoffset, FNT_SIZ_MC | ANCHOR_HCENTER);
						}
						else {
							drawString_sub(app, get_quest_setumei_chg(app, e_quest_setumei_tbl[a][5 + t]), w + 456, y + 288 + 30 * t + qYoffset, FNT_SIZ_MC | ANCHOR_HCENTER);
						}
					}
				}
			}
			
			// 討伐数不足なら残りの討伐数
			__setColor(app, color_w);
			// Each row of sub_quest_mon_cnt is read as [quest id, gate flag index, required count,
			// counter flag index]. The remaining kill count is shown only when the gate flag is
			// positive, and only the first matching row with an open gate is used.
			for( p = 0; p < sub_quest_mon_cnt.GetLength(0); p++ ) {
				if( a == sub_quest_mon_cnt[p,0] ) {
					if( 0 < app.scr_flg[sub_quest_mon_cnt[p,1]] ) {
						b = sub_quest_mon_cnt[p,2];	// 必要数
						q = app.scr_flg[sub_quest_mon_cnt[p,3]];
						if (japan) {
							str = string.Format("残り討伐数：{0}", get_str_large_num(app, b - q, 1));
							drawString(str, w + 168, y + 79 + 270);
						}
						else {
							str = string.Format("Left to kill:  {0}", get_str_large_num(app, b - q, 1));
							drawString(str, w + 168, y + 79 + 270);
						}
						break;
					}
				}
			}
		}

		// Restores the normal drawing area and clipping once the two-page slide pass is done.
		if( 0 != app.menu_pos_add_x ) {
			req_flush(1);
			g2d_req_init(layer_zoom[cam_layer]);
			clip_enable_flg = true;
		}

		if( app.have_item_list_max > 1 ) {
			drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);

			// 受注済みクエストの検索ボタン
			__setColor( app, color_w );
			setShadowColor(app, @color_k);

			p = 16;
			q = 0;
			// The search button is drawn highlighted under the same sys_save[31] condition that
			// menu_memo_draw uses for its buttons, but only while the list has focus.
			if( 0 != app.sys_save[31] && 0 != app.selOptSta ) {
				p |= 16384;
				q = 4;
				__setColor( app, color_y );
			}
			// The search button is hidden while a slide is running. In subquest mode, a is the
			// current entry, because a still frame draws only one page.
			if( 0 == app.menu_pos_add_x ) {
				if( 0 == show_quest ) {
					if( app.itemIdx != app.have_item_list_max-1 ) {
						if( get_quest_no_end_num(app, 0, app.itemIdx, 1) >= 0 ) {
							window_draw( app, 640, 15, 300, 60, p, q, 100 );
							if( japan ) {
								drawString_sub( app, "進行中検索", 790, 33, FNT_SIZ_MC | ANCHOR_HCENTER );
							}
							else {
								drawString_sub( app, "Current", 790, 33, FNT_SIZ_MC | ANCHOR_HCENTER );
							}
							sys_key_req( 14, 640, 15, 300, 60, 1, 2 );
						}
					}
				}
				else if( 1 == show_quest ) {
					if( app.genCnt >= 2 || (1 == app.genCnt && 1 != app.scr_flg[400+a]) ) {
						window_draw( app, 640, 15, 300, 60, p, q, 100 );
						if( japan ) {
							drawString_sub( app, "進行中のサブクエスト", 790, 33, FNT_SIZ_MC | ANCHOR_HCENTER );
						}
						else {
							drawString_sub( app, "Current Subquests", 790, 33, FNT_SIZ_MC | ANCHOR_HCENTER );
						}
						sys_key_req( 14, 640, 15, 300, 60, 1, 2 );
					}
				}
			}
		}

		if( 1 != app.have_item_list_max ) {
			// ページめくりボタン
			if( 0 != app.selOptSta ) {
				// Inside this branch the list has at least two entries. The arrows bob by 0 to 3
				// px as sysTim/4 cycles, and their touch areas answer as the page up and page down
				// keys handled in menu_quest_ctrl.
				draw_ptn_sub2( app, 328, 10 - ((app.sysTim/4)%4),		250, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0 );
				sys_key_req( KEY_DIR_SC_UP, 10,				245, 50, 50, 1, 2 );
				draw_ptn_sub2( app, 329, 900 + ((app.sysTim / 4) % 4),	250, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0 );
				sys_key_req( KEY_DIR_SC_DN, 895,				245, 50, 50, 1, 2 );
			}
		}
	}
	else {
		__setColor( app, color_w );
		if( japan ) {
			drawStringCenter( "受注しているクエストがありません。", 960/2, y+79+120 );
		}
		else {
			// The empty list message is only shown when set_quest_list found no entries.
			drawStringCenter( "No subquests available.", 480, y + 79 + 120 );
		}
	}
}

void	menu_quest_ret( GameLib app )
{
	// Puts the shift key state back to its menu_quest_init values before kill_menu returns to the
	// parent screen.
	app.sftKeyChg = 3;
	app.sftKeyChg2 = 0;
	app.sub_cock_draw_cancel_flg = 0;
	app.genCnt = 0;

	if (japan) {
		app.menu_title = "クエスト";
	}
	else {
		app.menu_title = "Subquest";
	}

	kill_menu();
}

void    menu_rireki_init(gameSystem.GameLib app)
{
    if (japan) {
        app.menu_title = "レコード";
    }
    else {
        app.menu_title = "Record";
    }


    app.sub_cock_draw_cancel_flg = 1;
    app.selGrp = 0;
    app.genCnt = 0;
    // Adds up every positive entry of map_item_max_tbl. The total is drawn as the denominator next
    // to the record row that reads variable 1105.
    for (int n = 0; n < map_item_max_tbl.Length; n++) {
        for (int m = 0; m < map_item_max_tbl[n].Length; m++) {
            if (map_item_max_tbl[n][m] > 0) app.genCnt += map_item_max_tbl[n][m];
        }
    }

    menu_flick_init(app);
    page_window_touch_init(app);

    // From here on the record screen runs through the registered ctrl, draw and ret functions.
    add_menu(new Delegate(menu_rireki_ctrl), new Delegate(menu_rireki_draw), new Delegate(menu_rireki_ret));
}

void menu_rireki_ctrl(gameSystem.GameLib app)
{
    int n;

    if ((app.joy & DEF_KEY_MOVE) == 0) {
        if (IsButtonDownSoftKey(true, 106)) {
            app.joyCnt |= 128L;
        }
        else if (IsButtonDownSoftKey(true, 107)) {
            app.joyCnt |= 64L;
        }
    }

    // Always two pages, so the last page index is 1. A flick past either end wraps: the flick from
    // the first page goes to page 1 and the flick from the last page goes to page 0.
    n = menu_flick_chk(app, app.selGrp, 1);
    if (0 == n) {
        n = page_window_touch_ctrl(app, 960 / 2, 43, 28, 36, 2, app.selGrp);
        if (n > 0) {
            if (n - 1 != app.selGrp) {
                snd_req_sub(app, 22, 1);
                menu_flick_set(app, n - 1, app.selGrp, 1, 0);
            } else {
                page_window_touch_init(app);
            }
        }
    } else if (n == 2) {	// 端からフリック
        menu_flick_set(app, 0, app.selGrp, 1, 1);
    } else if (n == 3) {	// 端からフリック
        menu_flick_set(app, 2 - 1, app.selGrp, 1, 1);
    }

    if (0 == n) {
        // Page back on page 0, or page forward on page 1, wraps through menu_flick_set instead of
        // sliding.
        if (0 != (app.joyCnt & 128L) || 0 != (app.joyTrg & _KEY_DIR_SC_UP)) {
            snd_req_sub(app, 21, 1);
            if (app.selGrp > 0) {
                app.menu_pos_add_x = 0;
                app.menu_pos_spd_x = 1;
            } else {
                menu_flick_set(app, 2 - 1, app.selGrp, 1, 1);
            }
        } else if (0 != (app.joyCnt & 64L) || 0 != (app.joyTrg & _KEY_DIR_SC_DN)) {
            snd_req_sub(app, 21, 1);
            if (app.selGrp < 2 - 1) {
                app.menu_pos_add_x = 0;
                app.menu_pos_spd_x = -1;
            } else {
                menu_flick_set(app, 0, app.selGrp, 1, 1);
            }
        }
    }

    // Unlike the quest list, selGrp is moved by menu_flick_ctrl itself, so only a pending jump
    // target needs to be copied in.
    n = menu_flick_ctrl(app, ref app.selGrp, 1);
    if (0 != n) {
        if (app.menu_flick_jump_idx >= 0) {
            app.selGrp = app.menu_flick_jump_idx;
            app.menu_flick_jump_idx = -1;
        }
    }
}

void menu_rireki_draw(gameSystem.GameLib app)
{
    int x, y, m, n, q;
    int nx, ny, mMax = 1, nn;
    int[] lp;
    long k;

    // Each row is [scr_hensu index, read mode, third value]. Mode 0 reads the value directly, mode
    // 1 reads it through sint_get, and mode 2 reads it through sint_get2 over three indices in a
    // row. rt is indexed by the same row number as rireki_str_tbl, so the string table must not
    // have more than these 14 rows.
    int[][] rt = {
        new int[] {1097,  1, 160},
        new int[] {1099,  1, 161},
        new int[] {1085,  1, 163},
        new int[] {1101,  1, 162},
        new int[] {1075,  1, 162},
        new int[] {1103,  1, 164},
        new int[] {1010,  1, 165},
        new int[] {1012,  0, 166},
        new int[] {1009,  0, 167},
        new int[] {1005,  1, 168},
        new int[] {1079,  2, 170},
        new int[] {1078,  0, 169},
        new int[] {1073,  1, 172},
        new int[] {1105,  0, 172},
    };

    int s_max = rireki_str_tbl.Length;

    if (app.menu_flick_jump_idx >= 0) {
        page_window_draw(app, 960 / 2, 43, 28, 36, 2, app.menu_flick_jump_idx, 0, 960, 0);
    } else {
        page_window_draw(app, 960 / 2, 43, 28, 36, 2, app.selGrp, app.menu_pos_add_x, 960, 0);
    }

    window_draw(app, 6, 84, 948, 460, 4, 1, 100);

    nx = ny = 0;
    x = y = 0;

    drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);
    // During a slide, drawing is pointed at a full 960x640 area with clipping off, and two pages
    // are drawn, each 960 px apart.
    if (0 != app.menu_pos_add_x) {
        req_flush(1);
        g2d_req_init(layer_zoom[cam_layer], x + screen_ofx, ny - screen_ofy, 960, 640, 480, 320);
        clip_enable_flg = false;
        x -= screen_ofx;
        ny -= screen_ofy;
        mMax = 2;
    }

    nn = app.selGrp;
    for (m = 0; m < mMax; m++) {
        nx = x + app.menu_pos_add_x;
        q = 1;
        if (1 == m && 0 < app.menu_pos_add_x) {
            q = -1;
        }
        if (app.menu_flick_jump_idx >= 0 && m > 0) {
            nn = app.menu_flick_jump_idx;
        } else {
            nn = nn + (m * q);
        }
        nx = nx + ((960) * (m * q));
        y = ny;
        // lp holds the first row and the row count. Page 0 shows rows 0 to 10, and page 1 shows
        // every row from 11 to s_max-1.
        if (nn == 0) {
            lp = new int[2] {0, 11};
        } else {
            lp = new int[2] { 11, s_max-11 };
        }

        __setColor(app, (int)color_w);
        for (n = 0; n < lp[1]; n++) {
            if (japan) {
                _drawString(rireki_str_tbl[lp[0] + n], nx + 156, y + 110 + n * 38);
            }
            else {
                _drawString(e_rireki_str_tbl[lp[0] + n], nx + 156, y + 110 + n * 38);
            }

            if (rt[lp[0] + n][1] == 0) {
                k = (long)app.scr_hensu[rt[lp[0] + n][0]];
            } else if (rt[lp[0] + n][1] == 1) {
                k = (long)sint_get(app, app.scr_hensu, (rt[lp[0] + n][0]));
            }
            else {
                k = (long)sint_get2(app, app.scr_hensu, rt[lp[0] + n][0], rt[lp[0] + n][0] + 1, rt[lp[0] + n][0] + 2);
            }
            // The row for variable 1105 is drawn as a value over the genCnt total from
            // menu_rireki_init. Every other row shows only its value, right-aligned at nx+787.
            if (rt[lp[0] + n][0] == 1105) {
                draw_kazu_str_sub(app, k, 1, nx + 787 - 64 - 8, y + 113 + n * 38, 1, FNT_SIZ_MC, 16);
                if (japan) {
                    drawString_sub(app, "／", nx + 787 - 48 - 4, y + 113 + n * 38, FNT_SIZ_MC);
                    draw_kazu_str_sub(app, app.genCnt, 1, nx + 787, y + 113 + n * 38, 1, FNT_SIZ_MC, 16);
                } else {
                    drawString_sub(app, "/", nx + 787 - 48 - 4, y + 113 + n * 38, FNT_SIZ_MC);
                    draw_kazu_str_sub(app, app.genCnt, 1, nx + 787, y + 113 + n * 38, 1, FNT_SIZ_MC, 16);
                }
            }
            else {
                draw_kazu_str_sub(app, k, 1, nx + 787, y + 113 + n * 38, 1, FNT_SIZ_MC, 16);
            }
        }
    }
    if (0 != app.menu_pos_add_x) {
        req_flush(1);
        g2d_req_init(layer_zoom[cam_layer]);
        clip_enable_flg = true;
    }

    // Both page arrows are always shown, since the record screen always has two pages.
    draw_ptn_sub2(app, 328, 10 - ((app.sysTim / 4) % 4),       250, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
    sys_key_req(KEY_DIR_SC_UP, 10,             245, 50, 50, 1, 2);
    draw_ptn_sub2(app, 329, 900 + ((app.sysTim / 4) % 4),      250, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
    sys_key_req(KEY_DIR_SC_DN, 895,             245, 50, 50, 1, 2);
}

void menu_rireki_ret(gameSystem.GameLib app)
{
    // Puts the main menu cursor back and clears the fields this screen and the quest screen share,
    // so the next screen opened starts from 0.
    sel_ctrl_sub_init(app, 2, app.selMnu, 16, 4, 1);
    app.sub_cock_draw_cancel_flg = 0;

    if (japan) {
        app.menu_title = "MENU";
    }
    else {
        app.menu_title = "Menu";
    }

    app.selGrp = 0;
    app.selOpt = 0;
    app.genCnt = 0;
    app.selEqu = 0;
    kill_menu();
}

}
