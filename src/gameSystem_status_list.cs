public partial class gameSystem {
	/// <summary>
	/// Per-mode base offsets into app.scr_hensu. The equipped value for a character is read at
	/// scr_hensu[soubi_idx_tbl[mode] + chr], and -1 there means the slot is empty.
	/// </summary>
	private int[] soubi_idx_tbl;

	/// <summary>
	/// Maps an equipment mode to an index into item_type_tbl. The list builders resolve it as
	/// item_type_tbl[soubi_type_tbl[mode]] to get the type mask for that mode.
	/// </summary>
	private int[] soubi_type_tbl;

	/// <summary>
	/// Bit masks tested against column 0 of an item_dat_tbl row; an item matches a mode when the
	/// AND is nonzero.
	/// </summary>
	private int[] item_type_tbl;

	/// <summary>
	/// Holds four bit masks, one per parameter row in the battle panel, tested against the status
	/// word. The same index selects stat_down_flg_list, stat_icon_list and the add_lv entry, so
	/// each of the four lists needs at least four entries.
	/// </summary>
	private int[] stat_up_flg_list;

	/// <summary>
	/// Paired by index with stat_up_flg_list. When both bits of a pair are set, the down arrow
	/// pattern wins because it is tested last.
	/// </summary>
	private int[] stat_down_flg_list;

	/// <summary>
	/// Pattern numbers drawn at the start of each parameter-change row, indexed like the up/down
	/// flag lists.
	/// </summary>
	private int[] stat_icon_list;

	/// <summary>
	/// Status bits scanned in order by every icon loop. The order of this table sets the order
	/// icons fill the grid, and stat_darw_icon_tbl is indexed by the same position, so it must be
	/// at least as long.
	/// </summary>
	private int[] stat_darw_list;

	/// <summary>
	/// Pattern numbers drawn for the matching stat_darw_list bit, widened to int at each draw call.
	/// </summary>
	private short[] stat_darw_icon_tbl;

	/// <summary>
	/// One row per item number. Column 0 holds type bits, column 1 is compared between two items to
	/// match a group, column 2 is range-checked in the mode 6 panel, and column 3 is a
	/// per-character bit mask (bit chr).
	/// </summary>
	private int[][] item_dat_tbl;


	/// <summary>
	/// Draws one character's status panel at (x, y), picking both the data source and the layout
	/// from mode. Mode 10 reads a save-slot buffer and treats party_idx as the character number.
	/// Modes 1 and 12, and any mode while in battle, read the battle arrays by party slot. Other
	/// modes read script variables by character number. A negative character number draws nothing.
	/// </summary>
	private void ply_stat_one_draw(gameSystem.GameLib app, int x, int y, int party_idx, int mode, int act_flg, bool isBupScale = false, bool isActive = false, bool isCurrent = false) {
		int work = 0;
		int hp_max;
		int bp_max;
		int hp;
		int bp;
		int bup_opt = 0;
		int chr_no;
		int sp;
		int stat;
		int sp_max;
		int icon_max;
		// Outside mode 10 the character number comes from party slot 269 + party_idx, so an empty
		// slot yields a negative value and skips all drawing.
		if (mode == 10) {
			chr_no = party_idx;
		} else {
			chr_no = app.scr_hensu[269 + party_idx];
		}
		int bup_chr = chr_no;
		if (chr_no >= 0) {
			if (mode == 10) {
				work = app.save_item_chr_idx;
				// In mode 10, work is the character's offset inside the selected save slot. HP and
				// max HP are each rebuilt by sint_get2 from two separate slot offsets.
				hp = sint_get2(app, app.sav_tmp_dat[app.menu_csr], 24 + work, 89 + work);
				sp = app.sav_tmp_dat[app.menu_csr][32 + work];
				hp_max = sint_get2(app, app.sav_tmp_dat[app.menu_csr], 48 + work, 97 + work);
				sp_max = app.sav_tmp_dat[app.menu_csr][56 + work];
				stat = app.sav_tmp_dat[app.menu_csr][40 + work];
				bp = app.sav_tmp_dat[app.menu_csr][105 + work];
				bp_max = app.sav_tmp_dat[app.menu_csr][113 + work];
				bup_opt = app.sav_tmp_dat[app.menu_csr][65 + work];
			} else if (mode != 1 && mode != 1 + 11 && !app.battle_flg) {
				hp = sint_get2(app, app.scr_hensu, 394 + chr_no, 1115 + chr_no);
				sp = app.scr_hensu[410 + chr_no];
				hp_max = chr_para_get(app, chr_no, 8);
				sp_max = app.scr_hensu[418 + chr_no] + app.scr_hensu[554 + chr_no] + app.scr_hensu[730 + chr_no];
				stat = app.scr_hensu[864 + chr_no];
				bp = app.scr_hensu[800 + chr_no];
				bp_max = app.scr_hensu[792 + chr_no];
			} else {
				// Battle values are indexed by party slot, but the BP maximum still comes from the
				// script variables by character number.
				hp = app.btl_chr_hp_write[party_idx];
				sp = app.btl_chr_sp_write[party_idx];
				hp_max = app.btl_chr_hp_max[party_idx];
				sp_max = app.btl_chr_sp_max[party_idx];
				stat = app.btl_chr_stat[party_idx];
				bp = app.btl_chr_bp_write[party_idx];
				bp_max = app.scr_hensu[792 + chr_no];
			}
			if (mode == 6) {
				draw_ptn(app, 324, x, y);
				menu_bup_draw_sub(app, x, y, bup_chr, 0, 0, 0, 0, -1, 0, 0, false, false);
				__setColor(app, 16777215);
				setShadowColor(app, 0);
				// Four summed parameter lines replace the gauges only when mnuFlg bit 128 is set
				// and the item in use has column 2 between 33 and 37 inclusive.
				if ((app.mnuFlg & 128) != 0 && this.item_dat_tbl[(int)app.use_item_num][2] >= 33 && this.item_dat_tbl[(int)app.use_item_num][2] < 38) {
					setFont(0, 20);
					if (gameSystem.japan) {
						drawString_sub(app, "ＳＴＲ", x + 101 - 10, y + 2, 8, 14);
						// Each parameter is the sum of three script variables at separate bases,
						// all offset by the character number.
						work = app.scr_hensu[474 + chr_no] + app.scr_hensu[562 + chr_no] + app.scr_hensu[936 + chr_no];
						draw_kazu_str_sub(app, work, 1, x + 101 + 78 - 10, y + 2, 1, 8, 12);
						drawString_sub(app, "ＶＩＴ", x + 101 - 10, y + 2 + 20, 8, 14);
						work = app.scr_hensu[490 + chr_no] + app.scr_hensu[570 + chr_no] + app.scr_hensu[944 + chr_no];
						draw_kazu_str_sub(app, work, 1, x + 101 + 78 - 10, y + 2 + 20, 1, 8, 12);
						drawString_sub(app, "ＩＮＴ", x + 101 - 10, y + 2 + 40, 8, 14);
						work = app.scr_hensu[498 + chr_no] + app.scr_hensu[586 + chr_no] + app.scr_hensu[960 + chr_no];
						draw_kazu_str_sub(app, work, 1, x + 101 + 78 - 10, y + 2 + 40, 1, 8, 12);
						drawString_sub(app, "ＳＰＤ", x + 101 - 10, y + 2 + 60, 8, 14);
						work = app.scr_hensu[506 + chr_no] + app.scr_hensu[578 + chr_no] + app.scr_hensu[952 + chr_no];
						draw_kazu_str_sub(app, work, 1, x + 101 + 78 - 10, y + 2 + 60, 1, 8, 12);
					} else {
						drawString_sub(app, "STR", x + 101 - 10, y + 2, 8, 14);
						work = app.scr_hensu[474 + chr_no] + app.scr_hensu[562 + chr_no] + app.scr_hensu[936 + chr_no];
						draw_kazu_str_sub(app, work, 1, x + 101 + 78 - 10, y + 2, 1, 8, 12);
						drawString_sub(app, "VIT", x + 101 - 10, y + 2 + 20, 8, 14);
						work = app.scr_hensu[490 + chr_no] + app.scr_hensu[570 + chr_no] + app.scr_hensu[944 + chr_no];
						draw_kazu_str_sub(app, work, 1, x + 101 + 78 - 10, y + 2 + 20, 1, 8, 12);
						drawString_sub(app, "INT", x + 101 - 10, y + 2 + 40, 8, 14);
						work = app.scr_hensu[498 + chr_no] + app.scr_hensu[586 + chr_no] + app.scr_hensu[960 + chr_no];
						draw_kazu_str_sub(app, work, 1, x + 101 + 78 - 10, y + 2 + 40, 1, 8, 12);
						drawString_sub(app, "SPD", x + 101 - 10, y + 2 + 60, 8, 14);
						work = app.scr_hensu[506 + chr_no] + app.scr_hensu[578 + chr_no] + app.scr_hensu[952 + chr_no];
						draw_kazu_str_sub(app, work, 1, x + 101 + 78 - 10, y + 2 + 60, 1, 8, 12);
					}
				} else {
					setFont(0, 20);
					stat_gage_draw(app, hp, hp_max, x + 103 - 10, y + 16, 0);
					stat_gage_draw(app, sp, sp_max, x + 103 - 10, y + 47, 1);
					stat_gage_draw(app, bp, bp_max, x + 103 - 10, y + 78, 3);
					__setColor(app, 16768512);
					if (gameSystem.japan) {
						drawString_sub(app, "Ｈ", x + 101 - 10, y + 1, 8);
						drawString_sub(app, "Ｐ", x + 101 + 14 - 10, y + 1, 8);
						drawString_sub(app, "Ｍ", x + 101 - 10, y + 32, 8);
						drawString_sub(app, "Ｐ", x + 101 + 14 - 10, y + 32, 8);
						drawString_sub(app, "Ｂ", x + 101 - 10, y + 63, 8);
						drawString_sub(app, "Ｐ", x + 101 + 14 - 10, y + 63, 8);
					} else {
						drawString_sub(app, "H", x + 101 - 10, y + 1, 8);
						drawString_sub(app, "P", x + 101 + 14 - 10, y + 1, 8);
						drawString_sub(app, "M", x + 101 - 10, y + 32, 8);
						drawString_sub(app, "P", x + 101 + 14 - 10, y + 32, 8);
						drawString_sub(app, "B", x + 101 - 10, y + 63, 8);
						drawString_sub(app, "P", x + 101 + 14 - 10, y + 63, 8);
					}
					// The HP number gets one colour when HP is zero or below and another when HP
					// is under a fifth of max, using integer division. For example, max 500 and HP
					// 99 gives 100 > 99, so HP is flagged; HP 100 is not. Max HP below 5 divides
					// to 0, so only the zero-HP case can apply. The zero-HP colour is kept for the
					// SP and BP numbers, while any other colour is reset before them.
					int col = 16777215;
					if (hp <= 0) {
						col = 9737364;
					} else if (hp_max / 5 > hp) {
						col = 16711680;
					}
					__setColor(app, col);
					draw_kazu_str_sub(app, hp, 1, x + 101 + 78 - 10, y + 1, 1, 8, 12);
					if (col != 9737364) {
						col = 16777215;
					}
					__setColor(app, col);
					draw_kazu_str_sub(app, sp, 1, x + 101 + 78 - 10, y + 32, 1, 8, 12);
					if (col != 9737364) {
						col = 16777215;
					}
					__setColor(app, col);
					draw_kazu_str_sub(app, bp, 1, x + 101 + 78 - 10, y + 63, 1, 8, 12);
				}
				// Icons fill a grid four wide with a 22-pixel step. For example, the sixth icon
				// (icon_cnt 5) lands at column 1, row 1, that is (x + 21, y + 21).
				int icon_cnt = 0;
				icon_max = this.stat_darw_list.Length;
				work = 0;
				while (work < icon_max) {
					if ((stat & this.stat_darw_list[work]) != 0) {
						draw_ptn_sub(app, (int)this.stat_darw_icon_tbl[work], x - 1 + icon_cnt % 4 * 22, y - 1 + icon_cnt / 4 * 22, 33, 33, 0);
						icon_cnt++;
					}
					work++;
				}
				setFont(0, 24);
			} else if (mode != 2 && mode != 1 && mode != 1 + 11 && mode != 7 && mode != 8) {
				setFont(0, 20);
				setShadowColor(app, 0);
				stat_gage_draw(app, hp, hp_max, x + 103 - 10, y + 16, 0);
				stat_gage_draw(app, sp, sp_max, x + 103 - 10, y + 47, 1);
				stat_gage_draw(app, bp, bp_max, x + 103 - 10, y + 78, 3);
				__setColor(app, 16768512);
				if (gameSystem.japan) {
					drawString_sub(app, "Ｈ", x + 101 - 10, y + 1, 8);
					drawString_sub(app, "Ｐ", x + 101 + 14 - 10, y + 1, 8);
					drawString_sub(app, "Ｍ", x + 101 - 10, y + 32, 8);
					drawString_sub(app, "Ｐ", x + 101 + 14 - 10, y + 32, 8);
					drawString_sub(app, "Ｂ", x + 101 - 10, y + 63, 8);
					drawString_sub(app, "Ｐ", x + 101 + 14 - 10, y + 63, 8);
				} else {
					drawString_sub(app, "H", x + 101 - 10, y + 1, 8);
					drawString_sub(app, "P", x + 101 + 14 - 10, y + 1, 8);
					drawString_sub(app, "M", x + 101 - 10, y + 32, 8);
					drawString_sub(app, "P", x + 101 + 14 - 10, y + 32, 8);
					drawString_sub(app, "B", x + 101 - 10, y + 63, 8);
					drawString_sub(app, "P", x + 101 + 14 - 10, y + 63, 8);
				}
				int col = 16777215;
				if (hp <= 0) {
					col = 9737364;
				} else if (hp_max / 5 > hp) {
					col = 16711680;
				}
				__setColor(app, col);
				draw_kazu_str_sub(app, hp, 1, x + 101 + 78 - 10, y + 1, 1, 8, 12);
				if (col != 9737364) {
					col = 16777215;
				}
				__setColor(app, col);
				draw_kazu_str_sub(app, sp, 1, x + 101 + 78 - 10, y + 32, 1, 8, 12);
				if (col != 9737364) {
					col = 16777215;
				}
				__setColor(app, col);
				draw_kazu_str_sub(app, bp, 1, x + 101 + 78 - 10, y + 63, 1, 8, 12);
				// In the scaled portrait, an acting character gets variant 2 and is forced to
				// current. A character that is neither active nor current gets variant 1.
				if (isBupScale) {
					bool flag = false;
					work = 0;
					if (act_flg != 0) {
						work = 2;
						flag = true;
						isCurrent = true;
					} else if (!isActive && !isCurrent) {
						work = 1;
					}
					// Only mode 10 passes the stored save-slot option through; every other mode
					// passes -1.
					if (mode != 10) {
						bup_opt = -1;
					}
					drawSelectBupScale(app, x, y, bup_chr, 0, 0, work, 0, bup_opt, 0, 0, flag, isCurrent, 100, 324, 100);
				} else {
					draw_ptn(app, 324, x, y);
					work = 0;
					if (act_flg != 0) {
						work = 2;
					}
					if (mode != 10) {
						bup_opt = -1;
					}
					menu_bup_draw_sub(app, x, y, bup_chr, 0, 0, work, 0, bup_opt, 0, 0, false, false);
				}
				int icon_cnt = 0;
				icon_max = this.stat_darw_list.Length;
				work = 0;
				while (work < icon_max) {
					if ((stat & this.stat_darw_list[work]) != 0) {
						draw_ptn_sub(app, (int)this.stat_darw_icon_tbl[work], x - 1 + icon_cnt % 4 * 22, y - 1 + icon_cnt / 4 * 22, 33, 33, 0);
						icon_cnt++;
					}
					work++;
				}
				setFont(0, 24);
			} else if (mode == 7) {
				draw_ptn(app, 226, x, y);
				menu_bup_draw_sub(app, x, y, bup_chr, 7, 0, 0, 0, -1, 0, 0, false, false);
				int icon_cnt = 0;
				icon_max = this.stat_darw_list.Length;
				work = 0;
				while (work < icon_max) {
					if ((stat & this.stat_darw_list[work]) != 0) {
						draw_ptn_sub(app, (int)this.stat_darw_icon_tbl[work], x - 1 + icon_cnt % 4 * 25, y - 1 + icon_cnt / 4 * 25, 38, 38, 0);
						icon_cnt++;
					}
					work++;
				}
			} else if (mode != 2 && (app.btl_chr_flg[party_idx] & 524288) == 0) {
				int ch = 0;
				if (act_flg != 0) {
					ch = 2;
				}
				// This flag forces the shown HP to zero, so the gauge and the number colour both
				// treat the character as down.
				if ((app.btl_chr_flg2[party_idx] & 2097152) != 0) {
					hp = 0;
				}
				// The portrait variant is chosen by the first matching test. Zero HP comes first,
				// then being at the head of the action queue during phase 4, phase 32 or a combo,
				// then battle end, then low HP or any status bit in 40704, and finally the
				// default.
				if (mode == 1) {
					draw_ptn_sub2(app, 251, x, y, 2230, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
					if (app.btl_chr_hp[party_idx] <= 0) {
						menu_bup_draw_sub(app, x, y, bup_chr, 0, 2, 1, 0, -2, 0, 0, false, false);
					} else if ((app.btl_pha == 4 || app.btl_pha == 32 || app.bcombo_ply_flg) && app.btl_act_que_tbl[0] == party_idx) {
						menu_bup_draw_sub(app, x, y, bup_chr, 0, 1, ch, 0, -2, 0, 0, false, false);
					} else if (app.btl_end_flg) {
						menu_bup_draw_sub(app, x, y, bup_chr, 0, 3, ch, 0, -2, 0, 0, false, false);
					} else if (app.btl_chr_hp_max[party_idx] / 5 > app.btl_chr_hp[party_idx] || (stat & 40704) != 0) {
						menu_bup_draw_sub(app, x, y, bup_chr, 0, 2, ch, 0, -2, 0, 0, false, false);
					} else {
						menu_bup_draw_sub(app, x, y, bup_chr, 0, 0, ch, 0, -2, 0, 0, false, false);
					}
					// Battle gauges sit 10 pixels further right than in the menu layouts.
					stat_gage_draw(app, hp, hp_max, x + 103, y + 16, 0);
					stat_gage_draw(app, sp, sp_max, x + 103, y + 47, 1);
					stat_gage_draw(app, bp, bp_max, x + 103, y + 78, 3);
				}
				// Mode 12 draws only the labels and numbers. Its icons and parameter rows are
				// handled further down.
				if (mode == 1 + 11) {
					setFont(0, 20);
					__setColor(app, 16768512);
					setShadowColor(app, 0);
					if (gameSystem.japan) {
						drawString_sub(app, "Ｈ", x + 101, y + 1, 8);
						drawString_sub(app, "Ｐ", x + 101 + 14, y + 1, 8);
						drawString_sub(app, "Ｍ", x + 101, y + 32, 8);
						drawString_sub(app, "Ｐ", x + 101 + 14, y + 32, 8);
						drawString_sub(app, "Ｂ", x + 101, y + 63, 8);
						drawString_sub(app, "Ｐ", x + 101 + 14, y + 63, 8);
					} else {
						drawString_sub(app, "H", x + 101, y + 1, 8);
						drawString_sub(app, "P", x + 101 + 14, y + 1, 8);
						drawString_sub(app, "M", x + 101, y + 32, 8);
						drawString_sub(app, "P", x + 101 + 14, y + 32, 8);
						drawString_sub(app, "B", x + 101, y + 63, 8);
						drawString_sub(app, "P", x + 101 + 14, y + 63, 8);
					}
					int col = 16777215;
					if (hp <= 0) {
						col = 9737364;
					} else if (hp_max / 5 > hp) {
						col = 16711680;
					}
					__setColor(app, col);
					draw_kazu_str_sub(app, hp, 1, x + 101 + 78, y + 1, 1, 8, 12);
					if (col != 9737364) {
						col = 16777215;
					}
					__setColor(app, col);
					draw_kazu_str_sub(app, sp, 1, x + 101 + 78, y + 32, 1, 8, 12);
					if (col != 9737364) {
						col = 16777215;
					}
					__setColor(app, col);
					draw_kazu_str_sub(app, bp, 1, x + 101 + 78, y + 63, 1, 8, 12);
					setFont(0, 24);
				}
				// Counts status icons and buff icons to decide whether both can be shown at once.
				// Each flag group adds at most one buff. The first two groups are exclusive via
				// else-if. When bit 67108864 is set, fit_all stays false whatever the counts are.
				if (mode == 1 || mode == 1 + 11) {
					bool fit_all = false;
					int icon_cnt = 0;
					int stat_icon_num = st_icon_draw_num_get(app, stat, 0);
					int buff_icon_num = st_icon_draw_num_get(app, stat, 1);
					if ((app.btl_chr_flg[party_idx] & 1080049664) != 0 || (app.btl_chr_flg2[party_idx] & 65536) != 0) {
						buff_icon_num++;
					} else if ((app.btl_chr_flg[party_idx] & 8192) != 0 || (app.btl_chr_flg2[party_idx] & 16384) != 0) {
						buff_icon_num++;
					}
					if ((app.btl_chr_flg[party_idx] & 33554432) != 0 || (app.btl_chr_flg3[party_idx] & 20) != 0) {
						buff_icon_num++;
					}
					if ((app.btl_chr_flg[party_idx] & 67108864) != 0) {
						buff_icon_num++;
					} else if (stat_icon_num <= 2 && buff_icon_num <= 4) {
						fit_all = true;
					}
					// Status icons show in the first half of every 60-tick cycle (sysTim 75 gives
					// 15, so they show). They show on every tick when everything fits or when only
					// buffs exist. Mode 12 counts them without drawing, so later buff icons start
					// after those grid cells.
					if (app.sysTim % 60 < 30 || fit_all || (stat_icon_num == 0 && buff_icon_num != 0)) {
						icon_max = this.stat_darw_list.Length;
						work = 0;
						while (work < icon_max) {
							if ((stat & this.stat_darw_list[work]) != 0) {
								if (mode == 1) {
									draw_ptn_sub(app, (int)this.stat_darw_icon_tbl[work], x - 1 + icon_cnt % 4 * 25, y - 1 + icon_cnt / 4 * 25, 40, 40, 0);
								}
								icon_cnt++;
							}
							work++;
						}
					}
					if (mode == 1 + 11) {
						// Each level is the parameter bonus divided by 25, truncated toward zero
						// and then made non-negative. For example, -60 / 25 = -2, giving 2. The
						// result is passed as the pattern argument of its row.
						int[] add_lv = new int[]
						{
							this.abs(app, app.btl_chr_add_agl[party_idx] / 25),
							this.abs(app, app.btl_chr_add_str[party_idx] / 25),
							this.abs(app, app.btl_chr_add_def[party_idx] / 25),
							this.abs(app, app.btl_chr_add_mnd[party_idx] / 25)
						};
						int row = 0;
						if (app.sysTim % 60 < 30 || fit_all || (stat_icon_num == 0 && buff_icon_num != 0)) {
							if ((app.btl_chr_flg[party_idx] & 1080049664) != 0 || (app.btl_chr_flg2[party_idx] & 65536) != 0) {
								draw_ptn_sub(app, 278, x - 1 + icon_cnt % 4 * 25, y - 1 + icon_cnt / 4 * 25, 40, 40, 0);
								icon_cnt++;
							} else if ((app.btl_chr_flg[party_idx] & 8192) != 0 || (app.btl_chr_flg2[party_idx] & 16384) != 0) {
								draw_ptn_sub(app, 279, x - 1 + icon_cnt % 4 * 25, y - 1 + icon_cnt / 4 * 25, 40, 40, 0);
								icon_cnt++;
							}
							if ((app.btl_chr_flg[party_idx] & 33554432) != 0 || (app.btl_chr_flg3[party_idx] & 20) != 0) {
								draw_ptn_sub(app, 280, x - 1 + icon_cnt % 4 * 25, y - 1 + icon_cnt / 4 * 25, 40, 40, 0);
							}
							// This icon sits at a fixed spot in the panel corner, with a number
							// equal to the max count minus the current counter at index 16.
							if ((app.btl_chr_flg[party_idx] & 67108864) != 0) {
								draw_ptn_sub(app, 144, x + 100 - 25 - 18 + 1, y + 90 - 25, 40, 40, 0);
								draw_kazu_img_sub(app, app.btl_stat_chk_max_cnt[party_idx][16] - app.btl_chr_stat_counter[party_idx][16], 1, x + 100 - 18, y + 90 - 25, 73, 73, 0, 1, 16);
							}
						}
						// Parameter rows take the other half of the cycle, or every tick when
						// everything fits or only status icons exist. When both kinds are shown
						// together, ofs_y pushes the rows 25 pixels down, below one icon row.
						if (app.sysTim % 60 >= 30 || fit_all || (stat_icon_num != 0 && buff_icon_num == 0)) {
							int ofs_y = 0;
							if (fit_all && buff_icon_num != 0) {
								ofs_y = 25;
							}
							for (work = 0; work < 4; work++) {
								if ((stat & (this.stat_up_flg_list[work] | this.stat_down_flg_list[work])) != 0) {
									int arrow_ptn = 282;
									if ((stat & this.stat_down_flg_list[work]) != 0) {
										arrow_ptn = 283;
									}
									draw_ptn_sub(app, this.stat_icon_list[work], x, y + row * 21 + ofs_y, 100, 100, 0);
									draw_ptn_sub(app, add_lv[work], x + 21, y + row * 21 + ofs_y, 59, 59, 0);
									draw_ptn_sub(app, arrow_ptn, x + 36, y + row * 21 + ofs_y, 100, 100, 0);
									row++;
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds have_item_list from the character's 15-entry bit field at 602 + chr * 15, storing
	/// each index whose bit (index + 1) is set. Mode 0 scans indices 0 to 29; any other mode scans
	/// 30 to 149. The count is reset first, so each call replaces the list.
	/// </summary>
	private void all_skill_list_set(gameSystem.GameLib app, int chr, int mode) {
		app.have_item_list_max = 0;
		if (mode == 0) {
			for (int i = 0; i < 30; i++) {
				if (this.sint_bit_get(app, app.scr_hensu, 602 + chr * 15, 15, i + 1) != 0) {
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
		} else {
			for (int i = 30; i < 150; i++) {
				if (this.sint_bit_get(app, app.scr_hensu, 602 + chr * 15, 15, i + 1) != 0) {
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
		}
	}

	/// <summary>
	/// Builds the candidate list for one equipment mode. If the character already has something in
	/// that slot, a leading 9999 entry is added and sorting starts after it. A soubi_chr of -1
	/// skips both that entry and the per-character bit test in column 3.
	/// </summary>
	private void soubi_list_set(gameSystem.GameLib app, int soubi_chr, int mode) {
		int type_mask = this.item_type_tbl[this.soubi_type_tbl[mode]];
		app.have_item_list_max = 0;
		int sort_start = 0;
		if (soubi_chr != -1 && app.scr_hensu[this.soubi_idx_tbl[mode] + soubi_chr] != -1) {
			app.have_item_list[app.have_item_list_max++] = 9999;
			sort_start = 1;
		}
		if (mode == 0) {
			// Mode 0 walks the weapon stock slots. The low 8 bits of a slot plus 60 give the item
			// number (slot value 0x1A3 gives 163 + 60 = 223). The list stores the slot index, not
			// the item number.
			for (int i = 0; i < this.get_now_wep_have_max(app); i++) {
				if (app.scr_hensu[1700 + i] != -1) {
					int item_no = (int)((short)(app.scr_hensu[1700 + i] & 255)) + 60;
					if ((this.item_dat_tbl[item_no][0] & type_mask) != 0 && (soubi_chr == -1 || (this.item_dat_tbl[item_no][3] & 1 << soubi_chr) != 0)) {
						app.have_item_list[app.have_item_list_max++] = (short)i;
					}
				}
			}
			this.wep_sort_list(app, app.have_item_list, sort_start, (int)app.have_item_list_max);
		} else {
			// Other modes list item numbers 0 to 299 whose held count in scr_flg[660 + i] is
			// positive.
			for (int i = 0; i < 300; i++) {
				if (app.scr_flg[660 + i] > 0 && (this.item_dat_tbl[i][0] & type_mask) != 0 && (soubi_chr == -1 || (this.item_dat_tbl[i][3] & 1 << soubi_chr) != 0)) {
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
		}
	}

	/// <summary>
	/// Like soubi_list_set, but it always starts with the 9999 entry and needs a real character.
	/// For modes 0 and 1 with something equipped, a candidate must also share column 1 with the
	/// equipped value, which is used directly as an item_dat_tbl row. Modes above 1 skip that test.
	/// </summary>
	private void soubi_list_set_sub(gameSystem.GameLib app, int soubi_chr, int mode) {
		int type_mask = this.item_type_tbl[this.soubi_type_tbl[mode]];
		app.have_item_list_max = 0;
		app.have_item_list[app.have_item_list_max++] = 9999;
		if (mode == 0) {
			for (int i = 0; i < this.get_now_wep_have_max(app); i++) {
				if (app.scr_hensu[1700 + i] != -1) {
					int item_no = (int)((short)(app.scr_hensu[1700 + i] & 255)) + 60;
					if ((this.item_dat_tbl[item_no][0] & type_mask) != 0 && (this.item_dat_tbl[item_no][3] & 1 << soubi_chr) != 0 && (mode > 1 || app.scr_hensu[this.soubi_idx_tbl[mode] + soubi_chr] < 0 || this.item_dat_tbl[item_no][1] == this.item_dat_tbl[(int)app.scr_hensu[this.soubi_idx_tbl[mode] + soubi_chr]][1])) {
						app.have_item_list[app.have_item_list_max++] = (short)i;
					}
				}
			}
		} else {
			for (int i = 0; i < 300; i++) {
				if (app.scr_flg[660 + i] > 0 && (this.item_dat_tbl[i][0] & type_mask) != 0 && (this.item_dat_tbl[i][3] & 1 << soubi_chr) != 0 && (mode > 1 || app.scr_hensu[this.soubi_idx_tbl[mode] + soubi_chr] < 0 || this.item_dat_tbl[i][1] == this.item_dat_tbl[(int)app.scr_hensu[this.soubi_idx_tbl[mode] + soubi_chr]][1])) {
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
		}
	}

	/// <summary>
	/// Returns -1 for every skill number; neither argument is read.
	/// </summary>
	private int get_mag_zoku(gameSystem.GameLib app, int skl_no) {
		int result = -1;
		return result;
	}

	/// <summary>
	/// In mode 0, collects the distinct non-negative values from the character's three entries at
	/// 872 + chr * 3 onward, in their stored order, with duplicates dropped by a linear scan.
	/// Equipment checks 134 or 248 then replace the list with 0, 1, 2. Every other mode always gets
	/// 0, 1, 2.
	/// </summary>
	private void use_zoku_set(gameSystem.GameLib app, int chr, int mode) {
		int[] zoku_idx = new int[]
		{
			872,
			873,
			874
		};
		app.use_zoku_max = 0;
		if (mode == 0) {
			for (int i = 0; i < 3; i++) {
				if (app.scr_hensu[zoku_idx[i] + chr * 3] != -1) {
					int j;
					for (j = 0; j < (int)app.use_zoku_max; j++) {
						if ((int)app.use_zoku_tbl[j] == app.scr_hensu[zoku_idx[i] + chr * 3]) {
							break;
						}
					}
					if (j == (int)app.use_zoku_max) {
						app.use_zoku_tbl[app.use_zoku_max++] = (short)app.scr_hensu[zoku_idx[i] + chr * 3];
					}
				}
			}
			int party_idx = this.get_party_idx(app, chr);
			if (this.chr_soubi_chk(app, party_idx, 134) != 0 || this.chr_soubi_chk(app, party_idx, 248) != 0) {
				app.use_zoku_max = 0;
				app.use_zoku_tbl[app.use_zoku_max++] = 0;
				app.use_zoku_tbl[app.use_zoku_max++] = 1;
				app.use_zoku_tbl[app.use_zoku_max++] = 2;
			}
		} else {
			app.use_zoku_max = 0;
			app.use_zoku_tbl[app.use_zoku_max++] = 0;
			app.use_zoku_tbl[app.use_zoku_max++] = 1;
			app.use_zoku_tbl[app.use_zoku_max++] = 2;
		}
	}

	/// <summary>
	/// Rebuilds the item list for the selected group, then pulls the cursor (itemIdx) and the
	/// window top (itemIdxSta) back inside the new list. Mode 0 scrolls by rows; other modes scroll
	/// by whole pages of dsp * retu cells. grp_tbl maps group 0 to 4 onto itself, so selGrp must
	/// stay within that range.
	/// </summary>
	private void item_reset(gameSystem.GameLib app, int dsp, int retu, int mode) {
		int[] grp_tbl = new int[]
		{
			0,
			1,
			2,
			3,
			4
		};
		app.have_item_list_max = 0;
		this.item_list_make(app, grp_tbl[(int)app.selGrp]);
		if (mode == 0) {
			int line_max;
			if (retu == 1) {
				line_max = (int)app.have_item_list_max;
			} else {
				// Rounds the count up to whole rows. With 7 items and retu 2, (7 + 1) / 2 * 2 = 8.
				line_max = ((int)app.have_item_list_max + (retu - 1)) / retu * retu;
			}
			// When everything fits on one screen, only a cursor left one past the end steps back.
			if (line_max < dsp * retu) {
				if (app.itemIdx > 0 && (int)app.itemIdx == (int)app.have_item_list_max) {
					app.itemIdx -= 1;
				}
			} else if (app.itemIdxSta + dsp * retu >= line_max) {
				if (app.itemIdxSta + dsp * retu != line_max && (int)app.have_item_list_max % retu == 0) {
					app.itemIdxSta -= retu;
					app.itemIdx -= retu;
				}
				if (app.itemIdx > 0 && (int)app.itemIdx >= (int)app.have_item_list_max) {
					app.itemIdx -= 1;
				}
			}
		} else {
			if ((int)app.have_item_list_max <= dsp * retu) {
				app.itemIdxSta = 0;
			} else if (app.itemIdxSta + dsp * retu > (int)app.have_item_list_max) {
				// Snaps the top to the last page start. With a page of 8 and 16 items, 16 / 8 * 8
				// = 16 equals the count, so it steps back to 8 and the cursor moves back one.
				app.itemIdxSta = (short)((int)app.have_item_list_max / (dsp * retu) * (dsp * retu));
				if ((int)app.itemIdxSta == (int)app.have_item_list_max) {
					app.itemIdxSta -= (short)(dsp * retu);
					app.itemIdx -= 1;
				}
			}
			// Pulls the cursor onto the last entry. An empty list leaves it unchanged rather than
			// driving it negative.
			while (app.have_item_list_max > 0 && (int)app.itemIdx >= (int)app.have_item_list_max) {
				app.itemIdx -= 1;
			}
		}
	}

	/// <summary>
	/// Returns how many of an item the party has. Negative numbers give 0. Items below 300 read
	/// scr_flg[660 + n]; 300 and above read scr_flg[600 + n - 300], so item 300 reads entry 600.
	/// Unless flg is nonzero, equippable types also add copies worn by party members.
	/// </summary>
	private int get_have_item_num(gameSystem.GameLib app, int item_no, int flg) {
		if (item_no < 0) {
			return 0;
		}
		int count;
		if (item_no < 300) {
			count = app.scr_flg[660 + item_no];
		} else {
			count = app.scr_flg[600 + item_no - 300];
		}
		if ((this.item_dat_tbl[item_no][0] & 263) != 0 && flg == 0) {
			int soubi_base = 514;
			// The equipment base follows the first set bit in the order 2, 4, 256; otherwise it is
			// 514.
			if ((this.item_dat_tbl[item_no][0] & 2) != 0) {
				soubi_base = 522;
			} else if ((this.item_dat_tbl[item_no][0] & 4) != 0) {
				soubi_base = 530;
			} else if ((this.item_dat_tbl[item_no][0] & 256) != 0) {
				soubi_base = 466;
			}
			// Walks party slots 269 onward and stops at the first negative entry. For the 530
			// base, the 466 entry is also checked, so one member can add two.
			for (int i = 0; i < 6; i++) {
				int chr = app.scr_hensu[269 + i];
				if (chr < 0) {
					break;
				}
				if (app.scr_hensu[soubi_base + chr] == item_no) {
					count++;
				}
				if (soubi_base == 530 && app.scr_hensu[466 + chr] == item_no) {
					count++;
				}
			}
		}
		return count;
	}
}
