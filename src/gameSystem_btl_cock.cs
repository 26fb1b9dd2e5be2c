/*
 * Runs the battle command cockpit: a ten-slot queue of delayed 2D particle effects, the semi-auto
 * action caption, lookups on the command ordering tables, and the per-phase drawing of the command
 * panel, flee prompt and target hit areas. Effect requests go into app.draw_2d_req_efe_tbl through
 * draw_2d_req and are spawned by draw_2d_req_draw, so draw_2d_req_init must mark the slots free
 * first. btl_cock_draw reads the battle phase and flags from the GameLib work object, registers
 * input regions with sys_key_req, sets the isDrawBtn_* flags and steps btl_menu_move_time toward 0
 * or 3. btl_moji_disp draws and advances the message log and counts down moji_time.
 */
using System;
using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// Position-to-command table: getBtlCmd reads it by position and retBtlCmd searches it in
	/// reverse.
	/// </summary>
	private int[] btl_cmd_narabi_tbl;

	/// <summary>
	/// Remap table used by chgBtlCmd; indices outside it pass through unchanged.
	/// </summary>
	private int[] btl_cmd_change_tbl;

	private int[] btl_cmd_narabi_tbl2;

	private int[] btl_cmd_change_tbl2;

	/// <summary>
	/// Japanese command labels by icon index; an empty entry means no label plate is drawn.
	/// </summary>
	private string[] btl_cmd_name;

	private string[] e_btl_cmd_name;

	private short[] menu_bup_start_tbl;

	/// <summary>
	/// Rows of (effect, delay) pairs, selected by effect numbers of 510 and above, each row ending
	/// with an effect value of -1.
	/// </summary>
	private int[][] anime_link_tbl;

	/// <summary>
	/// Key ids: row 0 holds one per command icon, row 1 the escape button.
	/// </summary>
	private int[][] b_key_tbl;

	/// <summary>
	/// Six area ids scanned in order when enemy targets are listed in phase 7.
	/// </summary>
	private int[] b_chk_area;

	/// <summary>
	/// Maps a battle character's image number to its icon pattern.
	/// </summary>
	private int[] mon_icon_tbl;

	/// <summary>
	/// Per-item rows; column 1 is compared with the same targeting values as skill column 3.
	/// </summary>
	private int[][] item_effect_no_tbl;

	/// <summary>
	/// Offset added to an icon's position to place its name plate.
	/// </summary>
	private static readonly int BtlCmdNameOfX;

	private static readonly int BtlCmdNameOfY;

	/// <summary>
	/// Choice labels for the Japanese flee prompt.
	/// </summary>
	private static string[] esc_ask_str;

	private static string[] e_esc_ask_str;

	/// <summary>
	/// Leader effect descriptions indexed by app.leader_kouka, which is -1 when none is shown.
	/// </summary>
	private static readonly string[] emy_leader_setumei_tbl;

	private static readonly string[] e_emy_leader_setumei_tbl;

	/// <summary>
	/// Queues one effect, or for numbers 510 and up every effect in anime_link_tbl[efe_no - 510],
	/// e.g. 512 reads row 2 and a pair (-40, 6) queues effect 40 with a 6-frame delay. Direct
	/// requests get delay 0. A request is dropped when all ten slots are taken.
	/// </summary>
	private void draw_2d_req(gameSystem.GameLib app, int efe_no, int x, int y)
	{
		int i;
		if (efe_no >= 510)
		{
			int slot;
			int ani_no = efe_no - 510;
			i = 0;
			// The -1 terminator is tested before sign flipping, so -1 always ends the row and any
			// other negative entry is stored as its absolute value.
			while (this.anime_link_tbl[ani_no][i * 2] != -1)
			{
				efe_no = this.anime_link_tbl[ani_no][i * 2];
				if (efe_no < 0)
				{
					efe_no *= -1;
				}
				// A slot is free when column 0 is -1; the first free one is used.
				for (slot = 0; slot < 10; slot++)
				{
					if (app.draw_2d_req_efe_tbl[slot][0] == -1)
					{
						app.draw_2d_req_efe_tbl[slot][0] = efe_no;
						app.draw_2d_req_efe_tbl[slot][1] = x;
						app.draw_2d_req_efe_tbl[slot][2] = y;
						app.draw_2d_req_efe_tbl[slot][3] = this.anime_link_tbl[ani_no][1 + i * 2];
						// Only the linked branch increments req_efe_idx.
						this.req_efe_idx++;
						break;
					}
				}
				i++;
			}
		}
		else
		{
			i = 0;
			while (i < 10)
			{
				if (app.draw_2d_req_efe_tbl[i][0] == -1)
				{
					app.draw_2d_req_efe_tbl[i][0] = efe_no;
					app.draw_2d_req_efe_tbl[i][1] = x;
					app.draw_2d_req_efe_tbl[i][2] = y;
					app.draw_2d_req_efe_tbl[i][3] = 0;
					return;
				}
				i++;
			}
		}
	}

	/// <summary>
	/// Marks all ten slots free with no delay; draw_2d_req depends on the -1 markers set here.
	/// </summary>
	private void draw_2d_req_init(gameSystem.GameLib app)
	{
		for (int i = 0; i < 10; i++)
		{
			app.draw_2d_req_efe_tbl[i][0] = -1;
			app.draw_2d_req_efe_tbl[i][1] = -1;
			app.draw_2d_req_efe_tbl[i][2] = -1;
			app.draw_2d_req_efe_tbl[i][3] = 0;
		}
	}

	/// <summary>
	/// Each call counts as one frame: a slot with a delay loses one, and a slot at zero spawns its
	/// effect and is freed, so delay 2 spawns on the third call.
	/// </summary>
	private void draw_2d_req_draw(gameSystem.GameLib app, float z = 0f)
	{
		int bk_cam_layer = this.cam_layer;
		// cam_layer is forced to 2 for efe_particle_set and put back afterwards, so the caller's
		// layer survives.
		this.cam_layer = 2;
		for (int i = 0; i < 10; i++)
		{
			if (app.draw_2d_req_efe_tbl[i][0] != -1)
			{
				if (app.draw_2d_req_efe_tbl[i][3] != 0)
				{
					app.draw_2d_req_efe_tbl[i][3]--;
				}
				else
				{
					this.efe_particle_set(app.draw_2d_req_efe_tbl[i][0], app.draw_2d_req_efe_tbl[i][1], app.draw_2d_req_efe_tbl[i][2], z, 0f, 1f, 1f, 0f, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), "2D");
					app.draw_2d_req_efe_tbl[i][0] = -1;
				}
			}
		}
		this.cam_layer = bk_cam_layer;
	}

	/// <summary>
	/// Rebuilds app.semi_auto_msg for party slot idx. scr_hensu[269 + idx] gives the character
	/// number, scr_hensu[984 + chr] the stored action type and scr_hensu[992 + chr] the stored item
	/// or skill number. Types 0, 6 and 8 get fixed labels, 5 an item name, 1 and 4 a skill name;
	/// any other type leaves the string empty.
	/// </summary>
	private void semi_auto_msg_get(gameSystem.GameLib app, int idx)
	{
		int chr = app.scr_hensu[269 + idx];
		app.semi_auto_msg = string.Empty;
		if (app.scr_hensu[984 + chr] == 0)
		{
			if (gameSystem.japan)
			{
				app.semi_auto_msg += "通常攻撃";
			}
			else
			{
				app.semi_auto_msg += "Attack";
			}
		}
		else if (app.scr_hensu[984 + chr] == 6)
		{
			if (gameSystem.japan)
			{
				app.semi_auto_msg += "ガード";
			}
			else
			{
				app.semi_auto_msg += "Guard";
			}
		}
		else if (app.scr_hensu[984 + chr] == 8)
		{
			if (gameSystem.japan)
			{
				app.semi_auto_msg += "逃走";
			}
			else
			{
				app.semi_auto_msg += "Flee";
			}
		}
		else if (app.scr_hensu[984 + chr] == 5)
		{
			// Refills the shared have_item_list with held items (0 to 59) whose item_dat_tbl
			// column 0 has bit 128, so the stored item is looked up in that filtered list.
			app.have_item_list_max = 0;
			for (int i = 0; i < 60; i++)
			{
				if (app.scr_flg[660 + i] > 0 && (this.item_dat_tbl[i][0] & 128) != 0)
				{
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
			int listIdx = this.have_item_list_idx_get(app, app.scr_hensu[992 + chr], 5);
			if (listIdx != -1)
			{
				if (gameSystem.japan)
				{
					app.semi_auto_msg += gameSystem.item_nam_tbl[app.scr_hensu[992 + chr]];
				}
				else
				{
					app.semi_auto_msg += gameSystem.e_item_nam_tbl[app.scr_hensu[992 + chr]];
				}
			}
			else if (gameSystem.japan)
			{
				app.semi_auto_msg += "アイテム";
			}
			else
			{
				app.semi_auto_msg += "Item";
			}
		}
		else if (app.scr_hensu[984 + chr] == 1 || app.scr_hensu[984 + chr] == 4)
		{
			bool flag = false;
			int zoku_bit = 0;
			// Builds a bit mask from use_zoku_tbl; values 0 and 3 give 1 | 8 = 9.
			this.use_zoku_set(app, chr, 0);
			for (int i = 0; i < app.use_zoku_max; i++)
			{
				zoku_bit |= 1 << app.use_zoku_tbl[i];
			}
			// Type 4 fills the skill list in mode 1, type 1 in mode 5, before the stored skill is
			// searched in it.
			if (app.scr_hensu[984 + chr] == 4)
			{
				this.use_skill_list_set(app, zoku_bit, chr, 1);
			}
			else
			{
				this.use_skill_list_set(app, zoku_bit, chr, 5);
			}
			int listIdx = this.have_item_list_idx_get(app, app.scr_hensu[992 + chr], app.scr_hensu[984 + chr]);
			if (listIdx != -1)
			{
				// A listed skill still falls back to the generic label when column 8 is 22 and
				// living_chr_get(app, 0) equals btl_ply_max, or when column 8 is 117 while escape
				// is not allowed.
				if ((this.skill_data_tbl[app.have_item_list[listIdx]][8] != 22 || this.living_chr_get(app, 0) != app.btl_ply_max) && (this.skill_data_tbl[app.have_item_list[listIdx]][8] != 117 || app.btl_esc_flg))
				{
					// The cost check uses SP, or BP when any of the low three bits of column 1 of
					// the skill at app.skillIdxSta are set, and passes only when skill_use_chk
					// returns 0.
					int sp = app.btl_chr_sp_write[idx];
					if ((this.skill_data_tbl[app.skillIdxSta][1] & 7) != 0)
					{
						sp = app.btl_chr_bp_write[idx];
					}
					if (this.skill_use_chk(app, chr, app.skillIdxSta, sp, 1) == 0)
					{
						if (gameSystem.japan)
						{
							app.semi_auto_msg += gameSystem.skill_name_tbl[app.scr_hensu[992 + chr]];
						}
						else
						{
							app.semi_auto_msg += gameSystem.e_skill_name_tbl[app.scr_hensu[992 + chr]];
						}
					}
					else
					{
						flag = true;
					}
				}
				else
				{
					flag = true;
				}
			}
			else
			{
				flag = true;
			}
			if (flag)
			{
				if (gameSystem.japan)
				{
					if (app.scr_hensu[984 + chr] == 4)
					{
						app.semi_auto_msg += "魔法";
					}
					else
					{
						app.semi_auto_msg += "ビートスキル";
					}
				}
				else if (app.scr_hensu[984 + chr] == 4)
				{
					app.semi_auto_msg += "Magic";
				}
				else
				{
					app.semi_auto_msg += "Skill";
				}
			}
		}
	}

	/// <summary>
	/// Draws an icon pulsing between 100% and 115%, kept centred on its normal box: with sizex 68
	/// at zoom 115, zoom_w is 78 and zoom_x is x - 5. The highlight frame with a 3-pixel margin is
	/// drawn only when idx is -1.
	/// </summary>
	private void drawSelectIconScale(int no, int x, int y, int cutx, int cuty, int sizex, int sizey, int cenx, int ceny, int zoomx, int zoomy, int turn, int pri, int flg, int alpha, int rgb_alpha, int idx = -1)
	{
		int zoom = (int)this.getAmplitude(100f, 115f, 1f, 0);
		int zoom_w = sizex * zoom / 100;
		int zoom_h = sizey * zoom / 100;
		int zoom_x = x + sizex / 2 - zoom_w / 2;
		int zoom_y = y + sizey / 2 - zoom_h / 2;
		this.SprReqSub(no, zoom_x, zoom_y, cutx, cuty, sizex, sizey, 0, 0, zoom, zoom, 0, -1, 0, 100, rgb_alpha);
		gameSystem.GameLib app = Glb.Wk.game_system.gameLibWork;
		if (idx == -1)
		{
			this.window_draw(app, zoom_x - 3, zoom_y - 3, zoom_w + 6, zoom_h + 6, 256, 11, 100);
		}
	}

	/// <summary>
	/// Returns -1 for positions outside the table.
	/// </summary>
	private int getBtlCmd(int idx)
	{
		int result = -1;
		if (idx >= 0 && idx < this.btl_cmd_narabi_tbl.Length)
		{
			result = this.btl_cmd_narabi_tbl[idx];
		}
		return result;
	}

	/// <summary>
	/// Returns the first position holding command idx, or -1 when none does.
	/// </summary>
	private int retBtlCmd(int idx)
	{
		int result = -1;
		for (int i = 0; i < this.btl_cmd_narabi_tbl.Length; i++)
		{
			if (idx == this.btl_cmd_narabi_tbl[i])
			{
				result = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the remapped value, or idx itself when it is out of range.
	/// </summary>
	private int chgBtlCmd(int idx)
	{
		if (idx >= 0 && idx < this.btl_cmd_change_tbl.Length)
		{
			idx = this.btl_cmd_change_tbl[idx];
		}
		return idx;
	}

	private int getBtlCmd2(int idx)
	{
		int result = -1;
		if (idx >= 0 && idx < this.btl_cmd_narabi_tbl2.Length)
		{
			result = this.btl_cmd_narabi_tbl2[idx];
		}
		return result;
	}

	private int retBtlCmd2(int idx)
	{
		int result = -1;
		for (int i = 0; i < this.btl_cmd_narabi_tbl2.Length; i++)
		{
			if (idx == this.btl_cmd_narabi_tbl2[i])
			{
				result = i;
				break;
			}
		}
		return result;
	}

	private int chgBtlCmd2(int idx)
	{
		if (idx >= 0 && idx < this.btl_cmd_change_tbl2.Length)
		{
			idx = this.btl_cmd_change_tbl2[idx];
		}
		return idx;
	}

	/// <summary>
	/// Nine-slice frame: the widths and heights of patterns 382 and 383 give the border and stretch
	/// units, the corners (378 to 381) stay at 100% and the edges and centre stretch.
	/// </summary>
	private void btl_cmd_base_draw(gameSystem.GameLib app, int x, int y, int wh, int ht)
	{
		int ptn_width = this.get_ptn_width(app, 383);
		int ptn_height = this.get_ptn_height(app, 382);
		int ptn_width2 = this.get_ptn_width(app, 382);
		int ptn_height2 = this.get_ptn_height(app, 383);
		// With wh 118, border 10 and unit 4, scale_x is 24.5 and movex rounds to 2450 percent.
		float scale_x = (wh - ptn_width * 2f) / ptn_width2;
		float scale_y = (ht - ptn_height * 2f) / ptn_height2;
		int movex = (int)(scale_x * 100f + 0.5f);
		int movey = (int)(scale_y * 100f + 0.5f);
		this.draw_ptn_sub2(app, 386, x + ptn_width, y + ptn_height, movex, movey, 0, 100, 100, 0, 0, 0, 0, 0, 0);
		this.draw_ptn_sub2(app, 382, x + ptn_width, y, movex, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
		this.draw_ptn_sub2(app, 384, x + ptn_width, y + ht - ptn_height, movex, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
		this.draw_ptn_sub2(app, 383, x, y + ptn_height, 100, movey, 0, 100, 100, 0, 0, 0, 0, 0, 0);
		this.draw_ptn_sub2(app, 385, x + wh - ptn_width, y + ptn_height, 100, movey, 0, 100, 100, 0, 0, 0, 0, 0, 0);
		this.draw_ptn_sub2(app, 378, x, y, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
		this.draw_ptn_sub2(app, 379, x + wh - ptn_width, y, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
		this.draw_ptn_sub2(app, 381, x + wh - ptn_width, y + ht - ptn_height, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
		this.draw_ptn_sub2(app, 380, x, y + ht - ptn_height, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
	}

	/// <summary>
	/// True only for an in-range index whose label in the current language is non-empty.
	/// </summary>
	private bool isDrawBtlCmdName(int idx)
	{
		bool result = false;
		string[] names = (!gameSystem.japan) ? this.e_btl_cmd_name : this.btl_cmd_name;
		if (idx >= 0 && idx < names.Length && !names[idx].Equals(string.Empty))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Draws a 100-pixel plate centred on x: caps 375 and 377 with middle 376 stretched between
	/// them. A cap width of 12 and middle unit of 4 give mid_w 76 and movex 1900. The text uses
	/// font size 15, and font_size is restored after.
	/// </summary>
	private void btl_cmd_name_draw(gameSystem.GameLib app, int idx, int x, int y)
	{
		if (this.isDrawBtlCmdName(idx))
		{
			int fontsize = this.font_size;
			this.font_size = 15;
			string str = (!gameSystem.japan) ? this.e_btl_cmd_name[idx] : this.btl_cmd_name[idx];
			int ptn_height = this.get_ptn_height(app, 375);
			int ptn_width = this.get_ptn_width(app, 375);
			int ptn_width2 = this.get_ptn_width(app, 376);
			int mid_w = 100 - ptn_width * 2;
			int movex = (int)((float)mid_w / ptn_width2 * 100f);
			this.draw_ptn_sub2(app, 376, x - mid_w / 2, y, movex, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
			this.draw_ptn_sub2(app, 375, x - mid_w / 2 - ptn_width, y, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
			this.draw_ptn_sub2(app, 377, x + mid_w / 2, y, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
			drawString_sub(app, str, x, y + (ptn_height - this.font_size) / 2, 1);
			this.font_size = fontsize;
		}
	}

	private void btl_cock_draw(gameSystem.GameLib app)
	{
		// Row 0 holds eight (pattern, x, y) triples for the command icons, those at x 860 on the
		// right and those at 10 (patterns 160 and 161) on the left; row 1 holds the escape button.
		int[][] cmd_pos_tbl = new int[][]
		{
			new int[]
			{
				157,
				860 + this.screen_ofx,
				216 + this.screen_ofy,
				100,
				860 + this.screen_ofx,
				384 + this.screen_ofy,
				115,
				860 + this.screen_ofx,
				132 + this.screen_ofy,
				161,
				10 - this.screen_ofx,
				492 + this.screen_ofy,
				99,
				860 + this.screen_ofx,
				300 + this.screen_ofy,
				98,
				860 + this.screen_ofx,
				468 + this.screen_ofy,
				158,
				860 + this.screen_ofx,
				552 + this.screen_ofy,
				160,
				10 - this.screen_ofx,
				402 + this.screen_ofy
			},
			new int[]
			{
				159,
				10 - this.screen_ofx,
				10 - this.screen_ofy
			}
		};
		// Bit 2048 of cptDrw suppresses the whole cockpit, auto indicator included.
		if ((app.cptDrw & 2048) != 0)
		{
			return;
		}
		if (!app.btl_auto_flg)
		{
			// Phase 2 is command input, 49 the flee prompt, 6 party targeting and 7 enemy
			// targeting.
			if (app.btl_pha == 2 && !app.bcombo_ply_flg && !app.btl_start_mov)
			{
				// The acting character is the head of btl_act_que_tbl; if any flag or equipment
				// check fails, the slide is reset to 0 instead of animated.
				if ((app.btl_chr_flg2[app.btl_act_que_tbl[0]] & 2304) == 0 && this.chr_soubi_chk(app, app.btl_act_que_tbl[0], 86) == 0 && (app.btl_chr_stat[app.btl_act_que_tbl[0]] & 32768) == 0 && this.chr_soubi_chk(app, app.btl_act_que_tbl[0], 104) == 0 && this.chr_soubi_chk(app, app.btl_act_que_tbl[0], 279) == 0)
				{
					// Only party members without flag bit 4 get the panel, though the slide below
					// still steps for anyone passing the check above.
					if (app.btl_act_que_tbl[0] < app.btl_ply_max && (app.btl_chr_flg[app.btl_act_que_tbl[0]] & 4) == 0)
					{
						this.set_font_type2(20);
						// btl_menu_move_time runs from 0 to 3, so right-side elements shift by up
						// to 387 pixels.
						int slide = app.btl_menu_move_time * 129;
						// Formation and leader banners are hidden while either message-log timer
						// runs.
						if (app.btl_msg_log_time == 0 && app.btl_msg_log_time2 == 0)
						{
							if (app.btl_jinkei_type > 0)
							{
								int scale;
								if (gameSystem.japan)
								{
									// Banner scale is text width plus 100 as a percentage of a
									// 184-pixel base: width 268 gives 200%.
									scale = (this.str_getWidth(gameSystem.jinkei_setumei_tbl[app.btl_jinkei_type - 1]) + 100) * 100 / 184;
								}
								else
								{
									scale = (this.str_getWidth(gameSystem.e_jinkei_setumei_tbl[app.btl_jinkei_type - 1]) + 100) * 100 / 184;
								}
								draw_ptn_sub(app, 243, 960 + this.screen_ofx - 184 * scale / 100 + slide, 96 - this.screen_ofy, scale, 100, 0);
								this.__setColor(app, 16777215);
								if (gameSystem.japan)
								{
									this._drawStringRight(gameSystem.jinkei_setumei_tbl[app.btl_jinkei_type - 1], 960 + this.screen_ofx - 24 + slide, 96 - this.screen_ofy + 4);
								}
								else
								{
									this._drawStringRight(gameSystem.e_jinkei_setumei_tbl[app.btl_jinkei_type - 1], 960 + this.screen_ofx - 24 + slide, 96 - this.screen_ofy + 4);
								}
							}
							if (app.leader_kouka != -1)
							{
								int scale;
								if (gameSystem.japan)
								{
									scale = (this.str_getWidth(gameSystem.emy_leader_setumei_tbl[app.leader_kouka]) + 100) * 100 / 184;
								}
								else
								{
									scale = (this.str_getWidth(gameSystem.e_emy_leader_setumei_tbl[app.leader_kouka]) + 100) * 100 / 184;
								}
								draw_ptn_sub(app, 244, -this.screen_ofx - slide, 96 - this.screen_ofy, scale, 100, 0);
								this.__setColor(app, 16777215);
								if (gameSystem.japan)
								{
									this._drawString(gameSystem.emy_leader_setumei_tbl[app.leader_kouka], -this.screen_ofx + 4 - slide, 96 - this.screen_ofy + 4);
								}
								else
								{
									this._drawString(gameSystem.e_emy_leader_setumei_tbl[app.leader_kouka], -this.screen_ofx + 4 - slide, 96 - this.screen_ofy + 4);
								}
							}
						}
						int semi_ofs = 0;
						// The caption moves 8 pixels right while the command-phase cursor rests on
						// the pattern 161 icon.
						if (0 <= app.selBtlBk && app.selBtlBk < 8 && cmd_pos_tbl[0][app.selBtlBk * 3] == 161 && app.btl_com_pha == 0)
						{
							semi_ofs = 8;
						}
						draw_ptn_sub(app, 244, 10 - this.screen_ofx + 68 - slide + semi_ofs, 492 + this.screen_ofy + 40, (this.str_getWidth(app.semi_auto_msg) + 100) * 100 / 184, 100, 0);
						this.__setColor(app, 16777215);
						this.set_font_type2(20);
						this._drawString(app.semi_auto_msg, 10 - this.screen_ofx + 68 + 4 - slide + semi_ofs, 496 + this.screen_ofy + 40);
						int name_idx = -1;
						int sel_x = -1;
						int sel_y = -1;
						this.btl_cmd_base_draw(app, 836 + this.screen_ofx + slide, 126 + this.screen_ofy, 118, 508);
						for (int i = 0; i < 8; i++)
						{
							int alpha = 100;
							// Recomputed per icon because the two left-column icons slide left by
							// 109 per step instead.
							slide = app.btl_menu_move_time * 129;
							if (cmd_pos_tbl[0][i * 3] == 160 || cmd_pos_tbl[0][i * 3] == 161)
							{
								slide = app.btl_menu_move_time * 109 * -1;
							}
							// Dimmed icons (alpha 50) are still drawn and still register their key
							// regions.
							if (cmd_pos_tbl[0][i * 3] == 100 && (app.btl_chr_flg2[app.btl_act_que_tbl[0]] & 33554432) != 0)
							{
								alpha = 50;
							}
							else if (cmd_pos_tbl[0][i * 3] == 115 && (app.scr_hensu[832 + app.scr_hensu[269 + app.btl_act_que_tbl[0]]] != 0 || app.scr_hensu[20] < 156 || (app.btl_chr_flg2[app.btl_act_que_tbl[0]] & 33554432) != 0))
							{
								alpha = 50;
							}
							else if (cmd_pos_tbl[0][i * 3] == 99 && app.scr_flg[142] != 0 && app.scr_hensu[18] * 3 + app.scr_hensu[19] == 7)
							{
								alpha = 50;
							}
							else if (cmd_pos_tbl[0][i * 3] == 115 && app.scr_flg[142] != 0 && app.scr_hensu[18] * 3 + app.scr_hensu[19] == 10)
							{
								alpha = 50;
							}
							int ptn;
							// The selected icon pulses; if it has a name plate, name_idx makes
							// drawSelectIconScale skip its own frame so the larger frame below is
							// drawn instead.
							if (app.selBtlBk == i && app.btl_com_pha == 0)
							{
								ptn = cmd_pos_tbl[0][i * 3];
								sel_x = cmd_pos_tbl[0][i * 3 + 1] + slide;
								sel_y = cmd_pos_tbl[0][i * 3 + 2];
								if (this.isDrawBtlCmdName(i))
								{
									name_idx = i;
								}
								this.drawSelectIconScale(this.shared_data.all_img[app.all_idx[ptn]], sel_x, sel_y, app.all_ptn[ptn * 4], app.all_ptn[ptn * 4 + 1], app.all_ptn[ptn * 4 + 2], app.all_ptn[ptn * 4 + 3], 0, 0, 100, 100, 0, -1, 0, 100, this.icade_col_par_get(0) * alpha / 100, name_idx);
							}
							else
							{
								ptn = cmd_pos_tbl[0][i * 3];
								this.SprReqSub(this.shared_data.all_img[app.all_idx[ptn]], cmd_pos_tbl[0][i * 3 + 1] + slide, cmd_pos_tbl[0][i * 3 + 2], app.all_ptn[ptn * 4], app.all_ptn[ptn * 4 + 1], app.all_ptn[ptn * 4 + 2], app.all_ptn[ptn * 4 + 3], 0, 0, 100, 100, 0, -1, 0, 100, alpha);
							}
							this.btl_cmd_name_draw(app, i, cmd_pos_tbl[0][i * 3 + 1] + slide + gameSystem.BtlCmdNameOfX, cmd_pos_tbl[0][i * 3 + 2] + gameSystem.BtlCmdNameOfY);
							// The icon with pattern 115 shows the character's counter whenever it
							// is nonzero.
							if (cmd_pos_tbl[0][i * 3] == 115 && app.scr_hensu[832 + app.scr_hensu[269 + app.btl_act_que_tbl[0]]] != 0)
							{
								this.__setColor(app, 16777215);
								draw_kazu_str_sub(app, app.scr_hensu[832 + app.scr_hensu[269 + app.btl_act_que_tbl[0]]], 1, cmd_pos_tbl[0][i * 3 + 1] + slide + 24, cmd_pos_tbl[0][i * 3 + 2] + 25, 1, 8, 12);
							}
							sys_key_req(this.b_key_tbl[0][i], cmd_pos_tbl[0][i * 3 + 1] + slide, cmd_pos_tbl[0][i * 3 + 2], this.get_ptn_width(app, ptn), this.get_ptn_height(app, ptn), 1, 2);
							// Auto and semi-auto buttons are flagged only when undimmed and the
							// panel is at rest.
							if (alpha == 100 && app.btl_menu_move_time == 0)
							{
								switch (ptn)
								{
								case 160:
									this.isDrawBtn_Auto = true;
									break;
								case 161:
									this.isDrawBtn_SemiAuto = true;
									break;
								}
							}
						}
						if (name_idx != -1)
						{
							this.window_draw(app, sel_x - 20, sel_y - 2, 106, 84, 256, 11, 100);
						}
						slide = app.btl_menu_move_time * 129;
						// The escape button slides left and is highlighted while btl_com_pha is 1.
						if (app.btl_esc_flg)
						{
							int idx = 0;
							int alpha = 100;
							int ptn;
							if (app.btl_com_pha == 1)
							{
								ptn = cmd_pos_tbl[1][idx * 3];
								this.drawSelectIconScale(this.shared_data.all_img[app.all_idx[ptn]], cmd_pos_tbl[1][idx * 3 + 1] - slide, cmd_pos_tbl[1][idx * 3 + 2], app.all_ptn[ptn * 4], app.all_ptn[ptn * 4 + 1], app.all_ptn[ptn * 4 + 2], app.all_ptn[ptn * 4 + 3], 0, 0, 100, 100, 0, -1, 0, 100, this.icade_col_par_get(0) * alpha / 100, -1);
							}
							else
							{
								ptn = cmd_pos_tbl[1][idx * 3];
								this.SprReqSub(this.shared_data.all_img[app.all_idx[ptn]], cmd_pos_tbl[1][idx * 3 + 1] - slide, cmd_pos_tbl[1][idx * 3 + 2], app.all_ptn[ptn * 4], app.all_ptn[ptn * 4 + 1], app.all_ptn[ptn * 4 + 2], app.all_ptn[ptn * 4 + 3], 0, 0, 100, 100, 0, -1, 0, 100, alpha);
							}
							sys_key_req(this.b_key_tbl[1][idx], cmd_pos_tbl[1][idx * 3 + 1] - slide, cmd_pos_tbl[1][idx * 3 + 2], this.get_ptn_width(app, ptn), this.get_ptn_height(app, ptn), 1, 2);
							if (app.btl_menu_move_time == 0 && 159 == ptn)
							{
								this.isDrawBtn_Escape = true;
							}
						}
						// At rest, three screen regions (keys 26 to 28) are registered; once fully
						// slid out, one whole-area region (key 29) replaces them.
						if (app.btl_menu_move_time == 0)
						{
							if (!app.btl_menu_move_set_flg)
							{
								sys_key_req(26, 80 - this.screen_ofx, 0, 880 + this.screen_ofx * 2, 300, 1, 2);
								sys_key_req(27, 80 - this.screen_ofx, 300, 553 + this.screen_ofx * 2, 335, 1, 2);
								sys_key_req(28, 633 - this.screen_ofx, 520, 330 + this.screen_ofx * 2, 130, 1, 2);
							}
						}
						else if (app.btl_menu_move_time >= 3)
						{
							sys_key_req(29, 80 - this.screen_ofx, 0, 880 + this.screen_ofx * 2, 640, 1, 2);
						}
					}
					// Steps the slide one frame toward 3 when btl_menu_move_set_flg is set,
					// otherwise toward 0.
					if (!app.btl_menu_move_set_flg)
					{
						if (app.btl_menu_move_time != 0)
						{
							app.btl_menu_move_time--;
						}
					}
					else if (app.btl_menu_move_time < 3)
					{
						app.btl_menu_move_time++;
					}
				}
				else
				{
					app.btl_menu_move_time = 0;
				}
			}
			else if (app.btl_pha == 49)
			{
				// The second prompt line is left empty; bit 0 of genFlg is passed as the cursor
				// position.
				string[] ask_str = new string[2];
				if (gameSystem.japan)
				{
					ask_str[0] = "戦闘から離脱しますか？";
				}
				else
				{
					ask_str[0] = "Flee from battle?";
				}
				ask_str[1] = string.Empty;
				if (gameSystem.japan)
				{
					this.sel_window_draw(app, 0, 205, ask_str, gameSystem.esc_ask_str, 2, app.genFlg & 1, 18, 0);
				}
				else
				{
					this.sel_window_draw(app, 0, 205, ask_str, gameSystem.e_esc_ask_str, 2, app.genFlg & 1, 18, 0);
				}
			}
			else if (app.btl_pha == 6)
			{
				this._tagChrSelectEnableCnt = 0;
				// The tag-change button needs a nonzero tag_emy_chr_chg_chk result and either
				// command 5 or command 4 with a skill whose column 8 is 84 or 133.
				if (this.tag_emy_chr_chg_chk(app) != 0 && (app.selBtl == 5 || (app.selBtl == 4 && (this.skill_data_tbl[app.skillIdxSta][8] == 84 || this.skill_data_tbl[app.skillIdxSta][8] == 133))))
				{
					this.isDrawBtn_TagChg = true;
				}
				int skillIdxSta = app.skillIdxSta;
				for (int i = 0; i < app.btl_ply_max; i++)
				{
					int alpha = 100;
					// Members are walked in reverse, so i = 0 is the last member, at hit-box x 844
					// plus screen_ofx, and each step moves 112 pixels left.
					int chr = app.btl_ply_max - 1 - i;
					int ptn = this.menu_bup_start_tbl[app.scr_hensu[269 + chr]];
					// Items whose column 2 is 39 keep every member selectable; items with 27 or
					// 28, or skills with column 8 of 22, leave only downed members selectable;
					// everything else leaves only living ones.
					if (app.btl_com_dat != 3 || this.item_dat_tbl[app.have_item_list[app.itemIdx]][2] != 39)
					{
						if ((app.btl_com_dat == 3 && (this.item_dat_tbl[app.have_item_list[app.itemIdx]][2] == 27 || this.item_dat_tbl[app.have_item_list[app.itemIdx]][2] == 28)) || (app.btl_com_dat != 3 && this.skill_data_tbl[skillIdxSta][8] == 22))
						{
							if (app.btl_chr_hp[chr] > 0)
							{
								alpha = 50;
							}
						}
						else if (app.btl_chr_hp[chr] <= 0)
						{
							alpha = 50;
						}
					}
					if (alpha == 100)
					{
						// Selectable members register key 14 + chr and are counted in
						// _tagChrSelectEnableCnt.
						sys_key_req(14 + chr, 630 + this.screen_ofx + (224 - i * 112) - 10, 304 + this.screen_ofy - 10, 112, 112, 1, 2);
						this._tagChrSelectEnableCnt++;
					}
				}
			}
			else if (app.btl_pha == 7)
			{
				if (this.tag_emy_chr_chg_chk(app) != 0 && (app.selBtl == 5 || (app.selBtl == 4 && (this.skill_data_tbl[app.skillIdxSta][8] == 84 || this.skill_data_tbl[app.skillIdxSta][8] == 133))))
				{
					this.isDrawBtn_TagChg = true;
				}
				for (int i = 0; i < 6; i++)
				{
					// Empty areas (-1) and enemies with no HP are skipped.
					int emy = this.area_emy_idx_get(app, this.b_chk_area[i]);
					if (emy != -1 && app.btl_chr_hp[emy] > 0)
					{
						int alpha = 100;
						int ptn = this.mon_icon_tbl[app.btl_chr_img_no[emy]];
						// Enemy numbers 218 to 223 use the preceding icon pattern until their
						// kibako_open_chr_flg entry is set.
						if (app.btl_emy_no[emy - app.btl_ply_max] >= 218 && app.btl_emy_no[emy - app.btl_ply_max] < 224 && !app.kibako_open_chr_flg[emy - app.btl_ply_max])
						{
							ptn = (int)(this.mon_icon_tbl[app.btl_chr_img_no[emy]] - 1);
						}
						int skillIdxSta = app.skillIdxSta;
						if (app.btl_com_dat == 3 && app.btl_chr_size[emy] != 2 && this.item_effect_no_tbl[app.have_item_list[app.itemIdx]][1] >= 4 && this.item_effect_no_tbl[app.have_item_list[app.itemIdx]][1] <= 6 && app.btl_chr_pos[emy] != 0)
						{
							alpha = 50;
						}
						else if (((app.btl_com_dat == 1 || this.skill_data_tbl[skillIdxSta][3] == 5) && this.btl_atk_chk(app, emy) == 0) || (app.btl_com_dat != 1 && app.btl_chr_size[emy] != 2 && (this.skill_data_tbl[skillIdxSta][3] == 4 || this.skill_data_tbl[skillIdxSta][3] == 6) && app.btl_chr_pos[emy] != 0))
						{
							alpha = 50;
						}
					}
				}
			}
		}
		// The auto indicator shows during auto battle or while btl_moji_flg bit 131072 is set, but
		// only if btl_auto_flg_keep holds; it registers key 18 over 68 by 68 pixels.
		if (app.btl_auto_flg || (app.btl_moji_flg & 131072) != 0)
		{
			if (app.btl_auto_flg_keep)
			{
				int ptn = 117;
				int x = 10 - this.screen_ofx;
				int y = 402 + this.screen_ofy;
				this.SprReqSub(this.shared_data.all_img[app.all_idx[ptn]], x, y, app.all_ptn[ptn * 4], app.all_ptn[ptn * 4 + 1], app.all_ptn[ptn * 4 + 2], app.all_ptn[ptn * 4 + 3], 0, 0, 100, 100, 0, -1, 0, 100, this.b_icade_col_par_get(0));
				sys_key_req(18, x, y, 68, 68, 1, 2);
				this.isDrawBtn_Auto = true;
			}
		}
	}

	/// <summary>
	/// Does nothing once results begin. Otherwise draws and updates the log every call and, while
	/// moji_time is positive, draws the target name when bit 512 is set, then counts down.
	/// </summary>
	private void btl_moji_disp(gameSystem.GameLib app)
	{
		if (!app.result_start_flg)
		{
			this.set_font_type2(20);
			this.btl_msg_log_draw(app);
			this.btl_msg_log_ctrl(app);
			if (app.moji_time != 0)
			{
				this.setFont(0, 24);
				if ((app.btl_moji_flg & 512) != 0)
				{
					// Item commands (btl_com_dat 3) take the target type from item column 1,
					// skills from skill column 3.
					if (app.btl_com_dat == 3)
					{
						this.skill_target_name_draw(app, this.item_effect_no_tbl[app.have_item_list[app.itemIdx]][1]);
					}
					else
					{
						this.skill_target_name_draw(app, this.skill_data_tbl[app.skillIdxSta][3]);
					}
				}
				app.moji_time--;
				// When the countdown reaches zero, all text flags are cleared.
				if (app.moji_time <= 0)
				{
					app.moji_time = 0;
					app.btl_moji_flg = 0;
				}
				// In auto battle without conversation or the no-acceleration flag, remaining time
				// is cut to 4: 30 becomes 29 and then 4.
				if (app.btl_auto_flg && !app.kaiwa_flg && !app.auto_moji_non_kasoku_flg && app.moji_time > 4)
				{
					app.moji_time = 4;
				}
			}
		}
	}
}
