/*
 * Runs a monster catalogue screen: it browses a list of entries, shows the selected monster's 3D
 * model, stats and drops, and offers two side buttons, one for a location map and one that jumps
 * to the next group head in the list. menu_zukan_ctrl runs the input each frame and
 * menu_zukan_draw renders it. They share state on GameLib: itemIdx/itemIdxSta for the cursor and
 * scroll, selGrp/selAsk for focus, genCnt for the delayed model load, and zukan_jump_flg for map
 * mode. menu_zukan_map_init pushes a map layer that reuses menu_zukan_draw; menu_zukan_map_ret
 * pops it. item_list_draw and item_list_ctrl are general clipped-grid list helpers with drag and
 * direct-key selection.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class gameSystem
{
    /// <summary>
    /// Per-frame input handler. While a display effect is active (efe_draw_flg nonzero), only the
    /// effect runs, and the flag clears once its bit 128 is set. Otherwise soft keys are turned
    /// into joyTrg bits, and the list, the two buttons and the delayed model load are updated.
    /// </summary>
    private void menu_zukan_ctrl(GameLib app)
    {
        // Set to 1 when one of the two button bits (mask 49152) selects a side button directly
        // this frame.
        int key_dir_sel_ask = 0;
        // Set to 1 when bit 1024 is triggered this frame; with selGrp nonzero, that bit activates
        // the focused side button below.
        int key_dir_sel_grp = 0;
        if (app.efe_draw_flg == 0)
        {
            // After a soft key has injected a bit, soft-key polling is skipped for 4 frames, so
            // one press does not repeat every frame.
            if (waitZukanSearch > 0)
            {
                waitZukanSearch--;
            }
            else if ((app.joy & 201L) == 0L)
            {
                // Soft keys are polled only when none of the joy bits in mask 201 are held. Each
                // key injects a joyTrg bit, and the later code in this method handles it the same
                // way as a real key.
                if (IsButtonDownSoftKey(true, 122))
                {
                    app.joyTrg |= 16384L;
                    waitZukanSearch = 4;
                }
                else if (IsButtonDownSoftKey(true, 123))
                {
                    app.joyTrg |= 32768L;
                    waitZukanSearch = 4;
                }
                else if (IsButtonDownSoftKey(true, 106))
                {
                    // With a side button focused, this key only returns focus to the list.
                    // Otherwise it injects bit 128, but only when the list is scrolled past its
                    // first row.
                    if (app.selGrp != 0)
                    {
                        app.selGrp = 0;
                        gameSystem.snd_req_sub(app, 21, 1);
                    }
                    else if (app.selGrp == 0 && 0 < app.itemIdxSta)
                    {
                        app.joyTrg |= 128L;
                        waitZukanSearch = 4;
                    }
                }
                else if (IsButtonDownSoftKey(true, 107))
                {
                    // The scroll-down key injects bit 64 only while itemIdxSta <
                    // have_item_list_max - 7. For example, with 50 entries, starts up to 42 accept
                    // it.
                    if (app.selGrp != 0)
                    {
                        app.selGrp = 0;
                        gameSystem.snd_req_sub(app, 21, 1);
                    }
                    else if (app.selGrp == 0 && app.itemIdxSta < app.have_item_list_max - 7)
                    {
                        app.joyTrg |= 64L;
                        waitZukanSearch = 4;
                    }
                }
            }
            // A direct button key counts only when no key in mask 1225 is held. get_sc_key_idx
            // turns the single triggered bit into the button index, and sel_ctrl_init sets up a
            // 2-entry selection on it.
            if ((app.joyCnt & 1225L) == 0L && (app.joyTrg & 49152L) != 0L)
            {
                app.selAsk = gameSystem.get_sc_key_idx(app.joyTrg & 49152L);
                gameSystem.sel_ctrl_init(app, 0, app.selAsk, 2);
                key_dir_sel_ask = 1;
            }
            // While the buttons have focus, the list gets a zero held-key mask, so holding a
            // direction does not also move the list cursor.
            long joyCntTemp = app.joyCnt;
            if (app.selGrp != 0)
            {
                joyCntTemp = 0L;
            }
            if ((app.joyTrg & 1024L) != 0L)
            {
                key_dir_sel_grp = 1;
            }
            // Returns the list index that is selected after this frame's input. Any difference
            // from app.itemIdx means the selection changed.
            int numForScreen_2 = dram_item_list_ctrl(app, 0, joyCntTemp);
            // All selection handling is skipped while the list is being dragged, and genCnt is
            // cleared (else branch), so no model loads mid-drag.
            if (gameSystem.drag_button_stat_chk(0) == 0)
            {
                // A new entry drops the previous model at once. Entries of -1 or below have no
                // monster, so genCnt = 0 leaves the model slot empty.
                if (numForScreen_2 != app.itemIdx)
                {
                    app.itemIdx = numForScreen_2;
                    this.zukan_mon_img_del(app, 0);
                    if (app.have_item_list[app.itemIdx] > -1)
                    {
                        // Loads the monster into group slot 0 and then waits 5 frames before
                        // loading the model. The countdown restarts if the selection changes again
                        // before it ends.
                        app.now_monster_group_tbl[0] = (int)app.have_item_list[app.itemIdx];
                        gameSystem.monster_set(app, -1);
                        app.genCnt = 5;
                        // Each monster id n owns bits 2n and 2n+1 of the scr_flg bit range at
                        // 1331. The odd bit is set the first time the entry is selected. For
                        // example, id 10 sets bit 21, while bit 20 is the one that gates the
                        // detailed stats and the location button.
                        if (gameSystem.byte_bit_get(app, app.scr_flg, 1331, 100, (int)(app.have_item_list[app.itemIdx] << 1) + 1) == 0)
                        {
                            gameSystem.byte_bit_set(app, app.scr_flg, 1331, 100, (int)(app.have_item_list[app.itemIdx] << 1) + 1, 1);
                        }
                    }
                    else
                    {
                        app.genCnt = 0;
                    }
                }
                else if (key_dir_sel_ask != 0 || (app.selGrp != 0 && key_dir_sel_grp != 0 && (app.joyTrg & 1024L) != 0L))
                {
                    // Button 0 acts only when the entry exists, its even flag bit is set and
                    // monster_dat_tbl[0][5] is not -1. This matches the condition menu_zukan_draw
                    // uses to dim that button.
                    if (app.selAsk == 0)
                    {
                        if (app.have_item_list[app.itemIdx] > -1 && gameSystem.byte_bit_get(app, app.scr_flg, 1331, 100, (int)(app.have_item_list[app.itemIdx] << 1)) != 0 && app.monster_dat_tbl[0][5] != -1)
                        {
                            gameSystem.snd_req_sub(app, 22, 1);
                            // Stores the table value plus one, so a table value of 0 still gives a
                            // nonzero flag. A nonzero zukan_jump_flg is what switches
                            // menu_zukan_draw to map mode.
                            app.zukan_jump_flg = (byte)(1 + (int)this.seisoku_point_tbl[app.monster_dat_tbl[0][5], 2]);
                            app.genFlg = 0;
                            this.menu_zukan_map_init(app);
                        }
                    }
                    else
                    {
                        // Button 1 jumps to the first head index in mon_zukan_atama_tbl_w that is
                        // greater than itemIdx, and wraps to entry 0 past the last one.
                        gameSystem.snd_req_sub(app, 22, 1);
                        this.zukan_mon_img_del(app, 0);
                        int key_dir_14 = 0;
                        // For example, with heads {0,30,60}: itemIdx 35 stops at index 2, so the
                        // cursor goes to 60 and the scroll start to 58. itemIdx 70 runs off the
                        // end and wraps to head 0.
                        while (key_dir_14 < this.mon_zukan_atama_tbl_w.Length && app.itemIdx >= (int)this.mon_zukan_atama_tbl_w[key_dir_14])
                        {
                            key_dir_14++;
                        }
                        if (key_dir_14 == this.mon_zukan_atama_tbl_w.Length)
                        {
                            key_dir_14 = 0;
                        }
                        app.itemIdx = (int)this.mon_zukan_atama_tbl_w[key_dir_14];
                        app.itemIdxSta = app.itemIdx - 2;
                        // The scroll start sits two rows above the head. A negative value wraps
                        // around the list, for example 0 - 2 + 200 = 198 for a 200-entry list.
                        if (app.itemIdxSta < 0)
                        {
                            app.itemIdxSta += app.have_item_list_max;
                        }
                        // Pushes the new scroll start into drag-list state 0, so the drag list and
                        // itemIdxSta agree.
                        gameSystem.drag_button_idx_chk(0, app.itemIdxSta);
                        app.not_flip_cnt = 1;
                    }
                }
                else if (app.selGrp == 0 && (app.joyTrg & 64L) != 0L)
                {
                    app.selGrp = 1;
                    app.selAsk = 0;
                    gameSystem.snd_req_sub(app, 21, 1);
                    gameSystem.sel_ctrl_init(app, 0, app.selAsk, 2);
                }
                else if (app.selGrp == 1 && (app.joyTrg & 128L) != 0L)
                {
                    app.selGrp = 0;
                    gameSystem.snd_req_sub(app, 21, 1);
                }
                else if (app.selGrp != 0)
                {
                    // While the buttons have focus, sel_ctrl moves the highlight between them.
                    app.selAsk = gameSystem.sel_ctrl(app);
                }
            }
            else
            {
                app.genCnt = 0;
            }
            // Model load countdown. On the frame genCnt reaches zero, the model for
            // monster_dat_tbl[0][0] is loaded into slot 8.
            if (app.genCnt != 0)
            {
                app.genCnt--;
                if (app.genCnt == 0)
                {
                    // These group ids are loaded with x scale -1.5 instead of 1.5, which mirrors
                    // the model horizontally.
                    if (app.now_monster_group_tbl[0] == 25 || app.now_monster_group_tbl[0] == 26 || app.now_monster_group_tbl[0] == 27 || app.now_monster_group_tbl[0] == 28 || app.now_monster_group_tbl[0] == 355 || app.now_monster_group_tbl[0] == 356 || app.now_monster_group_tbl[0] == 356)
                    {
                        this.zukan_mon_img_get(app, app.monster_dat_tbl[0][0], 0, -1.5f, 1.5f, 1.5f);
                    }
                    else
                    {
                        this.zukan_mon_img_get(app, app.monster_dat_tbl[0][0], 0, 1.5f, 1.5f, 1.5f);
                    }
                    // The camera x and y come from the row for the low byte of the model id. A
                    // negative id uses row -1.
                    this._cam.x = this.zukan_mon_cam_tbl[(app.monster_dat_tbl[0][0] >= 0) ? (app.monster_dat_tbl[0][0] & 255) : -1, 0];
                    this._cam.y = this.zukan_mon_cam_tbl[(app.monster_dat_tbl[0][0] >= 0) ? (app.monster_dat_tbl[0][0] & 255) : -1, 1];
                    // When bit 16384 of field 21 is set, or the group id is 218 to 224, animation
                    // 2 is requested on object 8, and animation 0 is set to follow when it ends.
                    if ((app.monster_dat_tbl[0][21] & 16384) != 0 || (app.now_monster_group_tbl[0] >= 218 && app.now_monster_group_tbl[0] < 225))
                    {
                        gameSystem.btl_obj_animation_req(8, this.emy_anime_name_tbl[2], 0f, 0);
                        gameSystem.obj_ani_end_set(app, 8, this.emy_anime_name_tbl[0]);
                    }
                }
            }
        }
        else
        {
            disp_efe_ctrl(app);
            if ((app.efe_draw_flg & 128) != 0)
            {
                app.efe_draw_flg = 0;
            }
        }
    }

    /// <summary>
    /// Draws the catalogue screen. It is also the draw delegate of the map layer, where a nonzero
    /// zukan_jump_flg adds the world map on top.
    /// </summary>
    private void menu_zukan_draw(gameSystem.GameLib app)
    {
        string drawString = string.Empty;
        string[] zukan_btn_name_tbl = new string[]
        {
            "出現エリア",
            "検索頭出し"
        };
        string[] e_zukan_btn_name_tbl = new string[]
        {
            "Location:",
            "Search"
        };
        __setColor(app, 16777215);
        // The 3D model is drawn only after genCnt has reached zero. During the countdown, object 8
        // is removed from the 3D requests and a loading label is shown in its place.
        if (app.have_item_list[app.itemIdx] > -1)
        {
            if (app.genCnt == 0)
            {
                draw3d_start(0, 0, 960, 640);
                draw3d_camera2(this._cam, this._rot, app._up, this.field_of_view);
                if (GSYS.cobj_data_obj[8] != null)
                {
                    g3d_req(GSYS.cobj_data_obj[8]);
                }
                draw3d_end();
            }
            else
            {
                if (GSYS.cobj_data_obj[8] != null)
                {
                    g3d_del_req(GSYS.cobj_data_obj[8]);
                }
                __setColor(app, 16777215);
                if (gameSystem.japan)
                {
                    drawStringCenter("Now Loading...", 480, 320);
                }
                else
                {
                    drawStringCenter("Now loading...", 480, 320);
                }
            }
        }
        window_draw(app, 6, 8, 948, 138, 4, 1, 100);
        __setColor(app, 16777215);
        gameSystem.setShadowColor(app, 0);
        // The number is drawn for entries whose list value is -1 or above. zukan_no_get turns the
        // list index into the displayed number.
        if (app.have_item_list[app.itemIdx] >= -1)
        {
            if (gameSystem.japan)
            {
                gameSystem.drawString_sub(app, "Ｎｏ．", 22, 20, 8);
                gameSystem.draw_kazu_str_sub(app, this.zukan_no_get(app, app.itemIdx), 3, 118, 20, 1, 8, 16);
            }
            else
            {
                gameSystem.drawString_sub(app, "No. ", 21, 20, 8);
                gameSystem.draw_kazu_str_sub(app, this.zukan_no_get(app, app.itemIdx), 3, 86, 20, 1, 8, 16);
            }
        }
        // Full stats need the monster's even flag bit; other entries of -1 or above get the dashed
        // placeholder block further down.
        if (app.have_item_list[app.itemIdx] > -1 && gameSystem.byte_bit_get(app, app.scr_flg, 1331, 100, (int)(app.have_item_list[app.itemIdx] << 1)) != 0)
        {
            // HP is field 6, ×100 for list ids below 30 and ×10 when bit 1 of field 21 is set. It
            // is then scaled by the percentage for scr_flg[140]. For example, 5 → 500 → 500 * 60 /
            // 100 = 300 when scr_flg[140] is 0.
            int numForScreen_12 = (int)app.monster_dat_tbl[0][6];
            if (app.have_item_list[app.itemIdx] < 30)
            {
                numForScreen_12 *= 100;
            }
            if ((app.monster_dat_tbl[0][21] & 1) != 0)
            {
                numForScreen_12 *= 10;
            }
            int[] zukan_exp_gold_tbl = new int[]
            {
                60,
                100,
                150,
                200
            };
            int par = 100;
            // scr_flg[140] indexes a 4-entry table, so it must be 0 to 3.
            par = par * zukan_exp_gold_tbl[(int)app.scr_flg[140]] / 100;
            numForScreen_12 = numForScreen_12 * par / 100;
            if (gameSystem.japan)
            {
                drawString = string.Format("属性：{0}", this.zukan_zoku_name_tbl[(int)app.monster_dat_tbl[0][13]]);
                gameSystem.drawString_sub(app, drawString, 153, 20, 8);
            }
            else
            {
                drawString = string.Format("Elemental: {0}", this.e_zukan_zoku_name_tbl[(int)app.monster_dat_tbl[0][13]]);
                gameSystem.drawString_sub(app, drawString, 121, 20, 8);
            }
            if (gameSystem.japan)
            {
                gameSystem.drawString_sub(app, "ＨＰ", 294, 20, 8);
                // An HP of zero is shown as the infinity sign instead of a number.
                if (numForScreen_12 == 0)
                {
                    gameSystem.drawString_sub(app, "∞", 439, 20, 8);
                }
                else
                {
                    gameSystem.draw_kazu_str_sub(app, numForScreen_12, 1, 439, 20, 1, 8, 16);
                }
            }
            else
            {
                gameSystem.drawString_sub(app, "HP:", 310, 20, 8);
                if (numForScreen_12 == 0)
                {
                    gameSystem.drawString_sub(app, "∞", 455, 20, 8);
                }
                else
                {
                    gameSystem.draw_kazu_str_sub(app, numForScreen_12, 1, 439, 20, 1, 8, 16);
                }
            }
            int pCardMax = 0;
            int gold = 0;
            // EXP (field 14) and gold (field 15) are ×10 when bit 2048 of field 21 is set. Unlike
            // HP, a scr_flg[140] of 0 or 1 leaves them unchanged. A value of 2 gives ×1.5 with
            // integer division, for example 37 → 55, and 3 doubles them.
            if ((app.monster_dat_tbl[0][21] & 2048) != 0)
            {
                pCardMax = app.monster_dat_tbl[0][14] * 100 / 100 * 10;
                gold += app.monster_dat_tbl[0][15] * 100 / 100 * 10;
            }
            else
            {
                pCardMax = app.monster_dat_tbl[0][14] * 100 / 100;
                gold += app.monster_dat_tbl[0][15] * 100 / 100;
            }
            if (app.scr_flg[140] == 2)
            {
                pCardMax = pCardMax * 150 / 100;
                gold = gold * 150 / 100;
            }
            else if (app.scr_flg[140] == 3)
            {
                pCardMax += pCardMax;
                gold += gold;
            }
            if (gameSystem.japan)
            {
                gameSystem.drawString_sub(app, "ＥＸＰ", 484, 20, 8);
                gameSystem.draw_kazu_str_sub(app, pCardMax, 1, 646, 20, 1, 8, 16);
                gameSystem.drawString_sub(app, "ＧＯＬＤ", 688, 20, 8);
                gameSystem.draw_kazu_str_sub(app, gold, 1, 884, 20, 1, 8, 16);
            }
            else
            {
                gameSystem.drawString_sub(app, "EXP:", 484, 20, 8);
                gameSystem.draw_kazu_str_sub(app, pCardMax, 1, 646, 20, 1, 8, 16);
                gameSystem.drawString_sub(app, "Gold:", 688, 20, 8);
                gameSystem.draw_kazu_str_sub(app, gold, 1, 884, 20, 1, 8, 16);
            }
            if (gameSystem.japan)
            {
                gameSystem.drawString_sub(app, "ドロップアイテム", 215, 49, 8);
                gameSystem.drawString_sub(app, "：", 486, 49, 8);
                // The drop fields 16, 17 and 18 hold item ids, with -1 meaning none. A valid id
                // draws its icon and a name from the item name table for the current language.
                if (app.monster_dat_tbl[0][16] == -1)
                {
                    gameSystem.drawString_sub(app, "なし", 534, 49, 8);
                }
                else
                {
                    gameSystem.draw_ptn_sub(app, gameSystem.get_item_icon(app.monster_dat_tbl[0][16]), 500, 46, 45, 45, 0);
                    gameSystem.drawString_sub(app, gameSystem.item_nam_tbl[app.monster_dat_tbl[0][16]], 534, 49, 8);
                }
                gameSystem.drawString_sub(app, "レアドロップアイテム", 215, 81, 8);
                gameSystem.drawString_sub(app, "：", 486, 81, 8);
                if (app.monster_dat_tbl[0][17] == -1)
                {
                    gameSystem.drawString_sub(app, "なし", 534, 81, 8);
                }
                else
                {
                    gameSystem.draw_ptn_sub(app, gameSystem.get_item_icon(app.monster_dat_tbl[0][17]), 500, 78, 45, 45, 0);
                    gameSystem.drawString_sub(app, gameSystem.item_nam_tbl[app.monster_dat_tbl[0][17]], 534, 81, 8);
                }
                gameSystem.drawString_sub(app, "激レアドロップアイテム", 215, 113, 8);
                gameSystem.drawString_sub(app, "：", 486, 113, 8);
            }
            else
            {
                gameSystem.drawString_sub(app, "Drop item:", 231, 49, 8);
                gameSystem.drawString_sub(app, " ", 486, 49, 8);
                if (app.monster_dat_tbl[0][16] == -1)
                {
                    gameSystem.drawString_sub(app, "None", 550, 49, 8);
                }
                else
                {
                    gameSystem.draw_ptn_sub(app, gameSystem.get_item_icon(app.monster_dat_tbl[0][16]), 516, 46, 45, 45, 0);
                    gameSystem.drawString_sub(app, gameSystem.e_item_nam_tbl[app.monster_dat_tbl[0][16]], 550, 49, 8);
                }
                gameSystem.drawString_sub(app, "Rare drop item:", 231, 81, 8);
                gameSystem.drawString_sub(app, " ", 486, 81, 8);
                if (app.monster_dat_tbl[0][17] == -1)
                {
                    gameSystem.drawString_sub(app, "None", 550, 81, 8);
                }
                else
                {
                    gameSystem.draw_ptn_sub(app, gameSystem.get_item_icon(app.monster_dat_tbl[0][17]), 516, 78, 45, 45, 0);
                    gameSystem.drawString_sub(app, gameSystem.e_item_nam_tbl[app.monster_dat_tbl[0][17]], 550, 81, 8);
                }
                gameSystem.drawString_sub(app, "Ultra rare drop item:", 231, 113, 8);
                gameSystem.drawString_sub(app, " ", 486, 113, 8);
            }
            if (gameSystem.japan)
            {
                if (app.monster_dat_tbl[0][18] == -1)
                {
                    gameSystem.drawString_sub(app, "なし", 534, 113, 8);
                }
                else
                {
                    gameSystem.draw_ptn_sub(app, gameSystem.get_item_icon(app.monster_dat_tbl[0][18]), 500, 110, 45, 45, 0);
                    gameSystem.drawString_sub(app, gameSystem.item_nam_tbl[app.monster_dat_tbl[0][18]], 534, 113, 8);
                }
            }
            else if (app.monster_dat_tbl[0][18] == -1)
            {
                gameSystem.drawString_sub(app, "None", 550, 113, 8);
            }
            else
            {
                gameSystem.draw_ptn_sub(app, gameSystem.get_item_icon(app.monster_dat_tbl[0][18]), 516, 110, 45, 45, 0);
                gameSystem.drawString_sub(app, gameSystem.e_item_nam_tbl[app.monster_dat_tbl[0][18]], 550, 113, 8);
            }
        }
        else if (app.have_item_list[app.itemIdx] >= -1)
        {
            if (gameSystem.japan)
            {
                gameSystem.drawString_sub(app, "属性：－", 143, 20, 8);
                gameSystem.drawString_sub(app, "ＨＰ", 294, 20, 8);
                gameSystem.minus_draw_str(app, 439, 20, 5, 1, 8, 16);
                gameSystem.drawString_sub(app, "ＥＸＰ", 484, 20, 8);
                gameSystem.minus_draw_str(app, 646, 20, 5, 1, 8, 16);
                gameSystem.drawString_sub(app, "ＧＯＬＤ", 688, 20, 8);
                gameSystem.minus_draw_str(app, 884, 20, 5, 1, 8, 16);
            }
            else
            {
                drawString = string.Format("Elemental: －", Array.Empty<object>());
                gameSystem.drawString_sub(app, drawString, 121, 20, 8);
                gameSystem.drawString_sub(app, "HP:", 310, 20, 8);
                gameSystem.minus_draw_str(app, 439, 20, 5, 1, 8, 16);
                gameSystem.drawString_sub(app, "EXP:", 484, 20, 8);
                gameSystem.minus_draw_str(app, 646, 20, 5, 1, 8, 16);
                gameSystem.drawString_sub(app, "Gold:", 688, 20, 8);
                gameSystem.minus_draw_str(app, 884, 20, 5, 1, 8, 16);
            }
            if (gameSystem.japan)
            {
                gameSystem.drawString_sub(app, "ドロップアイテム", 215, 49, 8);
                gameSystem.drawString_sub(app, "：", 486, 49, 8);
                gameSystem.drawString_sub(app, "－－－－－－－－", 534, 49, 8);
                gameSystem.drawString_sub(app, "レアドロップアイテム", 215, 81, 8);
                gameSystem.drawString_sub(app, "：", 486, 81, 8);
                gameSystem.drawString_sub(app, "－－－－－－－－", 534, 81, 8);
                gameSystem.drawString_sub(app, "激レアドロップアイテム", 215, 113, 8);
                gameSystem.drawString_sub(app, "：", 486, 113, 8);
                gameSystem.drawString_sub(app, "－－－－－－－－", 534, 113, 8);
            }
            else
            {
                gameSystem.drawString_sub(app, "Drop item:", 231, 49, 8);
                gameSystem.drawString_sub(app, " ", 486, 49, 8);
                gameSystem.drawString_sub(app, "---", 550, 49, 8);
                gameSystem.drawString_sub(app, "Rare drop item:", 231, 81, 8);
                gameSystem.drawString_sub(app, " ", 486, 81, 8);
                gameSystem.drawString_sub(app, "---", 550, 81, 8);
                gameSystem.drawString_sub(app, "Ultra rare drop item:", 231, 113, 8);
                gameSystem.drawString_sub(app, " ", 486, 113, 8);
                gameSystem.drawString_sub(app, "---", 550, 113, 8);
            }
        }
        // Sets up scroll area 0 and draws the scrolling list. itemIdxSta is passed by ref, so the
        // list drawer can change the scroll start.
        gameSystem.dram_area_set(0, 14, 210, 14, 160, 300, 362);
        dram_roll_item_draw(app, 0, 14, 210, ref app.itemIdxSta, 1, 5);
        for (int btn = 0; btn < 2; btn++)
        {
            int win_flg = 8;
            int tx = 0;
            int alpha = 100;
            __setColor(app, 16777215);
            gameSystem.setShadowColor(app, 0);
            // A button is highlighted only while the buttons have focus, it is the selected one
            // and sys_save[31] is nonzero. In map mode the cursor frame bit is left off, but the
            // offset and colour remain.
            if (app.selGrp != 0 && btn == app.selAsk && app.sys_save[31] != 0)
            {
                if (app.zukan_jump_flg == 0)
                {
                    win_flg |= 16384;
                }
                tx = 4;
                __setColor(app, 16776960);
            }
            // The location button is greyed at 50 alpha when the entry has no monster or no area
            // (field 5 is -1), the same cases in which the control code ignores it.
            if (btn == 0 && (app.have_item_list[app.itemIdx] < 0 || app.monster_dat_tbl[0][5] == -1))
            {
                __setColor(app, 9737364);
                alpha = 50;
            }
            // Buttons stack 130 px apart, starting at y 240. The final argument 14 + btn is passed
            // only outside map mode; in map mode it is 0.
            gameSystem.draw_win_cur_area(app, 766, 240 + btn * 130, 180, 70, win_flg, tx, alpha, (long)((app.zukan_jump_flg == 0) ? (14 + btn) : 0));
            if (gameSystem.japan)
            {
                gameSystem.drawString_sub(app, zukan_btn_name_tbl[btn], 856, 264 + btn * 130, 9);
            }
            else
            {
                gameSystem.drawString_sub(app, e_zukan_btn_name_tbl[btn], 856, 264 + btn * 130, 9);
            }
        }
        if (app.zukan_jump_flg != 0)
        {
            this.world_map_show(app);
        }
    }

    /// <summary>
    /// Leaves the screen only when no display effect is running. It stops any pending model load,
    /// deletes model slot 0, restores the parent menu selection (selMnu) and pops this menu. During
    /// an effect, it only sets menu_ret_snd_cancel_flg.
    /// </summary>
    private void menu_zukan_ret(gameSystem.GameLib app)
    {
        if (app.efe_draw_flg == 0)
        {
            app.genCnt = 0;
            app.sftKeyChg2 = 0;
            app.sub_cock_draw_cancel_flg = 0;
            this.zukan_mon_img_del(app, 0);
            gameSystem.sel_ctrl_sub_init(app, 2, app.selMnu, 16, 4, 1);
            kill_menu();
            return;
        }
        this.menu_ret_snd_cancel_flg = 1;
    }

    /// <summary>
    /// Turns a list index into the displayed number. atama_idx becomes the count of head entries
    /// less than or equal to idx, and each head after the first subtracts one. For example, with
    /// heads {0,30,60}, idx 35 gives atama_idx 2 and the number 34, and idx 0 gives 0.
    /// </summary>
    private int zukan_no_get(gameSystem.GameLib app, int idx)
    {
        int atama_idx = 0;
        for (; atama_idx < this.mon_zukan_atama_tbl_w.Length; atama_idx++)
        {
            if ((int)this.mon_zukan_atama_tbl_w[atama_idx] > idx)
            {
                break;
            }
        }
        return idx - (atama_idx - 1);
    }

    /// <summary>
    /// The low byte of img_no selects the model and the next byte is passed as a second parameter.
    /// A negative img_no passes -1 as the model. The result goes into object slot 8 + idx, and
    /// scale is applied only if that slot was actually filled.
    /// </summary>
    private void zukan_mon_img_get(gameSystem.GameLib app, int img_no, int idx, float scalex, float scaley, float scalez)
    {
        gameSystem.btl_mon_fbx_road(app, (img_no >= 0) ? (img_no & 255) : -1, img_no >> 8 & 255, idx, -2);
        if (GSYS.cobj_data_obj[8 + idx] != null)
        {
            M_postScale(8 + idx, scalex, scaley, scalez);
        }
    }

    /// <summary>
    /// Releases everything for model slot idx: game object 8 + idx and texture 108 + idx. It then
    /// resets the kept texture names and requests a resource unload.
    /// </summary>
    private void zukan_mon_img_del(gameSystem.GameLib app, int idx)
    {
        this.deleteGameObjectRec(8 + idx);
        this.deleteTexRec(108 + idx);
        this.keep_read_tex_name_reset();
        GSYS.res_unload_req_flg = 1;
    }

    /// <summary>
    /// Prepares the world map and pushes a menu layer made of menu_zukan_map_ctrl, menu_zukan_draw
    /// and menu_zukan_map_ret. genCnt 3 gives the map layer a 3-frame countdown.
    /// </summary>
    private void menu_zukan_map_init(gameSystem.GameLib app)
    {
        this.world_map_show_init(app);
        app.genCnt = 3;
        app.genFlg = 0;
        app.selOpt = 0;
        app.not_flip_cnt = 1;
        add_menu(new gameSystem.Delegate(this.menu_zukan_map_ctrl), new gameSystem.Delegate(this.menu_zukan_draw), new gameSystem.Delegate(this.menu_zukan_map_ret));
    }

    /// <summary>
    /// The map layer's control only counts genCnt down to zero.
    /// </summary>
    private void menu_zukan_map_ctrl(gameSystem.GameLib app)
    {
        if (app.genCnt != 0)
        {
            app.genCnt--;
        }
    }

    /// <summary>
    /// Closes the map layer: deletes image 1, clears zukan_jump_flg so menu_zukan_draw leaves map
    /// mode, and pops back to the catalogue.
    /// </summary>
    private void menu_zukan_map_ret(gameSystem.GameLib app)
    {
        gameSystem.image_delete(app, 1);
        app.zukan_jump_flg = 0;
        kill_menu();
    }

    /// <summary>
    /// Draws a clipped grid of list entries, x_line per row, starting at draw_idx_sta, using three
    /// strings per entry from draw_str_tbl. now_sel is highlighted. stop_sel -2 turns off both the
    /// cursor and the scroll gradients, and -3 keeps the cursor without the colour pulse.
    /// </summary>
    private void item_list_draw(gameSystem.GameLib app, int x, int y, int wh, int ht, int xwh, int wht, short[] list, string[] draw_str_tbl, ref int draw_idx_sta, int draw_dip_max, int list_max, int x_line, int now_sel, int stop_sel, int draw_type, int sys_key_st)
    {
        int draw_x = 0;
        int draw_y = 0;
        int cur_enable = 1;
        int cur_ofs = 0;
        int col_par = 0;
        int base_x = draw_x = x;
        int base_y = draw_y = y;
        int disp_max = draw_dip_max;
        // The drag state can move x, y and draw_idx_sta. While dragging, one extra row is drawn
        // when not at the end of the list, so a partly scrolled row is still filled, and the
        // cursor is hidden.
        int drag_stat = gameSystem.drag_button_draw_ctrl(0, ref x, ref y, ref draw_idx_sta);
        if (drag_stat != 0)
        {
            if (draw_idx_sta < list_max - draw_dip_max)
            {
                draw_dip_max += x_line;
            }
            cur_enable = 0;
        }
        if (app.list_camera_cancel == 0)
        {
            int line_wh = xwh;
            if (xwh == 0)
            {
                line_wh = wh;
            }
            req_flush(1);
            // The clip height is rows times row pitch minus the gap after the last row. For
            // example, wht 80, ht 70, 5 rows and 1 column gives 400 - 10 = 390. x and y are then
            // made relative to the clip origin.
            g2d_req_init(layer_zoom[cam_layer], (float)(draw_x + screen_ofx), (float)(draw_y - screen_ofy), (float)(line_wh * x_line), (float)(wht * disp_max / x_line - (wht - ht)), (float)(line_wh * x_line / 2), (float)((wht * disp_max / x_line - (wht - ht)) / 2));
            clip_enable_flg = false;
            x -= draw_x + screen_ofx;
            y -= draw_y + screen_ofy;
        }
        int list_idx = draw_idx_sta;
        for (int cnt = 0; cnt < draw_dip_max; cnt++)
        {
            // Cells fill left to right: column cnt % x_line at pitch xwh, and row cnt / x_line at
            // pitch wht.
            draw_x = x + cnt % x_line * xwh;
            draw_y = y + cnt / x_line * wht;
            col_par = 100;
            int win_flg = 8;
            cur_ofs = 0;
            __setColor(app, 16777215);
            gameSystem.setShadowColor(app, 0);
            if (list_idx == now_sel && cur_enable != 0 && stop_sel != -2)
            {
                win_flg |= 16384;
                cur_ofs = 4;
                __setColor(app, 16776960);
                if (stop_sel != -3)
                {
                    col_par = icade_col_par_get(0);
                }
            }
            // For draw_type 0 with the list focused and selOptSta set, the selected cell loses its
            // cursor frame but keeps the offset.
            if (draw_type == 0 && list_idx == now_sel && app.selGrp == 0 && app.selOptSta != 0)
            {
                win_flg = 8;
                cur_ofs = 4;
            }
            // Slots past list_max are still drawn, as empty windows, so the grid keeps its shape
            // at the end of the list.
            if (list_idx >= list_max)
            {
                window_draw(app, draw_x, draw_y, wh, ht, 1, 4, col_par);
            }
            else
            {
                window_draw(app, draw_x, draw_y, wh, ht, win_flg, cur_ofs, col_par);
                if (sys_key_st >= 0)
                {
                    // Registers a touch area per visible slot, numbered from sys_key_st + cnt; a
                    // negative sys_key_st turns this off.
                    gameSystem.sys_key_req(sys_key_st + cnt, draw_x, draw_y, wh, ht, 1, 2);
                }
                if ((!gameSystem.japan && draw_type == 0) || (gameSystem.japan && draw_type == 0))
                {
                    // Entry n uses strings 3n (top left), 3n + 2 (second line) and 3n + 1 (right
                    // column). The right column is drawn white and shifted 20 px left outside
                    // Japanese.
                    gameSystem.drawString_sub(app, draw_str_tbl[(int)(list[list_idx] * 3)], draw_x + 24, draw_y + 14, 8);
                    gameSystem.drawString_sub(app, draw_str_tbl[(int)(list[list_idx] * 3 + 2)], draw_x + 24, draw_y + 50, 8);
                    __setColor(app, 16777215);
                    if (gameSystem.japan)
                    {
                        gameSystem.drawString_sub(app, draw_str_tbl[(int)(list[list_idx] * 3 + 1)], draw_x + 24 + 400, draw_y + 14, 9);
                    }
                    else
                    {
                        gameSystem.drawString_sub(app, draw_str_tbl[(int)(list[list_idx] * 3 + 1)], draw_x + 24 + 400 - 20, draw_y + 14, 9);
                    }
                }
            }
            list_idx++;
        }
        if (app.list_camera_cancel == 0)
        {
            // Flushes the clipped requests and restores the full layer and clipping. Without this,
            // later drawing would stay clipped to the list.
            req_flush(1);
            g2d_req_init(this.layer_zoom[this.cam_layer]);
            this.clip_enable_flg = true;
        }
        if (stop_sel != -2)
        {
            // Gradients hint that there is more content above (start past 0) or below (not at the
            // end). While dragging with a y offset, both are shown.
            if (draw_idx_sta > 0 || (drag_stat != 0 && y != 0))
            {
                gameSystem.fillRectGradationRGB(base_x, base_y - 2, wh, 50, 0, 0, 100, 0, 0);
            }
            if (draw_idx_sta + draw_dip_max < list_max || (drag_stat != 0 && y != 0))
            {
                gameSystem.fillRectGradationRGB(base_x, base_y + ht * disp_max - 50 + 2, wh, 50, 0, 0, 0, 100, 0);
            }
        }
    }

    /// <summary>
    /// Returns the new selection. A drag tap is handled first: sel_mode 0 moves the cursor on the
    /// first tap and sets bit 1024 on a second tap of the same entry, while any other sel_mode does
    /// both at once. Otherwise now_sel follows app.itemIdx.
    /// </summary>
    private int item_list_ctrl(gameSystem.GameLib app, int now_sel, int sel_sta, int chk_key_str, int chk_key_max, int sel_mode)
    {
        int numForScreen_4 = gameSystem.drag_button_ctrl(0, ref app.itemIdxSta, ref app.itemIdx, true);
        if (numForScreen_4 != -1)
        {
            int sel_ofs = sel_sta + numForScreen_4;
            if (sel_mode == 0)
            {
                if (now_sel != sel_ofs)
                {
                    gameSystem.snd_req_sub(app, 21, 1);
                    now_sel = sel_ofs;
                }
                else
                {
                    app.joyTrg |= 1024L;
                }
            }
            else
            {
                now_sel = sel_ofs;
                app.joyTrg |= 1024L;
            }
            return now_sel;
        }
        if (now_sel != app.itemIdx)
        {
            now_sel = app.itemIdx;
        }
        // Direct keys come from key_def_tbl starting at chk_key_str and are read only when no key
        // in mask 1225 is held. A key maps to entry sel_sta + (key index - chk_key_str). Only the
        // first matching key is handled; pressing the key of the entry already selected sets bit
        // 1024.
        for (int key_no = 0; key_no < chk_key_max; key_no++)
        {
            if ((app.joyCnt & 1225L) == 0L && (app.joyTrg & this.key_def_tbl[chk_key_str + key_no]) != 0L)
            {
                int sel_ofs = gameSystem.get_sc_key_idx(app.joyTrg & this.key_def_tbl[chk_key_str + key_no]) - chk_key_str;
                if (now_sel != sel_sta + sel_ofs)
                {
                    gameSystem.snd_req_sub(app, 21, 1);
                    now_sel = sel_sta + sel_ofs;
                    break;
                }
                app.joyTrg |= 1024L;
                break;
            }
        }
        return now_sel;
    }


    /// <summary>
    /// Camera x and y per model, indexed by the low byte of the model id.
    /// </summary>
    private float[,] zukan_mon_cam_tbl;

    /// <summary>
    /// Indexed by monster field 5. Column 2 supplies the value stored into zukan_jump_flg.
    /// </summary>
    private short[,] seisoku_point_tbl;

    /// <summary>
    /// Animation names; entry 2 is played on load, and entry 0 is set as the animation that follows
    /// it.
    /// </summary>
    private string[] emy_anime_name_tbl;

    /// <summary>
    /// Key bit masks read by item_list_ctrl from chk_key_str onward.
    /// </summary>
    private long[] key_def_tbl;

    /// <summary>
    /// Element names indexed by monster field 13, with the non-Japanese set in the next table.
    /// </summary>
    private string[] zukan_zoku_name_tbl;

    private string[] e_zukan_zoku_name_tbl;


    /// <summary>
    /// Item names indexed by the drop item ids in fields 16 to 18.
    /// </summary>
    private static string[] item_nam_tbl;

    private static string[] e_item_nam_tbl;
}
