public partial class gameSystem {
    /// <summary>
    /// Party lock index for party_stat_draw in the selection layout of menu_main_draw. A value of
    /// -1 means no lock; any value of 0 or more replaces the normal highlight pair with (-1, this
    /// value). _setPartyForceLock sets it and _setBupPartyDraw resets it to -1.
    /// </summary>
    private int _forcePartyLock;
    /// <summary>
    /// Conveyor tile data, one row per value of gctrl_map_png_idx_get. [0] is the first of four
    /// direction tiles (base to base + 3), [1] is the upper end of the tile range tested, and [2]
    /// is the layer argument given to map_ptn_no_get. A -1 in [0] turns conveyors off for that map.
    /// </summary>
    private short[][] MyukaTbl;
    /// <summary>
    /// Ice tile data per map index. [0] is the single tile number that counts as ice, or -1 for
    /// none, and [1] is the layer argument for map_ptn_no_get.
    /// </summary>
    private sbyte[][] KyukaTbl;
    /// <summary>
    /// Quest display order. get_now_quest reads entries 0 to 95 for mode 0 and 96 to the end
    /// otherwise; each entry is a quest number whose state flag lives at 400 plus that number.
    /// </summary>
    private short[] quest_narabi_tbl;
    /// <summary>
    /// Equip type passed to item_soubi for each slot index that saikyou_soubi_set walks.
    /// </summary>
    private int[] soubi_type_tbl2;
    private short[] fld_menu_idx_tbl;
    /// <summary>
    /// Help text, three lines per menu id, read as menu_id * 3 + line. The e_ table below has the
    /// same layout and is chosen when japan is false.
    /// </summary>
    private string[] menu_setumei_tbl;
    private string[] e_menu_setumei_tbl;
    /// <summary>
    /// Selection window titles and answers, indexed through menu_tbl in menu_main_draw; the e_
    /// tables mirror these for the non-japan text.
    /// </summary>
    private string[][] menu_sel_str_tbl;
    private string[][] e_menu_sel_str_tbl;
    private string[][] menu_sel_ans_str_tbl;
    private string[][] e_menu_sel_ans_str_tbl;
    /// <summary>
    /// Extra defence added when scr_hensu[522 + chr] is 180 or more, indexed by that value minus
    /// 180, so 183 reads entry 3.
    /// </summary>
    private short[] amr_def_tbl;
    /// <summary>
    /// Divisor for menu open timing in menu_main_draw, used for both the fade strength and the
    /// slide caps, so it must not be 0.
    /// </summary>
    public static readonly short MENU_OPEN_TIME;
    /// <summary>
    /// Maps a skill number to an icon pattern by scanning rows of {icon, low, high} and taking the
    /// first with low &lt;= skill &lt; high. For example, 35 falls in {152, 30, 154} and gives 152,
    /// and 160 gives 151. Numbers below 0 or from 214 up match no row and return -1.
    /// </summary>
    private int get_skill_icon(int skill_no) {
        int i;
        int ret = -1;
        int[,] tbl = new int[,]{{147, 0, 10}, {148, 10, 20}, {149, 20, 30}, {152, 30, 154}, {151, 154, 214}, {151, 214, 214}};
        for (i = 0; i < tbl.GetLength(0); i++) {
            if (skill_no >= tbl[i, 1] && skill_no < tbl[i, 2]) {
                ret = tbl[i, 0];
                break;
            }
        }
        return ret;
    }
    /// <summary>
    /// Finer mapping than get_skill_icon, with the same first-match half-open rule. Bands of 30
    /// from 30 to 149 get 152 to 155, the single numbers 150 to 153 get 152 to 155 again, and 154
    /// to 213 get 151. So 75 gives 153 and 151 gives 153; anything else returns -1.
    /// </summary>
    private int get_skill_icon2(int skill_no) {
        int i;
        int ret = -1;
        int[,] tbl = new int[,]{{147, 0, 10}, {148, 10, 20}, {149, 20, 30}, {152, 30, 60}, {153, 60, 90}, {154, 90, 120}, {155, 120, 150}, {152, 150, 151}, {153, 151, 152}, {154, 152, 153}, {155, 153, 154}, {151, 154, 214}, {152, 214, 214}};
        for (i = 0; i < tbl.GetLength(0); i++) {
            if (skill_no >= tbl[i, 1] && skill_no < tbl[i, 2]) {
                ret = tbl[i, 0];
                break;
            }
        }
        return ret;
    }
    /// <summary>
    /// Counts the party slots scr_hensu[269] to [274] that hold a value of 0 or more. A negative
    /// value marks an empty slot, so the result is 0 to 6.
    /// </summary>
    private int player_num_get(gameSystem.GameLib app) {
        int i;
        int cnt = 0;
        for (i = 0; i < 6; i++) {
            if (app.scr_hensu[269 + i] >= 0) {
                cnt++;
            }
        }
        return cnt;
    }
    /// <summary>
    /// Draws one row of the equip list for item i_idx and character chr at (x, y). The stat change
    /// is found by trial: stats are read, the item is fitted with item_soubi_sub, stats are read
    /// again, the differences are drawn, and the old item is fitted back at the end. chr must be 0
    /// to 4 or the lookup table below throws.
    /// </summary>
    private void soubi_para_draw(gameSystem.GameLib app, int chr, int i_idx, int x, int y, int mode) {
        int val, chr_add;
        int prm = 0;
        int i_idx2 = -1;
        int dt1, dt2, dt1b, dt2b, dt4, dt2c, dt3b, dt4b, disp_keta, dt2d, diff;
        int[] chr_work_idx_add_tbl = new int[]{2, 3, 4, 5, 6};
        chr_add = chr_work_idx_add_tbl[chr];
        __setColor(app, 16777215);
        setShadowColor(app, 0);
        // Keeps the id as passed. i_idx may be rebuilt as a packed weapon id below, and the
        // ATK/STR and DEF/VIT label choice must use the original number.
        val = i_idx;
        // A mode of 150 or more means a weapon from a stock entry; for example, mode 153 selects
        // stock entry 3 and treats the row as slot mode 0.
        if (mode >= 150) {
            i_idx2 = mode - 150;
            mode = 0;
        }
        // Marks the item already worn. Mode 2 checks two slots, soubi_idx_tbl[2] and [3], and
        // other nonzero modes check one. Mode 0 never takes this branch, so weapons always fall
        // through to the stat compare.
        if (i_idx == app.scr_hensu[soubi_idx_tbl[mode] + chr] && mode != 0 && mode != 2 || mode == 2 && (i_idx == app.scr_hensu[soubi_idx_tbl[mode] + chr] || i_idx == app.scr_hensu[soubi_idx_tbl[mode + 1] + chr])) {
            if (japan) {
                drawString_sub(app, "装備中", x + 150, y + 32, 9);
            } else {
                drawString_sub(app, "Equip", x + 150, y + 32, 9);
            }
        } else if ((item_dat_tbl[i_idx][3] & 1 << chr) == 0) {
            draw_ptn(app, 200, x + 115, y + 10);
        } else {
            setFont(0, 18);
            // Baseline stats before the trial fit: attack from get_equ_wep_atk, defence as four
            // scr_hensu columns plus the amr_def_tbl bonus, then the SPD and INT sums. These must
            // be read before item_soubi_sub changes them.
            dt1b = get_equ_wep_atk(app, chr, 0);
            dt1 = app.scr_hensu[490 + chr] + app.scr_hensu[570 + chr] + app.scr_hensu[944 + chr] + app.scr_hensu[976 + chr];
            if (app.scr_hensu[522 + chr] >= 180) {
                dt1 += amr_def_tbl[app.scr_hensu[522 + chr] - 180];
            }
            dt2c = app.scr_hensu[506 + chr] + app.scr_hensu[578 + chr] + app.scr_hensu[952 + chr];
            dt2d = app.scr_hensu[498 + chr] + app.scr_hensu[586 + chr] + app.scr_hensu[960 + chr];
            // Item now in this slot. It is fitted back at the end, with 9999 used when it is
            // negative.
            dt2 = app.scr_hensu[soubi_idx_tbl[mode] + chr];
            if (mode == 0) {
                // Extra weapon byte kept so the restore step can rebuild the packed weapon id.
                prm = app.scr_hensu[1694 + chr];
                if (i_idx != 9999 && i_idx2 != -1) {
                    // Builds a packed weapon id from the stock entry. The high byte is shifted by
                    // 16 and ORed with the low byte plus 60. The +60 binds before the OR,
                    // so low byte 5 gives 65 in the low part. The same packing is used in
                    // saikyou_soubi_set.
                    i_idx = (short)(app.scr_hensu[1700 + i_idx2] & 255);
                    i_idx = ((short)(app.scr_hensu[1700 + i_idx2] >> 8 & 255) & 255) << 16 | (i_idx & 255) + 60;
                }
            }
            // Trial fit of the candidate. Every read after this sees the candidate worn until the
            // restore at the end of the branch.
            item_soubi_sub(app, mode, i_idx, chr, -1, 1, 1);
            int cu = 0;
            dt2b = get_equ_wep_atk(app, chr, 0);
            // Slot base 514 always shows the ATK row, even with a change of 0, which then draws
            // with the plus sign.
            if (dt2b - dt1b != 0 || soubi_idx_tbl[mode] == 514) {
                diff = dt2b - dt1b;
                if (diff < 0) {
                    diff *= -1;
                }
                // The number is right-aligned at x + 209, and the sign sits one 12-pixel step per
                // digit to its left; with get_num_keta returning 2, the sign goes to x + 185. A
                // loss draws the minus sign and number in one colour, a gain or no change the plus
                // sign in another.
                disp_keta = get_num_keta(app, diff);
                if (dt2b < dt1b) {
                    __setColor(app, 16711680);
                    if (japan) {
                        drawString_sub(app, "－", x + 101 + 108 - disp_keta * 12, y + 3, 8);
                    } else {
                        drawString_sub(app, "-", x + 101 + 108 - disp_keta * 12, y + 3, 8);
                    }
                } else {
                    __setColor(app, 65535);
                    if (japan) {
                        drawString_sub(app, "＋", x + 101 + 108 - disp_keta * 12, y + 3, 8);
                    } else {
                        drawString_sub(app, "+", x + 101 + 108 - disp_keta * 12, y + 3, 8);
                    }
                }
                draw_kazu_str_sub(app, diff, 1, x + 101 + 108, y + 3, 1, 8, 12);
                if (japan) {
                    // Ids below 240 are labelled ATK and the rest STR; the same 240 split picks
                    // DEF or VIT below.
                    if (val < 240) {
                        drawString_sub(app, "ＡＴＫ", x + 101, y + 3, 8, 14);
                    } else {
                        drawString_sub(app, "ＳＴＲ", x + 101, y + 3, 8, 14);
                    }
                } else if (val < 240) {
                    drawString_sub(app, "ATK", x + 101, y + 3, 8, 14);
                } else {
                    drawString_sub(app, "STR", x + 101, y + 3, 8, 14);
                }
                // cu counts the rows drawn so far. Each later stat moves down by 20 for
                // every row already shown, so unchanged stats leave no gap.
                cu++;
            }
            // Uses the same defence formula as the baseline, so the difference reflects only the
            // candidate. Slot base 522 forces this row, as 514 does for attack.
            dt3b = app.scr_hensu[490 + chr] + app.scr_hensu[570 + chr] + app.scr_hensu[944 + chr] + app.scr_hensu[976 + chr];
            if (app.scr_hensu[522 + chr] >= 180) {
                dt3b += amr_def_tbl[app.scr_hensu[522 + chr] - 180];
            }
            if (dt3b - dt1 != 0 || soubi_idx_tbl[mode] == 522) {
                diff = dt3b - dt1;
                if (diff < 0) {
                    diff *= -1;
                }
                disp_keta = get_num_keta(app, diff);
                if (dt3b < dt1) {
                    __setColor(app, 16711680);
                    if (japan) {
                        drawString_sub(app, "－", x + 101 + 108 - disp_keta * 12, y + 3 + cu * 20, 8);
                    } else {
                        drawString_sub(app, "-", x + 101 + 108 - disp_keta * 12, y + 3 + cu * 20, 8);
                    }
                } else {
                    __setColor(app, 65535);
                    if (japan) {
                        drawString_sub(app, "＋", x + 101 + 108 - disp_keta * 12, y + 3 + cu * 20, 8);
                    } else {
                        drawString_sub(app, "+", x + 101 + 108 - disp_keta * 12, y + 3 + cu * 20, 8);
                    }
                }
                draw_kazu_str_sub(app, diff, 1, x + 101 + 108, y + 3 + cu * 20, 1, 8, 12);
                if (japan) {
                    if (val < 240) {
                        drawString_sub(app, "ＤＥＦ", x + 101, y + 3 + cu * 20, 8, 14);
                    } else {
                        drawString_sub(app, "ＶＩＴ", x + 101, y + 3 + cu * 20, 8, 14);
                    }
                } else if (val < 240) {
                    drawString_sub(app, "DEF", x + 101, y + 3 + cu * 20, 8, 14);
                } else {
                    drawString_sub(app, "VIT", x + 101, y + 3 + cu * 20, 8, 14);
                }
                cu++;
            }
            // The SPD and INT rows are drawn only when the value changed; no slot forces them.
            dt4 = app.scr_hensu[506 + chr] + app.scr_hensu[578 + chr] + app.scr_hensu[952 + chr];
            if (dt4 - dt2c != 0) {
                diff = dt4 - dt2c;
                if (diff < 0) {
                    diff *= -1;
                }
                disp_keta = get_num_keta(app, diff);
                if (dt4 < dt2c) {
                    __setColor(app, 16711680);
                    if (japan) {
                        drawString_sub(app, "－", x + 101 + 108 - disp_keta * 12, y + 3 + cu * 20, 8);
                    } else {
                        drawString_sub(app, "-", x + 101 + 108 - disp_keta * 12, y + 3 + cu * 20, 8);
                    }
                } else {
                    __setColor(app, 65535);
                    if (japan) {
                        drawString_sub(app, "＋", x + 101 + 108 - disp_keta * 12, y + 3 + cu * 20, 8);
                    } else {
                        drawString_sub(app, "+", x + 101 + 108 - disp_keta * 12, y + 3 + cu * 20, 8);
                    }
                }
                draw_kazu_str_sub(app, diff, 1, x + 101 + 108, y + 3 + cu * 20, 1, 8, 12);
                if (japan) {
                    drawString_sub(app, "ＳＰＤ", x + 101, y + 3 + cu * 20, 8, 14);
                } else {
                    drawString_sub(app, "SPD", x + 101, y + 3 + cu * 20, 8, 14);
                }
                cu++;
            }
            dt4b = app.scr_hensu[498 + chr] + app.scr_hensu[586 + chr] + app.scr_hensu[960 + chr];
            // This is the last possible row, so cu is not advanced after it.
            if (dt4b - dt2d != 0) {
                diff = dt4b - dt2d;
                if (diff < 0) {
                    diff *= -1;
                }
                disp_keta = get_num_keta(app, diff);
                if (dt4b < dt2d) {
                    __setColor(app, 16711680);
                    if (japan) {
                        drawString_sub(app, "－", x + 101 + 108 - disp_keta * 12, y + 3 + cu * 20, 8);
                    } else {
                        drawString_sub(app, "-", x + 101 + 108 - disp_keta * 12, y + 3 + cu * 20, 8);
                    }
                } else {
                    __setColor(app, 65535);
                    if (japan) {
                        drawString_sub(app, "＋", x + 101 + 108 - disp_keta * 12, y + 3 + cu * 20, 8);
                    } else {
                        drawString_sub(app, "+", x + 101 + 108 - disp_keta * 12, y + 3 + cu * 20, 8);
                    }
                }
                draw_kazu_str_sub(app, diff, 1, x + 101 + 108, y + 3 + cu * 20, 1, 8, 12);
                if (japan) {
                    drawString_sub(app, "ＩＮＴ", x + 101, y + 3 + cu * 20, 8, 14);
                } else {
                    drawString_sub(app, "INT", x + 101, y + 3 + cu * 20, 8, 14);
                }
            }
            // Returns to the normal font size, then fits the earlier item again. Leaving out the
            // fit would keep the trial item worn after drawing.
            setFont(0, 24);
            if (dt2 >= 0) {
                if (mode == 0 && prm > 0) {
                    // Puts the low byte of the saved extra into bits 16 to 23 and keeps the low 16
                    // bits of the item; prm 5 and item 70 give 5 << 16 | 70 = 327750.
                    dt2 = (prm & 255) << 16 | dt2 & 65535;
                }
                item_soubi_sub(app, mode, dt2, chr, -1, 1, 1);
            } else {
                item_soubi_sub(app, mode, 9999, chr, -1, 1, 1);
            }
        }
    }
    /// <summary>
    /// Auto-equips the best owned item per slot: mode 0 handles slots 0 and 1, any other mode only
    /// slot 0. For each slot, soubi_list_set_sub fills have_item_list and the current item's value
    /// is the starting best. Only a strictly higher value replaces it, so ties keep the current
    /// item or the earlier entry; current attack 40 with list values 35, 52, 52 picks list index 1.
    /// If nothing beats the current item, item_soubi is not called.
    /// </summary>
    private void saikyou_soubi_set(gameSystem.GameLib app, int chr, int mode) {
        int i, j, dt2, dt1, k;
        int max = 2;
        if (mode != 0) {
            max--;
        }
        for (i = 0; i < max; i++) {
            soubi_list_set_sub(app, chr, i);
            // Slot 0 compares weapon attack through the stock entry number held in the list; other
            // slots compare get_soubi_dat of the item id directly.
            if (app.have_item_list_max > 0) {
                if (i == 0) {
                    dt1 = get_equ_wep_atk(app, chr, 3);
                } else {
                    dt1 = get_soubi_dat(app, app.scr_hensu[soubi_idx_tbl[i] + chr]);
                }
                j = -1;
                k = 0;
                for (; k < app.have_item_list_max; k++) {
                    // 9999 entries are empty rows in the list and are skipped.
                    if (app.have_item_list[k] != 9999) {
                        if (i == 0) {
                            dt2 = get_have_wep_atk(app, (int)app.have_item_list[k], 3);
                        } else {
                            dt2 = get_soubi_dat(app, app.have_item_list[k]);
                        }
                        if (dt2 > dt1) {
                            j = k;
                            dt1 = dt2;
                        }
                    }
                }
                if (j >= 0) {
                    k = app.have_item_list[j];
                    // For weapons, the list holds a stock entry. It is turned into the same packed
                    // id that soubi_para_draw builds: high byte shifted by 16, low byte plus 60.
                    if (i == 0 && k != 9999) {
                        k = (short)(app.scr_hensu[1700 + app.have_item_list[j]] & 255);
                        k = ((short)(app.scr_hensu[1700 + app.have_item_list[j]] >> 8 & 255) & 255) << 16 | (k & 255) + 60;
                    }
                    item_soubi(app, soubi_type_tbl2[i], k, chr, -1, 0);
                }
            }
        }
    }
    /// <summary>
    /// Draws the field menu for one frame. When flg has none of the bits in 532496, it draws either
    /// the icon grid with its bars and help text (show_chr_sel 0) or a full-screen selection
    /// window; with bit 16 only the plain window is drawn. The easing step writes
    /// app.menu_move_time, so each call also advances the slide animation. In mode 0, with
    /// sub_cock_draw_cancel_flg at 0, the header, time, gold and party panel follow.
    /// </summary>
    private void menu_main_draw(gameSystem.GameLib app, int mode, int flg) {
        int i, j, cm, sys_prm, dt1, dt2, prm;
        int keta = 0;
        int max;
        int[] plus_y = new int[2];
        // Maps selMnu to a selection window table row. Entries of -1 have no window, so only
        // selMnu 0, 3, 6, 7 and 11 can reach the show_chr_sel branch without an out-of-range
        // index.
        int[] menu_tbl = new int[]{1, -1, -1, 3, -1, -1, 0, 33, -1, -1, -1, 25};
        cm = dt1 = 0;
        sys_prm = 0;
        if ((flg & 532496) == 0) {
            // plus_y holds the y of the top and bottom bars, and sys_prm is the vertical offset
            // handed to party_stat_draw.
            if (app.show_chr_sel == 0) {
                plus_y[0] = 12;
                plus_y[1] = 736;
                sys_prm = 0;
                // While menu_act_time is above 0, the bars start pushed out by menu_move_time[0] +
                // 20 and the panel by 90 + screen_ofy + 20.
                if (app.menu_act_time > 0) {
                    plus_y[0] -= app.menu_move_time[0] + 20;
                    plus_y[1] += app.menu_move_time[0] + 20;
                    sys_prm += 90 + screen_ofy + 20;
                }
                // menu_move_time layout: [0] is the stride, [1 + 2i] the offset travelled and [2 +
                // 2i] the direction for bar i. Each frame moves 85 percent of the remaining
                // distance, capped at 70 + screen_ofx / MENU_OPEN_TIME. Example with stride 100,
                // direction 1 and a cap of 70: remaining 100 gives step 70, then remaining 30
                // gives 25, then remaining 5 is under 10, so both entries reset to 0.
                if (app.menu_act_time != 0) {
                    i = 0;
                    for (; i < 2; i++) {
                        if (app.menu_move_time[2 + i * 2] != 0) {
                            dt1 = app.menu_move_time[0] * app.menu_move_time[2 + i * 2] - app.menu_move_time[1 + i * 2];
                            dt2 = dt1 * 85 / 100;
                            if (dt2 > 70 + screen_ofx / MENU_OPEN_TIME) {
                                dt2 = 70 + screen_ofx / MENU_OPEN_TIME;
                            } else if (dt2 < -(70 + screen_ofx / MENU_OPEN_TIME)) {
                                dt2 = -(70 + screen_ofx / MENU_OPEN_TIME);
                            }
                            app.menu_move_time[1 + i * 2] += dt2;
                            // The stop test uses the distance measured before this frame's step,
                            // so the snap comes one frame after the bar gets within 10.
                            if (app.menu_move_time[2 + i * 2] < 0 && dt1 > -10 || app.menu_move_time[2 + i * 2] > 0 && dt1 < 10) {
                                app.menu_move_time[1 + i * 2] = 0;
                                app.menu_move_time[2 + i * 2] = 0;
                            } else {
                                // Until it stops, the bar is drawn stride * direction away from
                                // home, pulled back by the offset travelled.
                                plus_y[i] -= app.menu_move_time[0] * app.menu_move_time[2 + i * 2];
                            }
                            plus_y[i] += app.menu_move_time[1 + i * 2];
                        }
                    }
                    if (app.menu_move_time[6] != 0) {
                        // The vertical panel slide uses the same easing as the bars. Its stride is
                        // 90 + screen_ofy, and its cap is 30 + screen_ofy /
                        // MENU_OPEN_TIME.
                        dt1 = (90 + screen_ofy) * app.menu_move_time[6] - app.menu_move_time[5];
                        dt2 = dt1 * 85 / 100;
                        if (dt2 > 30 + screen_ofy / MENU_OPEN_TIME) {
                            dt2 = 30 + screen_ofy / MENU_OPEN_TIME;
                        } else if (dt2 < -(30 + screen_ofy / MENU_OPEN_TIME)) {
                            dt2 = -(30 + screen_ofy / MENU_OPEN_TIME);
                        }
                        app.menu_move_time[5] += dt2;
                        if (app.menu_move_time[6] < 0 && dt1 > -10 || app.menu_move_time[6] > 0 && dt1 < 10) {
                            app.menu_move_time[5] = 0;
                            app.menu_move_time[6] = 0;
                        } else {
                            sys_prm -= (90 + screen_ofy) * app.menu_move_time[6];
                        }
                        sys_prm += app.menu_move_time[5];
                    }
                }
                int x, y, w, h, row, col, blend, work_col, dp, gyou, mov_x, mov_y, ofs_y, s, sys_work_idx;
                int menu_id = getSelMnu(app.selMnu);
                col = 3;
                row = 28;
                x = 150;
                y = 78;
                w = 660;
                h = row * col;
                // Fade strength from 0 to 80. While opening, it grows with menu_act_time; at 0 or
                // below it uses MENU_OPEN_TIME + menu_act_time. With MENU_OPEN_TIME 10 and
                // menu_act_time 5, 100 / 10 * 5 = 50, then 80 * 50 / 100 = 40. The integer
                // division 100 / MENU_OPEN_TIME is done first.
                if (app.menu_act_time <= 0) {
                    sys_work_idx = 80 * (100 / MENU_OPEN_TIME * (MENU_OPEN_TIME + app.menu_act_time)) / 100;
                } else {
                    sys_work_idx = 80 * (100 / MENU_OPEN_TIME * app.menu_act_time) / 100;
                }
                mov_x = 184;
                // A flat centre strip plus two 184-wide side strips, which take the fade value in
                // mirrored argument positions.
                fillRect_half(x + mov_x, y, w - mov_x * 2, h, sys_work_idx);
                fillRectGradationRGB(x, y, mov_x, h, 0, 0, 0, sys_work_idx, 1);
                fillRectGradationRGB(x + w - mov_x, y, mov_x, h, 0, 0, sys_work_idx, 0, 1);
                // Help lines appear only when the open animation is done and the current selection
                // maps to a menu.
                if (app.menu_act_time == 0 && menu_id != -1) {
                    string[] window_str_tbl = japan ? menu_setumei_tbl : e_menu_setumei_tbl;
                    mov_y = 82;
                    gyou = 26;
                    __setColor(app, 16777215);
                    setHutiColor(app, 0);
                    max = col;
                    j = 0;
                    for (; j < max; j++) {
                        drawString_sub(app, window_str_tbl[menu_id * col + j], 480, mov_y + j * gyou, 9);
                    }
                }
                x = 240;
                y = 176;
                w = 480;
                h = 352;
                mov_x = 41;
                ofs_y = 16;
                s = 110;
                gyou = 84;
                window_draw(app, x, y, w, h, 128, 3, 100);
                // 16 slots in a 4 by 4 grid, 110 apart across and 84 down. Slot 6 is column 2, row
                // 1, drawn at x 240 + 41 + 220 = 501 and y 176 + 16 + 84 = 276. Slots where
                // getSelMnu gives -1 leave a gap.
                max = 16;
                j = 0;
                for (; j < max; j++) {
                    work_col = getSelMnu(j);
                    if (work_col != -1) {
                        dp = x + mov_x + j % 4 * s;
                        mov_y = y + ofs_y + j / 4 * gyou;
                        blend = 100;
                        // keta is reused here as the icon brightness percent. It is 100 by default
                        // and pulsed by icade_col_par_get(0) on the selected slot once the menu is
                        // open.
                        keta = 100;
                        if (j == app.selMnu && app.menu_act_time == 0) {
                            keta = icade_col_par_get(0);
                        }
                        // Slot 9 while crack_flg is set, and menu id 11 with one player or
                        // scr_hensu[KEY_DIR_6] below 156, draw at KEY_DIR_ANA_ALL instead, still
                        // pulsed when selected.
                        if (shared_data.crack_flg != 0 && j == 9 || work_col == 11 && (app.player_max == 1 || app.scr_hensu[KEY_DIR_6] < 156)) {
                            keta = KEY_DIR_ANA_ALL;
                            if (j == app.selMnu) {
                                keta = keta * icade_col_par_get(0) / 100;
                            }
                        }
                        // Per-icon button id: 14 + j on the grid, KEY_DIR_6 + j otherwise. It is 0
                        // while a dialog is up or the menu still moves.
                        prm = app.show_chr_sel == 0 ? 14 + j : KEY_DIR_6 + j;
                        if (app.dialogFlg != 0 || app.menu_act_time != 0) {
                            prm = 0;
                        }
                        draw_menu_icon_button(app, fld_menu_idx_tbl[work_col], dp, mov_y, 100, prm, blend, keta, 0, 0, 0, 0);
                    }
                }
            } else {
                window_draw(app, 0, 0, 960, 640, 32, 11, 100);
                if (japan) {
                    sel_window_draw_sub(app, 8, 205, menu_sel_str_tbl[menu_tbl[app.selMnu]], menu_sel_ans_str_tbl[menu_tbl[app.selMnu]], null, app.player_max, app.show_chr, app.dialogFlg == 0 ? 14 : -1, 0);
                } else {
                    sel_window_draw_sub(app, 8, 205, e_menu_sel_str_tbl[menu_tbl[app.selMnu]], e_menu_sel_ans_str_tbl[menu_tbl[app.selMnu]], null, app.player_max, app.show_chr, app.dialogFlg == 0 ? 14 : -1, 0);
                }
            }
        } else if ((flg & 16) != 0) {
            window_draw(app, 0, 0, 960, 640, 32, 11, 100);
        }
        dt2 = dt1 = -1;
        // dt1 is the character to highlight and dt2 the chosen one; both stay -1 when no character
        // choice is shown.
        if (app.show_chr_sel != 0) {
            dt1 = app.show_chr;
            if (app.selMnu == 3) {
                dt2 = dt1;
                // The highlight on the character selected for save/options is dropped unless that
                // sub-screen is active and sys_save[31] is set.
                if (app.selSys != 2 || app.sys_save[31] == 0) {
                    dt1 = -1;
                }
            } else if (app.selMnu == 11) {
                dt2 = dt1;
                if (app.selOptSta == 0 || app.sys_save[31] == 0) {
                    dt1 = -1;
                }
            }
        }
        if (mode == 0 && app.sub_cock_draw_cancel_flg == 0) {
            if ((flg & 16) == 0 && app.show_chr_sel == 0 || app.selMnu == 10) {
                // Header pattern 243 at 180 percent, right-aligned at 960 + screen_ofx; a pattern
                // 100 wide lands at 780 + screen_ofx.
                draw_ptn_sub(app, 243, 960 + screen_ofx - get_ptn_width(app, 243) * 180 / 100, 8, 180, 200, 0);
                time_gold_draw(app, 840 + screen_ofx, 14);
            }
            if ((flg & 16) == 0) {
                party_stat_draw(app, dt1, dt2, 0, 0, sys_prm, false);
            } else {
                if ((app.mnuFlg & 8320) != 0 && app.dialogFlg == 0) {
                    if (app.item_use_mode == 6 || app.item_use_mode == 2) {
                        dt1 = 99;
                    } else {
                        dt1 = app.selUse;
                    }
                } else if (app.selMnu == 3 && app.dialogFlg == 0) {
                    cm = 1;
                } else if (app.selMnu == 11 && app.dialogFlg == 0) {
                    cm = 1;
                }
                if ((app.mnuFlg & 8320) == 0) {
                    if (0 <= _forcePartyLock) {
                        party_stat_draw(app, -1, _forcePartyLock, 0, cm, 0, _isBupPartyDraw);
                    } else {
                        party_stat_draw(app, dt1, dt2, 0, cm, 0, _isBupPartyDraw);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Sets the flag passed to party_stat_draw in the selection layout and clears any forced lock,
    /// so a caller that wants a lock must set it after this call.
    /// </summary>
    private void _setBupPartyDraw(bool isDraw) {
        _isBupPartyDraw = isDraw;
        _setPartyForceLock(-1);
    }
    private void _setPartyForceLock(int forceLock = -1) {
        _forcePartyLock = forceLock;
    }
    /// <summary>
    /// Returns the position in have_item_list, not the quest number. It picks the first entry whose
    /// flag at 400 + id is 1; if none, the first with 3; if none, the first with 2; otherwise -1.
    /// Flags 2, 3, 1 give 2.
    /// </summary>
    private short get_top_quest_no(gameSystem.GameLib app) {
        int i;
        short rt = -1;
        i = 0;
        for (; i < app.have_item_list_max; i++) {
            if (app.scr_flg[400 + app.have_item_list[i]] == 1) {
                rt = (short)i;
                break;
            }
        }
        if (rt == -1) {
            i = 0;
            for (; i < app.have_item_list_max; i++) {
                if (app.scr_flg[400 + app.have_item_list[i]] == 3) {
                    rt = (short)i;
                    break;
                }
            }
            if (rt == -1) {
                i = 0;
                for (; i < app.have_item_list_max; i++) {
                    if (app.scr_flg[400 + app.have_item_list[i]] == 2) {
                        rt = (short)i;
                        break;
                    }
                }
            }
        }
        return rt;
    }
    /// <summary>
    /// Returns the quest number of the first quest, in quest_narabi_tbl order, whose entry in flg
    /// at 400 + number is 1, or -1 if there is none. Mode 0 searches entries 0 to 95; any other
    /// mode searches 96 to the end.
    /// </summary>
    private short get_now_quest(gameSystem.GameLib app, sbyte[] flg, int mode) {
        int i = 0;
        int qst_max = 96;
        int qst_min;
        // Mode 0 first demotes, in app.scr_flg, every quest at 1 whose next quest in order is at
        // 2. This is one pass from the front, so states 1, 1, 2 become 1, 2, 2 and the first quest
        // stays at 1. The search then reads flg, which may be a different array.
        if (mode != 0) {
            i = 96;
            qst_max = quest_narabi_tbl.Length;
        } else {
            qst_min = i;
            for (; qst_min < qst_max - 1; qst_min++) {
                if (app.scr_flg[400 + quest_narabi_tbl[qst_min]] == 1 && app.scr_flg[400 + quest_narabi_tbl[qst_min + 1]] == 2) {
                    app.scr_flg[400 + quest_narabi_tbl[qst_min]] = 2;
                }
            }
        }
        short rt = -1;
        qst_min = i;
        for (; qst_min < qst_max; qst_min++) {
            if (flg[400 + quest_narabi_tbl[qst_min]] == 1) {
                rt = quest_narabi_tbl[qst_min];
                break;
            }
        }
        return rt;
    }
    /// <summary>
    /// Two push slots shared by the tile routines below, where 200 marks a free slot. Slot 0 is
    /// given to the player here, and mov_yuka_chk relies on that when it uses slot 0 for the player
    /// without a lookup.
    /// </summary>
    private void mov_yuka_chk_init(gameSystem.GameLib app) {
        for (int i = 0; i < 2; i++) {
            app.mov_yuka_x[i] = 0;
            app.mov_yuka_y[i] = 0;
            app.mov_yuka_chk_chr[i] = 200;
        }
        app.mov_yuka_chk_chr[0] = (short)app.plyIdx;
    }
    private int mov_yuka_ctrl_idx_get(gameSystem.GameLib app, int cidx) {
        for (int i = 0; i < 2; i++) {
            if (app.mov_yuka_chk_chr[i] == cidx) {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Gives cidx a slot. Its existing slot wins even if a free slot comes first; otherwise it
    /// takes the first free slot, or -1 when both belong to others. Slots 200 and 7 with cidx 7
    /// return 1.
    /// </summary>
    private int mov_yuka_ctrl_chr_set(gameSystem.GameLib app, int cidx) {
        int i;
        int rt = -1;
        for (i = 0; i < 2; i++) {
            if (app.mov_yuka_chk_chr[i] == 200) {
                if (rt == -1) {
                    rt = i;
                }
            } else {
                if (app.mov_yuka_chk_chr[i] == cidx) {
                    rt = i;
                    break;
                }
            }
        }
        if (rt != -1) {
            app.mov_yuka_chk_chr[rt] = (short)cidx;
        }
        return rt;
    }
    /// <summary>
    /// Frees the slot of cidx and zeroes its push step so a later owner starts still; returns the
    /// slot, or -1.
    /// </summary>
    private int mov_yuka_ctrl_chr_clr(gameSystem.GameLib app, int cidx) {
        for (int i = 0; i < 2; i++) {
            if (app.mov_yuka_chk_chr[i] == cidx) {
                app.mov_yuka_chk_chr[i] = 200;
                app.mov_yuka_x[i] = 0;
                app.mov_yuka_y[i] = 0;
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Returns 1 if character cidx is on, or being moved by, a conveyor or ice tile, else 0.
    /// Characters other than the player need a slot; the player always uses slot 0. Nothing is
    /// checked unless scr_hensu[299] is above 3, and for the player scr_hensu[304] and [1109] must
    /// both be 0.
    /// </summary>
    private int mov_yuka_chk(gameSystem.GameLib app, int cidx) {
        int i, rt, ptn_no;
        int ctrl_idx = 0;
        if (cidx != app.plyIdx) {
            ctrl_idx = mov_yuka_ctrl_idx_get(app, cidx);
            if (ctrl_idx == -1) {
                return 0;
            }
        }
        rt = 0;
        if (app.scr_hensu[299] > 3) {
            if (cidx != app.plyIdx || app.scr_hensu[304] == 0 && app.scr_hensu[1109] == 0) {
                int png_no = gctrl_map_png_idx_get(app);
                ptn_no = map_ptn_no_get(app, app.gchr_x[cidx], app.gchr_y[cidx], MyukaTbl[png_no][2]);
                // A conveyor hit needs a position on the 60-pixel grid and a tile equal to one of
                // the four direction tiles; a tile in the range but past base + 3 does not count
                // here.
                if (MyukaTbl[png_no][0] != -1 && ptn_no >= MyukaTbl[png_no][0] && ptn_no <= MyukaTbl[png_no][1] || (app.mov_yuka_x[ctrl_idx] != 0 || app.mov_yuka_y[ctrl_idx] != 0)) {
                    if (app.gchr_x[cidx] % 60 == 0 && app.gchr_y[cidx] % 60 == 0) {
                        for (i = 0; i < 4; i++) {
                            if (ptn_no == MyukaTbl[png_no][0] + i) {
                                rt = 1;
                                break;
                            }
                        }
                        if (rt != 0) {
                            return rt;
                        }
                    }
                }
                // The ice layer is also read when the slot is being pushed, even if the map has no
                // ice tile.
                if (KyukaTbl[png_no][0] != -1 || app.mov_yuka_x[ctrl_idx] != 0 || app.mov_yuka_y[ctrl_idx] != 0) {
                    ptn_no = map_ptn_no_get(app, app.gchr_x[cidx], app.gchr_y[cidx], KyukaTbl[png_no][1]);
                    if (app.gchr_x[cidx] % 60 == 0 && app.gchr_y[cidx] % 60 == 0 && ptn_no == KyukaTbl[png_no][0]) {
                        rt = 1;
                    }
                }
                // Fallback: a character still moving toward its target, or with a push step set,
                // counts as 1, even off the grid.
                if (rt == 0) {
                    if (app.mov_yuka_x[ctrl_idx] != 0 || app.mov_yuka_y[ctrl_idx] != 0 || app.gchr_object_x[cidx] != app.gchr_x[cidx] || app.gchr_object_y[cidx] != app.gchr_y[cidx]) {
                        rt = 1;
                    }
                }
            }
        }
        return rt;
    }
    /// <summary>
    /// For each used slot, starts or continues a conveyor push once the character has reached its
    /// target position. The slot number i is compared with plyIdx, and for that slot
    /// all_chr_soubi_chk(app, 261, 0) must return 0.
    /// </summary>
    private void jidou_yuka_mov_chk(gameSystem.GameLib app) {
        for (int i = 0; i < 2; i++) {
            int cidx = app.mov_yuka_chk_chr[i];
            if (cidx != 200) {
                if (i != app.plyIdx || all_chr_soubi_chk(app, 261, 0) == 0) {
                    if (app.gchr_object_x[cidx] == app.gchr_x[cidx] && app.gchr_object_y[cidx] == app.gchr_y[cidx]) {
                        jidou_yuka_mov_chk_sub(app, cidx, i);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reads the tile under the centre of character cidx (30 pixels in) and pushes it one 60-pixel
    /// cell in that tile's direction. The step is kept in slot midx, so later calls continue the
    /// push off the direction tiles. Tile base goes right (muki 0), base + 1 up, base + 2 left and
    /// base + 3 down.
    /// </summary>
    private void jidou_yuka_mov_chk_sub(gameSystem.GameLib app, int cidx, int midx) {
        int epsode, div, ptn_no, flip;
        int work = 60;
        flip = 0;
        epsode = gctrl_map_png_idx_get(app);
        ptn_no = map_ptn_no_get(app, app.gchr_x[cidx] + work / 2, app.gchr_y[cidx] + work / 2, MyukaTbl[epsode][2]);
        if (MyukaTbl[epsode][0] != -1 && ptn_no >= MyukaTbl[epsode][0] && ptn_no <= MyukaTbl[epsode][1] || (app.mov_yuka_x[midx] != 0 || app.mov_yuka_y[midx] != 0)) {
            // Any conveyor tile, or an active push, resets route control and the player's next
            // position.
            GSYS.route_ctrl_init(1);
            ply_next_pos_init(app);
            div = 0;
            // On entering a belt, the target's cross axis is rounded to the nearest multiple of
            // 60, so y 95 becomes 120. The push starts only once the character's own position is
            // aligned on that cross axis.
            if (app.mov_yuka_x[midx] == 0 && app.mov_yuka_y[midx] == 0) {
                if (ptn_no == MyukaTbl[epsode][0] || ptn_no == MyukaTbl[epsode][0] + 2) {
                    app.gchr_object_y[cidx] = (short)((app.gchr_y[cidx] + work / 2) / work * work);
                } else if (ptn_no == MyukaTbl[epsode][0] + 1 || ptn_no == MyukaTbl[epsode][0] + 3) {
                    app.gchr_object_x[cidx] = (short)((app.gchr_x[cidx] + work / 2) / work * work);
                }
                if ((ptn_no == MyukaTbl[epsode][0] + 1 || ptn_no == MyukaTbl[epsode][0] + 3) && app.gchr_x[cidx] % work == 0 || (ptn_no == MyukaTbl[epsode][0] || ptn_no == MyukaTbl[epsode][0] + 2) && app.gchr_y[cidx] % work == 0) {
                    div = 1;
                }
            } else {
                div = 1;
            }
            if (div != 0) {
                if (ptn_no == MyukaTbl[epsode][0]) {
                    app.mov_yuka_x[midx] = 60;
                    app.mov_yuka_y[midx] = 0;
                    app.gchr_move_muki[cidx] = 0;
                    if ((app.gchr_flg[cidx] & 2048) != 0) {
                        flip = 1;
                    }
                } else if (ptn_no == MyukaTbl[epsode][0] + 1) {
                    app.mov_yuka_x[midx] = 0;
                    app.mov_yuka_y[midx] = -60;
                    app.gchr_move_muki[cidx] = 1;
                    if ((app.gchr_flg[cidx] & 2048) != 0) {
                        flip = 1;
                    }
                } else if (ptn_no == MyukaTbl[epsode][0] + 2) {
                    app.mov_yuka_x[midx] = -60;
                    app.mov_yuka_y[midx] = 0;
                    app.gchr_move_muki[cidx] = 2;
                    if ((app.gchr_flg[cidx] & 2048) != 0) {
                        flip = 1;
                    }
                } else if (ptn_no == MyukaTbl[epsode][0] + 3) {
                    app.mov_yuka_x[midx] = 0;
                    app.mov_yuka_y[midx] = 60;
                    app.gchr_move_muki[cidx] = 3;
                    if ((app.gchr_flg[cidx] & 2048) != 0) {
                        flip = 1;
                    }
                } else {
                    // Any tile other than the four direction tiles stops the push only when bit
                    // 1024 is set. -1089 is the complement of 1088, so it clears exactly the bits
                    // set when a push begins.
                    if ((app.gchr_flg[cidx] & 1024) != 0) {
                        app.mov_yuka_x[midx] = 0;
                        app.mov_yuka_y[midx] = 0;
                        app.gchr_flg[cidx] &= -1089;
                    }
                }
            }
        }
        // With bit 2048 set, the step is applied only when a direction tile was matched in this
        // call.
        if ((app.gchr_flg[cidx] & 2048) == 0 || flip == 1) {
            if (app.mov_yuka_x[midx] != 0 || app.mov_yuka_y[midx] != 0) {
                app.gchr_object_x[cidx] += app.mov_yuka_x[midx];
                app.gchr_object_y[cidx] += app.mov_yuka_y[midx];
                // The target moves one step, then snaps to the grid. Speed is 60 / cel_move_cnt *
                // 2 in integer maths, so cel_move_cnt 10 gives 12.
                app.gchr_object_x[cidx] = (short)((app.gchr_object_x[cidx] + work / 2) / work * work);
                app.gchr_object_y[cidx] = (short)((app.gchr_object_y[cidx] + work / 2) / work * work);
                app.gchr_spd[cidx] = (short)(60 / cel_move_cnt * 2);
                app.gchr_flg[cidx] |= 1088;
                // The player's direction key state is cleared so input does not fight the push.
                if (cidx == app.plyIdx) {
                    app.sftKeyChg = 0;
                    app.sftKeyChg2 = 0;
                    app.jidou_muki = -1;
                }
            }
        }
    }
    /// <summary>
    /// Uses the same gating as mov_yuka_chk, then hands each used slot whose character has reached
    /// its target to ice_yuka_mov_chk_sub. As in jidou_yuka_mov_chk, the slot number is compared
    /// with plyIdx.
    /// </summary>
    private void ice_yuka_mov_chk(gameSystem.GameLib app) {
        if (app.scr_hensu[299] <= 3) {
            return;
        }
        for (int i = 0; i < 2; i++) {
            int cidx = app.mov_yuka_chk_chr[i];
            if (cidx != 200) {
                if (i != app.plyIdx || app.scr_hensu[304] == 0 && app.scr_hensu[1109] == 0) {
                    if (app.gchr_object_x[cidx] == app.gchr_x[cidx] && app.gchr_object_y[cidx] == app.gchr_y[cidx]) {
                        ice_yuka_mov_chk_sub(app, cidx, i);
                    }
                }
            }
        }
    }
}
