/*
 * Drives two party menus that share the GameLib state passed in as app: a skill list titled Magic
 * and a formation screen. Each menu is opened by an init method that resets cursor fields and
 * registers a control, draw and return triple with add_menu. The control method runs each frame on
 * the key and tap bits in joyTrg and joyCnt, the draw method renders from the same fields, and the
 * return methods either step focus back or restore the main menu cursor and call kill_menu. Both
 * menus read the party from scr_hensu[269 + slot], which holds a character number per slot, and
 * the formation code keeps each character's column, 0 or 1, in scr_hensu[538 + character]. In the
 * skill menu selSys picks the focus: 0 for the group list driven by sel_ctrl, 1 for the skill list
 * shown eight per page, and 2 for choosing the shown character.
 */
using System;
using UnityEngine;

public partial class gameSystem
{
    /// <summary>
    /// Skill properties indexed by skill number, then by column. This menu reads column 2 (10 and
    /// 11 send battle use to phase 6), column 3, column 7, and columns 8 and 9, where effect codes
    /// 22, 117 and 133 change how a skill is allowed or targeted.
    /// </summary>
    private short[][] skill_data_tbl;
    /// <summary>
    /// Japanese leader-ability text drawn by menu_narabi_draw, indexed by the character number in
    /// party slot 0, so it needs an entry for every character number that can be in that slot.
    /// </summary>
    private static readonly string[] jinkei_setumei_tbl;
    /// <summary>
    /// English counterpart of jinkei_setumei_tbl, used when japan is false and indexed the same
    /// way.
    /// </summary>
    private static readonly string[] e_jinkei_setumei_tbl;

    /// <summary>
    /// Picks the first party slot whose character number is 0 or 4, stores it in show_chr and
    /// builds the skill list for that character with mask 4 and mode 3. If no slot matches,
    /// show_chr keeps its previous value and the list is built for that slot's character.
    /// </summary>
    private void menu_senjyutu_init(GameLib app)
    {
        app.selSys = app.selMnu;
        app.sftKeyChg2 = 0;

        app.itemIdx = 0;
        app.itemIdxSta = 0;
        app.sftKeyChg2 = 0;
        // Scans slots from 0 up and stops at the first match, so the lowest matching slot wins.
        for (int all_chr_cnt = 0; all_chr_cnt < player_num_get(app); all_chr_cnt++)
        {
            if ((app.scr_hensu[(int)(269 + all_chr_cnt)] == 0) ||
             (app.scr_hensu[(int)(269 + all_chr_cnt)] == 4))
            {
                app.show_chr = (sbyte)all_chr_cnt;
                break;
            }
        }
        use_skill_list_set(app, 4, app.scr_hensu[(int)(269 + app.show_chr)], 3);
    }

    /*	スキルの初期化*/
    private void menu_skill_init(GameLib app)
    {
        // Opens the Magic menu on party slot 0. It loads that character's groups with
        // use_zoku_set, fills have_item_list for the first group, resets page and cursor fields,
        // then registers menu_skill_ctrl, menu_skill_draw and menu_skill_ret. show_chr_sel is set
        // to 1 here and cleared again by menu_skill_ret.
        app.sftKeyChg = 3;
        app.sftKeyChg2 = 0;
        app.show_chr_sel = 1;
        app.show_chr = 0;
        // Character number in slot 0; both use_zoku_set and use_skill_list_set take it.
        int a = app.scr_hensu[(int)(269 + app.show_chr)];

        app.selPos = 0; app.selGrp = 0; app.selSys = 0; app.itemIdx = 0;
        app.itemIdxSta = 0; app.selSubMnu = 0; app.sftKeyChg2 = 0;
        use_zoku_set(app, a, 0);//１番目の族セット
        // The list is filtered by a one-bit mask built from the group code, e.g. group code 3
        // gives mask 8. It must follow use_zoku_set because use_zoku_tbl is read here.
        use_skill_list_set(app, (int)(1 << app.use_zoku_tbl[0]), (int)a, 0);
        if (japan) { app.menu_title = "魔法"; } else { app.menu_title = "Magic"; }
        menu_flick_init(app);
        page_window_touch_init(app);
        // Focus starts on the skill list when the first group has at least one skill, otherwise on
        // the group list.
        app.selSys = 0;
        if (app.have_item_list_max > 0)
        {
            app.selSys = 1;
        }
        // sel_ctrl_init gets selGrp as the start and use_zoku_max, the number of groups loaded
        // above, as its count.
        sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max);
        add_menu(menu_skill_ctrl, menu_skill_draw, menu_skill_ret);
        // Without tap menus the focus moves to character selection, overriding the choice made
        // above.
        if (!isTapMenu())
        {
            app.selSys = 2;
        }
        _setBupPartyDraw(true);
    }
    /*	スキルの処理 */
    private void menu_skill_ctrl(GameLib app)
    {
        // Per-frame input for the Magic menu, skipped entirely while dialogFlg is nonzero. Taps
        // are read first and set grpflg (group tab hit, rest of the frame skipped), itemflg 1
        // (second tap on the highlighted skill, treated as confirm) or itemflg 2 (another
        // character tapped). Keys are then handled by the branch for the current selSys.
        // Confirming a skill either starts its field use through item_use_mode and mnuFlg, or in
        // battle queues it for the acting character and moves btl_pha on.
        int a, opt_no, chr_no;
        int grpflg = 0;
        int itemflg = 0;
        // chr_no is the shown character's number and opt_no the shown slot at entry; opt_no is
        // compared with show_chr later to notice a character change made this frame.
        chr_no = (int)app.scr_hensu[269 + app.show_chr];
        opt_no = app.show_chr;

        // タップ処理
        if (app.dialogFlg == 0)
        {
            // Taps are only read when none of these held select or direction bits is set and
            // menu_pos_add_x is zero.
            if (((app.joyCnt & (_KEY_DIR_SELECT | 0x80 | 64 | 8 | 1)) == 0) && app.menu_pos_add_x == 0)
            {

                //	 *** タップ対応面 ***追記
                if ((app.joyTrg & 0x7c000) != 0)
                {

                    // Bits 0x7c000 are five group tabs; get_sc_key_idx turns the hit bit into the
                    // tab index, used directly as selGrp.
                    a = get_sc_key_idx(app.joyTrg & 0x7c000);
                    if (app.selGrp != a)
                    {
                        snd_req_sub(app, 21, 1);
                        app.selGrp = a;
                        app.itemIdx = 0;
                        app.itemIdxSta = 0;
                        // Outside battle the list is rebuilt with mode 0 and focus goes to the
                        // list if it has entries; in battle mode 1 is used and selSys is left as
                        // it was.
                        if (!app.battle_flg)
                        {
                            use_skill_list_set(app, (int)(1 << app.use_zoku_tbl[app.selGrp]), chr_no, 0);
                            sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max);
                            app.selSys = 0;
                            if (app.have_item_list_max > 0)
                            {
                                app.selSys = 1;
                            }
                        }
                        else
                        {
                            use_skill_list_set(app, (int)(1 << app.use_zoku_tbl[app.selGrp]), chr_no, 1);
                            sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max);
                        }
                    }
                    else
                    {
                        // Tapping the tab already selected only moves focus into a non-empty list.
                        if ((app.selSys == 0) && (app.have_item_list_max > 0))
                        {
                            app.selSys = 1;
                        }
                    }
                    // Set for any tab tap, so the key handling below is skipped for the rest of
                    // this frame.
                    grpflg = 1;

                    //	 *** タップ対応面 ***追記
                }
                else if ((app.joyTrg & 0x7f80000) != 0)
                {
                    // Bits 0x7f80000 are the eight visible skill slots; their key indices follow
                    // the five tabs, so subtracting 5 gives the slot on the page and adding
                    // itemIdxSta gives the list index. Example: index 7 on the page starting at 8
                    // gives 7 - 5 + 8 = 10.
                    a = get_sc_key_idx(app.joyTrg & 0x7f80000) - 5 + app.itemIdxSta;
                    if (app.itemIdx != a)
                    {
                        snd_req_sub(app, 21, 1);
                        app.itemIdx = a;
                    }
                    else
                    {
                        // A tap on the skill already under the cursor sets itemflg 1, which the
                        // list branch treats like pressing select.
                        itemflg = 1;
                    }
                    app.selSys = 1;

                    //	 *** タップ対応面 ***追記
                }
                else if ((!app.battle_flg) && ((app.joyTrg & 0xf8000000L) != 0))
                {
                    // Character buttons exist only outside battle; subtracting KEY_DIR_SC_DN gives
                    // the party slot. A different slot sets itemflg 2, which routes this frame
                    // into the character-change code below even though selSys is now 1.
                    a = get_sc_key_idx(app.joyTrg & 0xf8000000L) - KEY_DIR_SC_DN;
                    if (app.show_chr != a)
                    {
                        app.show_chr = (sbyte)a;
                        itemflg = 2;
                        app.selSys = 1;
                    }
                }
            }

            // Everything below is skipped after a tab tap.
            if (grpflg == 0)
            {
                if ((app.selSys == 0) && (app.menu_pos_add_x == 0))
                {
                    // Group focus reacts in battle only when item_show_mode is 2.
                    if ((app.battle_flg == false) || (app.item_show_mode == 2))
                    {
                        // sel_ctrl moves the group cursor and returns the group index; a change
                        // rebuilds the list from page 0 for the new group, using mode 0 in the
                        // field and 1 in battle.
                        a = sel_ctrl(app);
                        if (a != app.selGrp)
                        {
                            app.selGrp = a;
                            app.itemIdx = 0;
                            app.itemIdxSta = 0;

                            if (!app.battle_flg)
                            {
                                use_skill_list_set(app, (int)(1 << app.use_zoku_tbl[app.selGrp]), chr_no, 0);
                            }
                            else
                            {
                                use_skill_list_set(app, (int)(1 << app.use_zoku_tbl[app.selGrp]), chr_no, 1);
                            }
                        }
                        else
                        {
                            // When the group did not change, keys move focus out of the group
                            // list: select or bit 8 enter the list at the top of the current page,
                            // and bit 1 goes to character selection in the field or, in battle,
                            // into the list further down.
                            if (app.have_item_list_max > 0)
                            {
                                if (!app.battle_flg)
                                {
                                    if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
                                    {
                                        snd_req_sub(app, 22, 1);
                                        app.selSys = 1;
                                        app.itemIdx = app.itemIdxSta;
                                    }
                                    else if ((app.joyTrg & 1) != 0)
                                    {
                                        snd_req_sub(app, 21, 1);
                                        app.selSys = 2;
                                    }
                                    else if ((app.joyTrg & 8) != 0)
                                    {	// 左　アイテムへ移行
                                        snd_req_sub(app, 21, 1);
                                        app.selSys = 1;
                                        app.itemIdx = app.itemIdxSta;
                                    }
                                }
                                else
                                {
                                    if (app.have_item_list_max > 0)
                                    {
                                        if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
                                        {
                                            snd_req_sub(app, 22, 1);
                                            app.selSys = 1;
                                            app.itemIdx = app.itemIdxSta;
                                        }
                                        else if ((app.joyTrg & 1) != 0)
                                        {
                                            // In battle bit 1 enters the list in the first column,
                                            // three rows down: start at itemIdxSta + 6 and step
                                            // back two until inside the list. Example: itemIdxSta
                                            // 8 with 11 skills gives 14, 12, then 10.
                                            snd_req_sub(app, 21, 1);
                                            app.selSys = 1;
                                            app.itemIdx = app.itemIdxSta + 8 - 2;
                                            while (app.itemIdx >= app.have_item_list_max)
                                            {
                                                app.itemIdx-= 2;
                                            }
                                        }
                                        else if ((app.joyTrg & 8) != 0)
                                        {
                                            snd_req_sub(app, 21, 1);
                                            app.selSys = 1;
                                            app.itemIdx = app.itemIdxSta;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With an empty list, bit 1 or 8 outside battle jumps to character
                                // selection.
                                if ((!app.battle_flg) && ((app.joyTrg & (1 | 8)) != 0))
                                {
                                    snd_req_sub(app, 21, 1);
                                    app.selSys = 2;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Reached for character focus, for a character tap (itemflg 2), for list
                    // focus, and for group focus while menu_pos_add_x is nonzero.
                    if ((app.selSys == 2) || (itemflg == 2))
                    {
                        // Character handling runs only while menu_pos_add_x is zero; otherwise the
                        // frame falls through to the list and flick code.
                        if (app.menu_pos_add_x == 0)
                        {//移動系の処理は普通にこちらで
                            if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
                            {
                                // Select goes to the group list when there is more than one group;
                                // with one group it enters a non-empty list instead, and with an
                                // empty list nothing happens.
                                if (1 < app.selMax)
                                {
                                    app.selSys = 0;
                                    snd_req_sub(app, 22, 1);
                                }
                                else
                                {
                                    if (app.have_item_list_max > 0)
                                    {
                                        app.selSys = 1;
                                        app.itemIdx = app.itemIdxSta;
                                        // Steps back two at a time, keeping the column, until the
                                        // index is inside the list.
                                        while (app.itemIdx >= app.have_item_list_max)
                                        {
                                            app.itemIdx-= 2;
                                        }
                                        snd_req_sub(app, 22, 1);
                                    }
                                }

                            }
                            else if ((app.joyTrg & 128) != 0)
                            {
                                // Bits 128 and 64 cycle show_chr through the party with
                                // wrap-around: with player_max 4, stepping back from 0 gives -1 +
                                // 4 = 3 and stepping forward from 3 gives 0.
                                app.show_chr--;
                                if (app.show_chr < 0)
                                {
                                    app.show_chr += (sbyte)app.player_max;
                                }
                            }
                            else if ((app.joyTrg & 64) != 0)
                            {
                                app.show_chr++;
                                if (app.show_chr >= app.player_max)
                                {
                                    app.show_chr = 0;
                                }
                            }
                            else if ((app.joyTrg & 1) != 0)
                            {
                                // Bit 1 enters a non-empty list; with an empty list it goes to the
                                // group list, or stays on characters when there is only one group,
                                // in which case no sound is played.
                                if (app.have_item_list_max > 0)
                                {
                                    app.selSys = 1;
                                    app.itemIdx = app.itemIdxSta;
                                    while (app.itemIdx >= app.have_item_list_max)
                                    {
                                        app.itemIdx-= 2;
                                    }
                                }
                                else
                                {
                                    app.selSys = 0;
                                    if (app.selMax <= 1)
                                    {
                                        app.selSys = 2;
                                    }
                                }
                                if (app.selSys != 2)
                                {
                                    snd_req_sub(app, 21, 1);
                                }
                            }
                            else if ((app.joyTrg & 8) != 0)
                            {
                                // Bit 8 prefers the group list, falling back to the skill list and
                                // then to character focus when selMax is 1 or less.
                                app.selSys = 0;
                                if (app.selMax <= 1)
                                {
                                    if (app.have_item_list_max > 0)
                                    {
                                        app.selSys = 1;
                                    }
                                    else
                                    {
                                        app.selSys = 2;
                                    }
                                }
                                if (app.selSys != 2)
                                {
                                    snd_req_sub(app, 21, 1);
                                }
                            }
                            // A change of shown character, by key or tap, resets every cursor and
                            // rebuilds groups and list for the new character's number, the same
                            // steps menu_skill_init takes for slot 0.
                            if (opt_no != app.show_chr)
                            {
                                snd_req_sub(app, 21, 1);
                                chr_no = (int)app.scr_hensu[(int)(269 + app.show_chr)];
                                app.selPos = 0; app.selGrp = 0; app.itemIdx = 0; app.itemIdxSta = 0;
                                app.selSubMnu = 0; app.sftKeyChg2 = 0;

                                use_zoku_set(app, chr_no, 0);
                                use_skill_list_set(app, (int)(1 << app.use_zoku_tbl[0]), (int)chr_no, 0);
                                if (japan) { app.menu_title = "魔法"; } else { app.menu_title = "Magic"; }
                                menu_flick_init(app);
                                page_window_touch_init(app);
                                sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max);
                                // After a tap, selSys ends at 1 when the list has entries or
                                // selMax is 1 or less, else 0.
                                if (itemflg == 2)
                                {
                                    app.selSys = 0;
                                    if (app.selMax <= 1)
                                    {
                                        app.selSys = 1;
                                    }
                                    if (app.have_item_list_max > 0)
                                    {
                                        app.selSys = 1;
                                    }	//タップで変更時アイテム選択に初期時と同じように移動
                                }
                            }
                            // Returns every frame this branch runs, so the list and flick handling
                            // below never runs in the same frame.
                            return;

                        }
                    }


                    // Start index of the last page, used as the flick limit: 20 skills give 16,
                    // and 16 skills give 16 - 8 = 8, since an exact multiple would otherwise point
                    // past the last entry.
                    a = app.have_item_list_max / 8 * 8;
                    if (a == app.have_item_list_max)
                    {
                        a = a - 8;
                    }

                    // menu_flick_chk returns 0 when no flick is detected; 2 and 3 send the view to
                    // the first page or to the last page below.
                    int rt = menu_flick_chk(app, app.itemIdxSta, a);
                    if (rt == 0)
                    {
                        // Page buttons: the page count is rounded up, e.g. 20 skills give (20 + 7)
                        // / 8 = 3, and the current page is itemIdxSta / 8; a result rt above 0
                        // names page rt - 1.
                        rt = page_window_touch_ctrl(app, 480, 184, 28, 36, (app.have_item_list_max + 8 - 1) / 8, app.itemIdxSta / 8);
                        if (rt > 0)
                        {
                            // Only a different page starts a page change; tapping the current page
                            // just resets the page touch state.
                            if (rt - 1 != app.itemIdxSta / 8)
                            {
                                snd_req_sub(app, 22, 1);
                                menu_flick_set(app, rt - 1, app.itemIdxSta, 8, 0);
                            }
                            else
                            {
                                page_window_touch_init(app);
                            }
                        }
                    }
                    else
                    {
                        if (rt == 2)
                        {			//左

                            menu_flick_set(app, 0, app.itemIdxSta, 8, 1);
                        }
                        else
                        {
                            if (rt == 3)
                            {	//	右
                                menu_flick_set(app, a / 8, app.itemIdxSta, 8, 1);
                            }
                        }
                    }
                    // Cursor and confirm input are handled only in frames without a flick or page
                    // tap.
                    if (rt == 0)
                    {
                        // Select, or a second tap on the same skill, confirms
                        // have_item_list[itemIdx].
                        if (((app.joyTrg & _KEY_DIR_SELECT) != 0) || (itemflg != 0))
                        {

                            if (app.have_item_list_max > 0)
                            {
                                if (!app.battle_flg)
                                {
                                    // Field use needs the character's parameter 6 above zero and
                                    // none of the bits in 263168 set in its scr_hensu[864 +
                                    // character] entry; otherwise a dialog says the skill cannot
                                    // be used.
                                    if ((chr_para_get(app, (short)app.scr_hensu[(int)(269 + app.show_chr)], 6) > 0) && (app.scr_hensu[(int)(27 + 837 + (int)app.scr_hensu[(int)(269 + app.show_chr)])] & 263168) == 0)
                                    {
                                        // skill_use_chk is given the value at scr_hensu[410 +
                                        // character]; the code goes on only when it returns 0, and
                                        // any other result ends the confirm silently.
                                        if (skill_use_chk(app, (short)app.scr_hensu[(int)(269 + app.show_chr)], (short)app.have_item_list[app.itemIdx], (short)app.scr_hensu[(int)(27 + 383 + (int)app.scr_hensu[(int)(269 + app.show_chr)])], 0) == 0)
                                        {
                                            snd_req_sub(app, 22, 1);

                                            // A skill with 117 in column 8 or 9 and 0 in column 7
                                            // takes the warp path instead of target selection.
                                            if (((skill_data_tbl[app.have_item_list[app.itemIdx]][8] == 117) ||
                                                (skill_data_tbl[app.have_item_list[app.itemIdx]][9] == 117)) &&
                                                (skill_data_tbl[app.have_item_list[app.itemIdx]][7] == 0))
                                            {
                                                // The warp path is allowed only while scr_hensu[256]
                                                // is 0 and scr_hensu[299] is at most 3; it sets
                                                // mnuFlg bit 1048576, passes menu_skill_draw to
                                                // menu_item_warp_init and uses item_use_mode 5.
                                                if ((app.scr_hensu[256] == 0) && (app.scr_hensu[299] <= 3))
                                                {
                                                    app.mnuFlg |= (int)(1048576);
                                                    menu_item_warp_init(app, new Delegate(menu_skill_draw));
                                                    app.item_use_mode = 5;
                                                    app.use_item_num = app.have_item_list[app.itemIdx];
                                                    app.use_item_chr = app.scr_hensu[(int)(269 + app.show_chr)];
                                                    app.use_item_wait_cnt = 0;
                                                }
                                                else
                                                {
                                                    // dialogFlg 2 makes menu_skill_ctrl skip its input
                                                    // until dialogFlg is zero again.
                                                    app.sftKeyChg = 0;
                                                    app.dialogFlg = 2;
                                                    if (japan)
                                                    {
                                                        dialog(app, "使用できませんでした｡");
                                                    }
                                                    else
                                                    {
                                                        dialog(app, "Cannot use.");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                app.joy_wait = 3;
                                                // Column 2 equal to 10, or effect 133 in column 8 or
                                                // 9, leads to choosing a party member (item_use_mode
                                                // 5) when column 3 is 0; every other case uses a
                                                // two-option selection with item_use_mode 6.
                                                if ((skill_data_tbl[app.have_item_list[app.itemIdx]][2] == 10) ||
                                                    (skill_data_tbl[app.have_item_list[app.itemIdx]][8] == 133) ||
                                                    (skill_data_tbl[app.have_item_list[app.itemIdx]][9] == 133))
                                                {
                                                    if (skill_data_tbl[app.have_item_list[app.itemIdx]][3] == 0)
                                                    {
                                                        app.item_use_mode = 5;
                                                        app.selUse = 0;
                                                        sel_ctrl_sub_init(app, 1, app.selUse, app.player_max, 1, 1);
                                                    }
                                                    else
                                                    {
                                                        app.item_use_mode = 6;
                                                        app.selUse = 0;
                                                        sel_ctrl_init(app, 1, app.selUse, 2);
                                                    }
                                                }
                                                else
                                                {
                                                    app.item_use_mode = 6;
                                                    app.selUse = 0;
                                                    sel_ctrl_init(app, 1, app.selUse, 2);
                                                }
                                                // The chosen skill and caster are stored for the use
                                                // step and mnuFlg bit 8192 is set, together with
                                                // show_chr_sel 0 and not_flip_cnt 1.
                                                app.use_item_num = app.have_item_list[app.itemIdx];
                                                app.use_item_chr = app.scr_hensu[(int)(269 + app.show_chr)];
                                                app.mnuFlg |= (int)(8192);
                                                app.sftKeyChg2 = 0;
                                                app.show_chr_sel = 0;
                                                app.not_flip_cnt = 1;
                                                app.use_item_wait_cnt = 0;
                                                app.sub_cock_draw_cancel_flg = 1;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        app.dialogFlg = 2;
                                        if (japan)
                                        {
                                            dialog(app, "使用できる状態ではありません！");
                                        }
                                        else
                                        {
                                            dialog(app, "Cannot use.");
                                        }
                                    }
                                }
                                else
                                {
                                    // In battle have_item_list entries are skill numbers, except
                                    // in selBtl 2 where each entry packs the skill number plus one
                                    // in the low 12 bits and a further value in bits 12..15; an
                                    // entry of 0 there is ignored.
                                    int skl_no = app.have_item_list[app.itemIdx];
                                    if ((app.selBtl != 2) || (skl_no != 0))
                                    {
                                        if (app.selBtl == 2)
                                        {
                                            // Example: entry 0x2037 decodes to skill 0x37 - 1 =
                                            // 54, with 2 in bits 12..15.
                                            skl_no = (short)((skl_no & 4095) - 1);
                                        }
                                        // A skill with effect 22 is refused unless every
                                        // battle party member is alive. Effect 117 works only when
                                        // escape is possible.
                                        if (!((skill_data_tbl[skl_no][8] == 22) && (living_chr_get(app, 0) != app.btl_ply_max)))
                                        {
                                            if (!((skill_data_tbl[skl_no][8] == 117) && (!app.btl_esc_flg)))
                                            {
                                                int dra_zoku_tmp = 0;
                                                int dra_zoku_kind_tmp = 0;
                                                int narabi_tmp = 0;
                                                // In battle the caster is the character in the slot
                                                // at the head of btl_act_que_tbl, not show_chr.
                                                chr_no = app.scr_hensu[(int)(269 + app.btl_act_que_tbl[0])];
                                                app.skillIdxSta = skl_no;
                                                // Skills 154..213 read extra data: the value in bits
                                                // 12..15 of the entry, and the two bytes of
                                                // scr_hensu[3074 + character * 6 + itemIdx], a
                                                // six-entry table per character indexed by list
                                                // position.
                                                if ((app.skillIdxSta < 214) && (app.skillIdxSta >= 154))
                                                {
                                                    narabi_tmp = (app.have_item_list[app.itemIdx] >> 12) & 15;
                                                    //上位8bit取得
                                                    dra_zoku_tmp = (app.scr_hensu[3074 + chr_no * 6 + app.itemIdx] >> 8) & 255;
                                                    dra_zoku_kind_tmp = app.scr_hensu[3074 + chr_no * 6 + app.itemIdx] & 255;
                                                }
                                                // The current phase is pushed on ret_btl_pha before
                                                // the checks, so the failure branch can pop it
                                                // again.
                                                app.ret_btl_pha[app.ret_btl_pha_idx++] = app.btl_pha;
                                                app.selUse = 0;
                                                app.btl_com_dat = 2;
                                                // bcombo_ply_flg skips every check. Otherwise skills
                                                // below 30 are checked against btl_chr_sp_write,
                                                // 30..149 against btl_chr_bp_write, and 154..213
                                                // with brave_skill_use_chk plus two chr_zoku_chk
                                                // tests; numbers 150..153 and 214 up have no passing
                                                // branch.
                                                if ((app.bcombo_ply_flg)||((app.skillIdxSta < 30) && (skill_use_chk(app, (short)chr_no, (short)app.skillIdxSta, app.btl_chr_sp_write[(int)app.btl_act_que_tbl[0]], 1) == 0)) ||
                                                    ((app.skillIdxSta >= 30) && (app.skillIdxSta < 150) && (skill_use_chk(app, (short)chr_no, (short)app.skillIdxSta, app.btl_chr_bp_write[(int)app.btl_act_que_tbl[0]], 1) == 0)) ||
                                                    ((app.skillIdxSta >= 154) && (app.skillIdxSta < 214) &&
                                                    (brave_skill_use_chk(app, (short)app.have_item_list[app.itemIdx], 0) == 0) &&
                                                    (chr_zoku_chk(app, (short)chr_no, dra_zoku_tmp) != 0) &&
                                                    (chr_zoku_chk(app, (short)narabi_tmp, dra_zoku_kind_tmp) != 0)))
                                                {
                                                    snd_req_sub(app, 22, 1);
                                                    // Queues the skill for the acting slot: flag bit 4,
                                                    // the skill number, and the value of scr_hensu[3074
                                                    // + character * 6 + itemIdx], which is read for
                                                    // every skill range.
                                                    app.btl_chr_flg[app.btl_act_que_tbl[0]] |= 4;
                                                    app.btl_chr_skill[app.btl_act_que_tbl[0]] = (short)app.skillIdxSta;
                                                    app.btl_chr_brave_skl_pt[app.btl_act_que_tbl[0]] = (short)app.scr_hensu[(int)(3074 + app.scr_hensu[269 + app.btl_act_que_tbl[0]] * 6 + app.itemIdx)];

                                                    app.not_flip_cnt = 1;
                                                    app.sftKeyChg2 = 0;
                                                    app.tag_set_flg = false;
                                                    // In selBtl 2 the target index comes from
                                                    // btl_narabi_idx_get applied to bits 12..15 of the
                                                    // entry.
                                                    if (app.selBtl == 2)
                                                    {
                                                        app.brave_target_idx[app.btl_act_que_tbl[0]] = (short)btl_narabi_idx_get(app, (short)((app.have_item_list[app.itemIdx] >> 12) & 15));
                                                    }
                                                    // Column 2 values 10 and 11 go to phase 6 with
                                                    // fast_tag_set(app, 0), saving itemIdx and
                                                    // itemIdxSta in the Keep fields first; other skills
                                                    // go to phase 7 with fast_tag_set(app, 1).
                                                    if ((skill_data_tbl[app.skillIdxSta][2] == 10) || (skill_data_tbl[app.skillIdxSta][2] == 11))
                                                    {
                                                        app.itemIdxKeep = app.itemIdx;
                                                        app.itemIdxStaKeep = app.itemIdxSta;
                                                        app.btl_pha = 6;
                                                        fast_tag_set(app, 0);
                                                        btl_alpha_pos_reset(app);
                                                    }
                                                    else
                                                    {
                                                        app.btl_pha = 7;
                                                        fast_tag_set(app, 1);
                                                    }
                                                }
                                                else
                                                {
                                                    // Pops the phase pushed above, leaving btl_pha and
                                                    // the stack index as they were before the confirm.
                                                    app.ret_btl_pha_idx--;
                                                    app.btl_pha = app.ret_btl_pha[app.ret_btl_pha_idx];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // No confirm: opt_no now holds the cursor so the code can tell whether
                            // item_csr_ctrl3 moved it; if not, held bits 1 and 8 are read as
                            // leaving the edge of the list.
                            opt_no = app.itemIdx;


                            item_csr_ctrl3(app, 4, app.have_item_list_max, 2);
                            if (opt_no == app.itemIdx)
                            {

                                if (!app.battle_flg)
                                {
                                    // Outside battle bit 1 goes to the group list, or to
                                    // characters when there is only one group.
                                    if ((app.joyCnt & 1) != 0)
                                    {
                                        snd_req_sub(app, 21, 1);
                                        app.selSys = 0;
                                        if (app.selMax <= 1)
                                        {
                                            app.selSys = 2;
                                        }
                                    }
                                    else if ((app.joyCnt & 8) != 0)
                                    {
                                        // Bit 8 goes to characters when the list has entries;
                                        // otherwise to the group list, or to the skill list when
                                        // selMax is 1 or less.
                                        snd_req_sub(app, 21, 1);
                                        if (app.have_item_list_max > 0)
                                        {
                                            app.selSys = 2;
                                        }
                                        else
                                        {
                                            app.selSys = 0;
                                            if (app.selMax <= 1)
                                            {
                                                app.selSys = 1;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // 戦闘中
                                    if (app.item_show_mode == 2)
                                    {
                                        // With item_show_mode 2 and one group, bits 1 and 8 jump
                                        // within the list instead of leaving it; with several
                                        // groups either bit returns to the group list.
                                        if ((app.joyCnt & (1 | 8)) != 0)
                                        {
                                            if (app.selMax <= 1)
                                            {
                                                opt_no = app.itemIdx;
                                                if ((app.joyCnt & 1) != 0)
                                                {
                                                    // Moves three rows down (+6), then steps back a row
                                                    // at a time while past the end: itemIdx 9 with 14
                                                    // skills gives 15, then 13.
                                                    app.itemIdx= app.itemIdx + 8 - 2;
                                                    while (app.itemIdx >= app.have_item_list_max)
                                                    {
                                                        app.itemIdx -= 2;
                                                    }
                                                }
                                                else if ((app.joyCnt & 8) != 0)
                                                {
                                                    // Jumps to the first row of the page in the same
                                                    // column: with itemIdxSta 8, itemIdx 13 gives 8 + 13
                                                    // % 2 = 9.
                                                    app.itemIdx = app.itemIdxSta + app.itemIdx % 2;
                                                }
                                                if (opt_no != app.itemIdx)
                                                {
                                                    snd_req_sub(app, 21, 1);
                                                }
                                            }
                                            else
                                            {
                                                snd_req_sub(app, 21, 1);
                                                app.selSys = 0;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Other battle lists use the same two jumps but never
                                        // leave the list.
                                        opt_no = app.itemIdx;
                                        if ((app.joyCnt & 1) != 0)
                                        {
                                            app.itemIdx = app.itemIdx + 8 - 2;
                                            while (app.itemIdx >= app.have_item_list_max)
                                            {
                                                app.itemIdx -= 2;
                                            }
                                            if (opt_no != app.itemIdx)
                                            {
                                                snd_req_sub(app, 21, 1);
                                            }
                                        }
                                        else if ((app.joyCnt & 8) != 0)
                                        {
                                            app.itemIdx = app.itemIdxSta + app.itemIdx % 2;
                                            if (opt_no != app.itemIdx)
                                            {
                                                snd_req_sub(app, 21, 1);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // menu_flick_ctrl moves itemIdxSta during a page change; i keeps the old start
                    // so the cursor can follow.
                    int i = app.itemIdxSta;
                    rt = menu_flick_ctrl(app, ref app.itemIdxSta, 8);
                    if (rt != 0)
                    {
                        if (app.menu_flick_jump_idx >= 0)
                        {
                            // A jump request (menu_flick_jump_idx at 0 or above) sets the page
                            // start and cursor directly, with menu_flick_jump_csr overriding the
                            // cursor; both are reset to -1 once used.
                            app.itemIdx = app.itemIdxSta = app.menu_flick_jump_idx;
                            if (app.menu_flick_jump_csr >= 0)
                            {
                                app.itemIdx = app.menu_flick_jump_csr;
                            }

                            app.menu_flick_jump_idx = -1;
                            app.menu_flick_jump_csr = -1;
                        }
                        else
                        {
                            // Otherwise the cursor keeps its position on the page: a start moving
                            // from 0 to 8 moves itemIdx 3 to 11.
                            app.itemIdx += (app.itemIdxSta - i);
                        }

                        // Clamps onto the last skill when the new page is short: itemIdx 11 with
                        // 10 skills becomes 9.
                        if (app.itemIdx >= app.have_item_list_max)
                        {
                            app.itemIdx = app.have_item_list_max - 1;
                        }

                    }
                }
            }
        }
    }
    /*	スキルの描画*/
    private void menu_skill_draw(GameLib app)
    {
        // Draws the skill screen through chr_skill_draw and keeps _setBupPartyDraw on; outside
        // character focus the party display is locked on show_chr.
        chr_skill_draw(app, 0);
        _setBupPartyDraw(true);
        if (app.selSys != 2)
        {
            _setPartyForceLock((int)app.show_chr);
        }
    }
    /*	スキルから帰る */
    private void menu_skill_ret(GameLib app)
    {
        // Back input steps focus toward character selection: from the group list straight to it,
        // from the skill list to the group list unless there is at most one group. Back from
        // character focus, or a tap return, closes the menu and restores the main menu cursor on
        // selMnu.
        if ((app.selSys != 2) && !isTapReturn())
        {
            if (app.selSys == 0)
            {
                app.selSys = 2;
            }
            else
            {
                if (app.selMax <= 1)
                {
                    app.selSys = 2;
                }
                else
                {
                    app.selSys = 0;
                }
            }
        }
        else
        {
            app.selSys = 0;
            app.sftKeyChg2 = 0; app.show_chr_sel = 0;
            sel_ctrl_sub_init(app, 2, app.selMnu, 16, 4, 1);
            if (japan) { app.menu_title = "MENU"; } else { app.menu_title = "Menu"; }
            kill_menu();
            _setBupPartyDraw(false);
        }
    }

    //		ならび
    /*	ならびパーティの初期化*/
    private void menu_narabi_init(GameLib app)
    {
        // Opens the formation screen with nothing picked up (selCurPos -1) and the cursor on slot
        // 0, after narabi_chk runs. selSubPos starts at the column of slot 0's character, read
        // through that character's number.
        app.sftKeyChg = 3;
        app.selCurPos = -1;
        app.selPos = 0;
        narabi_chk(app);
        // The slot cursor ranges over player_max slots.
        sel_ctrl_sub_init(app, 2, 0, app.player_max, 1, 0);
        app.selSubPos = app.scr_hensu[(int)(538 + app.scr_hensu[(int)(269 + app.selPos)])];
        if (japan) { app.menu_title = "陣　形"; } else { app.menu_title = "Formation"; }
    }

    /*	ならびパーティの処理 */

    private void menu_narabi_ctrl(GameLib app)
    {
        // Two-step move: the first confirm picks up the character under selPos, the second drops
        // it on slot selPos, column selSubPos. A tap on a slot box acts as a confirm at once, so
        // one tap both moves the cursor and picks up or drops. Bit 1 at slot 0 with nothing
        // carried, and bit 8 at the last slot, clear selOptSta; bits 64 and 128 change the column
        // only while carrying.
        int a, b;
        int player_chg_flg = 0;
        // タップ処理
        if (((app.joyCnt & (_KEY_DIR_SELECT | 0x80 | 64 | 8 | 1)) == 0))
        {

            //	 *** タップ対応面 ***追記
            if ((app.joyTrg & 0xffc000) != 0)
            {
                // The key index from 0xffc000 is slot * 2 + column, matching the ids
                // menu_narabi_draw registers. With nothing carried only a / 2 is used, and the
                // character in that slot is picked up at once.
                if (app.selCurPos < 0)
                {
                    a = get_sc_key_idx(app.joyTrg & 0xffc000);
                    a = a / 2;
                    if (a == app.selPos)
                    {
                        player_chg_flg = 1;
                    }
                    else
                    {
                        app.selPos = (short)a;
                        app.selSubPos = (short)app.scr_hensu[(int)(538 + app.scr_hensu[(int)(269 + app.selPos)])];

                        player_chg_flg = 1;
                    }
                }
                else
                {
                    // While carrying, the tapped box gives both slot (a / 2) and column (a & 1);
                    // index 5 means slot 2, column 1.
                    a = get_sc_key_idx(app.joyTrg & 0xffc000);
                    b = app.selPos * 2 + app.selSubPos;
                    if (a == b)
                    {
                        player_chg_flg = 1;
                    }
                    else
                    {
                        app.selPos = (short)(a / 2);
                        app.selSubPos = (short)(a & 1);

                        player_chg_flg = 1;
                    }
                }
            }
        }


        if (((app.joyTrg & _KEY_DIR_SELECT) != 0) || (player_chg_flg != 0))
        {
            snd_req_sub(app, 22, 1);
            if (app.selCurPos < 0)
            {
                // Pick-up remembers the slot and its character's current column for the carried
                // highlight.
                app.selCurPos = app.selPos;
                app.selCurSubPos = app.scr_hensu[(int)(538 + app.scr_hensu[(int)(269 + app.selCurPos)])];
            }
            else
            {
                // Drop. If the target slot's character already sits in the chosen column, the two
                // characters swap columns; otherwise only the carried character takes that column.
                // Example: A in slot 0 column 0, B in slot 2 column 1, dropped on slot 2 column 1:
                // columns swap (A 1, B 0), then slots swap, giving B in slot 0 column 0 and A in
                // slot 2 column 1.
                if (app.scr_hensu[(int)(538 + app.scr_hensu[(int)(269 + app.selPos)])] == app.selSubPos)
                {
                    a = (int)app.scr_hensu[(int)(538 + app.scr_hensu[(int)(269 + app.selCurPos)])];
                    app.scr_hensu[(int)(538 + app.scr_hensu[(int)(269 + app.selCurPos)])] = app.scr_hensu[(int)(538 + app.scr_hensu[(int)(269 + app.selPos)])];
                    app.scr_hensu[(int)(538 + app.scr_hensu[(int)(269 + app.selPos)])] = (short)a;
                }
                else
                {
                    app.scr_hensu[(int)(538 + app.scr_hensu[(int)(269 + app.selCurPos)])] = (short)app.selSubPos;
                }
                // The slot entries are swapped after the columns; dropping on the carried slot
                // swaps it with itself, so only its column can change.
                a = (int)app.scr_hensu[(int)(269 + app.selCurPos)];
                app.scr_hensu[(int)(269 + app.selCurPos)] = app.scr_hensu[(int)(269 + app.selPos)];
                app.scr_hensu[(int)(269 + app.selPos)] = (short)a;
                app.selCurPos = -1;
            }
        }
        else if ((app.joyCnt & 1) != 0)
        {
            // Bit 1 moves to the previous slot; from slot 0 with nothing carried it sets selOpt 1
            // and clears selOptSta instead, and while carrying it wraps to the last slot.
            a = app.selPos - 1;
            if ((app.selCurPos < 0) && (a < 0))
            {
                snd_req_sub(app, 21, 1);
                app.selOptSta = 0;
                app.selOpt = 1;
            }
            else
            {
                app.selPos--;
                if (app.selPos < 0)
                {
                    app.selPos = (short)(app.selPos + app.player_max);
                }
                // The column follows the slot's character only while nothing is carried; while
                // carrying, selSubPos is the chosen drop column.
                if (app.selCurPos < 0)
                {
                    app.selSubPos = app.scr_hensu[(int)(538 + app.scr_hensu[(int)(269 + app.selPos)])];
                }
                if (app.player_max > 1)
                {
                    snd_req_sub(app, 21, 1);
                }
            }
        }
        else if ((app.joyCnt & 8) != 0)
        {
            // Bit 8 moves to the next slot; past the last slot it clears selOptSta, carried or
            // not, so the wrap below never runs.
            a = app.selPos + 1;
            if (a >= app.player_max)
            {
                snd_req_sub(app, 21, 1);
                app.selOptSta = 0;
                app.selOpt = 1;
            }
            else
            {
                app.selPos++;
                if (app.selPos >= app.player_max)
                {
                    app.selPos = 0;
                }
                if (app.selCurPos < 0)
                {
                    app.selSubPos = app.scr_hensu[(int)(538 + app.scr_hensu[(int)(269 + app.selPos)])];
                }
                if (app.player_max > 1)
                {
                    snd_req_sub(app, 21, 1);
                }
            }
        }
        else if (((app.joyCnt & (64 + 128)) != 0) && (app.selCurPos >= 0))
        {
            // The drop column cycles between 0 and 1 in either direction and only changes while
            // carrying.
            if ((app.joyCnt & 64) != 0)
            {
                app.selSubPos++;
                if (app.selSubPos >= 2)
                {
                    app.selSubPos = 0;
                }
            }
            else if ((app.joyCnt & 128) != 0)
            {
                app.selSubPos--;
                if (app.selSubPos < 0)
                {
                    app.selSubPos = 1;
                }
            }
            snd_req_sub(app, 21, 1);
        }
    }
    /*	ならびパーティの描画 */
    /*	おひっこし　ならび*/
    private void menu_narabi_draw(GameLib app)
    {
        // Draws the formation screen: a prompt that depends on whether a character is carried, the
        // leader's name and ability text from slot 0, two fixed row descriptions, and for each
        // slot a pair of column boxes with the character sprite in its current column. Touch keys
        // for the boxes are registered here with sys_key_req.
        int a, b, color, prot;
        short pat;
        /* メインウィンドウ*/
        window_draw(app, (short)(6), (short)(12), (short)(960 - 12), (short)(43), (int)(0 + 4), (int)(1 + 0), (short)(100));
        window_draw(app, (short)(71), (short)(94), (short)(460 + 69), (short)(4 * 21), (int)(0 + 4), (int)(4 + 0), (short)(100));
        window_draw(app, (short)(71), (short)(203), (short)(460 + 69), (short)(120), (int)(0 + 4), (int)(4 + 0), (short)(100));
        window_draw(app, (short)(71), (short)(348), (short)(460 + 69), (short)(4 * 21), (int)(0 + 4), (int)(4 + 0), (short)(100));


        if (app.selCurPos < 0)
        {
            __setColor(app, (int)(255 + (255 << 8) + (255 << 16)));
            if (japan) { drawString_sub(app, "移動させたいキャラを選んでください。", (short)((960 / 2)), (short)(20), (short)(1 + 8)); }
            else {drawString_sub(app, "Select a character to move.", (short)((960 / 2)), (short)(20), (short)(1 + 8));
            }
        }
        else
        {
            __setColor(app, (int)(255 + (255 << 8) + (255 << 16)));
            if (japan) { drawString_sub(app,  "移動させたい場所を選んでください。", (short)((960 / 2)), (short)(20), (short)(1 + 8)); }
            else {drawString_sub(app, "Select a space to move to.", (short)((960 / 2)), (short)(20), (short)(1 + 8));
            }
        }
        /* 主人公名*/
        __setColor(app, (int)(0 + (255 << 8) + (255 << 16)));
        if (japan) { drawString_sub(app, "リーダー", 335 + 0, 17 + 88 + 1, (short)(1 + 8)); } else {drawString_sub(app, "Leader", 335 + 0, 17 + 88 + 1, (short)(1 + 8));}

        __setColor(app, (int)(255 + (255 << 8) + (255 << 16)));
        drawString_sub(app, get_chr_name(app, (int)app.scr_hensu[(int)(269 + 0)]), (short)(335 + 0), (short)(142), (short)(1 + 8));


        /* 陣形名*/
        __setColor(app, (int)(0 + (255 << 8) + (255 << 16)));
        if (japan) { drawString_sub(app,  "リーダー性能", 335 + 0, 215, (short)(1 + 8)); } else {drawString_sub(app,  "Leader ability", 335 + 0, 215, (short)(1 + 8));
        }


        __setColor(app, (int)(255 + (255 << 8) + (255 << 16)));
        // The ability text is looked up by the leader's character number, not by slot.
        if (japan) { drawString_sub(app, jinkei_setumei_tbl[(int)app.scr_hensu[(int)(269 + 0)]], 335 + 0, 251, (short)(1 + 8)); }
        else {drawString_sub(app, e_jinkei_setumei_tbl[(int)app.scr_hensu[(int)(269 + 0)]], 335 + 0, 251, (short)(1 + 8));
        }




        if (japan) { drawString_sub(app,"前列：与える、受ける物理ダメージ１００％", 335 + 0, 360, (short)(1 + 8)); }
        else {drawString_sub(app, "Vanguard: Physical damage dealt and received 100％", 335 + 0, 360, (short)(1 + 8));}
        if (japan) { drawString_sub(app, "後列：与える、受ける物理ダメージ７０％", 335 + 0, 396, (short)(1 + 8)); }
        else {drawString_sub(app, "Rearguard: Physical damage dealt and received 70％", 335 + 0, 396, (short)(1 + 8));
        }


        /* 仲間情報*/
        for (b = app.player_max, a = (0); a < b; a++)
        {
            // idx and chrHead both hold the slot's character number; chrHead indexes the column
            // table.
            short idx = app.scr_hensu[269 + a];
            short chrHead = idx;

            //ここでカーソル判定
            //カーソル全体の枠が明るくするかどうか
            int color_no = 16;
            // Slot 0 uses window style 128 and the others 16; the flag bits added below mark the
            // cursor box (0x4000) or the carried box (0x14000).
            if (a == 0)
            {
                color_no = 128;
            }
            // The cursor highlight needs sys_save[31] nonzero and selOptSta nonzero; the carried
            // highlight needs neither.
            if ((a == app.selPos) && (0 == app.selSubPos) && (app.sys_save[31] != 0) && (app.selOptSta != 0))
            {
                color_no |= (0x00004000);
                prot = 4;
            }
            else if ((a == app.selCurPos) && (0 == app.selCurSubPos))
            {
                color_no |= 0x00014000;
                prot = 4;
            }
            else
            {
                prot = 0;
            }

            //サブカーソル位置
            int subCsrTmp = 0;

            // With nothing carried only the box holding the character gets a touch key, so an
            // empty box cannot be tapped; while carrying both boxes get one. Key ids are 14 + slot
            // * 2 + column.
            if ((app.selCurPos < 0) && (app.scr_hensu[538 + chrHead] == (short)(0)))
            {
                subCsrTmp = 14 + a * 2 + 0;
            }
            else if (app.selCurPos >= 0)
            {
                subCsrTmp = 14 + a * 2 + 0;
            }
            // Box position: x = 626 + 5 * slot + column * 130, y = 98 + 87 * slot; slot 1 gives
            // boxes at x 631 and 761, y 185.
            window_draw(app, (short)(626 + 5 * a + 0 * 130), (short)(188 + a * 87 - 90), (short)(66 + 12), (short)(11 + 44 + 11), (int)(color_no), (int)(prot), (short)(100));

            if (subCsrTmp > 0)
            {
                sys_key_req(subCsrTmp, (short)(626 + 5 * a + 0 * 130), (short)(188 + a * 87 - 90), (short)(66 + 12), (short)(11 + 44 + 11), (int)(1), (int)(1 + 1));
            }




            color_no = 16;
            if (a == 0)
            {
                color_no = 128;
            }
            if ((a == app.selPos) && (1 == app.selSubPos) && (app.sys_save[31] != 0) && (app.selOptSta != 0))
            {
                color_no |= (0x00004000);
                prot = 4;
            }
            else if ((a == app.selCurPos) && (1 == app.selCurSubPos))
            {
                color_no |= 0x00014000;
                prot = 4;
            }
            else
            {
                prot = 0;
            }

            //サブカーソル位置
            subCsrTmp = 0;

            if ((app.selCurPos < 0) && (app.scr_hensu[538 + chrHead] == (short)(1)))
            {
                subCsrTmp = 14 + a * 2 + 1;
            }
            else if (app.selCurPos >= 0)
            {
                subCsrTmp = 14 + a * 2 + 1;
            }
            window_draw(app, (short)(626 + 5 * a + 1 * 130), (short)(188 + a * 87 - 90), (short)(66 + 12), (short)(11 + 44 + 11), (int)(color_no), (int)(prot), (short)(100));

            if (subCsrTmp > 0)
            {

                sys_key_req(subCsrTmp, (short)(626 + 5 * a + 1 * 130), (short)(188 + a * 87 - 90), (short)(66 + 12), (short)(11 + 44 + 11), (int)(1), (int)(1 + 1));
            }

            // The half-scale flag is set only around this sprite draw.
            chr_draw_scale_half_flg = 1;
            color = 2;
            // The carried character uses colour variant 3, the others 2.
            if (0 <= app.selCurPos)
            {
                if (app.selCurPos == a)
                {
                    color = 3;
                }
            }

            // The animation frame cycles with sysTim over 24 steps and is held at 6 while
            // selOptSta is 0.
            int idx2 = (int)(app.sysTim % 24);
            if (app.selOptSta == 0)
            {
                idx2 = 6;
            }
            pat = (short)chr_pat_get(app, 2 + (int)app.scr_hensu[(int)(269 + a)], color, (byte)(idx2));

            // The sprite sits 12 to the right of the box of its current column and steps 88 down
            // per slot.
            gchr_draw_chr(app, 0, (short)(626 + 5 * a + app.scr_hensu[(int)(538 + chrHead)] * 130 + (12)), (short)(188 + a * 88 - 90), (short)(pat), (short)(100), (short)(100), (short)(0), (short)(0));
            chr_draw_scale_half_flg = 0;
        }
    }
    /*	ならびパーティから帰る */
    /*	おひっこし	*/
    private void menu_narabi_ret(GameLib app)
    {
        // Back first cancels a carry, returning the cursor to the carried slot and its character's
        // column; with nothing carried it clears selOptSta; a further back, or a tap return,
        // returns to the main menu.
        if (app.selCurPos >= 0)
        {
            app.selPos = app.selCurPos;
            app.selSubPos = app.scr_hensu[(int)(538 + app.scr_hensu[(int)(269 + app.selPos)])];
            app.selCurPos = -1;
        }
        else
        {
            if ((app.selOptSta != 0) && !isTapReturn())
            {
                app.selOptSta = 0;
                app.selOpt = 0;
            }
            else
            {
                // image_ptn[1] is refreshed from the character now in slot 0, since the swap in
                // menu_narabi_ctrl can change who is there.
                app.image_ptn[1] = (short)get_ply_ptn(app, app.scr_hensu[269]);
                app.selSys = 0;
                app.genCnt = 0;
                if (japan) { app.menu_title = "MENU"; } else { app.menu_title = "Menu"; }
                app.sub_cock_draw_cancel_flg = 0;
                // retSelMnu(1) can give -1, in which case selMnu keeps its current value.
                int tmp = retSelMnu(1);
                if (tmp != -1) app.selMnu = tmp;
                sel_ctrl_sub_init(app, 2, app.selMnu, 16, 4, 1);
                kill_menu();
            }
        }
    }

    private void jinkei_set(GameLib app, int jinkei_no)
    {
    }

    /// <summary>
    /// Resets group, option and equipment cursors, sets selMnu to 17, then reuses menu_narabi_init
    /// for the slot cursor and title before registering menu_senryaku_ctrl, menu_senryaku_draw and
    /// menu_senryaku_ret.
    /// </summary>
    private void menu_senryaku_init(GameLib app)
    {
        app.sftKeyChg = 3;
        app.selGrp = 0;
        app.selOpt = 0;
        app.selOptSta = 0;
        app.selEqu = 0;
        app.genCnt = 0;

        app.selMnu = 17;

        menu_narabi_init(app);


        // selOptSta becomes 1 unless the select bit is set in joyTrg this frame, in which case it
        // stays 0 as set above.
        if ((app.joyTrg & _KEY_DIR_SELECT) == 0)
        {
            app.selOptSta = 1;
        }

        add_menu(menu_senryaku_ctrl, menu_senryaku_draw, menu_senryaku_ret);
    }
}
