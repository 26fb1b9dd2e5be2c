public partial class gameSystem {


    /// <summary>
    /// Pattern table handed to image_ptn_set_name_png when bit 1 of the char_font_set flag loads
    /// sheet 44 into slot 52.
    /// </summary>
    private short[] sys00_ptn;
    private short[] sys01_ptn;
    private short[] sys02_ptn;
    private short[] kumo00_ptn;
    private short[] kumo01_ptn;
    private short[] kumo02_ptn;
    /// <summary>
    /// Indexed by col_num in window_draw; the entry is the pattern that is stretched over a
    /// window's inner area in the 128, 8 and 16 modes.
    /// </summary>
    private int[] win_col_ptn_tbl;
    /// <summary>
    /// Row is picked by scr_hensu[299] - 4 in char_font_set; only element 0 of the row is read
    /// there, and a value of 2 selects kumo02_ptn over kumo00_ptn.
    /// </summary>
    private short[][] top_obj_make_area_tbl;
    /// <summary>
    /// Button layout rows used by sel_window_draw_sub: column 0 is the x offset of the first
    /// button, column 1 the button width, column 2 the step added per button. The row is the button
    /// count minus one, plus 5 for player-portrait rows.
    /// </summary>
    private short[,] sel_btn_pos_tbl;

    private void char_disp_sub(gameSystem.GameLib app) {
        // Characters are walked from the highest index down. Each is drawn only if it uses image
        // 79, or it is the player while scr_flg[37] is 2, and it is alive and near the
        // visible area.
        for (int j = app.eveChrCnt - 1; j >= 0; j--) {
            if (app.gchr_image_num[j] == 79 || (j == app.plyIdx && app.scr_flg[37] == 2)) {
                if (gchr_chk_life(app, j) && chk_scr_area(app, j, (int)app.gchr_x[j], (int)app.gchr_y[j], 0)) {
                    gchr_disp(app, j);
                }
            }
        }
    }

    /// <summary>
    /// If effect wait phase 1 is active, the target chip, direction and facing are only stored in
    /// the efe_wait_worp fields and the player is not moved here. q_save_flg is set first, so it is
    /// raised in both cases whenever scr_hensu[261] is 0.
    /// </summary>
    private void chara_worp(gameSystem.GameLib app, short chipx, short chipy, sbyte muki) {
        if (app.scr_hensu[261] == 0) {
            app.q_save_flg = true;
        }
        if (app.efe_wait_pha == 1) {
            app.efe_wait_worp_x = chipx;
            app.efe_wait_worp_y = chipy;
            app.efe_wait_worp_muki = muki;
            return;
        }
        // The immediate warp moves the player, resets its next-position state through
        // ply_next_pos_init, and then sets scr_flg[28] to 16.
        gctrl_chara_worp(app, app.plyIdx, chipx, chipy, muki);
        ply_next_pos_init(app);
        app.scr_flg[28] = 16;
    }

    /// <summary>
    /// Packs the player's make position and facing into the first three makParDat slots and sets
    /// makParCnt to 3 so the parameter block is read as exactly those values.
    /// </summary>
    private void worp_pos_para_set(gameSystem.GameLib app) {
        app.makParCnt = 3;
        app.makParDat[0] = app.gchr_make_x[app.plyIdx];
        app.makParDat[1] = app.gchr_make_y[app.plyIdx];
        app.makParDat[2] = app.gchr_make_muki[app.plyIdx];
    }

    /// <summary>
    /// Returns true when the character's box at (x, y), widened by ofs plus a fixed 60-pixel margin
    /// on every side, overlaps any of the scr_hensu[290] + 1 sub-screen rectangles, or the main
    /// scroll rectangle while scr_flg[13] is set. A negative scr_hensu[290] skips the sub-screen
    /// loop entirely.
    /// </summary>
    private bool chk_scr_area(gameSystem.GameLib app, int num, int x, int y, int ofs) {
        int sx = app.gchr_atr_size_x[num];
        int sy = app.gchr_atr_size_y[num];
        // A character with no positive width gets a 60 by 60 box; its height is replaced too, even
        // when the stored height is positive.
        if (sx <= 0) {
            sx = sy = 60;
        }
        for (int j = 0; j <= app.scr_hensu[290]; j++) {
            int ax = app.v2_scr_x[j];
            int ay = app.v2_scr_y[j];
            int i = app.v2_scr_put_dot_size_x[j];
            int p = app.v2_scr_put_dot_size_y[j];
            // When layer 1 is zoomed or zoom_normal_flg is set, the test rectangle grows by half a
            // screen width to the left and 380 pixels upward, and its size grows by screen_width
            // and 640. It is then clipped to scr_min and scr_max so it never reaches past the map.
            if (layer_zoom[1] != 1f || this.zoom_normal_flg != 0) {
                ax = app.v2_scr_x[j] - screen_width / 2;
                ay = app.v2_scr_y[j] - 380;
                i = app.v2_scr_put_dot_size_x[j] + screen_width;
                p = app.v2_scr_put_dot_size_y[j] + 640;
                if (ax < app.scr_min_x) {
                    ax = app.scr_min_x;
                }
                if (ay < app.scr_min_y) {
                    ay = app.scr_min_y;
                }
                if (ax + i > app.scr_max_x) {
                    i = app.scr_max_x - ax;
                }
                if (ay + p > app.scr_max_y) {
                    p = app.scr_max_y - ay;
                }
            }
            // Strict overlap test. For example, with ax 0, width i 960, ofs 0 and a 60-pixel box,
            // any x above -120 and below 1020 passes horizontally.
            if (x + sx > (ax - ofs) - 60 && x < ax + ofs + i + 60 && y + sy > (ay - ofs) - 60 && y < ay + ofs + p + 60) {
                return true;
            }
        }
        // The fallback rectangle is built from scr_x and view_x on the horizontal side and from
        // scr_y on the vertical side, with scr_put_dot_size as its extent.
        if (app.scr_flg[13] != 0 && x + sx > (app.scr_x - ofs) - 60 && x < app.view_x + ofs + app.scr_put_dot_size_x + 60 && y + sy > (app.scr_y - ofs) - 60 && y < app.scr_y + ofs + app.scr_put_dot_size_y + 60) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Maps up_no 0 to 5 onto one stat_add_set call each. Codes 3 and 5 pass 2 as the third
    /// argument, where the others pass 1. Any other up_no changes nothing.
    /// </summary>
    private void bonus_status_up(gameSystem.GameLib app, int up_no, int idx) {
        switch (up_no) {
            case 0:
                stat_add_set(app, idx, 2, 1, 1);
                break;
            case 1:
                stat_add_set(app, idx, 3, 1, 1);
                break;
            case 2:
                stat_add_set(app, idx, 5, 1, 1);
                break;
            case 3:
                stat_add_set(app, idx, 0, 2, 1);
                break;
            case 4:
                stat_add_set(app, idx, 4, 1, 1);
                break;
            case 5:
                stat_add_set(app, idx, 1, 2, 1);
                break;
        }
    }

    /// <summary>
    /// flg is a bit set of load groups, handled in a fixed order no matter which bits are combined:
    /// 1, 128, 16, 2, 32, 64. Several groups can run in one call.
    /// </summary>
    private void char_font_set(gameSystem.GameLib app, int flg) {
        if ((flg & 1) != 0) {
            image_ptn_set_name_png(app, "set", 52, this.sys00_ptn, 0, 6, 120);
            image_ptn_set_name_png(app, "set", 44, this.sys01_ptn, 387, 5, 120);
            image_ptn_set_name_png(app, "set", 45, this.sys02_ptn, 419, 18, 120);
            image_ptn_set_name_png(app, "set", 38, null, -1, 9, 120);
            image_ptn_set_name_png(app, "set1", 39, null, -1, 25, 120);
        }
        if ((flg & 128) != 0) {
            // Map cell counts are rounded up so a partial cell at the screen edge is still
            // covered. A 960-pixel width gives (960 + 59) / 60 = 16 cells.
            app.map_put_size_x = (short)((screen_width + 59) / 60);
            app.map_put_size_y = (short)((screen_height + 59) / 60);
            app.map_cel_size = 60;
            app.map_cel_line_x = (short)((screen_width + 59) / 60);
            mov_yuka_chk_init(app);
            app_image_load();
            menu_bup_img_set(app);
        }
        if ((flg & 16) != 0) {
            // cut_cen_data_flg is held true only around the btl_chr_fbx_road_idx call and cleared
            // right after. Its last argument is 2 when scr_hensu[269 + ply_fbx_load_idx] is not -1
            // and at least sys_save[43], and 1 otherwise.
            this.shared_data.cut_cen_idx = 0;
            app.cut_cen_data_flg = true;
            if (app.scr_hensu[269 + app.ply_fbx_load_idx] != -1 && app.scr_hensu[269 + app.ply_fbx_load_idx] >= app.sys_save[43]) {
                btl_chr_fbx_road_idx(app, 0, app.ply_fbx_load_idx, 2);
            } else {
                btl_chr_fbx_road_idx(app, 0, app.ply_fbx_load_idx, 1);
            }
            app.cut_cen_data_flg = false;
        }
        if ((flg & 2) != 0) {
            // Copies element 0 of every chr_ptn_idx_tbl row from index 1 upward into image_ptn.
            // image_ptn[0] is left alone, and image_ptn[1] is then forced to 53, overriding the
            // copied value.
            int i = 1;
            int tbl_size = this.chr_ptn_idx_tbl.Length;
            while (i < tbl_size) {
                app.image_ptn[i] = this.chr_ptn_idx_tbl[i][0];
                i++;
            }
            app.image_ptn[1] = 53;
        }
        if ((flg & 32) != 0) {
            // A scr_hensu[299] of exactly 1 loads sheet 19 into slot 11; every other value loads
            // sheet 21.
            if (app.scr_hensu[299] == 1) {
                image_ptn_set_name_png(app, "set1", 11, null, -1, 19, 120);
            } else {
                image_ptn_set_name_png(app, "set1", 11, null, -1, 21, 120);
            }
            image_ptn_set_name_png(app, "set1", 49, this.kumo01_ptn, 421, 24, 120);
            // With map_op_del_flg set, slot 39 is reloaded and the menu portrait images are reset
            // before app_image_load runs again.
            if (app.map_op_del_flg) {
                image_ptn_set_name_png(app, "set1", 39, null, -1, 25, 120);
                menu_bup_img_reset(app);
                app_image_load();
            }
        }
        if ((flg & 64) != 0) {
            image_ptn_set_name_png(app, "set1", 11, null, -1, 19, 120);
            // This index needs scr_hensu[299] to be at least 4 and within the table; otherwise the
            // array access throws.
            if (this.top_obj_make_area_tbl[app.scr_hensu[299] - 4][0] == 2) {
                image_ptn_set_name_png(app, "set1", 49, this.kumo02_ptn, 424, 26, 120);
            } else {
                image_ptn_set_name_png(app, "set1", 49, this.kumo00_ptn, 421, 23, 120);
            }
            if (app.map_op_del_flg) {
                image_ptn_set_name_png(app, "set1", 39, null, -1, 25, 120);
                menu_bup_img_reset(app);
                app_image_load();
            }
        }
    }

    /// <summary>
    /// Draws one window in a style chosen by mode bits. Only the first matching group runs, in this
    /// order: 129, 4, 8, 16, 32, 256, 512, 64. rgb_alpha is a percentage applied to frame pieces
    /// and combined with the background alpha a. A mode that matches none of these groups draws
    /// nothing.
    /// </summary>
    private void window_draw(gameSystem.GameLib app, int x, int y, int wh, int ht, int mode, int col_num, int rgb_alpha) {
        int a = 100;
        int col_ofs = 0;
        int c1 = 0;
        int c2 = 0;
        // Mode bits pick the background alpha a (percent). 1048576 blinks it, switching between
        // one and two times 50 every two sysTim ticks. 16384 takes it from
        // icade_col_par_get instead. 32768 then overrides either one with a fixed 30.
        if ((mode & 1048576) != 0) {
            a = 50 + ((app.sysTim / 2) & 1) * 50;
        } else if ((mode & 16384) != 0) {
            a = icade_col_par_get(0);
        }
        if ((32768 & mode) != 0) {
            a = 30;
        }
        // Bit 1 fills a gradient from win_col_tbl. Bit 128 stretches the win_col_ptn_tbl pattern
        // instead, and col_num 11 gets no background at all. Both variants then draw the same
        // eight-piece frame.
        if ((mode & 129) != 0) {
            // When both 16384 and 32768 are set, the 30 from above is replaced by 50
            // scaled by the icade percentage.
            if ((49152 & mode) == 49152) {
                a = (50 * icade_col_par_get(0)) / 100;
            }
            if ((128 & mode) == 0) {
                c1 = win_col_tbl[col_num][col_ofs];
                c2 = win_col_tbl[col_num][col_ofs + 1];
                // al is the product of the two percentages. Each RGB channel of both gradient
                // colours is scaled by it: with a 100 and rgb_alpha 50, a channel of 200 becomes
                // 100. Bits above the third byte are dropped.
                int al = (a * rgb_alpha) / 100;
                c1 = ((c1 & 255) * al) / 100 | ((((c1 >> 8) & 255) * al) / 100) << 8 | ((((c1 >> 16) & 255) * al) / 100) << 16;
                c2 = ((c2 & 255) * al) / 100 | ((((c2 >> 8) & 255) * al) / 100) << 8 | ((((c2 >> 16) & 255) * al) / 100) << 16;
                fillRectGradationRGB(x + 2, y + 2, wh - 4, ht - 4, c1, c2, 75, 75, 0);
            } else if (col_num != 11) {
                // The stretch factor is computed in 16-bit fixed point against a 10 by 62 source
                // pattern. Adding 58982 (0.9 of 65535) before dividing rounds a percentage up once
                // its fraction passes 0.1. With wh 58: 50 * 65535 / 10 = 327675, and (32767500 +
                // 58982) / 65535 = 500, so the pattern is drawn at 500 percent.
                int wks = ((wh - 8) * 65535) / 10;
                int hts = ((ht - 8) * 65535) / 62;
                int sa = (wks * 100 + 58982) / 65535;
                int sb = (hts * 100 + 58982) / 65535;
                draw_ptn_sub2(app, this.win_col_ptn_tbl[col_num], x + 4, y + 4, sa, sb, 0, 100, ((a * rgb_alpha) / 100), 0, 0, 0, 0, 0, 0);
            }
            // The frame is built from 22-pixel pieces. The top and bottom edges (228, 234) start 4
            // pixels in and are stretched horizontally, the left and right edges (230, 232) are
            // stretched vertically, and the four corners are drawn last over the edge ends.
            int wks2 = ((wh - 8) * 65535) / 22;
            int hts2 = ((ht - 8) * 65535) / 22;
            int sa2 = (wks2 * 100 + 58982) / 65535;
            int sb2 = (hts2 * 100 + 58982) / 65535;
            draw_ptn_sub2(app, 228, x + 4, y, sa2, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 234, x + 4, (y + ht) - 22, sa2, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 230, x, y + 4, 100, sb2, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 232, (x + wh) - 22, y + 4, 100, sb2, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 227, x, y, 100, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 239, (x + wh) - 22, y, 100, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 240, (x + wh) - 22, (y + ht) - 22, 100, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 241, x, (y + ht) - 22, 100, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
        } else if ((mode & 4) != 0) {
            c1 = win_col_tbl[col_num][col_ofs + 2];
            c2 = win_col_tbl[col_num][col_ofs + 3];
            fillRectGradationRGB(x, y, wh, ht, c1, c2, 75, 75, 0);
            int wks3 = (wh * 65535) / 948;
            int sa3 = (wks3 * 100 + 58982) / 65535;
            int key_add = 0;
            if (col_num != 1) {
                key_add = 1;
            }
            draw_ptn_sub(app, 256 + key_add, x, y, sa3, 100, 0);
            draw_ptn_sub(app, 256 + key_add, x, (y + ht) - 4, sa3, 100, 0);
        } else if ((mode & 8) != 0) {
            if (col_num != 11) {
                int sa4, sb3;
                // col_num 6 scales the same table pattern by the measured size of pattern 258.
                // Other colours use the fixed 10 by 62 base. The frame differs from the bit 129
                // style in its right and bottom corner pieces.
                if (col_num == 6) {
                    int wks4 = ((wh - 8) * 65535) / get_ptn_width(app, 258);
                    int hts3 = ((ht - 8) * 65535) / get_ptn_height(app, 258);
                    sa4 = (wks4 * 100 + 58982) / 65535;
                    sb3 = (hts3 * 100 + 58982) / 65535;
                } else {
                    int wks5 = ((wh - 8) * 65535) / 10;
                    int hts4 = ((ht - 8) * 65535) / 62;
                    sa4 = (wks5 * 100 + 58982) / 65535;
                    sb3 = (hts4 * 100 + 58982) / 65535;
                }
                draw_ptn_sub2(app, this.win_col_ptn_tbl[col_num], x + 4, y + 4, sa4, sb3, 0, 100, ((a * rgb_alpha) / 100), 0, 0, 0, 0, 0, 0);
            }
            int wks6 = ((wh - 8) * 65535) / 22;
            int hts5 = ((ht - 8) * 65535) / 22;
            int sa6 = (wks6 * 100 + 58982) / 65535;
            int sb5 = (hts5 * 100 + 58982) / 65535;
            draw_ptn_sub2(app, 228, x + 4, y, sa6, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 234, x + 4, (y + ht) - 22, sa6, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 230, x, y + 4, 100, sb5, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 232, (x + wh) - 22, y + 4, 100, sb5, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 227, x, y, 100, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 229, x + wh - 22, y, 100, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 235, x + wh - 22, (y + ht) - 22, 100, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 233, x, (y + ht) - 22, 100, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
        } else if ((mode & 16) != 0) {
            if (col_num != 11) {
                int wks7 = ((wh - 8) * 65535) / 10;
                int hts6 = ((ht - 8) * 65535) / 62;
                int sa7 = (wks7 * 100 + 58982) / 65535;
                int sb6 = (hts6 * 100 + 58982) / 65535;
                draw_ptn_sub2(app, this.win_col_ptn_tbl[col_num], x + 4, y + 4, sa7, sb6, 0, 100, ((a * rgb_alpha) / 100), 0, 0, 0, 0, 0, 0);
            }
            int wks8 = ((wh - 8) * 65535) / 22;
            int hts7 = ((ht - 8) * 65535) / 22;
            int sa8 = (wks8 * 100 + 58982) / 65535;
            int sb7 = (hts7 * 100 + 58982) / 65535;
            draw_ptn_sub2(app, 228, x + 4, y, sa8, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 234, x + 4, (y + ht) - 22, sa8, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 230, x, y + 4, 100, sb7, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 232, (x + wh) - 22, y + 4, 100, sb7, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 236, x, y, 100, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 229, x + wh - 22, y, 100, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 235, x + wh - 22, (y + ht) - 22, 100, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 233, x, (y + ht) - 22, 100, 100, 0, 100, rgb_alpha, 0, 0, 0, 0, 0, 0);
        } else if ((mode & 32) != 0) {
            fillRectGradationRGB(x, y, wh, ht, 3539071, 0, 80, 80, 0);
            int wks9 = ((wh - 8) * 65535) / 22;
            int hts8 = ((ht - 8) * 65535) / 22;
            int sa9 = (wks9 * 100 + 58982) / 65535;
            int sb8 = (hts8 * 100 + 58982) / 65535;
            draw_ptn_sub2(app, 228, x + 4, y, sa9, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 234, x + 4, (y + ht) - 22, sa9, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 230, x, y + 4, 100, sb8, 0, 100, 100, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 232, (x + wh) - 22, y + 4, 100, sb8, 0, 100, 100, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 236, x, y, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 229, (x + wh) - 22, y, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 235, (x + wh) - 22, (y + ht) - 22, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 233, x, (y + ht) - 22, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
        } else if ((mode & 256) != 0) {
            int wks10 = (int)(((wh - 62) * 65535L) / 4L);
            int hts9 = (int)(((ht - 62) * 65535L) / 4L);
            int sa10 = (wks10 * 100 + 58982) / 65535;
            int sb9 = (hts9 * 100 + 58982) / 65535;
            if (sa10 > 0) {
                draw_ptn_sub2(app, 339, x + 31, y, sa10, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
                draw_ptn_sub2(app, 341, x + 31, (y + ht) - 35, sa10, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
            }
            if (sb9 > 0) {
                draw_ptn_sub2(app, 340, x, y + 31, 100, sb9, 0, 100, 100, 0, 0, 0, 0, 0, 0);
                draw_ptn_sub2(app, 342, (x + wh) - 35, y + 31, 100, sb9, 0, 100, 100, 0, 0, 0, 0, 0, 0);
            }
            draw_ptn_sub2(app, 335, x, y, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 336, (x + wh) - 35, y, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 338, (x + wh) - 35, (y + ht) - 35, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
            draw_ptn_sub2(app, 337, x, (y + ht) - 35, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
        } else if ((mode & 512) != 0) {
        } else if ((mode & 64) != 0) {
            if ((1064960 & mode) != 0) {
                fillRectRGB(x, y, wh, ht, (((((255 * a) / 100) & 255) | (((124 * a) / 100) & 255) << 8) | (((a * 93) / 100) & 255) << 16) | 2130706432, 0, 1);
            } else {
                fillRectRGB(x, y, wh, ht, 2130706432, 0, 1);
            }
        }
    }

    /// <summary>
    /// Always draws a 366 by 52 window at (x, y) in gradient style 1 with colour row 1 at full
    /// alpha.
    /// </summary>
    private void name_window_draw(gameSystem.GameLib app, int x, int y, int wh, int ht) {
        window_draw(app, x, y, 366, 52, 1, 1, 100);
    }

    /// <summary>
    /// Draws a 160-pixel-high bar spanning the whole screen width, with a fixed gradient. Pattern
    /// 256 is stretched from a 948-pixel base along the top and 4 pixels above the bottom, in the
    /// same way as window_draw bit 4.
    /// </summary>
    private void msg_window_draw(gameSystem.GameLib app, int x, int y, int mode) {
        fillRectGradationRGB(x, y, screen_width, 160, 3693126, 1979178, 70, 70, 0);
        int wks = (screen_width * 65535) / 948;
        int sa = (wks * 100 + 58982) / 65535;
        draw_ptn_sub(app, 256, x, y, sa, 100, 0);
        draw_ptn_sub(app, 256, x, (y + 160) - 4, sa, 100, 0);
    }

    /// <summary>
    /// Scales the pattern about its own centre, so x and y stay the unscaled top-left corner. For
    /// the current item, the scale oscillates between scale and scale + 15 and a highlight frame is
    /// drawn 2 pixels outside the scaled image. Example: width 100 at s 115 gives swidth 115 and sx
    /// = x + 50 - 57 = x - 7.
    /// </summary>
    private void drawSelectPtnScale(gameSystem.GameLib app, int ptn, int x, int y, int scale, int rgb, bool isCurrent = false) {
        int s = scale;
        if (isCurrent) {
            s = (int)getAmplitude((float) scale, scale + 15.0f, 1.0f, 0);
        }
        int width = get_ptn_width(app, ptn);
        int height = get_ptn_height(app, ptn);
        int cx = x + width / 2;
        int cy = y + height / 2;
        int swidth = width * s / 100;
        int sheight = height * s / 100;
        int sx = cx - (swidth / 2);
        int sy = cy - (sheight / 2);
        draw_ptn_sub2(app, ptn, sx, sy, s, s, 0, 100, rgb, 0, 0, 0, 0, 0, 0);
        if (isCurrent) {
            window_draw(app, sx - 2, sy - 2, swidth + 4, sheight + 4, 256, 11, 100);
        }
    }

    private void drawSelectBupScale(gameSystem.GameLib app, int x, int y, int chr, int mode, int hyoujyou, int gray_flg, int ofs_w, int sin, int key = 0, int cen_flg = 0, bool isScale = false, bool isCurrent = false, int scale = 100, int ptn = 226, int rgb = 100) {
        // gray_flg 0 and 1 give false, 2 gives true, 3 gives false again, and anything above 3
        // gives true. The pulse runs only when isScale, isCurrent and this flag are all true.
        bool grayFlg = false;
        if (gray_flg == 1) {
        } else if (gray_flg >= 2) {
            grayFlg = true;
            if (gray_flg == 3) {
                grayFlg = false;
            }
        }
        int s = scale;
        if (isScale && isCurrent && grayFlg) {
            s = (int)getAmplitude((float) scale, scale + 15.0f, 1.0f, 0);
        }
        int width = get_ptn_width(app, ptn);
        int height = get_ptn_height(app, ptn);
        int cx = x + width / 2;
        int cy = y + height / 2;
        int swidth = width * s / 100;
        int sheight = height * s / 100;
        int sx = cx - (swidth / 2);
        int sy = cy - (sheight / 2);
        draw_ptn_sub2(app, ptn, sx, sy, s, s, 0, 100, rgb, 0, 0, 0, 0, 0, 0);
        // The portrait is drawn at the unscaled x and y after the background pattern, so only the
        // background and the frame follow the pulse.
        menu_bup_draw_sub(app, x, y, chr, mode, hyoujyou, gray_flg, ofs_w, sin, key, cen_flg, isScale, isCurrent);
        if (isCurrent) {
            window_draw(app, sx - 2, sy - 2, swidth + 4, sheight + 4, 256, 11, 100);
        }
    }

    /// <summary>
    /// Same as sel_window_draw_sub with no disabled buttons.
    /// </summary>
    private void sel_window_draw(gameSystem.GameLib app, int x, int y, string[] str_tbl, string[] btn_str_tbl, int sel_max, int sel, int key_start, int key_add) {
        sel_window_draw_sub(app, x, y, str_tbl, btn_str_tbl, null, sel_max, sel, key_start, key_add);
    }

    private void sel_window_draw_sub(gameSystem.GameLib app, int x, int y, string[] str_tbl, string[] btn_str_tbl, int[] btn_enable_tbl, int sel_max, int sel, int key_start, int key_add) {
        int i;
        int col_chg_flg;
        int sel_size = sel_max - 1;
        string[] btn_tbl = new string[5];
        // A first button string of "%P" or "%P2" replaces the whole button list with one portrait
        // entry per player. The buffer holds 5 entries, so a larger player count would throw.
        // "%P2" marks players whose scr_hensu[269 + i] is 0 as "%P0", which are drawn dimmed.
        // Adding 5 moves the layout lookup to the portrait rows of sel_btn_pos_tbl.
        if (btn_str_tbl[0] == "%P" || btn_str_tbl[0] == "%P2") {
            int num = player_num_get(app);
            i = 0;
            for (; i < num; i++) {
                if (btn_str_tbl[0] == "%P2" && app.scr_hensu[269 + i] == 0) {
                    btn_tbl[i] = "%P0";
                } else {
                    btn_tbl[i] = "%P";
                }
            }
            btn_str_tbl = btn_tbl;
            sel_size += 5;
        }
        // The dialog body is a 944 by 230 window in style 8 with colour row 5. Message lines are
        // drawn 32 pixels apart, starting 22 pixels below the top.
        window_draw(app, x, y, 944, 230, 8, 5, 100);
        __setColor(app, 16777215);
        setShadowColor(app, 0);
        for (i = 0; i < str_tbl.Length; i++) {
            drawString_sub(app, str_tbl[i], 480, y + 22 + (i * 32), 9);
        }
        for (i = 0; i < sel_max; i++) {
            __setColor(app, 16777215);
            int col_num = 0;
            col_chg_flg = 16;
            int title_alpha = 100;
            // The selected button is highlighted only while sys_save[31] is non-zero. It gets
            // colour row 4, the 16384 alpha source and yellow text. A non-zero entry in
            // btn_enable_tbl dims the button to 50 percent with grey text.
            if (i == sel && app.sys_save[31] != 0) {
                col_num = 4;
                col_chg_flg |= 16384;
                __setColor(app, 16776960);
            }
            if (btn_enable_tbl != null && btn_enable_tbl[i] != 0) {
                title_alpha = 50;
                __setColor(app, 9737364);
            }
            bool current_flg = false;
            if ((col_chg_flg & 16384) != 0) {
                current_flg = true;
            }
            if (btn_str_tbl[i].IndexOf("%P") >= 0) {
                if (btn_str_tbl[i] == "%P0") {
                    title_alpha = 50;
                    __setColor(app, 9737364);
                }
                // For portraits, col_chg_flg is converted into drawSelectBupScale's gray_flg: 2
                // means selected and enabled (so it pulses), 3 selected and dimmed, 0 unselected
                // and enabled, 1 unselected and dimmed.
                if ((col_chg_flg & 16384) != 0) {
                    col_num = icade_col_par_get(0);
                    if (title_alpha == 100) {
                        col_chg_flg = 2;
                    } else {
                        col_chg_flg = 3;
                    }
                } else {
                    col_num = title_alpha;
                    if (title_alpha == 100) {
                        col_chg_flg = 0;
                    } else {
                        col_chg_flg = 1;
                    }
                }
                drawSelectBupScale(app, x + sel_btn_pos_tbl[sel_size, 0] + (i * sel_btn_pos_tbl[sel_size, 2]), y + 124, app.scr_hensu[269 + i], 7, 0, col_chg_flg, 0, -1, 0, 0, true, current_flg, 100, 226, 100);
                // From here on, col_chg_flg only records the button kind: 1 for a portrait and 0
                // for a text button. This selects a 90-pixel or 70-pixel high touch area below.
                col_chg_flg = 1;
            } else {
                window_draw(app, x + sel_btn_pos_tbl[sel_size, 0] + (i * sel_btn_pos_tbl[sel_size, 2]), y + 123, sel_btn_pos_tbl[sel_size, 1], 70, col_chg_flg, col_num, title_alpha);
                drawString_sub(app, btn_str_tbl[i], x + sel_btn_pos_tbl[sel_size, 0] + (i * sel_btn_pos_tbl[sel_size, 2]) + (sel_btn_pos_tbl[sel_size, 1] / 2), y + 123 + 24, 9);
                col_chg_flg = 0;
            }
            // A key_start of -1 registers no input areas, and disabled buttons never get one. Key
            // numbers count up from key_start, or down when key_add is non-zero.
            if (key_start != -1 && (btn_enable_tbl == null || btn_enable_tbl[i] == 0)) {
                if (col_chg_flg == 0) {
                    if (key_add == 0) {
                        sys_key_req(key_start + i, x + sel_btn_pos_tbl[sel_size, 0] + (i * sel_btn_pos_tbl[sel_size, 2]), y + 123, sel_btn_pos_tbl[sel_size, 1], 70, 1, 2);
                    } else {
                        sys_key_req(key_start - i, x + sel_btn_pos_tbl[sel_size, 0] + (i * sel_btn_pos_tbl[sel_size, 2]), y + 123, sel_btn_pos_tbl[sel_size, 1], 70, 1, 2);
                    }
                } else if (key_add == 0) {
                    sys_key_req(key_start + i, x + sel_btn_pos_tbl[sel_size, 0] + (i * sel_btn_pos_tbl[sel_size, 2]), y + 123, sel_btn_pos_tbl[sel_size, 1], 90, 1, 2);
                } else {
                    sys_key_req(key_start - i, x + sel_btn_pos_tbl[sel_size, 0] + (i * sel_btn_pos_tbl[sel_size, 2]), y + 123, sel_btn_pos_tbl[sel_size, 1], 90, 1, 2);
                }
            }
        }
    }

    private void cock_disp(gameSystem.GameLib app) {
        if (app.map_rewrite_flg != 0) {
            app.map_rewrite_flg = 0;
        }
        // cptDrw is cleared while cock_wrt runs with the saved bits. The saved bits not returned
        // in flg are then ORed back, so parts that were not drawn stay pending. For example, a
        // saved 1011 with a returned 0011 leaves 1000 pending, plus any bits cock_wrt set itself.
        int draw_bak = app.cptDrw;
        app.cptDrw = 0;
        int flg = cock_wrt(app, draw_bak);
        app.cptDrw |= draw_bak & (~flg);
        // scr_flg[59] values 1 and 5 fill black, 3 and 6 fill white. Values 5 and 6 limit the fill
        // height to 480 + screen_ofy, while the others fill 640. Any other non-zero value draws no
        // fill.
        if (app.scr_flg[59] != 0) {
            __setColor(app, 0);
            if (app.scr_flg[59] == 1 || app.scr_flg[59] == 5) {
                if (app.scr_flg[59] == 5) {
                    _fillRect(0, 0, 960, 480 + this.screen_ofy);
                } else {
                    _fillRect(0, 0, 960, 640);
                }
            } else if (app.scr_flg[59] == 3 || app.scr_flg[59] == 6) {
                __setColor(app, 16777215);
                if (app.scr_flg[59] == 6) {
                    _fillRect(0, 0, 960, 480 + this.screen_ofy);
                } else {
                    _fillRect(0, 0, 960, 640);
                }
            }
        }
        if (app.btl_pha == 17) {
            str_canvas_flush();
        }
        // Effects are drawn here only while efe_draw_flg is non-zero and its 128 bit is clear.
        // Cockpit-frame drawing is skipped in game phase 34 and while the history view is open.
        // The history view is drawn last, after the map name and top messages.
        if (app.efe_draw_flg != 0 && (app.efe_draw_flg & 128) == 0) {
            efe_draw(app);
        }
        if (app.gamPha != 34 && app.rireki_disp_flg == 0) {
            cock_waku_draw(app, 0);
        }
        map_name_ctrl(app);
        if (app.top_msg_tbl_cnt > 0) {
            top_msg_draw(app);
        }
        if (app.rireki_disp_flg != 0) {
            rireki_draw(app);
        }
    }
}
