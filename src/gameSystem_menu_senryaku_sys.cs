/*
 * Runs several menu screens, each registered with add_menu as a ctrl/draw/ret delegate triple: a
 * two-tab senryaku screen that hosts the narabi or tactics sub-menu, a five-button system menu
 * with a yes/no confirmation, a stand-alone title confirmation, the kakin shop entry and the brave
 * menu setup. All of them share cursor state on the GameLib object, chiefly selSys, selOpt,
 * selOptSta, selEqu, genCnt and selAsk, so each init resets the fields its ctrl reads. A confirmed
 * yes starts an effect with efe_set, and ctrl then steps it with disp_efe_ctrl until bit 0x80 of
 * efe_draw_flg is set before closing every menu and setting gamPha to 5. Each ret handler first
 * swallows the back input while an effect runs, then closes an open confirmation, and only then
 * restores the parent menu cursor and calls kill_menu.
 */
using System;

public partial class gameSystem
{
		/// <summary>
		/// Read by menu_sys_ctrl and menu_title_ctrl: when zero, touching a different answer only
		/// moves the cursor with a sound; otherwise that touch selects it at once.
		/// </summary>
		private byte touch_mode;	// PCと同じ画面レイアウトで扱う　ただしタッチ操作できる場所を変更するので



		/// <summary>
		/// selOptSta 0 means the tab row has focus (selOpt is the highlighted tab, selEqu the open
		/// one); nonzero means input is forwarded to the open sub-menu's ctrl.
		/// </summary>
		private void menu_senryaku_ctrl( GameLib app ) {
			int touched = 0;
			// A tab touch while no 0x4C9 key is held; touching the tab already highlighted does
			// nothing, while a different tab sets touched so the forwarding below is skipped and
			// the select branch opens it this same frame.
			if ( (app.joyCnt & 0x4C9L) == 0 && (app.joyTrg & 0xC00000000L) != 0 ) {
				int tab = get_sc_key_idx( app.joyTrg & 0xC00000000L ) - KEY_DIR_6;
				if ( tab != app.selOpt ) {
					app.selOpt = tab;
					touched = 1;
					app.selOptSta = 1;
				}
			}

			if ( app.selOptSta != 0 && touched == 0 ) {
				if ( app.selEqu == 0 ) {
					menu_narabi_ctrl( app );
				} else {
					menu_tactics_ctrl( app );
				}
				return;
			}

			if ( (app.joyTrg & _KEY_DIR_SELECT) != 0 || touched != 0 ) {
				// Example: tab 0 open and tab 1 touched gives selOpt 1, so selMnu becomes 18 and
				// menu_tactics_init runs; init_tbl has two entries, so next must be 0 or 1.
				if ( app.selEqu != app.selOpt ) {
					snd_req_sub( app, 22, 1 );
					app.sub_cock_draw_cancel_flg = 0;
					int next = app.selOpt;
					app.selMnu = 17 + app.selOpt;
					app.selEqu = next;
					Delegate[] init_tbl = new Delegate[] { new Delegate( menu_narabi_init ), new Delegate( menu_tactics_init ) };
					init_tbl[next]( app );
				} else if ( app.selEqu == 0 || app.selEqu == 1 ) {
					snd_req_sub( app, 22, 1 );
					app.selOptSta = 1;
					app.selOpt = 0;
					if ( app.selEqu == 0 ) {
						app.selPos = 0;
						sel_ctrl_sub_init( app, 2, app.selPos, app.player_max, 1, 0 );
						// The sub-cursor comes from a two-step lookup: scr_hensu[269 + pos] gives
						// an index into the values stored from scr_hensu[538].
						app.selSubPos = app.scr_hensu[538 + app.scr_hensu[269 + app.selPos]];
					} else {
						app.selSys = 0;
						sel_ctrl_sub_init( app, 0, app.selSys, app.player_max + 1, 1, 1 );
						tactics_cur_init( app );
					}
				}
				return;
			}

			if ( (app.joyCnt & 0xC0L) != 0 ) {
				snd_req_sub( app, 21, 1 );
				// The & 1 keeps selOpt in 0..1, so this toggles 0 to 1 and 1 to 0.
				app.selOpt = (app.selOpt + 1) & 1;
			} else if ( (app.joyCnt & 0x1L) != 0 ) {
				app.selOptSta = 1;
				snd_req_sub( app, 21, 1 );
				if ( app.selEqu == 0 ) {
					app.selPos = (short)(app.player_max - 1);
					sel_ctrl_sub_init( app, 2, app.selPos, app.player_max, 1, 0 );
					app.selSubPos = app.scr_hensu[538 + app.scr_hensu[269 + app.selPos]];
				} else {
					app.selSys = app.player_max;
					sel_ctrl_sub_init( app, 0, app.selSys, app.player_max + 1, 1, 1 );
					tactics_cur_init( app );
				}
			} else if ( (app.joyCnt & 0x8L) != 0 ) {
				app.selOptSta = 1;
				snd_req_sub( app, 21, 1 );
				if ( app.selEqu == 0 ) {
					app.selPos = 0;
					sel_ctrl_sub_init( app, 2, app.selPos, app.player_max, 1, 0 );
					app.selSubPos = app.scr_hensu[538 + app.scr_hensu[269 + app.selPos]];
				} else {
					app.selSys = 0;
					sel_ctrl_sub_init( app, 0, app.selSys, app.player_max + 1, 1, 1 );
					tactics_cur_init( app );
				}
			}
		}

		private void menu_senryaku_draw( GameLib app ) {
			int row = 1;
			// Row 1 of sel_btn_pos_tbl supplies the base x (column 0), width (column 1) and the
			// step between tabs (column 2).
			int width = sel_btn_pos_tbl[row, 1];
			for ( int tab = 0; tab < 2; tab++ ) {
				int x = 8 + sel_btn_pos_tbl[row, 0] + tab * sel_btn_pos_tbl[row, 2];
				int y = 556;
				__setColor( app, 0xFFFFFF );
				int frame = 0;
				int style = 16;
				int alpha = 100;
				// The highlight is drawn only while the tab row has focus and sys_save[31] is
				// nonzero; the open tab also gets an outline window 6 pixels larger on each side.
				if ( tab == app.selOpt && app.sys_save[31] != 0 && app.selOptSta == 0 ) {
					frame = 4;
					style |= 0x4000;
					alpha = icade_col_par_get( 0 );
					__setColor( app, 0xFFFF00 );
				}
				window_draw( app, x, y, width, 70, style, frame, alpha );

				string[] labels = japan ? menu_sel_ans_str_tbl[21] : e_menu_sel_ans_str_tbl[21];
				drawString_sub( app, labels[tab], x + width / 2, y + 24, 9 );

				if ( tab == app.selEqu ) {
					window_draw( app, x - 6, y - 6, width + 12, 82, 256, 11, 100 );
				}
				// Each tab's touch area is registered every frame as key KEY_DIR_20 + tab.
				sys_key_req( KEY_DIR_20 + tab, x, y, width, 70, 1, 2 );
			}

			if ( app.selEqu == 0 ) {
				menu_narabi_draw( app );
			} else {
				menu_tactics_draw( app );
			}
		}

		private void menu_senryaku_ret( GameLib app ) {
			if ( app.efe_draw_flg != 0 ) {
				menu_ret_snd_cancel_flg = 1;
				return;
			}
			if ( app.genCnt != 0 ) {
				app.genCnt = 0;
				return;
			}

			if ( app.btl_jump == 0 ) {
				// Whether the sub-menu closed itself is detected by delegate_idx changing across
				// its ret call; only then is the main menu cursor restored here.
				int prev_idx = delegate_idx;
				if ( app.selEqu == 0 ) {
					menu_narabi_ret( app );
				} else {
					menu_tactics_ret( app );
				}
				if ( prev_idx != delegate_idx ) {
					app.image_ptn[1] = get_ply_ptn( app, app.scr_hensu[269] );
					app.sftKeyChg2 = 0;
					int mnu = retSelMnu( 1 );
					if ( mnu != -1 ) {
						app.selMnu = mnu;
					}
					sel_ctrl_sub_init( app, 2, app.selMnu, 16, 4, 1 );
					app.selSys = 0;
					app.selGrp = 0;
					app.selOpt = 0;
				}
			} else {
				app.btl_jump = 0;
				app.sftKeyChg = 0;
				app.sftKeyChg2 = 6;
				sel_ctrl_sub_init( app, 2, app.selBtlBk, 6, 4, 1 );
				app.ply_stat_draw_flg = 1;
				app.sync_time = 80;
				app.ply_stat_draw_flg = 2;
				shared_data.key_spr_not_draw = 1;
				shared_data.sys_window_flg |= 32;
				menu_bup_sub_img_del( app );
				kill_menu();
			}
			app.menu_title = japan ? "MENU" : "Menu";
		}

		private void menu_sys_init( GameLib app ) {
			app.sftKeyChg = 3;
			app.selSys = 0;
			app.selGrp = 0;
			app.selOpt = 0;
			app.bk_gamPha = app.gamPha;
			app.bk_bgm = shared_data.bgm_no;
			app.genCnt = 0;
			app.ttlDsp = 0;
			save_item_make( app );
			for ( int slot = 0; slot < 10; slot++ ) {
				// ttlDsp becomes 1 if any of the 10 slots built by save_item_make has a nonzero
				// first value; while it stays 0, button 1 (menu_load_init) is dimmed and cannot be
				// chosen.
				if ( app.sav_tmp_dat[slot][0] != 0 ) {
					app.ttlDsp = 1;
					break;
				}
			}
			sel_ctrl_sub_init( app, 2, app.selSys, 5, 2, 1 );
			add_menu( new Delegate( menu_sys_ctrl ), new Delegate( menu_sys_draw ), new Delegate( menu_sys_ret ) );
		}

		private void menu_sys_ctrl( GameLib app ) {
			if ( app.efe_draw_flg != 0 ) {
				disp_efe_ctrl( app );
				if ( (app.efe_draw_flg & 0x80) != 0 ) {
					app.efe_draw_flg = 0;
					// When selEqu is 1, the finished effect only clears that flag; otherwise any
					// pending btl_shouhi_agp_num is added to kakin_hensu[0] and saved before all
					// menus close.
					if ( app.selEqu == 1 ) {
						app.selEqu = 0;
					} else {
						if ( app.btl_jump != 0 && app.btl_shouhi_agp_num != 0 ) {
							sint_add( app, app.kakin_hensu, 0, app.btl_shouhi_agp_num );
							data_idx_save_short( app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length );
							app.btl_shouhi_agp_num = 0;
						}
						kill_menu_ret_all( app );
						app.gamPha = 5;
					}
				}
				return;
			}

			int touched = 0;
			// genCnt 0 is the button grid and genCnt 1 is the yes/no question; in the grid,
			// touching an unselected button only moves the cursor, and touching the selected one
			// activates it.
			if ( (app.joyCnt & 0x4C9L) == 0 ) {
				if ( app.genCnt == 0 ) {
					if ( (app.joyTrg & 0x7C000L) != 0 ) {
						int btn = get_sc_key_idx( app.joyTrg & 0x7C000L );
						if ( app.selSys != btn ) {
							app.selSys = btn;
							sel_ctrl_sub_init( app, 2, app.selSys, 5, 2, 1 );
							snd_req_sub( app, 21, 1 );
						} else {
							touched = 1;
						}
					}
				} else if ( (app.joyTrg & 0xC000L) != 0 ) {
					int ans = get_sc_key_idx( app.joyTrg & 0xC000L );
					if ( app.selAsk != ans ) {
						app.selAsk = ans;
						if ( touch_mode == 0 ) {
							snd_req_sub( app, 21, 1 );
						} else {
							touched = 1;
						}
					} else {
						touched = 1;
					}
				}
			}

			if ( (app.joyTrg & _KEY_DIR_SELECT) != 0 || touched != 0 ) {
				// Button 1 without saves and button 0 while scr_hensu[261] is nonzero are ignored
				// with no sound, matching the dimmed drawing.
				bool locked = (app.selSys == 1 && app.ttlDsp == 0) || (app.selSys == 0 && app.scr_hensu[261] != 0);
				if ( locked ) {
					return;
				}
				snd_req_sub( app, 22, 1 );
				if ( app.genCnt == 0 ) {
					// Buttons 0 to 3 open their sub-menus with selMnu 12 to 15; button 4 opens the
					// question with selAsk 0, so the default answer returns to the grid.
					if ( app.selSys < 4 ) {
						app.not_flip_cnt = 1;
						app.selMnu = 12 + app.selSys;
						Delegate[] init_tbl = new Delegate[] {
							new Delegate( menu_save_init ),
							new Delegate( menu_load_init ),
							new Delegate( menu_rireki_init ),
							new Delegate( menu_option_init )
						};
						init_tbl[app.selSys]( app );
					} else {
						app.selAsk = 0;
						app.genCnt = 1;
					}
				} else if ( app.selAsk != 0 ) {
					efe_set( app, 14, 10, 0, 0, 0 );
				} else {
					app.genCnt = 0;
				}
			} else if ( app.genCnt == 0 ) {
				app.selSys = sel_ctrl( app );
			} else if ( (app.joyCnt & 0xC0L) != 0 ) {
				// In the question, 0xC0 toggles the answer between 0 and 1.
				app.selAsk = (app.selAsk + 1) & 1;
				snd_req_sub( app, 21, 1 );
			}
		}

		private void menu_sys_draw( GameLib app ) {
			if ( app.genCnt == 0 ) {
				window_draw( app, 736, 142, 220, 312, 128, 3, 100 );
				fillRectRGB( 262, 171, 435, 244, int.MinValue, 0, 1 );
				__setColor( app, 0xFFFFFF );
				setHutiColor( app, 0 );

				string[] texts = japan ? menu_setumei_tbl : e_menu_setumei_tbl;
				for ( int line = 0; line < 3; line++ ) {
					// Each button has three description lines at (16 + selSys) * 3; for example,
					// selSys 2 reads entries 54, 55 and 56.
					drawString_sub( app, texts[(16 + app.selSys) * 3 + line], 480, 250 + line * 36, 9 );
				}

				for ( int btn = 0; btn < 5; btn++ ) {
					// Two columns, 104 pixels per row: button 3 is at x 863, y 258 and button 4 at
					// x 753, y 362.
					int y = 154 + btn / 2 * 104;
					int x = 753 + btn % 2 * 110;
					int alpha = (btn == app.selSys) ? icade_col_par_get( 0 ) : 100;
					if ( (btn == 1 && app.ttlDsp == 0) || (btn == 0 && app.scr_hensu[261] != 0) ) {
						// Locked buttons draw at half alpha, for example 100 becomes 50.
						alpha = alpha * 50 / 100;
					}
					// While dialogFlg is set, key id 0 is passed instead of 14 + btn.
					int key = (app.dialogFlg != 0) ? 0 : 14 + btn;
					draw_menu_icon_button( app, fld_menu_idx_tbl[16 + btn], x, y, 100, key, 100, alpha, 0, 0, 0, 0 );
				}
			} else {
				string[] title = japan ? menu_sel_str_tbl[4] : e_menu_sel_str_tbl[4];
				string[] answers = japan ? menu_sel_ans_str_tbl[4] : e_menu_sel_ans_str_tbl[4];
				sel_window_draw( app, 8, 205, title, answers, 2, app.selAsk, 14, 0 );
			}
			if ( app.efe_draw_flg != 0 ) {
				efe_draw( app );
			}
		}

		private void menu_sys_ret( GameLib app ) {
			if ( app.efe_draw_flg != 0 ) {
				menu_ret_snd_cancel_flg = 1;
				return;
			}
			if ( app.genCnt != 0 ) {
				app.genCnt = 0;
				return;
			}

			// Unlike menu_senryaku_ret, kill_menu runs in both branches here, after the title text
			// is reset.
			if ( app.btl_jump == 0 ) {
				app.sftKeyChg2 = 0;
				sel_ctrl_sub_init( app, 2, app.selMnu, 16, 4, 1 );
				app.selSys = 0;
				app.selGrp = 0;
				app.selOpt = 0;
			} else {
				app.btl_jump = 0;
				app.sftKeyChg = 0;
				app.sftKeyChg2 = 6;
				sel_ctrl_sub_init( app, 2, app.selBtlBk, 6, 4, 1 );
				app.ply_stat_draw_flg = 1;
				app.sync_time = 80;
				app.ply_stat_draw_flg = 2;
				shared_data.key_spr_not_draw = 1;
				shared_data.sys_window_flg |= 32;
				menu_bup_sub_img_del( app );
			}
			app.menu_title = japan ? "MENU" : "Menu";
			kill_menu();
		}

		private void menu_title_init( GameLib app ) {
			app.sftKeyChg = 3;
			app.selSys = 0;
			app.selGrp = 0;
			app.selOpt = 0;
			app.selAsk = 0;
			app.bk_gamPha = app.gamPha;
			app.bk_bgm = shared_data.bgm_no;
			add_menu( new Delegate( menu_title_ctrl ), new Delegate( menu_title_draw ), new Delegate( menu_title_ret ) );
		}

		private void menu_title_ctrl( GameLib app ) {
			if ( app.efe_draw_flg != 0 ) {
				disp_efe_ctrl( app );
				if ( (app.efe_draw_flg & 0x80) != 0 ) {
					app.efe_draw_flg = 0;
					if ( app.btl_jump != 0 && app.btl_shouhi_agp_num != 0 ) {
						sint_add( app, app.kakin_hensu, 0, app.btl_shouhi_agp_num );
						data_idx_save_short( app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length );
						app.btl_shouhi_agp_num = 0;
					}
					kill_menu_ret_all( app );
					app.gamPha = 5;
				}
				return;
			}

			int touched = 0;
			if ( (app.joyCnt & 0x4C9L) == 0 && (app.joyTrg & 0xC000L) != 0 ) {
				int ans = get_sc_key_idx( app.joyTrg & 0xC000L );
				if ( app.selAsk != ans ) {
					app.selAsk = ans;
					if ( touch_mode == 0 ) {
						snd_req_sub( app, 21, 1 );
					} else {
						touched = 1;
					}
				} else {
					touched = 1;
				}
			}

			if ( (app.joyTrg & _KEY_DIR_SELECT) != 0 || touched != 0 ) {
				snd_req_sub( app, 22, 1 );
				// Answer 0 closes the question at once by calling menu_title_ret with mnuFlg set
				// to 32; a nonzero answer starts the effect handled at the top of this method.
				if ( app.selAsk != 0 ) {
					efe_set( app, 14, 10, 0, 0, 0 );
				} else {
					app.efe_draw_flg = 0;
					app.mnuFlg = 32;
					menu_title_ret( app );
				}
			} else if ( (app.joyCnt & 0xC0L) != 0 ) {
				app.selAsk = (app.selAsk + 1) & 1;
				snd_req_sub( app, 21, 1 );
			}
		}

		private void menu_title_draw( GameLib app ) {
			string[] title = japan ? menu_sel_str_tbl[4] : e_menu_sel_str_tbl[4];
			string[] answers = japan ? menu_sel_ans_str_tbl[4] : e_menu_sel_ans_str_tbl[4];
			sel_window_draw( app, 8, 205, title, answers, 2, app.selAsk, 14, 0 );
			if ( app.efe_draw_flg != 0 ) {
				efe_draw( app );
			}
		}

		private void menu_title_ret( GameLib app ) {
			if ( app.efe_draw_flg != 0 ) {
				menu_ret_snd_cancel_flg = 1;
				return;
			}
			app.sftKeyChg2 = 0;
			sel_ctrl_sub_init( app, 2, app.selMnu, 16, 4, 1 );
			app.selSys = 0;
			app.selGrp = 0;
			app.selOpt = 0;
			app.menu_title = japan ? "MENU" : "Menu";
			kill_menu();
		}

		private void menu_kakin_init( GameLib app ) {
			// selOptSta keeps the caller's selSys so that menu_kakin_ret can restore it when the
			// shop closes.
			app.selOptSta = app.selSys;
			app.selGrp = 0;
			app.selSys = 0;
			app.itemIdx = 0;
			app.itemIdxSta = 0;
			app.sftKeyChg = 4;
			app.sftKeyChg2 = 0;
			app.player_max = (sbyte)player_num_get( app );
			kakin_sel_ctrl_init( app, 0 );
			app.kakin_shop_flg = 1;
			app.cptDrw |= 0x4000000;
			add_menu( new Delegate( menu_kakin_ctrl ), new Delegate( menu_kakin_draw ), new Delegate( menu_kakin_ret ) );
			app.selEqu = 0;
			set_kakin_shop_menu_title( app );
			app.sub_cock_draw_cancel_flg = 1;
		}

		private void menu_kakin_ctrl( GameLib app ) {
			// kakin_chk_ctrl drives the shop for both normal input and back input.
			kakin_chk_ctrl( app );
		}

		private void menu_kakin_draw( GameLib app ) {
			app.cptDrw |= 0x4000000;
			if ( app.kakin_shop_flg == 1 && app.scut_kakin_flg != 0 && app.selSys == 0 ) {
				app.sftKeyChg = 3;
			}
		}

		private void menu_kakin_ret( GameLib app ) {
			// Back input always goes to the shop first; the menu closes only once kakin_shop_flg
			// has reached 99, returning with selMnu 12 and selOpt 1.
			kakin_chk_ctrl( app );
			menu_ret_snd_cancel_flg = 1;
			if ( app.kakin_shop_flg != 99 ) {
				return;
			}
			app.selOpt = 1;
			app.kakin_shop_flg = 0;
			app.selSys = app.selOptSta;
			app.selMnu = 12;
			sel_ctrl_sub_init( app, 2, app.selMnu, 16, 4, 1 );
			app.sub_cock_draw_cancel_flg = 0;
			kill_menu();
		}

		private void menu_brave_init( GameLib app ) {
			app.sftKeyChg = 3;
			app.sftKeyChg2 = 0;
			app.show_chr_sel = 1;
			app.show_chr = 0;
			app.selGrp = 0;
			app.selOpt = 0;
			app.selPos = 1;
			app.selSys = 1;
			app.selUse = 0;
			app.selOptSta = 0;
			app.itemIdx = 0;
			app.itemIdxSta = 0;
			app.have_item_list_max = 0;
			// The skill list is built for the character at scr_hensu[269 + show_chr], which is the
			// first one since show_chr was just set to 0.
			use_skill_list_set( app, 0, app.scr_hensu[269 + app.show_chr], 7 );
			menu_flick_init( app );
			page_window_touch_init( app );
			add_menu( new Delegate( menu_brave_ctrl ), new Delegate( menu_brave_draw ), new Delegate( menu_brave_ret ) );
			// Without tap menus, focus starts inside the page with selSys 0 instead of the selSys
			// 1 set above.
			if ( !isTapMenu() ) {
				app.selOptSta = 1;
				app.selSys = 0;
			}
			_setBupPartyDraw( true );
		}
}
