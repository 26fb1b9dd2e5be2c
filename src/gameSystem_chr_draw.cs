public partial class gameSystem
{
	private SHARED_DATA shared_data;
	private short[][] chr_ptn_tbl;
	private short[][] chr_ptn_idx_tbl;
	private short[] dam_ptn_tbl;
	private short[][] dam_cen_tbl;

	/// <summary>
	/// Clips a sprite against the screen and queues it. Horizontal clipping uses scr_put_dot_size_x
	/// and vertical clipping uses draw_chr_line, so lowering that line cuts the sprite off at that
	/// height.
	/// </summary>
	private void draw_chr_cut(GameLib app, int idx, int x, int y, int sx, int sy, int sizX, int sizY, int ofsx, int ofsy, int pri, int alpha, int zoom)
	{
		int posZ, bottom;
		int sclXofs = app.draw_chr_line;

		x -= ofsx;
		y -= ofsy;

		// Priorities below -10000 collapse to -1, -1 passes through, 0 means "sort by the offset
		// y", and any other value is raised by 256*(32+4) = 9216.
		if (pri < -10000) pri = -1;
		else if (pri != -1)
		{
			if (pri == 0) pri = y;
			else pri += 256 * (32 + 4);
		}

		// 表示範囲内かチェック
		if (x + sizX > app.scr_put_dot_size_x)
		{
			sizX = app.scr_put_dot_size_x - x;
			if (sizX <= 0) return;
		}
		else if (x + sizX <= 0) return;
		// posZ holds how many columns were cut off the left edge. For example, x = -12 gives posZ
		// = 12, x = 0, and the source column later advances by 12.
		posZ = 0;
		if (x < 0)
		{
			posZ = -x;
			x = 0;
		}
		// The bottom limit is draw_chr_line, not the full screen height.
		if (y + sizY > sclXofs)
		{
			sizY = sclXofs - y;
			if (sizY <= 0) return;
		}
		else if (y + sizY <= 0) return;
		// bottom holds how many rows were cut off the top, mirroring posZ.
		bottom = 0;
		if (y < 0)
		{
			bottom = -y;
			y = 0;
		}
		x += app.scr_ofs_x;// 画面の中心
		y += app.scr_ofs_y;
		// Shrunk sprites stay centred horizontally and anchored at their feet. With sizX = sizY =
		// 60, no clipping and zoom 50: x += 30 - 30*50/100 = 15 and y += 60 - 60*50/100 = 30.
		if (zoom < 100)
		{
			if (zoom < 1) return;
			x += sizX / 2 - (sizX / 2 - posZ) * zoom / 100;
			y += sizY - (sizY - bottom) * zoom / 100;
		}
		if (bottom < 0 || posZ < 0) return;
		// Returns when one pixel or less would remain after clipping.
		if (sizY - bottom <= 1 || sizX - posZ <= 1) return;
		if (idx == -1 || shared_data.all_img[idx] == -1) return;
		
		// Source position and size are passed at half value while zoom is doubled. For example, sx
		// = 40 with posZ = 10 becomes source x 25.
		SprReq(
			shared_data.all_img[idx],// 画像
			x, y,// 表示座標
			(sx + posZ) / 2, (sy + bottom) / 2,// 画像の位置
			(sizX - posZ) / 2, (sizY - bottom) / 2,// サイズ
			0, 0, zoom * 2, zoom * 2,// 補正量、補正サイズ
			0, pri, 0);
	}

	/// <summary>
	/// Decides whether slot num may be drawn in the main character pass. The acting slot is hidden
	/// unless ply_act_flg is 4 or 11. While an effect of kind 3 or 4 is running, only slot 1 stays
	/// visible.
	/// </summary>
	private bool obj_draw_chk(GameLib app, int num)
	{
		if (num == app.ply_act_num && app.ply_act_flg != 4 && app.ply_act_flg != 11)
		{
			return false;
		}
		else if (app.ply_efe_cnt >= 0)
		{
			if (num != 1 && (app.ply_efe_num == 3 || app.ply_efe_num == 4))// ---begin efect model
			{
				return false;
			}
		}
		return true;
	}

	// 表示チェック
	private int ply_disp_chk(GameLib app, int num)
	{
		// A character must have bit 0 of gchr_flg set and be of character type 1 to count as
		// shown. Otherwise the result is -1.
		if ((app.gchr_flg[num] & 1) == 0) return -1;
		if (app.gchr_char_type[num] != 1 /* CHAR_TYPE_PLAYER */) return -1;
		return 1;
	}

	/* 最終表示処理 */
	// mode 0:addspr  1:添付のみ
	private void gctrl_char_disp(GameLib app, int mode)
	{
		// mode 0 queues every layer and clears the up-display list. Any other mode only replays
		// that list and the checkpoint items.
		int a, b, mode2 = 0, obx, oby, php;

		if (mode == 0)
		{
			app.gchr_up_disp_cnt = 0;

			// キャラクター
			for (a = app.eveChrCnt - 1; a >= 0; a--)
			{
				int quit_f = 0;
				if (a == app.plyIdx && app.ply_efe_num >= 3)
				{
					quit_f = 1;
				}
				if (quit_f == 0 && a != app.ply_sub_num)
				{
					if (ply_npc_chk(app) == 0 || ply_npc_get(app) != a)
					{
						if (obj_draw_chk(app, a))
						{
							if (mode2 == 0 && ply_disp_chk(app, a) > 0) mode2 = 1;
							// The NPC and then the support character are queued just before the
							// player, at the player's turn in the loop.
							if (a == app.plyIdx && ply_npc_chk(app) != 0)// NPCキャラクター表示
							{
								gctrl_gchr_disp(app, ply_npc_get(app));
							}
							// サポートキャラクター表示
							if (a == app.plyIdx && gchr_chk_life(app, app.ply_sub_num))
							{
								gctrl_gchr_disp(app, app.ply_sub_num);
							}
							if (gchr_chk_life(app, a)) gctrl_gchr_disp(app, a);
						}
					}
				}
			}

			// Sorts and transfers the requests counted so far. The same pair follows each group
			// below, so each group is handled as its own batch after the one before.
			SprReqSort(0, shared_data.spr_req_cnt);
			SprReqTrans(0, shared_data.spr_req_cnt, 1);

			// effect model

			if (app.ply_efe_cnt >= 0)
			{
				// Effect kinds 3 and 4 end the whole mode 0 pass here, skipping the actor, damage
				// marks, item marks and the final transfer.
				if (app.ply_efe_num == 3 || app.ply_efe_num == 4)// ---begin efect model
				{
					return;
				}
			}

			if (app.ply_act_num > 0)
			{
				// The acting character is drawn in a later batch than the other characters, but
				// only for ply_act_flg 6 or 7 or when bits 4 or 8 of scr_hensu[3500] are set.
				if (app.ply_act_flg == 7 || app.ply_act_flg == 6 || (app.scr_hensu[3500] & 12) != 0)
				{
					gctrl_gchr_disp(app, app.ply_act_num);
				}
			}

			SprReqSort(0, shared_data.spr_req_cnt);
			SprReqTrans(0, shared_data.spr_req_cnt, 1);

			// damage effect
			for (b = 0; b < 10; b++)
			{
				if (app.brk_hit_cnt[b] <= 0) continue;

				php = dam_ptn_tbl[app.brk_hit_atr[b]];
				// For attribute 1, the pattern alternates between two frames with the counter's
				// parity. For example, a count of 5 uses dam_ptn_tbl[1] + 1.
				if (app.brk_hit_atr[b] == 1) php += app.brk_hit_cnt[b] & 1;

				obx = app.brk_chr_x[b] + 30 - app.scr_x;
				oby = app.brk_chr_y[b] + 30 - app.scr_y;
				// Pattern 396 takes its centring offset from row 5 of dam_cen_tbl. Every other
				// pattern uses the row of its attribute.
				if (php == 396)// 回復
				{
					obx -= dam_cen_tbl[5][0];
					oby -= dam_cen_tbl[5][1];
				}
				else
				{
					obx -= dam_cen_tbl[app.brk_hit_atr[b]][0];
					oby -= dam_cen_tbl[app.brk_hit_atr[b]][1];
				}
				draw_chr(app, 33, obx, oby, php, oby);

				// The countdown pauses while a menu or magic selection is open, and also while
				// scr_flg[36] is set unless scr_flg[1653] is set too.
				if (app.scr_flg[36] == 0 || app.scr_flg[1653] != 0)
				{
					if (app.mnuFlg == 0 && app.magSelFlg == 0) app.brk_hit_cnt[b]--;
				}
			}

			SprReqSort(0, shared_data.spr_req_cnt);
			SprReqTrans(0, shared_data.spr_req_cnt, 1);

			// item dspcnt
			for (b = 0; b < 8; b++)
			{
				if (app.itemDspCnt[b] == 0) continue;
				// Items in their last 40 frames blink by skipping odd counts.
				if (app.itemDspCnt[b] <= 40 && ((app.itemDspCnt[b]) & 1) != 0) continue;

				php = app.itemDspEfe[b];
				// 画像(共通）
				draw_chr(app, 33,
					app.itemDspPosX[b] / 16 - app.scr_x,
					app.itemDspPosY[b] / 16 - app.scr_y,
					php, app.itemDspPosY[b] / 16 - app.scr_y);

			}
		}

		SprReqSort(0, shared_data.spr_req_cnt);
		SprReqTrans(0, shared_data.spr_req_cnt, 1);

		// 影響を受けない処理
		if (mode != 0)
		{
			// Replays the entries that gchr_up_disp stored during the mode 0 pass, in the order
			// they were added.
			for (a = 0; a < app.gchr_up_disp_cnt; a++)
			{
				draw_chr_sub(
					app,
					app.gchr_up_disp_img[a],
					app.gchr_up_disp_x[a], app.gchr_up_disp_y[a],
					app.gchr_up_disp_pat[a],
					app.gchr_up_disp_pri[a],
					app.gchr_up_disp_alp[a],
					app.gchr_up_disp_zom[a]);
			}
			bos_war_item_ckpt_draw(app);
		}
	}

	/// <summary>
	/// Uses the low 16 bits of gchr_stat_idx as the monster index. The result is 0 when bit 2 of
	/// status field 13 is set, and 1 otherwise.
	/// </summary>
	private int monster_shadow_disp_chk(GameLib app, int num)
	{
		int mode, up, vec;

		mode = 1;
		up = app.gchr_stat_idx[num];
		vec = up & 65535;
		if ((monster_status_get(app, vec, 13) & 2) != 0) mode = 0;
		return mode;
	}

	/// <summary>
	/// Tests whether an object overlaps any view. mod 0 uses character sizes and mod 1 uses
	/// projectile sizes. Each view rectangle is widened by ofs on every side and by a further 60 to
	/// the left and top.
	/// </summary>
	private bool chk_scr_area(GameLib app, int num, int x, int y, int ofs, int mod)
	{
		int num1, num2, a;

		if (mod == 0)
		{
			// Low slots while scr_flg[15] is set, the acting character and characters with flag
			// 8192 are always treated as inside.
			if ((num < 2 && app.scr_flg[15] != 0) ||
				(app.ply_act_num == num || (app.gchr_flg[num] & 8192) != 0))
				return true;
			num1 = app.gchr_atr_size_x[num];
			num2 = app.gchr_atr_size_y[num];
			// A character without a set width falls back to a 60 by 60 box.
			if (num1 <= 0) num1 = num2 = 60;
		}
		else
		{
			num1 = app.tama_size_x[num];
			num2 = app.tama_size_y[num];
		}
		// Views 0 to scr_hensu[290] inclusive are checked. With a view at x 0 and width 320, ofs
		// 60 and size 60, any x from -179 to 379 passes horizontally.
		for (a = 0; a <= app.scr_hensu[290]; a++) // システム数値で最大値
		{
			if (x + num1 > app.v2_scr_x[a] - ofs - 60 &&
				x < app.v2_scr_x[a] + ofs + app.v2_scr_put_dot_size_x[a] &&
				y + num2 > app.v2_scr_y[a] - ofs - 60 &&
				y < app.v2_scr_y[a] + ofs + app.v2_scr_put_dot_size_y[a])
				return true;
		}
		return false;
	}

	// img:画像Idx   x,y:表示座標   pat:ポイント座標   pri:プライオリティ
	// alpha:透明度 0-100   zom:ズーム 0-100
	private void gchr_up_disp(GameLib app, int img, int x, int y, int pat, int pri, int alp, int zom)
	{
		int num = app.gchr_up_disp_cnt;
		if (num < 0 || num >= 8) return;
		app.gchr_up_disp_img[num] = (short)img;
		app.gchr_up_disp_pat[num] = (short)pat;
		app.gchr_up_disp_x[num] = (short)x;
		app.gchr_up_disp_y[num] = (short)y;
		app.gchr_up_disp_pri[num] = (short)pri;
		app.gchr_up_disp_alp[num] = (short)alp;
		app.gchr_up_disp_zom[num] = (short)zom;
		app.gchr_up_disp_cnt++;
	}

	// キャラクター表示
	private void gctrl_gchr_disp(GameLib app, int num)
	{
		int x, y, pat, shadow_flg = 0, ptrn, flg;
		int ch, dms;

		int shaSiz = 2, shadow_mode, old_flg;

		int up;

		x = y = 0;
		// A character at (0,0) is treated as absent.
		if (app.gchr_x[num] == 0 && app.gchr_y[num] == 0) return;
		if (num < 2 && app.scr_hensu[269 + num] < 0) return;

		// With flag 256 set, the character is shown only on odd sysTim frames, which makes it
		// blink.
		if ((app.gchr_flg[num] & 256) != 0 && (app.sysTim & 1) == 0) return;

		app.chr_disp_off_x = app.chr_disp_off_y = 0;

		shadow_mode = monster_shadow_disp_chk(app, num);

		int scr_auto_flg = 0, scr_pri_auto_flg = 0, scr_pri_auto_num = -1;

		ptrn = app.gchr_muki[num];
		// Direction 127 is treated as direction 3.
		if (ptrn == 127) ptrn = 3;
		dms = 100;

		old_flg = 0;
		int up_disp_flg = 0;
		int outarea_slide = 0;
		if (num < 2)
		{
			if (app.chr_ptn_lock_wait[num] > 0) app.chr_ptn_lock_wait[num]--;
			flg = app.draw_fall_line_fall[num];
		}
		else flg = app.draw_fall_line;
		if (app.ply_act_num == num) outarea_slide = 60;
		// A non-zero draw_chr_line means a fall is in progress. The zoom targets then use the fall
		// zoom instead of the default 100.
		if (app.draw_chr_line != 0)
		{
			if (app.draw_chr_zoom_idx == num || app.draw_chr_zoom_idx_sub == num || (num < 2 && (app.scr_hensu[3500] & 4096) != 0))
			{
				if (num < 2) dms = app.draw_chr_zoom_fall[num];
				else dms = app.draw_chr_zoom;
			}
		}

		// A talk direction, when set, overrides the facing direction.
		if (app.gchr_talk_flg[num] != -1) ptrn = app.gchr_talk_flg[num];

		// Required before a PC image is queued or the normal pattern is drawn. The acting
		// character gets a 60-dot margin on the left, right and top, but never below the bottom
		// edge.
		if (app.gchr_x[num] >= app.scr_min_x - outarea_slide && app.gchr_x[num] < app.scr_max_x + outarea_slide &&
			app.gchr_y[num] >= app.scr_min_y - outarea_slide && app.gchr_y[num] < app.scr_max_y)
			scr_auto_flg = 1;

		if (num < 2)
		{
			scr_pri_auto_num = num;
			if (chk_ply_spc(app, app.plyIdx, 0) != 0) scr_pri_auto_flg = 1;
		}

		if ((app.gchr_flg[num] & 32) == 0)
		{
			if (app.gchr_image_num[num] != 0 && chk_scr_area(app, num, app.gchr_x[num], app.gchr_y[num], 60, 0))
			{
				x = app.gchr_x[num] - app.scr_x;
				y = app.gchr_y[num] - app.scr_y;
				y -= app.gchr_z[num] / 32;
				if (app.gchr_add_pru_cnt[num] != 0) x += app.gchr_add_pru[num];// 追加補正
				if (gchr_shadow_disp(app, num, app.gchr_x[num], app.gchr_y[num]) > 0) shaSiz = 1;
				if (app.gchr_image_num[num] >= 64)// PCキャラクター
				{
					shadow_flg = app.image_ptn[app.gchr_image_num[num]];
					// A pattern word with bit 15 clear selects a row of chr_ptn_tbl, and the
					// column is direction*4 + animation count/6. For example, direction 2 with
					// count 13 gives column 10. With bit 15 set, the low 15 bits are the pattern
					// itself.
					if ((shadow_flg & 0x8000) == 0) shadow_flg = chr_ptn_tbl[shadow_flg & 0x7fff][
						ptrn * 4 + app.gchr_ptn_cnt[num] / 2 / 3];
					else shadow_flg &= 0x7fff;
					if (num == app.chr_eve_num || num == app.chr_eve_num_sub)
					{
						// During a fall, the clip line is moved to the fall line in screen space
						// and the zoom shrinks each frame while above 10: by 7 when taken from the
						// fall table, otherwise by 3. For example, 100 becomes 97.
						if (flg != 0)
						{
							var zoo = app.draw_chr_zoom;
							int fall_idx = -1;
							if (num == app.chr_eve_num_sub)
							{
								if (app.chr_eve_num == 0)
								{
									fall_idx = app.chr_eve_num;
									zoo = app.draw_chr_zoom_fall[fall_idx];
								}
								app.draw_chr_zoom_idx_sub = num;
							}
							else
							{
								app.draw_chr_zoom_idx = num;
							}
							app.draw_chr_line = flg - (app.scr_y + app.chr_eve_fal_siz);
							app.gchr_dam_cnt[num] = 0;
							if (fall_idx != -1)
							{
								app.draw_chr_line = flg - app.scr_y;
								if (zoo > 10) zoo -= 7;// 割合補正 
							}
							else
							{
								app.draw_chr_line = flg - app.scr_y;
								if (zoo > 10) zoo -= 3;// 割合補正 
							}
							app.draw_chr_zoom = zoo;
							shaSiz = 1;
						}
					}
					if (scr_auto_flg != 0)
					{
						var bb = app.gchr_image_num[num];
						var cc = chr_ptn_idx_tbl[bb][1];
						draw_chr_sub(app, cc, x, y, shadow_flg, -100, 100, dms);
					}
					// Restores the clip line to the full height so later sprites are not cut at
					// the fall line.
					app.draw_chr_line = app.scr_put_dot_size_y;
				}
				else  // モンスターキャラクター
				{
					int spos;

					ch = ply_npc_get(app);

					// 主人公がサポートNPC
					spos = 0;
					// The support character and the active NPC are drawn with a priority 2 less
					// than their y.
					if (num == app.ply_sub_num || (ch > 0 && ch == num))
					{
						spos = -2;
					}

					// Other character types are skipped on frames with an odd damage counter, so
					// they blink while hit.
					if (app.gchr_char_type[num] == 1 || app.gchr_move_type[num] == 9 || app.gchr_char_type[num] == 3 ||
						app.gchr_char_type[num] == 8 || app.gchr_char_type[num] == 10 || (app.gchr_dam_cnt[num] & 1) == 0)
					{
						int ply_draw_flg = 0;
						// プレイキャラ
						if (num < 2 && app.scr_flg[37] != 0)
						{
							if (num == app.plyIdx || (app.scr_hensu[3500] & 2) == 0)
							{
								if (num == app.plyIdx)
								{
									var ee = 106;
									shadow_flg = chr_ptn_tbl[41][
										ptrn * 4 + app.gchr_ptn_cnt[num] / 2 / 3];
									var ff = chr_ptn_idx_tbl[ee][1];
									draw_chr_sub(app, ff, x - 30, y - 30, shadow_flg, y + spos, 100, dms);
								}
								shaSiz = 0;
								if (app.gchr_dmg[num] >= 0)
								{
									if (app.scr_hensu[11] != num) old_flg |= 1;//戦闘敵
								}
								if (app.gchr_change[num] >= 0) old_flg |= 2; // アイテム箱
								if (scr_pri_auto_num != -1) old_flg |= 4; //触れられ
								ply_draw_flg = 1;
							}
						}
						if (ply_draw_flg == 0)
						{
							// リアルモードキャラ表示
							if (app.scr_flg[37] != 0 && ch > 0 && ch == num && ply_npc_act_chk(app) != 0) shaSiz = 0;
							else
							{
								if (app.gchr_move_type[num] == 0)
								{
									// Slot image_ptn[1] picks the image per slot: 32+num normally,
									// 34+num when the bits tested in scr_hensu[3500] are set (mask
									// 12 for slot 0, 4 for slot 1), and 36+num with direction from
									// ply_fmov_muki when its bit 4 is set.
									app.image_ptn[1] = (short)(32 + num);// 通常
									up = 12;
									if (num == 1) up = 4;
									if ((app.scr_hensu[3500] & up) != 0)
									{
										app.image_ptn[1] = (short)(34 + num);
										if (num == app.ply_act_num)
										{ // 歩行アクターは本人同一ポインタ
											// Sharing the player's animation counter keeps the
											// walking actor in step with the player.
											app.gchr_ptn_cnt[num] = app.gchr_ptn_cnt[app.plyIdx];
											shaSiz = 1;
										}
									}
									else if ((app.ply_fmov_muki[num] & 4) != 0)
									{
										app.image_ptn[1] = (short)(36 + num);
										ptrn = app.ply_fmov_muki[num] & 3;
									}
									if (num == app.chr_eve_num || num == app.chr_eve_num_sub)
									{
										if (flg != 0)
										{
											var gg = app.draw_chr_zoom;
											if (num < 2)
											{
												gg = app.draw_chr_zoom_fall[num];
											}
											if (num == app.chr_eve_num_sub)
											{
												app.draw_chr_zoom_idx_sub = num;
											}
											else
											{
												app.draw_chr_zoom_idx = num;
											}
											app.gchr_dam_cnt[num] = 0;
											if (num < 2)
											{
												app.draw_chr_line = flg - app.scr_y;
												if (gg > 10) gg -= 7;// 割合補正 
											}
											else
											{
												app.draw_chr_line = flg - app.scr_y;
												if (gg > 10) gg -= 3;// 割合補正 
											}
											if (num < 2)
											{
												app.draw_chr_zoom_fall[num] = gg;
											}
											else
											{
												app.draw_chr_zoom = gg;
											}
											shaSiz = 1;
										}
									}
								}
								
							}
						}
					
						if (shaSiz > 0)
						{
							if (scr_auto_flg != 0)
							{
								pat = app.image_ptn[app.gchr_image_num[num]];
								if (num >= 2 && app.gchr_image_num[num] < 64)
								{
									if (app.gchr_spc[num] == 9 && ply_npc_chk(app) != 0 && (app.ply_npc_muki & 4) != 0) pat = 1;
								}
								if (num < 2)// キー入力中は方向を固定
								{
									// While a direction lock or slide key is held, the facing
									// comes from the key vector. Bit 4 of the vector selects image
									// 36+num, and the result is written back to gchr_muki so it
									// persists.
									if (app.chr_ptn_lock[num] != 0L || app.suberi_key[num] != 0)
									{
										if (app.chr_ptn_lock[num] != -1L || app.suberi_key[num] != 0)
										{
											int kcL;
											if (app.suberi_key[num] != 0) kcL = (int)app.suberi_key[num];
											else kcL = (int)app.chr_ptn_lock[num];
											kcL = key_vect_get(kcL);
											if (kcL != -1)
											{
												if ((app.scr_hensu[3500] & 12) != 0) kcL &= 3;
												else if ((kcL & 4) != 0)
												{ // アナログ最大値
													app.image_ptn[1] = (short)(36 + num);
													kcL &= 3;
												}
												else app.image_ptn[1] = (short)(32 + num);
												pat = app.image_ptn[app.gchr_image_num[num]];
												ptrn = kcL & 15;
												app.gchr_muki[num] = (sbyte)ptrn;
											}
										}
									}
								}
								if ((pat & 0x8000) == 0) pat = chr_ptn_tbl[pat & 0x7fff][
									ptrn * 4 + app.gchr_ptn_cnt[num] / 2 / 3];
								else pat &= 0x7fff;


								int ptn_scl;
								ptn_scl = 100;
								// The alpha value passed is 100, halved to 50 while chk_ply_spc
								// reports the player slot. While gchr_mtk_cnt is positive it is
								// also cut to 75% on alternate two-frame spans, for example 50
								// becomes 37.
								if (scr_pri_auto_flg != 0) ptn_scl = 50;
								if (app.gchr_mtk_cnt[num] > 0 && (app.sysTim >> 1 & 1) != 0) ptn_scl = ptn_scl * 75 / 100;

								int kj = -1;
								// Only the player slot may use the pattern-control drawer, which
								// is placed at (x+30, y+59).
								if (num == app.plyIdx) kj = gchr_ptn_ctrl_idx_get(app, num);
								if (kj != -1) gchr_ptn_ctrl_draw(app, kj, x + 30, y + 59, y + spos, 100, dms);
								else
								{
									var kh = chr_ptn_idx_tbl[app.gchr_image_num[num]][1];
									// Flag2 bit 32 makes the character use its own gchr_alpha
									// instead of the computed value.
									if ((app.gchr_flg2[num] & 32) != 0)
									{
										draw_chr_sub(app, kh, x, y, pat, y + spos, app.gchr_alpha[num], dms);
									}
									else if (up_disp_flg != 0)
									{
										gchr_up_disp(app, kh, x, y, pat, y + spos, ptn_scl, dms);
									}
									else
									{
										draw_chr_sub(app, kh, x, y, pat, y + spos, ptn_scl, dms);
									}
								}
								if (app.gchr_dmg[num] >= 0)
								{
									if (app.scr_hensu[11] != num) old_flg |= 1;//戦闘敵
								}
								if (app.gchr_change[num] >= 0) old_flg |= 2; // アイテム箱
								if (scr_pri_auto_num != -1) old_flg |= 4; //触れられ
							}
						}
						app.draw_chr_line = app.scr_put_dot_size_y;
					}

				}
			}
		}
		// Display offsets are cleared both before and after so they never carry over to the next
		// character.
		app.chr_disp_off_x = app.chr_disp_off_y = 0;
	}

	private void ply_efe_draw_clr(GameLib app)
	{
		// Resets the ply_plt_cnt counter to zero.
		app.ply_plt_cnt = 0;
	}
}
