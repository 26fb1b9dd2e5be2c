public partial class gameSystem
{
	/// <summary>
	/// Monster entry order for the picture book, as monster indices; in English mode negative
	/// entries are dropped and the rest are re-sorted by English name before use.
	/// </summary>
	private short[] mon_zukan_narabi_tbl;
	short[] mon_zukan_atama_tbl;
	/// <summary>
	/// Each row holds seven floats: camera position x, y, z, Euler rotation x, y, z, then field of
	/// view; menu_zukan_init reads row 0.
	/// </summary>
	float[,] zukan_cam_tbl;
    /// <summary>
    /// Indexed [first magic, second magic] and gives the resulting skill index; an entry of -1
    /// means the pair does not combine, which menu_brave_ret uses to filter collaborator
    /// candidates.
    /// </summary>
    short[,] magic_gousei_tbl;
    /// <summary>
    /// Same layout as magic_gousei_tbl but for skills, with both indices rebased by 30.
    /// </summary>
    short[,] skill_gousei_tbl;

	static readonly string[] skill_name_tbl;
	static readonly string[] e_skill_name_tbl;
	/// <summary>
	/// Holds two lines per skill, at skill index * 2 and * 2 + 1.
	/// </summary>
	static readonly string[] skill_setumei_tbl;
	static readonly string[] e_skill_setumei_tbl;
	static readonly string[] monster_name_tbl;
	static readonly string[] e_monster_name_tbl;
	/// <summary>
	/// Draws one of three screens chosen by selGrp: 0 is the character skill view, 1 is the
	/// combination screen with initiator, collaborator and Confirm, and any other value is the
	/// skill picker. Slot values in skill_gousei pack a character id in bits 12 to 15 and the skill
	/// index plus one in the low 12 bits, with 0 meaning empty; character 3 with skill 31 is stored
	/// as (3 &lt;&lt; 12) | 32 = 0x3020.
	/// </summary>
	void menu_brave_draw(GameLib app)
	{
		int a, b, f, g, h, i;
		// Maps an element value from use_zoku_tbl to the pattern id of its icon.
		int[] s_idx_new_tbl = new int[]{
			147,
			148,
			149,
			152,
		};

		// Rows per list page: 10 normally, 8 while the element row is shown; used for both the
		// page count and the list itself.
		int ashi_maki_flg = 10;


		__setColor(app, 0xffffff);
		setShadowColor(app, 0);

		if(app.selGrp == 0) {
			chr_skill_draw(app, 14);
			if(app.selOpt == 1) {
				// Dims the whole 960x640 screen with half-transparent black so the dialog stands
				// out.
				fillRectRGB(0, 0, 960, 640, 0x7f000000, 0, 1);
                if (japan) {
                    sel_window_draw(app, 8, 205, menu_sel_str_tbl[26], menu_sel_ans_str_tbl[26], 2, app.selAsk, 14, 0);
                }
                else {
                    sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[26], e_menu_sel_ans_str_tbl[26], 2, app.selAsk, 14, 0);
                }
			}
		}
		else if(app.selGrp == 1) {
			window_draw(app, 6, 8, 948, 74, 4, 1, 100);
			window_draw(app, 289, 400, 382, 100, 4, 4, 100);

			__setColor(app, 0xffffff);
			setShadowColor(app, 0);
            string u;
            if (japan) {
                // The initiator is the character id in party slot show_chr, read from
                // scr_hensu[269 + slot].
                u = string.Format("発動者{0}", get_chr_name(app, app.scr_hensu[269 + app.show_chr]));
                drawString_sub(app, u, 188, 179, 8);

                if (app.skill_gousei[1] != 0) {
                    // The collaborator's character id is taken from the top four bits of its slot
                    // value.
                    u = string.Format("協力者{0}", get_chr_name(app, (short)((app.skill_gousei[1] >> 12) & 15)));
                }
                else {
                    u = "協力者";
                }

                drawString_sub(app, u, 633, 179, 8);
                drawString_sub(app, "と", 467, 279, 8);
                drawString_sub(app, "を組み合わせて", 480, 350, 9);
                drawString_sub(app, "ができます。", 480, 520, 9);
            }
            else {
                u = string.Format("Initiator {0}", get_chr_name(app, app.scr_hensu[269 + app.show_chr]));
                drawString_sub(app, u, 188, 179, 8);

                if (app.skill_gousei[1] != 0) {
                    u = string.Format("Collaborator {0}", get_chr_name(app, (short)((app.skill_gousei[1] >> 12) & 15)));
                }
                else {
                    u = "Collaborator";
                }

                drawString_sub(app, u, 633, 179, 8);
                drawString_sub(app, " & ", 467, 279, 8);
                drawString_sub(app, "creates ", 480, 350, 9);
            }

			if(app.skill_gousei[0] != 0 && app.skill_gousei[1] != 0) {
				// Removes the +1 offset from the packed slot values to get plain skill indices.
				a = (short)((app.skill_gousei[0] & 0xfff) - 1);
				b = (short)((app.skill_gousei[1] & 0xfff) - 1);

				// Indices below 30 are magic and use magic_gousei_tbl directly; the rest
				// are skills, rebased by 30 into skill_gousei_tbl. Both slots are assumed
				// to be of the same kind, since b is rebased by the same test on a.
				if(a < 30) {
					i = magic_gousei_tbl[a, b];
				}
				else {
					i = skill_gousei_tbl[a - 30, b - 30];
				}
				draw_ptn_sub2(app, get_skill_icon(i), 302, 417, 60, 60, 0, 100, 100, 0, 0, 0, 0, 0, 0);
                if (japan) {
                    if (a < 30) {
                        drawString_sub(app, "ＭＰ", 569, 425, 8, 20);
                    }
                    else {
                        drawString_sub(app, "ＢＰ", 569, 425, 8, 20);
                    }
                    // The cost comes from ace_shouhi_sp_get for the resulting skill; the label is
                    // MP when the first index is magic (below 30), else BP.
                    draw_kazu_str_sub(app, ace_shouhi_sp_get(app, app.show_chr, skill_data_tbl[i][0], i), 1, 645, 425, 1, 8, 16);
                    drawString_sub(app, skill_name_tbl[i], 349, 425, 8);
                }
                else {
                    if (a < 30) {
                        drawString_sub(app, "MP", 569, 425, 8, 20);
                    }
                    else {
                        drawString_sub(app, "BP", 569, 425, 8, 20);
                    }
                    draw_kazu_str_sub(app, ace_shouhi_sp_get(app, app.show_chr, skill_data_tbl[i][0], i), 1, 645, 425, 1, 8, 16);
                    drawString_sub(app, e_skill_name_tbl[i], 349, 425, 8);
                }
				for(f=0; f<2; f++) {
                    if (japan) {
                        // Each skill has two description lines, stored at i*2 and i*2+1, drawn
                        // 30 apart.
                        drawString_sub(app, skill_setumei_tbl[i * 2 + f], 480, 16 + f * 30, 9);
                    }
                    else {
                        drawString_sub(app, e_skill_setumei_tbl[i * 2 + f], 480, 16 + f * 30, 9);
                    }
				}
				// The smaller font is only for the "A + B" line and is set back to 24 right after.
				setFont(0, 18);
                if (japan) {
                    u = string.Format("{0}＋{1}", skill_name_tbl[a], skill_name_tbl[b]);
                    drawString_sub(app, u, 480, 466, 9);
                }
                else {
                    u = string.Format("{0} + {1}", e_skill_name_tbl[a], e_skill_name_tbl[b]);
                    drawString_sub(app, u, 480, 466, 9);
                }
				setFont(0, 24);
			}

			// Three cursor positions: 0 and 1 are the initiator and collaborator slots, at x = 66
			// and 511, and 2 is Confirm.
			for(a=0; a<3; a++) {
				b = 100;
				g = 66 + a * 445;
				h = 8;
				f = 0;
				__setColor(app, 0xffffff);
				if(a == app.selAsk) {
					// The highlight is only shown when sys_save[31] is set; flag 0x4000 in
					// h together with f = 4 marks the highlighted cursor.
					if(app.sys_save[31] != 0) {
						h |= 0x4000;
						f = 4;
						__setColor(app, 0xffff00);
					}
				}

				if(a < 2) {
					window_draw(app, 66 + a * 445, 251, 383, 76, 4, 1, 100);
					if(app.skill_gousei[a] != 0) {
						// Each filled slot shows the icon, name and cost of its own skill, using
						// the same MP/BP split at index 30.
						i = (short)((app.skill_gousei[a] & 0xfff) - 1);
						draw_ptn_sub2(app, get_skill_icon(i), g + 13, 268, 60, 60, 0, 100, 100, 0, 0, 0, 0, 0, 0);
                        if (japan) {
                            if (i < 30) {
                                drawString_sub(app, "ＭＰ", g + 291 - 16, 276, 8, 20);
                            }
                            else {
                                drawString_sub(app, "ＢＰ", g + 291 - 16, 276, 8, 20);
                            }
                            draw_kazu_str_sub(app, ace_shouhi_sp_get(app, app.show_chr, skill_data_tbl[i][0], i), 1, g + 360 - 16 + 8, 276, 1, 8, 16);
                            drawString_sub(app, skill_name_tbl[i], g + 60 - 8, 276, 8);
                        }
                        else {
                            if (i < 30) {
                                drawString_sub(app, "MP", g + 291 - 16, 276, 8, 20);
                            }
                            else {
                                drawString_sub(app, "BP", g + 291 - 16, 276, 8, 20);
                            }
                            draw_kazu_str_sub(app, ace_shouhi_sp_get(app, app.show_chr, skill_data_tbl[i][0], i), 1, g + 360 - 16 + 8, 276, 1, 8, 16);
                            drawString_sub(app, e_skill_name_tbl[i], g + 60 - 8, 276, 8);
                        }
					}
				}
				else {
					// Confirm is drawn greyed out, at alpha 50 and in a grey
					// colour, until both slots are filled.
					if(app.skill_gousei[0] == 0 || app.skill_gousei[1] == 0) {
						b = 50;
						__setColor(app, 0x949494);
					}
					// With a dialog open, bit 0x4000 is cleared so Confirm is not drawn as the
					// active cursor behind it.
					if(app.selOpt > 0) {
						if((h & 0x4000) != 0) {
							h &= 0xbfff;
						}
					}

					// The touch key id 16 (14 + 2) is passed only while no dialog is open.
					draw_win_cur_area(app, 787, 427, 164, 0x40, h, f, b, (app.selOpt == 0 ? 14 + a : 0));
                    if (japan) {
                        drawString_sub(app, "決　定", 869, 447, 9);
                    }
                    else {
                        drawString_sub(app, "Confirm", 869, 447, 9);
                    }
				}
			}

			// selOpt 1 shows the yes/no dialog 28 driven by selUse; selOpt 2 shows the
			// registration notice.
			if(app.selOpt == 1) {
				fillRectRGB(0, 0, 960, 640, 0x7f000000, 0, 1);
                if (japan) {
                    sel_window_draw(app, 8, 205, menu_sel_str_tbl[28], menu_sel_ans_str_tbl[28], 2, app.selUse, 14, 0);
                }
                else {
                    sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[28], e_menu_sel_ans_str_tbl[28], 2, app.selUse, 14, 0);
                }
			}
			else if(app.selOpt == 2) {
				fillRectRGB(0, 0, 960, 640, 0x7f000000, 0, 1);
				window_draw(app, 8, 205, 944, 230, 8, 5, 100);
				__setColor(app, 0xffffff);
                if (japan) {
                    drawString_sub(app, "ユニゾンリストに登録しました。", 480, 307, 9);
                }
                else {
                    drawString_sub(app, "Added to unison list.", 480, 307, 9);
                }
				// The animated pattern steps through 355 to 359, advancing once every 4 ticks of
				// sysTim.
				draw_ptn(app, 281, 902, 355 + (app.sysTim / 4) % 5);
				// A key area over the whole screen with id 14 lets any tap dismiss the notice.
				sys_key_req(14, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
			}
		}
		else {
			window_draw(app, 236, 569, 488, 43, 4, 1, 100);
			// Only the initiator choice (selAsk 0) shows the element row; the collaborator choice
			// lists candidates without it.
			if(app.selAsk == 0) {
				for(a=0; a<app.use_zoku_max; a++) {
					bool w = false;
					b = 100;
					// The element icons are centred around x = 448 and spaced 95 pixels apart; the
					// start shifts left by 47 for each extra icon.
					g = 448 - (app.use_zoku_max - 1) * 47;
					h = 479;
					// While focus is on the element row (selEqu 0), the chosen icon gets a pulsing
					// alpha; once focus is on the list (selEqu 1), a frame is drawn around it
					// instead.
					if(a == app.selUse) {
						if(app.selEqu == 0) {
							if(app.sys_save[31] != 0) {
								if(app.dialogFlg == 0) {
									b = icade_col_par_get(0);
								}
								else {
									b = icade_col_par_get_sub(1, app.diaTim, 0);
								}
								w = true;
							}
						}
						if(app.selEqu == 1) {
							window_draw(app, g + a * 95 - 6, h - 6, 80, 80, 256, 11, 100);
						}
					}

					if(a < app.use_zoku_max) {
						f = app.use_zoku_tbl[a];
					}
					else {
						f = 3;
					}

					if(app.selEqu == 0) {
						drawSelectPtnScale(app, s_idx_new_tbl[f], g + a * 95, h, 100, b, w);
					}
					else {
						draw_ptn_sub2(app, s_idx_new_tbl[f], g + a * 95, h, 100, 100, 0, 100, b, 0, 0, 0, 0, 0, 0);
					}
					// Touch areas for the icons are registered only while menu_pos_spd_x is 0.
					if(app.menu_pos_spd_x == 0) {
						sys_key_req(14 + a, g + a * 95, h, get_ptn_width(app, s_idx_new_tbl[f]), get_ptn_height(app, s_idx_new_tbl[f]), 1, 2);
					}
				}
				ashi_maki_flg = 8;
	            if (japan) {
	                drawString_sub(app, "発動者のスキルを選択してください", 480, 578, 9);
	            }
	            else {
	                drawString_sub(app, "Select an initiator skill.", 480, 578, 9);
	            }
			}
			else {
	            if (japan) {
	                drawString_sub(app, "協力者のスキルを選択してください", 480, 578, 9);
	            }
	            else {
	                drawString_sub(app, "Select a collaborator skill.", 480, 578, 9);
	            }
			}

			window_draw(app, 6, 8, 948, 74, 4, 1, 100);
			// The two description lines follow the list cursor; the entry at itemIdx is unpacked
			// the same way as a slot value.
			if(app.selAsk != 0 || app.selEqu != 0) {
				if(app.have_item_list_max > 0 && app.menu_pos_add_x == 0) {
	                a = 0;
					for (; a < 2; a++) {
	                    if (japan) {
	                        drawString_sub(app, skill_setumei_tbl[(short)((app.have_item_list[app.itemIdx] & 0xfff) - 1) * 2 + a], 480, 16 + a * 30, 9);
	                    }
	                    else {
	                        drawString_sub(app, e_skill_setumei_tbl[(short)((app.have_item_list[app.itemIdx] & 0xfff) - 1) * 2 + a], 480, 16 + a * 30, 9);
	                    }
					}
				}
			}

			// The value passed to item_list_draw2 is 12 for the initiator list and 13 for the
			// collaborator list.
			i = 12;
			if(app.selAsk != 0) {
				i = 13;
			}

			// The page count rounds up: 17 entries at 8 per page gives (17 + 7) / 8 = 3. While a
			// flick jump is in progress (menu_flick_jump_idx >= 0), the current page comes from
			// the jump target; otherwise it comes from itemIdxSta, with the scroll offset
			// menu_pos_add_x.
			if(app.menu_flick_jump_idx >= 0) {
				page_window_draw(app, 480, 104, 28, 36, (app.have_item_list_max + ashi_maki_flg - 1) / ashi_maki_flg, app.menu_flick_jump_idx / ashi_maki_flg, 0, 960, 0);
			}
			else {
				page_window_draw(app, 480, 104, 28, 36, (app.have_item_list_max + ashi_maki_flg - 1) / ashi_maki_flg, app.itemIdxSta / ashi_maki_flg, app.menu_pos_add_x, 960, 0);
			}
			drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);
	        if (japan) {
	            item_list_draw2(app, 86, 141, 383, 74, 404, 80, app.have_item_list, skill_name_tbl, app.itemIdxSta, ashi_maki_flg, app.have_item_list_max, 2, app.itemIdx, 0, i, 0, KEY_DIR_5);
	        }
	        else {
	            item_list_draw2(app, 86, 141, 383, 74, 404, 80, app.have_item_list, e_skill_name_tbl, app.itemIdxSta, ashi_maki_flg, app.have_item_list_max, 2, app.itemIdx, 0, i, 0, KEY_DIR_5);
	        }

			// Scroll arrows appear only when entries exceed one page and the list has focus; each
			// arrow sways by up to 3 pixels as sysTim advances.
			if(app.have_item_list_max > ashi_maki_flg && app.selEqu != 0) {
				draw_ptn_sub2(app, 328, 10 - (app.sysTim / 4) % 4, 250, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
				sys_key_req(KEY_DIR_SC_UP, 10, 245, 50, 50, 1, 2);

				draw_ptn_sub2(app, 329, 900 + (app.sysTim / 4) % 4, 250, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
				sys_key_req(KEY_DIR_SC_DN, 895, 245, 50, 50, 1, 2);
			}
		}

		_setBupPartyDraw(true);
		// The party lock on show_chr is applied on every draw except while selOptSta is 1.
		if(app.selOptSta != 1) {
			_setPartyForceLock(app.show_chr);
		}
	}

	/// <summary>
	/// Handles the back action for the screens drawn by menu_brave_draw. It either moves focus
	/// within the picker, closes a dialog, steps back one screen while rebuilding that screen's
	/// list and cursor from the slot values, or leaves the menu from the top screen.
	/// </summary>
	void menu_brave_ret(GameLib app)
    {
        int a, b, f, g;
        // Character c owns skill indices from h_idx_tbl[c] up to h_idx_tbl[c + 1] - 1; for example
        // character 1 owns 60 to 89. With five entries, this covers character ids 0 to 3.
        int[] h_idx_tbl = new[] {
            30,
            60,
            90,
            120,
            150
        };
        // A non-tap back on the top screen with nothing open, or in the picker while the initiator
        // list has focus, does not step back a screen. On the top screen it sets selOptSta to 1;
        // in the picker it returns focus to the element row.
        if (!isTapReturn() && ((app.selGrp == 0 && app.selOpt == 0 && app.selOptSta == 0) || ((app.selGrp != 0 && app.selGrp != 1 && app.selEqu == 1 && app.selAsk == 0)))) {
            if (app.selGrp == 0) {
                app.selOptSta = 1;
                app.selSys = 0;
            }
            else {
                app.selEqu = 0;
            }
        }
        else {
            if (app.selOpt == 0) {
                // Back from the top screen resets the menu state, restores the title and closes
                // this menu.
                if (app.selGrp == 0) {
                    app.selSys = 0;
                    app.selPos = 0;
                    app.selUse = 0;
                    app.show_chr_sel = 0;
                    sel_ctrl_sub_init(app, 2, app.selMnu, 16, 4, 1);
                    app.sub_cock_draw_cancel_flg = 0;
                    if (japan) {
                        app.menu_title = "MENU";
                    }
                    else {
                        app.menu_title = "Menu";
                    }

                    kill_menu();
                    _setBupPartyDraw(false);
                    return;
                }

                // Any other screen steps back into a list, so focus and the list are reset before
                // the list is rebuilt.
                app.selEqu = 1;
                app.itemIdx = 0;
                app.itemIdxSta = 0;
                app.have_item_list_max = 0;
                if (app.selGrp == 2) {
                    if (app.selAsk == 0) {
                        // Back from the initiator choice returns to the top screen, whose list is
                        // rebuilt below.
                        app.selGrp = 0;
                    }
                    else {
                        // g matches the 8 rows per page used while the element row is shown;
                        // itemIdx / g * g rounds down to a page start, so 13 becomes 8.
                        g = 8;
                        f = (short)((app.skill_gousei[0] & 0xfff) - 1);
                        if (f < 30) {
                            // If the character has the magic's element, the tab for that element
                            // is selected so the chosen magic can be found again.
                            if (chr_zoku_chk(app, app.scr_hensu[app.show_chr + 269], f) != 0) {
                                app.selUse = 0;
                                a = skill_zoku_get(f);
                                for (b = 0; b < app.use_zoku_max; b++) {
                                    if (app.use_zoku_tbl[b] == a) {
                                        app.selUse = b;
                                        break;
                                    }
                                }

                                use_skill_list_set(app, 1 << app.use_zoku_tbl[app.selUse], app.scr_hensu[app.show_chr + 269], 1);
                                a = 0;
                                while (a < app.have_item_list_max) {
                                    // The raw index must be compared before the next line
                                    // overwrites the same entry with its packed form.
                                    if (app.have_item_list[a] == f) {
                                        app.itemIdx = a;
                                        app.itemIdxSta = app.itemIdx / g * g;
                                    }

                                    // Entries are packed like slot values, with the initiator's
                                    // character id on top and index + 1 below.
                                    app.have_item_list[a] = (short)((app.scr_hensu[app.show_chr + 269] & 15) << 12 | ((app.have_item_list[a] & 0xfff) + 1));
                                    a++;
                                }
                            }
                            else {
                                app.selUse = 0;
                                use_skill_list_set(app, 1 << app.use_zoku_tbl[app.selUse], app.scr_hensu[app.show_chr + 269], 1);
                                for (a = 0; a < app.have_item_list_max; a++) {
                                    app.have_item_list[a] = (short)((app.scr_hensu[app.show_chr + 269] & 15) << 12 | ((app.have_item_list[a] & 0xfff) + 1));
                                }
                            }

                            sel_ctrl_init(app, 1, app.selUse, app.use_zoku_max);
                        }
                        else {
                            // For a skill, the list holds every skill in this character's range
                            // whose learned bit is set; the bit is index + 1 in the character's
                            // 15-word block at 602 + id * 15.
                            for (a = h_idx_tbl[app.scr_hensu[app.show_chr + 269]]; a < h_idx_tbl[app.scr_hensu[app.show_chr + 269] + 1]; a++) {
                                if (sint_bit_get(app, app.scr_hensu, app.scr_hensu[app.show_chr + 269] * 15 + 602, 15, a + 1) != 0) {
                                    app.have_item_list[app.have_item_list_max++] = (short)((app.scr_hensu[app.show_chr + 269] & 15) << 12 | ((a & 0xfff) + 1));
                                    if (((app.skill_gousei[0] & 0xfff) - 1) == a) {
                                        app.itemIdx = app.have_item_list_max - 1;
                                        app.itemIdxSta = app.itemIdx / g * g;
                                    }
                                }
                            }

                            // Selects the extra position past the last element, which is why the
                            // control is initialised with use_zoku_max + 1 positions.
                            app.selUse = app.use_zoku_max;
                            sel_ctrl_init(app, 1, app.selUse, app.use_zoku_max + 1);
                        }

                        // Clearing the initiator slot makes the player choose it again.
                        app.skill_gousei[0] = (short)0;
                        app.selAsk = 0;
                    }
                }
                else {
                    // Back from the combination screen returns to the collaborator choice. The
                    // list is rebuilt from every other party member's learned skills that combine
                    // with the initiator's skill, and the cursor is put on the current
                    // collaborator.
                    f = (short)((app.skill_gousei[0] & 0xfff) - 1);
                    int c;
                    if (f < 30) {
                        for (a = 0; a < app.player_max; a++) {
                            if (a != app.show_chr) {
                                for (b = 0; b < magic_gousei_tbl.GetLength(1); b++) {
                                    if (magic_gousei_tbl[f, b] != (short)-1 && sint_bit_get(app, app.scr_hensu, app.scr_hensu[a + 269] * 15 + 602, 15, b + 1) != 0) {
                                        app.have_item_list[app.have_item_list_max++] = (short)((app.scr_hensu[a + 269] & 15) << 12 | ((b & 0xfff) + 1));
                                        // Both the character id and the skill index must match,
                                        // because two members may have learned the same skill.
                                        if ((short)((app.skill_gousei[1] >> 12) & 15) == app.scr_hensu[a + 269] && ((short)(app.skill_gousei[1] & 0xfff) - 1) == b) {
                                            app.itemIdx = app.have_item_list_max - 1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else {
                        // Skill-type combinations index skill_gousei_tbl rebased by 30,
                        // while learned bits and stored indices use the full index c + b.
                        f = (short)(f - 30);
                        for (a = 0; a < app.player_max; a++) {
                            if (a != app.show_chr) {
                                c = 30;
                                for (b = 0; b < skill_gousei_tbl.GetLength(1); b++) {
                                    if (skill_gousei_tbl[f, b] != -1 && sint_bit_get(app, app.scr_hensu, app.scr_hensu[a + 269] * 15 + 602, 15, c + b + 1) != 0) {
                                        app.have_item_list[app.have_item_list_max++] = (short)((app.scr_hensu[a + 269] & 15) << 12 | ((b + c & 0xfff) + 1));
                                        if ((short)((app.skill_gousei[1] >> 12) & 15) == app.scr_hensu[a + 269] && ((short)(app.skill_gousei[1] & 0xfff) - 1) == 30 + b) {
                                            app.itemIdx = app.have_item_list_max - 1;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    app.skill_gousei[1] = (short)0;
                    app.selAsk = 1;
                    app.selGrp = 2;
                }

                // Rebuilds the top-screen list with mode 7 and puts the cursor back at menu_csr.
                if (app.selGrp == 0) {
                    app.sub_cock_draw_cancel_flg = 0;
                    app.itemIdx = app.menu_csr;
                    app.itemIdxSta = 0;
                    app.have_item_list_max = 0;
                    use_skill_list_set(app, 0, app.scr_hensu[app.show_chr + 269], 7);
                }
            }
            else {
                // Cancelling a dialog on the combination screen also returns to the top screen,
                // rebuilding its list; cancelling on any other screen only closes the dialog.
                if (app.selGrp == 1) {
                    app.sub_cock_draw_cancel_flg = 0;
                    app.itemIdx = app.menu_csr;
                    app.itemIdxSta = 0;
                    app.have_item_list_max = 0;
                    use_skill_list_set(app, 0, app.scr_hensu[app.show_chr + 269], 7);
                    app.selGrp = 0;
                }

                app.selOpt = 0;
            }
        }
    }

	/// <summary>
	/// Always returns 6, whatever the game state.
	/// </summary>
	int get_now_brave_max(GameLib app)
    {
        return 6;
    }

	/// <summary>
	/// Linear search for an exact match of head in e_zukan_kasira_str; returns its position, or -1
	/// if there is none.
	/// </summary>
	int chk_name_idx(string head)
    {
		for(int i=0; i<e_zukan_kasira_str.Length; ++i) {
			if(head == e_zukan_kasira_str[i]) {
				return i;
			}
		}
		return -1;
    }

    /// <summary>
    /// Inserts a header marker at idx by building a new array one entry longer and shifting entries
    /// from idx onward up by one. len must be the count in use, not more than the array length. The
    /// marker is -2 - head, so head 0 gives -2 and head 3 gives -5; markers are always below -1,
    /// which is how they are told apart from monsters.
    /// </summary>
    void name_insert(int idx, int head, int len)
    {
        short[] tmp = new short[len + 1];
        System.Array.Copy(mon_zukan_narabi_tbl_w, 0, tmp, 0, idx);
        System.Array.Copy(mon_zukan_narabi_tbl_w, idx, tmp, idx + 1, len - idx);
        tmp[idx] = (short)(-2 - head);

        mon_zukan_narabi_tbl_w = null;
        mon_zukan_narabi_tbl_w = tmp;
    }
	/// <summary>
	/// Builds the monster picture book list and registers its handlers. In Japanese mode the source
	/// order and header table are copied as they are. In English mode the monsters are filtered,
	/// sorted by English name and split by initial letter with inserted header markers. The visible
	/// list is then built from the seen flags, the camera is set from row 0 of zukan_cam_tbl, and
	/// the ctrl, draw and ret handlers are added.
	/// </summary>
	void menu_zukan_init(GameLib app)
    {
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		app.have_item_list_max = 0;
		app.genCnt = 0;
		app.selAsk = 0;
		app.selGrp = 0;
        short a;
		int i;
		for(i=0; i<6; i++) {
			app.now_monster_group_tbl[i] = -1;
		}

		mon_zukan_narabi_tbl_w = null;

		mon_zukan_narabi_tbl_w_len = 0;

		if(japan) {
			mon_zukan_narabi_tbl_w = (new short[mon_zukan_narabi_tbl.Length]);

			mon_zukan_narabi_tbl_w_len = mon_zukan_narabi_tbl.Length;
			for(i=0; i<mon_zukan_narabi_tbl.Length; ++i) {
				mon_zukan_narabi_tbl_w[i] = mon_zukan_narabi_tbl[i];
			}

            mon_zukan_atama_tbl_w = (new short[mon_zukan_atama_tbl.Length]);

			for(i=0; i<mon_zukan_atama_tbl.Length; ++i) {
				mon_zukan_atama_tbl_w[i] = mon_zukan_atama_tbl[i];
			}
		}
		else {

            mon_zukan_narabi_tbl_w = new short[mon_zukan_narabi_tbl.Length];

			mon_zukan_narabi_tbl_w_len = 0;
			for(i=0; i<mon_zukan_narabi_tbl.Length; ++i) {
				if(mon_zukan_narabi_tbl[i] >= 0) {
					mon_zukan_narabi_tbl_w[mon_zukan_narabi_tbl_w_len] = mon_zukan_narabi_tbl[i];
					mon_zukan_narabi_tbl_w_len++;
				}
			}

            // Trims the array to the kept count so that the sort below sees only real entries.
            short[] narabi_tmp = new short[mon_zukan_narabi_tbl_w_len];
            System.Array.Copy(mon_zukan_narabi_tbl_w, 0, narabi_tmp, 0, mon_zukan_narabi_tbl_w_len);
            mon_zukan_narabi_tbl_w = narabi_tmp;

			// Orders entries by string.CompareTo on the English names.
			System.Array.Sort<short>(mon_zukan_narabi_tbl_w, 
				delegate(short a_, short b) {
				return e_monster_name_tbl[a_].CompareTo(e_monster_name_tbl[b]);
			});

			System.Collections.Generic.List<short> tmp = new System.Collections.Generic.List<short>();
			int before_head = -1;
			int len = mon_zukan_narabi_tbl_w_len;

			for(i=0; i<len; ++i) {
				// After a header is inserted at i, the monster shifts to i + 1 and is visited
				// again; because before_head already equals its head, no second header is added.
				// Letters not found in e_zukan_kasira_str, or ranked at or below the last header,
				// get no header.
				int head = chk_name_idx(e_monster_name_tbl[mon_zukan_narabi_tbl_w[i]].Substring(0, 1));
				if(head != -1 && head > before_head) {
					// Records i, which is the header's own position once it is inserted.
					tmp.Add((short)i);
					before_head = head;
					name_insert(i, head, len);
					len++;
				}
			}
			mon_zukan_narabi_tbl_w_len = len;

			mon_zukan_atama_tbl_w = tmp.ToArray();
            tmp = null;
		}

        // Every entry takes a slot, hidden or not, so list positions match mon_zukan_narabi_tbl_w;
        // hidden slots keep -1. Headers are always shown. A monster is shown when bit n * 2 of the
        // flag block at 1331 is set, so monster 5 uses bits 10 and 11.
        for (i = 0; i < mon_zukan_narabi_tbl_w_len; i++) {
            app.have_item_list[app.have_item_list_max] = -1;
            app.shop_price_list[app.have_item_list_max] = (short)0;
            if (mon_zukan_narabi_tbl_w[i] < -1 || byte_bit_get(app, app.scr_flg, 1331, 100, mon_zukan_narabi_tbl_w[i] << 1) != 0) {
                app.have_item_list[app.have_item_list_max] = mon_zukan_narabi_tbl_w[i];
                if (mon_zukan_narabi_tbl_w[i] > -1) {
                    if (japan) {
                        app.menu_one_page_data[app.have_item_list_max] = monster_name_tbl[mon_zukan_narabi_tbl_w[i]];
                    }
                    else {
                        app.menu_one_page_data[app.have_item_list_max] = e_monster_name_tbl[mon_zukan_narabi_tbl_w[i]];
                    }

                    // A shown monster whose second bit (n * 2 + 1) is clear is marked with 1 in
                    // shop_price_list.
                    if (byte_bit_get(app, app.scr_flg, 1331, 100, (mon_zukan_narabi_tbl_w[i] << 1) + 1) == 0) {
                        app.shop_price_list[app.have_item_list_max] = (short)1;
                    }
                }
            }

            app.have_item_list_max++;
        }

		dram_roll_init(0, 1, 300, 262, app.have_item_list, app.menu_one_page_data, null, 300, 60, app.have_item_list_max, 5, -2, 2);

		app.sub_cock_draw_cancel_flg = 1;
		// Starts from camera row 0, with position, rotation and field of view read in column
		// order.
		a = 0;
		_cam = new UnityEngine.Vector3(zukan_cam_tbl[a, 0], zukan_cam_tbl[a, 1], zukan_cam_tbl[a, 2]);
		_rot = UnityEngine.Quaternion.Euler(zukan_cam_tbl[a, 3], zukan_cam_tbl[a, 4], zukan_cam_tbl[a, 5]);
		field_of_view = zukan_cam_tbl[a, 6];
		sel_ctrl_init(app, 0, app.selAsk, 2);
		add_menu(new Delegate(menu_zukan_ctrl), new Delegate(menu_zukan_draw), new Delegate(menu_zukan_ret));
	}
}
