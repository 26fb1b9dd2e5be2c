/*
 * Draws and drives the option list, the gamepad position screen and the entry into help.
 * menu_option_draw lays out option rows in pages of four. Each row's position maps through
 * optNarabiTbl to an option index, which selects its label, its description lines and its stored
 * value (sys_sav_tbl into app.sys_save). menu_setting_init loads the saved pad offset into
 * app.selEqu (x) and app.genCnt (y). menu_setting_ctrl and menu_setting_draw edit and show that
 * offset, and key_pos_chg and key_pos_save apply it on confirm. The *_ret methods close a
 * sub-dialog first and only then leave the menu through kill_menu.
 */
using UnityEngine;

public partial class gameSystem {
    /// <summary>
    /// Maps a row position in the option list to an option index; that index is used for every
    /// string, save-slot and choice-count lookup. Entries equal to 34 shorten a page's row count in
    /// menu_option_draw.
    /// </summary>
    private sbyte[] optNarabiTbl;



    /// <summary>
    /// Per option index, the app.sys_save slot holding the option's value; a negative entry means
    /// no stored value, and dat_idx then stays 0 so the first value string is shown.
    /// </summary>
    private short[] sys_sav_tbl;
    /// <summary>
    /// Per option index, how many values the option has; here it only bounds slot 28 so the
    /// value-string lookup stays inside its array.
    /// </summary>
    private sbyte[] opt_idx_cnt;
    public string[] opt_idx_str;
    public string[] e_opt_idx_str;
    /// <summary>
    /// Three description lines per option index: lines tbl*3, tbl*3+1 and tbl*3+2 are drawn in the
    /// header.
    /// </summary>
    private string[] opt_setumei_tbl;
    private string[] e_opt_setumei_tbl;

    /// <summary>
    /// Indexed as [option index][stored value] to get the text shown in a row's value box.
    /// </summary>
    public static string[][] opt_dat_str;
    public static string[][] e_opt_dat_str;

    /// <summary>
    /// Draws the option screen each frame: page window, three-line header, one page of up to four
    /// rows (two pages while app.menu_pos_add_x slides them), paging arrows, version text and, for
    /// selSubMnu 1, a yes/no dialog. It also registers touch keys and, for slot 28, corrects
    /// out-of-range values in app.sys_save.
    /// </summary>
    private void menu_option_draw(GameLib app) {
        int i;
        int j;
        int opa;
        int window_body_capacity;
        int window_start_x;
        int window_start_y;
        int dir_effect;
        int opt_max;
        int cur_ofs;
        int str_x;
        int str_y;
        int dat_idx;
        string buf;
        int pageMaxLayerNum = 1;

        int mnuIdx2;
        int num = 0;
        int pos_x = 0;
        int pos_y = 0;
        int dir = 1;
        sbyte[] tbl1 = this.optNarabiTbl;
        snd_on_off_chk(app);
        opt_max = getOptMax();
        mnuIdx2 = app.selOptSta;
        if (app.menu_flick_jump_idx >= 0) {
            // Page count rounds up and the current page is the start index divided by 4: opt_max
            // 10 gives (10+3)/4 = 3 pages, and index 8 is page 2. A pending flick jump picks the
            // page from its target and passes no slide offset.
            page_window_draw(app, 480, 127, 28, 36, (opt_max + 4 - 1) / 4, app.menu_flick_jump_idx / 4, 0, 960, 0);
        }
        else {
            page_window_draw(app, 480, 127, 28, 36, (opt_max + 4 - 1) / 4, app.selOptSta / 4, app.menu_pos_add_x, 960, 0);
        }
        window_draw(app, 6, 8, 948, 104, 4, 1, 100);
        __setColor(app, 16777215);
        setShadowColor(app, 0);
        // The header is drawn only while no slide is in progress; row 0 opened from the title
        // shows a fixed notice instead of its description.
        if (app.menu_pos_add_x == 0) {
            if (app.selOpt == 0 && app.title_jump != 0) {
                if (japan) {
                    drawString_sub(app, "タイトルでは変更できません。", 480, 16, 9);
                }
                else {
                    drawString_sub(app, "Cannot be changed from the title screen.", 480, 16, 9);
                }
            }
            else {
                i = 0;
                while (i < 3) {
                    if (japan) {
                        drawString_sub(app, this.opt_setumei_tbl[tbl1[app.selOpt] * 3 + i], 480, 16 + i * 30, 9);
                    }
                    else {
                        drawString_sub(app, this.e_opt_setumei_tbl[tbl1[app.selOpt] * 3 + i], 480, 16 + i * 30, 9);
                    }
                    i++;
                }

            }
        }
        bgm_req(app, app.bk_bgm);
        drag_area_set(0, -this.screen_ofx, -this.screen_ofy, this.screen_width, this.screen_height, 0, 0, 0, 0, 0,
            0,
            0, 0);
        // While sliding, the queued draws are flushed and the 2D layer is re-initialised at the
        // screen offset with clipping off, so two pages can be drawn side by side; the block at
        // 285 restores this.
        if (app.menu_pos_add_x != 0) {
            this.req_flush(1);
            g2d_req_init(this.layer_zoom[this.cam_layer], (float) (pos_x + this.screen_ofx),
                (float) (pos_y - this.screen_ofy), 960, 640, 480, 320);
            this.clip_enable_flg = false;
            pos_x -= this.screen_ofx;
            pos_y -= this.screen_ofy;
            pageMaxLayerNum = 2;
        }
        for (j = 0; j < pageMaxLayerNum; j++) {
            window_start_x = pos_x + app.menu_pos_add_x;
            if (j != 0) {
                // A positive slide makes the second page the previous one, placed 960 px to the
                // left; otherwise it is the next page 960 px to the right. Example: start 4,
                // offset 100 gives page 0 at x 100-960.
                if (app.menu_pos_add_x > 0) {
                    dir = -1;
                }
            }
            // With a flick jump pending, the second page shows the jump target instead of the
            // neighbouring page.
            if (app.menu_flick_jump_idx >= 0 && j > 0) {
                mnuIdx2 = app.menu_flick_jump_idx;
            }
            else {
                mnuIdx2 += 4 * j * dir;
            }
            window_start_x += 960 * (j * dir);
            window_start_y = pos_y;
            window_body_capacity = 4;
            opt_max = getOptMax();
            // num is the first index of the last page. If opt_max is a multiple of 4, every page
            // is full. Otherwise the last page holds the remainder: opt_max 10 gives num 8, and
            // the page starting at 8 draws 2 rows.
            num = opt_max / 4 * 4;
            if (num == opt_max) {
                num -= 4;
            }
            else if (mnuIdx2 >= num) {
                window_body_capacity = opt_max % 4;
            }

            // Each entry equal to 34 within the page lowers the row count by one, so only the
            // first remaining rows of the page are drawn; the check stops at opt_max.
            for (i = 0; i < 4 && mnuIdx2 + i < opt_max; i++) {
                if (tbl1[mnuIdx2 + i] == 34) {
                    window_body_capacity--;
                }
            }

            for (i = 0; i < window_body_capacity; i++) {
                num = mnuIdx2 + i;
                // selOptTrans (the option index) drives all text and save lookups, while num (the
                // list position) drives layout and the special rows 0 and 5 to 7.
                int selOptTrans = tbl1[num];
                opa = 3;
                if (app.selOpt == num) {
                    if (app.selGrp != 0 || app.title_jump != 0) {
                        opa = 0;
                    }
                }

                dir_effect = 8;
                cur_ofs = 0;
                // Touch keys are registered only when the page is at rest and no sub-dialog is
                // open. Rows 5 to 7 use keys 51 to 53 on a 42 px strip, narrowed to x 309 and
                // width 604 when selected. Other rows use key 16 plus their slot, narrowed to the
                // value box at x 443 when selected.
                if (app.menu_pos_add_x == 0) {
                    if (app.selSubMnu == 0) {
                        if (num == 5) {
                            if (app.selOpt == num) {
                                sys_key_req(51, 309, 185 + 102 * i, 604, 42, 1, 2);
                            }
                            else {
                                sys_key_req(51, 0, 185 + 102 * i, 960, 42, 1, 2);
                            }
                        }
                        else if (num == 6) {
                            if (app.selOpt == num) {
                                sys_key_req(52, 309, 185 + 102 * i, 604, 42, 1, 2);
                            }
                            else {
                                sys_key_req(52, 0, 185 + 102 * i, 960, 42, 1, 2);
                            }
                        }
                        else if (num == 7) {
                            if (app.selOpt == num) {
                                sys_key_req(53, 309, 185 + 102 * i, 604, 42, 1, 2);
                            }
                            else {
                                sys_key_req(53, 0, 185 + 102 * i, 960, 42, 1, 2);
                            }
                        }
                        else {
                            int pos_key_x = 0;
                            int key_w = 960;
                            if (app.selOpt == num) {
                                pos_key_x = 443;
                                key_w = 420;
                            }
                            sys_key_req(16 + i, pos_key_x, 171 + i * 102, key_w, 70, 1, 2);
                        }
                    }
                    // The selected row gets window flag 16384, a cursor offset of 4 and a filled
                    // band whose colour channels scale with opa as a percent: opa 50 gives red 127
                    // and green and blue 64 each.
                    if (app.selOpt == num) {
                        dir_effect |= 16384;
                        cur_ofs = 4;
                        opa = 100;
                        // With a sub-dialog open the band stays at opa 100 with no cursor offset;
                        // otherwise opa comes from icade_col_par_get(0).
                        if (app.selSubMnu == 0) {
                            opa = icade_col_par_get(0);
                        }
                        else {
                            cur_ofs = 0;
                        }

                        if (num >= 5 && num <= 7) {
                            fillRectRGB(window_start_x + 4, window_start_y + 171 + i * 102, 948, 70,
                                (255 * opa / 100 & 255) | (128 * opa / 100 & 255) << 8 |
                                (128 * opa / 100 & 255) << 16 | 2130706432, 0, 1);
                        }
                        else {
                            fillRectRGB(window_start_x + 4, window_start_y + 171 + i * 102, 948, 70,
                                (255 * opa / 100 & 255) | (128 * opa / 100 & 255) << 8 |
                                (128 * opa / 100 & 255) << 16 | 2130706432, 0, 1);
                        }
                    }
                }

                __setColor(app, 16777215);
                setShadowColor(app, 0);
                opa = 100;
                // Row 0 is drawn at half opacity in the grey colour while btl_jump or title_jump
                // is set; its value is replaced by dashes at 255.
                if (num == 0) {
                    if (app.btl_jump != 0 || app.title_jump != 0) {
                        __setColor(app, 9737364);
                        opa = 50;
                    }
                }

                if (japan) {
                    // Rows 5 to 7 show only their label, because their value is the gauge drawn
                    // below; all other rows also get a value box at x+443.
                    if (num >= 5 && num <= 7) {
                        drawString_sub(app, this.opt_idx_str[selOptTrans], window_start_x + 105,
                            window_start_y + 185 + 12 + 102 * i, 8);
                    }
                    else {
                        window_draw(app, window_start_x + 443, window_start_y + 171 + i * 102, 420, 70, dir_effect,
                            cur_ofs, opa);
                        drawStrings(this.opt_idx_str[selOptTrans], window_start_x + 105,
                            window_start_y + 185 + 12 + 102 * i, 0);
                    }
                }
                else {
                    if (num >= 5 && num <= 7) {
                        drawString_sub(app, this.e_opt_idx_str[selOptTrans], window_start_x + 105,
                            window_start_y + 185 + 12 + 102 * i, 8);
                    }
                    else {
                        window_draw(app, window_start_x + 443, window_start_y + 171 + i * 102, 420, 70, dir_effect,
                            cur_ofs, opa);
                        drawStrings(this.e_opt_idx_str[selOptTrans], window_start_x + 105,
                            window_start_y + 185 + 12 + 102 * i, 0);
                    }
                }

                // opa now only carries 9 as the last drawString_sub argument for the value text.
                opa = 9;
                setShadowColor(app, 0);
                // A selected row's value switches to the highlight colour only when selGrp or
                // title_jump is set; otherwise it keeps the colour left from the label.
                if (app.selOpt == num) {
                    if (app.selGrp != 0 || app.title_jump != 0) {
                        __setColor(app, 16776960);
                    }
                }
                else {
                    __setColor(app, 16777215);
                }
                if (num == 0) {
                    if (app.btl_jump != 0 || app.title_jump != 0) {
                        __setColor(app, 9737364);
                    }
                }

                if (num < 5 || num > 7) {
                    str_x = 653;
                    str_y = 185 + 9 + 102 * i;
                    dat_idx = 0;
                    // For slot 28, a stored value at or past the option's choice count is reset to
                    // 0 in app.sys_save itself, so opt_dat_str stays in range. Example: count 3
                    // and stored 3 draws and saves 0.
                    if (this.sys_sav_tbl[selOptTrans] >= 0) {
                        dat_idx = app.sys_save[this.sys_sav_tbl[selOptTrans]];
                        if (this.sys_sav_tbl[selOptTrans] == 28 && this.opt_idx_cnt[selOptTrans] <= dat_idx) {
                            app.sys_save[this.sys_sav_tbl[selOptTrans]] = 0;
                            dat_idx = 0;
                        }
                    }

                    if (num == 0 && (app.btl_jump != 0 || app.title_jump != 0)) {
                        drawString_sub(app, "－－－", window_start_x + str_x, str_y + window_start_y, opa);
                    }
                    else if (japan) {
                        drawString_sub(app, opt_dat_str[selOptTrans][dat_idx], window_start_x + str_x,
                            str_y + window_start_y, opa);
                    }
                    else {
                        drawString_sub(app, e_opt_dat_str[selOptTrans][dat_idx], window_start_x + str_x,
                            str_y + window_start_y, opa);
                    }
                }

                // The volume rows draw gauges out of 100 from sys_save slots 2, 26 and 27 for rows
                // 5, 6 and 7.
                if (num == 5) {
                    vol_gage_draw(app, app.sys_save[2], 100, window_start_x + 359, window_start_y + 185 + 102 * i, 504);
                }

                if (num == 6) {
                    vol_gage_draw(app, app.sys_save[26], 100, window_start_x + 359, window_start_y + 185 + 102 * i,
                        504);
                }

                if (num == 7) {
                    vol_gage_draw(app, app.sys_save[27], 100, window_start_x + 359, window_start_y + 185 + 102 * i,
                        504);
                }
            }

        }

        if (app.menu_pos_add_x != 0) {
            this.req_flush(1);
            g2d_req_init(this.layer_zoom[this.cam_layer]);
            this.clip_enable_flg = true;
        }

        // app.sysTim/4%4 moves the arrows 0 to 3 px outward, stepping every four ticks; keys 12
        // and 13 sit over them.
        draw_ptn_sub2(app, 328, 10 - app.sysTim / 4 % 4, 250, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0,
            0);
        sys_key_req(12, 10, 245, 50, 50, 1, 2);
        draw_ptn_sub2(app, 329, 900 + app.sysTim / 4 % 4, 250, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0,
            0);
        sys_key_req(13, 895, 245, 50, 50, 1, 2);
        __setColor(app, 16777215);
        setShadowColor(app, 0);
        buf = "";
        if (this.shared_data.crack_flg != 0) {
            buf += "a";
        }

        // app.selEqu picks which text sits in the bottom-left corner, and key 25 is widened to
        // cover the longer alternative.
        if (app.selEqu == 0) {
            drawString_sub(app, this.ver_str + buf, 40, 610, 8);
            sys_key_req(25, 30, 595, 150, 46, 1, 2);
        }
        else {
            drawString_sub(app, "Build:2019/07/23 14:49", 40, 610, 8);
            sys_key_req(25, 30, 595, 306, 46, 1, 2);
        }

        // The dialog dims the whole screen. Option 4 uses question set 8 and any other option uses
        // set 9. selAsk+1&1 swaps 0 and 1 for the dialog's cursor argument.
        if (app.selSubMnu != 0 && app.selSubMnu == 1) {
            fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
            if (japan) {
                if (app.selOpt == 4) {
                    sel_window_draw(app, 8, 205, this.menu_sel_str_tbl[8], this.menu_sel_ans_str_tbl[8], 2,
                        app.selAsk + 1 & 1, 15, 1);
                }
                else {
                    sel_window_draw(app, 8, 205, this.menu_sel_str_tbl[9], this.menu_sel_ans_str_tbl[9], 2,
                        app.selAsk + 1 & 1, 15, 1);
                }
            }
            else {
                if (app.selOpt == 4) {
                    sel_window_draw(app, 8, 205, this.e_menu_sel_str_tbl[8], this.e_menu_sel_ans_str_tbl[8], 2,
                        app.selAsk + 1 & 1, 15, 1);
                }
                else {
                    sel_window_draw(app, 8, 205, this.e_menu_sel_str_tbl[9], this.e_menu_sel_ans_str_tbl[9], 2,
                        app.selAsk + 1 & 1, 15, 1);
                }
            }
        }
    }

    /// <summary>
    /// Handles back from the option screen. An open sub-dialog is just closed. Otherwise all 256
    /// save entries are written and the vibration, text-speed and scr_flg[140] settings are applied
    /// from them. The main menu cursor and title are restored, and the option menu is popped.
    /// </summary>
    private void menu_option_ret(GameLib app) {
        if (app.selSubMnu == 0) {
            data_idx_save(app, app.sys_save, 0, 0, 256);
            vib_time_set(app, 99);
            txt_spd_chg(app);
            app.scr_flg[140] = app.sys_save[25];
            app.chrMakChk = true;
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
            // selEqu is cleared because the option screen also uses it to choose the bottom-left
            // text.
            app.selEqu = 0;
            kill_menu();
        }
        else
            app.selSubMnu = 0;
    }

    /// <summary>
    /// Starts the pad position screen with the cursor on Confirm (selAsk 0) and the saved offset
    /// from key_disp_ofs[0] as the working copy. From the title it only sets sub_menu_flg;
    /// otherwise it pushes the setting menu's three callbacks.
    /// </summary>
    private void menu_setting_init(GameLib app) {
        app.selAsk = 0;
        app.genFlg = 0;
        app.selEqu = this.shared_data.key_disp_ofs[0].ofsX;
        app.genCnt = this.shared_data.key_disp_ofs[0].ofsY;
        app.selItm = 0;
        app.selUse = 0;
        if (japan) {
            app.menu_title = "位置設定";
        }
        else {
            app.menu_title = "Location Settings";
        }
        if (app.title_jump != 0) {
            app.sub_menu_flg = 1;
        }
        else {
            add_menu(this.menu_setting_ctrl, this.menu_setting_draw, this.menu_setting_ret);
        }
    }

    /// <summary>
    /// Per-frame input for the pad position screen. selAsk chooses Confirm, Redo or transparency (0
    /// to 2), and selItm 1 means arrow keys move the pad. selUse is the key-repeat acceleration,
    /// and genFlg marks a confirmed position for menu_setting_ret to save. Nothing runs while the
    /// menu animates or the title menu is ending.
    /// </summary>
    private void menu_setting_ctrl(GameLib app) {
        int i;
        int sts_key_col_flg;
        int ana_x;
        int ana_y;
        sts_key_col_flg = 0;
        ana_x = 44;
        ana_y = 340;
        if (app.menu_act_time == 0 && app.title_menu_end_flg == 0) {
            if (app.selGrp != 0 || app.title_jump != 0) {
                // Shortcut keys act only when none of the joyCnt bits in 1225 are held. Picking a
                // new choice moves the cursor with a snd_req_sub request, but in touch mode it
                // activates at once through sts_key_col_flg. Picking the current choice activates
                // it.
                if ((app.joyCnt & 1225) == 0 && (app.joyTrg & 114688) != 0) {
                    i = get_sc_key_idx(app.joyTrg & 114688);
                    if (i != app.selAsk) {
                        app.selAsk = i;
                        if (touch_mode == 0) {
                            snd_req_sub(app, 21, 1);
                        }
                        else {
                            sts_key_col_flg = 1;
                        }
                    }
                    else {
                        sts_key_col_flg = 1;
                    }
                }

                // The pad is moved either by a touch bit in joy or, in move mode, by a direction
                // key. Its size grows to 120% under the same sys_save[28] or sys_save[42]
                // condition the draw uses, so 100 becomes 120.
                if ((app.joy & 2251799813685248) != 0 || app.selItm != 0 && (app.joy & DEF_KEY_MOVE) != 0) {
                    int sts_key_size;
                    int sts_key_size2;

                    sts_key_size = get_sys_image_size(2, 0);
                    sts_key_size2 = get_sys_image_size(2, 1);
                    if (app.sys_save[28] == 3 || app.sys_save[42] == 1) {
                        sts_key_size = sts_key_size * 120 / 100;
                        sts_key_size2 = sts_key_size2 * 120 / 100;
                    }

                    // On touch, the pad is centred on the touch point relative to its base point
                    // 44, 340; twice screen_ofy is also taken off the y value.
                    if ((app.joy & 2251799813685248L) != 0) {
                        app.selEqu = this.shared_data.analog_gage_x_w[1] - sts_key_size / 2 - ana_x;
                        app.genCnt = this.shared_data.analog_gage_y_w[1] - sts_key_size2 / 2 - ana_y - this.screen_ofy *
                            2;
                    }
                    else {
                        if ((app.joy & 1) != 0) {
                            app.genCnt -= 10 + app.selUse;
                            app.selUse++;
                            if (app.selUse > 10) {
                                app.selUse = 10;
                            }
                        }

                        if ((app.joy & 8) != 0) {
                            app.genCnt += 10 + app.selUse;
                            app.selUse++;
                            if (app.selUse > 10) {
                                app.selUse = 10;
                            }
                        }

                        if ((app.joy & 128) != 0) {
                            app.selEqu -= 10 + app.selUse;
                            app.selUse++;
                            if (app.selUse > 10) {
                                app.selUse = 10;
                            }
                        }

                        if ((app.joy & 64) != 0) {
                            app.selEqu += 10 + app.selUse;
                            app.selUse++;
                            if (app.selUse > 10) {
                                app.selUse = 10;
                            }
                        }
                    }

                    // The pad is kept inside the square drawn by menu_setting_draw, x 30 to 470
                    // and y 170 to 610. Example: width 100 gives a largest selEqu of 470-44-100 =
                    // 326.
                    if (ana_x + app.selEqu < 30) {
                        app.selEqu = 30 - ana_x;
                    }
                    else if (ana_x + app.selEqu + sts_key_size > 460 + 10) {
                        app.selEqu = 460 + 10 - ana_x - sts_key_size;
                    }
                    if (ana_y + app.genCnt < 170) {
                        app.genCnt = 170 - ana_y;
                    }
                    else if (ana_y + app.genCnt + sts_key_size2 > 460 + 150) {
                        app.genCnt = 460 + 150 - ana_y - sts_key_size2;
                    }
                }
                else if (app.selItm == 0 || sts_key_col_flg == 1) {
                    // Confirm sets genFlg. From the title it applies and saves at once and leaves
                    // the submenu; otherwise it goes through menu_setting_ret, which saves because
                    // genFlg is set and selItm is 0.
                    if ((app.joyTrg & 1024) != 0 || sts_key_col_flg == 1) {
                        snd_req_sub(app, 22, 1);
                        if (app.selAsk == 0) {
                            app.genFlg = 1;
                            if (app.title_jump != 0) {
                                app.genFlg = 0;
                                app.sub_menu_flg = 0;
                                app.selItm = 0;
                                app.selUse = 0;
                                key_pos_chg(app.selEqu, app.genCnt);
                                key_pos_save(app, app.selEqu, app.genCnt);
                            }
                            else {
                                app.selItm = 0;
                                app.selUse = 0;
                                menu_setting_ret(app);
                            }
                        }
                        else if (app.selAsk == 1) {
                            // Redo returns to offset 0,0. At 120% size, y is raised so the pad's
                            // bottom sits at 610: size 100 gives 610-(340+120) = 150.
                            app.selEqu = 0;
                            app.genCnt = 0;
                            if (app.sys_save[28] == 3 || app.sys_save[42] == 1) {
                                app.genCnt = 460 + 150 - (340 + get_sys_image_size(2, 1) * 120 / 100);
                            }
                        }
                        else {
                            // Transparency steps by 10 and wraps from past 100 back to 10, so it
                            // cycles 10 to 100; it is saved immediately.
                            app.sys_save[44] += 10;
                            if (app.sys_save[44] > 100) {
                                app.sys_save[44] = 10;
                            }
                            data_idx_save(app, app.sys_save, 0, 0, 256);
                        }
                    }
                    else if ((app.joyCnt & 128) != 0) {
                        snd_req_sub(app, 21, 1);
                        app.selItm = 1;
                    }
                    else if ((app.joyCnt & 9) != 0) {
                        snd_req_sub(app, 21, 1);
                        if ((app.joyCnt & 8) != 0) {
                            app.selAsk++;
                            if (app.selAsk > 2) {
                                app.selAsk = 0;
                            }
                        }
                        else {
                            app.selAsk--;
                            if (app.selAsk < 0) {
                                app.selAsk = 2;
                            }
                        }
                    }
                }
                else if ((app.joy & DEF_KEY_MOVE) == 0) {
                    app.selUse = 0;
                }
            }
        }
        // From the title, an ending title menu clears the working offset and hands control to
        // menu_option_ctrl. A back press first leaves move mode, then discards the unsaved offset
        // and returns to the option screen.
        if (app.title_jump != 0) {
            if (app.menu_act_time == 0) {
                if (app.title_menu_end_flg != 0) {
                    app.sub_menu_flg = 0;
                    app.genFlg = 0;
                    app.genCnt = 0;
                    menu_option_ctrl(app);
                }
                else if ((app.joyTrg & 256) != 0) {
                    if ((app.joyTrg & 256) == 0) {
                        snd_req_sub(app, 22, 1);
                        app.title_menu_end_flg = 1;
                    }
                    else {
                        snd_req_sub(app, 22, 1);
                        if (app.selItm != 0) {
                            app.selItm = 0;
                        }
                        else {
                            app.genFlg = 0;
                            app.genCnt = 0;
                            app.selEqu = 0;
                            app.sub_menu_flg = 0;
                            if (japan) {
                                app.menu_title = "オプション";
                            }
                            else {
                                app.menu_title = "Option";
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws the pad position screen: the 440 px placement square (touch key 51), the pad sprite at
    /// the working offset, the transparency box showing sys_save[44] as a percent, and the Confirm
    /// and Redo buttons at y 343 and 453 (keys 14 and 15). Choices are highlighted only while
    /// sys_save[31] is nonzero and move mode is off.
    /// </summary>
    private void menu_setting_draw(GameLib app) {
        int key_run_dif;
        int tmp_y;
        int z;
        int i;
        string[] buf = new string[]
        {
            "決　定",
            "やりなおし"
        };
        string[] buf2 = new string[]
        {
            "Confirm",
            "Redo"
        };
        window_draw(app, 6, 8, 948, 74, 4, 1, 100);
        fillRectRGB(30 - this.disp_size_ofs, 170 + this.screen_ofy, 440, 440, -855694593, 0, 1);
        // The base point 44, 340 matches ana_x and ana_y in menu_setting_ctrl, so the drawn pad
        // sits where the clamp expects it. The zoom rises to 120 under the same condition as the
        // control code, and sys_save[44] is passed as the sprite's last setting value.
        key_run_dif = 44 - this.disp_size_ofs + app.selEqu;
        tmp_y = 340 + app.genCnt + this.screen_ofy;
        z = 100;
        if (app.sys_save[28] == 3 || app.sys_save[42] == 1) {
            z = z * 120 / 100;
        }

        SprReqSub(this.shared_data.sys_tex_font[2], key_run_dif, tmp_y, -1, -1, -1, -1, 0, 0, z, z, 0, -1, 0,
            app.sys_save[44], 100);
        sys_key_req(51, 30 - this.disp_size_ofs, 170 + this.screen_ofy, 440, 440, 1, 2);
        __setColor(app, 16777215);
        setShadowColor(app, 0);
        int win_flg;
        if (japan) {
            drawString_sub(app, "操作パッド、ボタンの透明度設定", 710, 128, 9);
            win_flg = 16;
            i = 0;
            __setColor(app, 16777215);
            if (app.selAsk == 2 && app.sys_save[31] != 0 && app.selItm == 0) {
                win_flg = 16384 + 16;
                __setColor(app, 16776960);
                i = 4;
            }

            draw_win_cur_area(app, 614, 163, 208, 70, win_flg, i, 100, 16);
            drawString_sub(app, string.Empty + get_str_large_num(app, app.sys_save[44], 1) + "%", 718, 186, 9);
            __setColor(app, 16777215);
            drawString_sub(app, "画面左下の操作パッドをお好みの位置へタップ、もしくはドラッグしてください。", 480, 16, 9);
            drawString_sub(app, "左の四角いエリア内であればどこでも自由に配置できます。", 480, 46, 9);
        }
        else {
            drawString_sub(app, "Gamepad transparency", 710, 128, 9);
            win_flg = 16;
            i = 0;
            __setColor(app, 16777215);
            if (app.selAsk == 2 && app.sys_save[31] != 0 && app.selItm == 0) {
                win_flg = 16384 + 16;
                __setColor(app, 16776960);
                i = 4;
            }

            draw_win_cur_area(app, 614, 163, 208, 70, win_flg, i, 100, 16);
            drawString_sub(app, string.Empty + get_str_large_num(app, app.sys_save[44], 1) + "%", 718, 186, 9);
            __setColor(app, 16777215);
            drawString_sub(app, "This can be adjusted as needed by simply tapping or dragging", 480, 16, 9);
            drawString_sub(app, "anywhere in the specified area on the left.", 480, 46, 9);
        }

        i = 0;
        while (i < 2) {
            int opa;
            key_run_dif = 564;
            tmp_y = 343 + i * 110;
            z = 8;
            opa = 0;
            __setColor(app, 16777215);
            if (i == app.selAsk && app.sys_save[31] != 0 && app.selItm == 0) {
                z |= 16384;
                __setColor(app, 16776960);
                opa = 4;
            }

            draw_win_cur_area(app, key_run_dif, tmp_y, 310, 70, z, opa, 100, 14 + i);
            if (japan) {
                drawString_sub(app, buf[i], key_run_dif + 155, tmp_y + 23, 9);
            }
            else {
                drawString_sub(app, buf2[i], key_run_dif + 155, tmp_y + 23, 9);
            }

            i++;
        }
    }


    /// <summary>
    /// Back or confirm from the pad screen. Move mode is left first. Otherwise the working offset
    /// is applied and saved only if genFlg was set by Confirm, and is dropped if not. The title is
    /// reset, the working values are cleared and the menu is popped.
    /// </summary>
    private void menu_setting_ret(GameLib app) {
        if (app.selItm != 0)
            app.selItm = 0;
        else {
            if (app.genFlg != 0) {
                key_pos_chg(app.selEqu, app.genCnt);
                key_pos_save(app, app.selEqu, app.genCnt);
            }

            if (japan) {
                app.menu_title = "オプション";
            }
            else {
                app.menu_title = "Option";
            }
            app.genFlg = 0;
            app.genCnt = 0;
            app.selEqu = 0;
            kill_menu();
        }
    }

    /// <summary>
    /// Resets help state: the sub-index, index and start index are all zeroed through the chained
    /// assignment, the scroll value is set to -1 and the speed to 0. Outside the title the help
    /// menu is pushed. From the title, sftKeyChg2 and gamPha are set instead. The help cursor is
    /// then initialised at index 0.
    /// </summary>
    private void menu_help_init(GameLib app) {
        app.sftKeyChg = 3;
        app.sftKeyChg2 = 0;
        app.help_sub_idx = (sbyte) (app.help_idx = (sbyte) (app.help_idx_sta = 0));
        app.selGrp = 3;
        GSYS.res_unload_req_flg = 1;
        if (app.title_jump == 0) {
            add_menu(this.menu_help_ctrl, this.menu_help_draw, this.menu_help_ret);
            app.sub_cock_draw_cancel_flg = 1;
        }
        else {
            app.sftKeyChg2 = 31;
            app.gamPha = 18;
        }

        sel_ctrl_sub_init(app, 2, app.help_sub_idx, 10, 2, 1);
        app.sys_menu_pha = 0;
        app.help_idx_ana_y = -1;
        app.help_idx_ana_spd = 0;
        app.genCnt = 0;
        if (japan) {
            app.menu_title = "ヘルプ";
        }
        else {
            app.menu_title = "Help";
        }
    }
}
