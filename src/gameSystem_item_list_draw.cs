/*
 * Draws one or two pages of menu list cells for many menu kinds, chosen by draw_type: item,
 * equipment, arts, combination-skill, shop and rod-custom lists. Each visible cell walks list from
 * a start index and gets a frame, a dim level and an optional highlight. It then gets an icon plus
 * name and number text laid out for its menu kind. A touch/key region is registered for the cell
 * unless input is suppressed. While menu_pos_add_x is nonzero the 2D request is set up with the
 * camera layer zoom and clipping is turned off. Two pages are then drawn 960 pixels apart, and the
 * normal request and clipping are restored at the end.
 */
using System;
using System.Security.Cryptography;

using UnityEngine;

using Io=System.IO;
using Rnd=UnityEngine.Random;

using Math=System.Math;

public partial class gameSystem {
	// =============================================================================
	// アプリ管理システム-各メニュー-アイテムリスト表示
	// =============================================================================
	private void item_list_draw2(GameLib app,int sx,int sy,int wh,int ht,int xwh,int yht,short[] list,string[] draw_str_tbl,int draw_idx_sta,int draw_dip_max,int list_max,int x_line,int now_sel,int stop_sel,int draw_type,int option,int sys_key_st) {
		// Scratch values: fn and gn hold each cell's rest position for its input region, un walks
		// the list index, and the rest hold looked-up ids, counts and text offsets.
		int fn,gn,hn,in_,pn,rn,tn,un;
		// When true, the sys_key_req call at the end of each filled cell is skipped, so the list
		// takes no cell input this frame.
		bool sys_timer_sts=false;	// Σ(>ω<;) 追加置き換えによるスイッチ判定
		// ex is read from scr_hensu at 269 plus the shown character for the arts and combination
		// menus. It is used as the actor for skill checks and picks a six-slot block of
		// combination words at 3074+ex*6. ext_ppui carries a weapon option byte to the option and
		// parameter draws.
		int ext_ppui=0,ex=-1,ey=-1;	// メニュー個別装飾・処理
		int j,k,nl,nwcnt;

		// Each menu kind has its own state that suppresses cell input: a mask of mnuFlg bits, a
		// shop selection, an option selection or a system selection.
		if ((draw_type==0) || (draw_type==9)) {
			if ((app.mnuFlg&0x18102080)!=0)
				sys_timer_sts=true;
		} else if ((draw_type==2) || (draw_type==1) || (draw_type==3) || (draw_type==11)) {
			if ((app.mnuFlg&0x2080)!=0)
				sys_timer_sts=true;
			ex=app.scr_hensu[269+app.show_chr];
			ey=app.show_chr;
		} else if (draw_type==6) {
			if (app.shop_sel_flg!=0)
				sys_timer_sts=true;
		} else if (draw_type==10) {
			if (app.selOpt>0)
				sys_timer_sts=true;
			ex=app.scr_hensu[269+app.show_chr];
			ey=app.show_chr;
		} else if ((draw_type==15) || (draw_type==16)) {
			if (app.selSys!=0)
				sys_timer_sts=true;
		}

		// An open dialog suppresses cell input for every draw_type.
		if (app.dialogFlg!=0)
			sys_timer_sts=true;

		int stx=sx;
		int sty=sy;
		// Sliding case: pending draws are flushed and the request is re-initialised with the layer
		// zoom over a strip of draw_dip_max/x_line rows. stx loses screen_ofx and sty becomes
		// -screen_ofy, because sy cancels out; for example sy=100 and screen_ofy=20 give sty=-20.
		// Input is suppressed while the pages move.
		if (app.menu_pos_add_x!=0) {
			req_flush(1);
			g2d_req_init(layer_zoom[cam_layer],screen_ofx,sty-screen_ofy,960,yht*(draw_dip_max/x_line),480,yht*(draw_dip_max/x_line)/2);
			clip_enable_flg=false;
			stx -= screen_ofx;
			sty -= sy+screen_ofy;
			nwcnt=2;
			sys_timer_sts=true;
		} else {
			nwcnt=1;
		}
		// bh and bg position what is drawn, while fn and gn below use the unshifted sx and sy, so
		// input regions stay at the resting layout while the drawn cells move.
		int bh=sty;
		int cj=draw_idx_sta;
		// j=0 draws the page starting at draw_idx_sta; j=1 exists only while sliding and draws the
		// neighbouring page.
		for (j=0;j<nwcnt;j++) {
			int bg=stx+app.menu_pos_add_x;
			int add_sign=1;
			// A positive slide offset means the neighbour is the previous page, drawn 960 pixels
			// to the left and starting draw_dip_max entries earlier.
			if (j!=0 && app.menu_pos_add_x>0)
				add_sign=-1;
			// A pending flick jump gives the neighbour page its own start index instead of the
			// adjacent one.
			if (app.menu_flick_jump_idx>=0 && j>0) {
				cj=app.menu_flick_jump_idx;
			} else {
				// For example draw_idx_sta=12, draw_dip_max=6 and add_sign=-1 give cj=6 for j=1;
				// for j=0 nothing is added.
				cj+=(draw_dip_max*j)*add_sign;
			}
			bg += (960*(j*add_sign));
			un=cj;
			// Cells fill row by row: column k%x_line times xwh and row k/x_line times yht. With
			// x_line=2, k=3 is column 1, row 1.
			for (k=0;k<draw_dip_max;k++) {
				int _ch=(k%x_line)*xwh;
				int _cw=(k/x_line)*yht;
				fn=sx+_ch;
				gn=sy+_cw;
				int bw=bg+_ch;
				int by=bh+_cw;
				// Cells past list_max get only a frame, or a locked panel for draw_types 10 and
				// 11. They never register an input region, since that call sits in the filled-cell
				// branch.
				if (un>=list_max) {
					if ((draw_type==11) || (draw_type==10)) {
						window_draw(app,bw,by,wh,ht,8,6,100);
						draw_ptn(app,259,bw+179,by+9);
						__setColor(app,0);
						setShadowColor(app,0);
						if (japan)
							drawString_sub(app,"ＬＯＣＫＥＤ",bw+191,by+44,9);
						else
							drawString_sub(app,"Locked",bw+191,by+44,9);
					} else {
						window_draw(app,bw,by,wh,ht,8,5,100);
					}
				} else {
					// ck is the brightness passed to the frame and icon draws: 100 is normal and
					// 50 is dimmed. dh holds the frame flags and dj the frame variant.
					int ck=100;
					int _now_list=list[un];
					int dh=8;
					int dj=0;
					__setColor(app,0xffffff);
					setShadowColor(app,0);
					// The highlight (variant 4, yellow text) appears only when not sliding and
					// stop_sel is 0 or 2. Bit 0x4000 is added only for stop_sel 0.
					if (un==now_sel) {
						if ((stop_sel==0) || (stop_sel==2)) {
							if (app.menu_pos_add_x==0) {
								dj=4;
								if (stop_sel==0)
									dh|=0x4000;
								__setColor(app,0xffff00);
							}
						}
					}

					// Outside battle with selGrp 0, items without flag bit 16 are dimmed. The
					// reset to 8 keeps only the 0x4000 highlight bit.
					if (draw_type==0) {
						// アイテムサブ //
						if (((item_dat_tbl[_now_list][0]&16)==0) && (app.selGrp==0) && (app.battle_flg==false)) {
							dh=8|(dh&0x4000);
							ck=50;
						}
						// In battle, items of kind 39 skip these checks. Kinds 27 and 28 dim when
						// living_chr_get equals btl_ply_max. Items with effect bits 0x010800 dim
						// when scr_hensu[317] holds one of the four listed values.
						if (app.battle_flg) {
							if (item_dat_tbl[_now_list][2]!=39) {
								if ((item_dat_tbl[_now_list][2]==27) || (item_dat_tbl[_now_list][2]==28)) {
									if (living_chr_get(app,0)==app.btl_ply_max)
										ck=50;
								}
								if ((item_effect_no_tbl[_now_list][2]&0x010800)!=0) {
									if ((app.scr_hensu[317]==174) || (app.scr_hensu[317]==180) || (app.scr_hensu[317]==175) || (app.scr_hensu[317]==999))
										ck=50;
								}
							}
						}
					} else if ((draw_type==2) || (draw_type==1)) {
						// アイテムアーツ //
						in_=0;
						// Option 0 checks the skill against a per-actor value stored at scr_hensu
						// 800+ex for draw_type 1 or 410+ex for draw_type 2. Any other option
						// leaves in_ at 0.
						if (option==0) {
							if (draw_type==1) {
								in_=skill_use_chk(app,ex,_now_list,app.scr_hensu[800+ex],0);
							} else {
								in_=skill_use_chk(app,ex,_now_list,app.scr_hensu[410+ex],0);
							}
						} else if (option==1) {
							in_=1;
							// In battle, the first queued actor's pool decides use. Skills below
							// 30 or in 154..213 are checked against its SP, and the rest
							// against its BP. Everything is greyed during a combo.
							if (app.bcombo_ply_flg || ((_now_list<30 || _now_list>=154 && _now_list<214) && skill_use_chk(app,ex,_now_list,app.btl_chr_sp_write[(int)app.btl_act_que_tbl[0]],1)==0) || ((_now_list>=30 && _now_list<154 || _now_list>=214) && skill_use_chk(app,ex,_now_list,app.btl_chr_bp_write[(int)app.btl_act_que_tbl[0]],1)==0))
								in_=0;
						}
						// A nonzero in_ dims the cell. Under option 0 that is any nonzero check
						// result. Under option 1 it is a nonzero check with no combo flag, because
						// the combo flag or a zero result clears in_.
						if (in_!=0) {
							ck=50;
							dh=8|(dh&0x4000);
						}
						// In battle, skills whose column 8 is 22 or 92 dim when living_chr_get
						// equals btl_ply_max.
						if (app.battle_flg) {
							if ((skill_data_tbl[_now_list][8]==22) || (skill_data_tbl[_now_list][8]==92)) {
								if (living_chr_get(app,0)==app.btl_ply_max) {
									ck=50;
									dh=8|(dh&0x4000);
								}
							}
						}
					} else if (draw_type==6) {
						// アイテムショップ //
						if ((app.shop_price_list[un]<0)
							|| ((app.shop_mode==0) && ((sint_cmp(app,app.scr_hensu,308,app.shop_all_price+app.shop_price_list[un])<0) || (((item_dat_tbl[(int)list[un]][0]&0x0001)==0) && (get_have_item_num(app,list[un],0)+app.shop_buy_num_list[un])>=99) || (((item_dat_tbl[(int)list[un]][0]&0x0001)!=0) && ((get_have_wep_num(app)+app.shop_buy_num_list[un])>=get_now_wep_have_max(app)))))
							|| ((app.shop_mode==4) && (((app.scr_hensu[255]-(app.shop_all_price+app.shop_price_list[un]))<0) || (getHaveItemCnt(_now_list,app.shop_buy_num_list[un])>=getHaveItemMax(_now_list))))
							|| ((app.shop_mode==8) && (((sint_get(app,app.kakin_hensu,0)-(app.shop_all_price+app.shop_price_list[un]))<0) || (getHaveItemCnt(_now_list,app.shop_buy_num_list[un])>=getZokuHaveItemMax(_now_list,1,kakin_item_para[un,4]))))) {
							// The row dims on a negative price, or when the cart total plus this
							// price exceeds the mode's funds. Mode 0 compares with scr_hensu 308
							// through sint_cmp, mode 4 with scr_hensu[255] and mode 8 with
							// kakin_hensu slot 0. It also dims when held plus pending count
							// reaches the cap: 99 for items without flag bit 0, the weapon cap for
							// items with it, and the item or zoku maxima in modes 4 and 8.
							ck=50;
							dh=8|(dh&0x4000);
						}
						// Selling in mode 1, type 0, with selOdr and sys_save[31] set, removes the
						// highlight from the row.
						if ((app.shop_mode==1) && (app.shop_sell_type==0) && (app.selOdr!=0) && (app.sys_save[31]!=0)) {
							dh&=(~0x4000);
							dj=0;
							__setColor(app,0xffffff);
						}
					} else if (draw_type==5) {
						// アイテム装備 //
						if (_now_list!=9999) {
							// Equipment slots 2 and up dim two cases. One is a kind-0 item that
							// chr_soubi_chk rejects and that is not already in that slot. The
							// other is an item in 240..248 that ring_soubi_ok_chk rejects for slot
							// selEqu-2.
							if (app.selEqu>=2) {
								if (((item_dat_tbl[_now_list][2]==0) && (chr_soubi_chk(app,app.show_chr,_now_list)!=0) && (app.scr_hensu[soubi_idx_tbl[app.selEqu]+app.scr_hensu[269+app.show_chr]]!=_now_list)) || ((_now_list>=240 && _now_list<=248) && (ring_soubi_ok_chk(app,app.show_chr,app.selEqu-2,_now_list)==0))) {
									ck=50;
									dh=8|(dh&0x4000);
								}
							}
						}
					} else if (draw_type==10) {
						// プレイヤーステータス //
						if (app.selOpt>0) {
							dh&=(~0x4000);
						}
					} else if ((draw_type==11) && app.battle_flg) {
						// プレイヤー奥義代入 //
						if (_now_list>0) {
							// For skills 154..213, exs and eys take the high and low bytes of this
							// row's combination word, and both must pass chr_zoku_chk for the cell
							// to stay lit.
							int exs=0;
							int eys=0;
							// A packed combination entry holds skill index+1 in the low 12 bits
							// and, above bit 12, a partner field masked with 15. For
							// example, low bits 155 give skill 154. The value 0 marks an unset
							// slot.
							int _hp=(short)((_now_list>>12)&15);
							// Skills in 154..213 dim when brave_skill_use_chk is nonzero or either
							// zoku check fails. Otherwise they fall through to the same column-8
							// check used for other skills.
							if (((short)((_now_list&4095)-1)>=154) && ((short)((_now_list&4095)-1)<214)) {
								exs=(app.scr_hensu[3074+(ex*6)+un]>>8)&255;
								eys=app.scr_hensu[3074+(ex*6)+un]&255;
							}
							if (((short)((_now_list&4095)-1)>=154) && ((short)((_now_list&4095)-1)<214)) {
								if ((brave_skill_use_chk(app,_now_list,0)!=0) || (chr_zoku_chk(app,ex,exs)==0) || (chr_zoku_chk(app,_hp,eys)==0)) {
									ck=50;
								} else {
									if ((skill_data_tbl[(short)((_now_list&4095)-1)][8]==22) || (skill_data_tbl[(short)((_now_list&4095)-1)][8]==92)) {
										if (living_chr_get(app,0)==app.btl_ply_max)
											ck=50;
									}
								}
							} else {
								if ((skill_data_tbl[(short)((_now_list&4095)-1)][8]==22) || (skill_data_tbl[(short)((_now_list&4095)-1)][8]==92)) {
									if (living_chr_get(app,0)==app.btl_ply_max)
										ck=50;
								}
							}
						}
					} else if (draw_type==12) {
						// ロッドカスタム //
						if ((app.selAsk==0) && (app.selEqu==0)) {
							// Rod customising with selAsk and selEqu both 0 drops the highlight,
							// so no row shows as selected.
							dh&=(~0x4000);
							dj=0;
							__setColor(app,0xffffff);
						}
					} else if (draw_type==13) {
						// ロッドカスタム容量チェック //
						if (((short)((app.skill_gousei[0]&4095)-1)<30) && (chr_zoku_chk(app,(short)((_now_list>>12)&15),(short)((_now_list&4095)-1))==0))
							ck=50;
					} else if ((draw_type==15) || (draw_type==16)) {
						// 携帯ショップ //
						if ((app.selOpt!=0) && (app.sys_save[31]!=0)) {
							// The phone shop drops the highlight while selOpt and sys_save[31] are
							// both set.
							dh&=(~0x4000);
							dj=0;
							__setColor(app,0xffffff);
						}
					}

					// The frame uses the final flags, and a dimmed cell switches to grey before
					// any of its text is drawn.
					window_draw(app,bw,by,wh,ht,dh,dj,ck);
					if (ck!=100)
						__setColor(app,0x949494);

					// 所持・装備メニュー //
					if ((draw_type==0) || (draw_type==5) || (draw_type==9)) {
						// Type 9 lists owned weapons. shop_item_list[un] is the instance id for
						// name, option byte and bonus attack, and _now_list is the type id for the
						// icon and base attack.
						if (draw_type==9) {
							rn=get_item_icon(_now_list);
							if (rn>=0)
								draw_ptn_sub2(app,rn,bw+13,by+31,60,60,0,100,ck,0,0,0,0,0,0);
							wep_name_draw(app,app.shop_item_list[un],bw+60,by+10,(ck!=100)?1:0,8);
							wep_option_draw(app,bw+58,by+38,(short)((app.scr_hensu[1700+app.shop_item_list[un]]>>8)&255),0);
							if (japan)
								drawString_sub(app,"ＡＴＫ",bw+189-16,by+72,8);
							else
								drawString_sub(app,"ATK",bw+189-16,by+72,8);
							// wep_str_tbl is indexed from type id 60, so id 60 reads entry 0.
							draw_kazu_str_sub(app,wep_str_tbl[_now_list-60],1,bw+366-80,by+72,1,8,16);
							pn=get_have_wep_atk(app,(int)app.shop_item_list[un],2);
							if (pn>0) {
								if (japan) {
									drawString_sub(app,"＋",bw+366+6-64,by+72,8);
									draw_kazu_str_sub(app,pn,1,bw+366,by+72,1,8,16);
								} else {
									drawString_sub(app,"+",bw+366+6-64,by+72,8);
									draw_kazu_str_sub(app,pn,1,bw+366,by+72,1,8,16);
								}
							}
							// A red square under pattern 238 marks rows with a pending count in
							// shop_buy_num_list.
							if (app.shop_buy_num_list[un]!=0) {
								__setColor(app,0xff0700);
								_fillRect(bw+390+6,by+37+6,16,16);
							}
							draw_ptn(app,238,bw+390,by+37);
						} else if ((draw_type==0) || (_now_list!=9999)) {
							// In equipment slot 0 the list holds instance ids. The type id is the
							// low byte of scr_hensu[1700+id] plus 60, so a low byte of 5 gives 65.
							if ((draw_type==5) && (app.selEqu==0))
								_now_list=(short)(app.scr_hensu[1700+list[un]]&255)+60;
							rn=get_item_icon(_now_list);
							if (rn>=0)
								draw_ptn_sub2(app,rn,bw+13,by+17,60,60,0,100,ck,0,0,0,0,0,0);
							// From here ck holds the owned count, not brightness; the icon has
							// already used the brightness value. Ids under 300 read scr_flg
							// 660+id, and higher ids read 600+(id-300).
							if (_now_list<300) {
								ck=app.scr_flg[660+_now_list];
							} else {
								ck=app.scr_flg[600+_now_list-300];
							}
							// Ids 180..239 use the armour layout with a DEF value from amr_def_tbl
							// offset by 180. Ids 60..179 show a weapon name and option, and all
							// other ids show a count and a name.
							if ((_now_list>=180) && (_now_list<240)) {
								draw_kazu_str_sub(app,ck,1,bw+357-16,by+10,1,8,16);
								drawString_sub(app,draw_str_tbl[_now_list],bw+60,by+10,8);
								if (japan) {
									drawString_sub(app,"ＤＥＦ",bw+260-32,by+42,8);
									draw_kazu_str_sub(app,amr_def_tbl[list[un]-180],1,bw+260+97-16,by+42,1,8,16);
								} else {
									drawString_sub(app,"DEF",bw+260-32,by+42,8);
									draw_kazu_str_sub(app,amr_def_tbl[list[un]-180],1,bw+260+97-16,by+42,1,8,16);
								}
							} else if ((_now_list>=60) && (_now_list<180)) {
								wep_name_draw(app,list[un],bw+60,by+10,0,8);
								wep_option_draw(app,bw+58,by+38,(short)((app.scr_hensu[1700+list[un]]>>8)&255),0);
							} else {
								draw_kazu_str_sub(app,ck,1,bw+360-16,by+25,1,8,16);
								drawString_sub(app,draw_str_tbl[_now_list],bw+60,by+25,8);
							}
						} else {
							// The 9999 sentinel in the equipment list draws the unequip row.
							if (japan) {
								drawString_sub(app,"装備を外す",bw+60,by+25,8);
							} else {
								drawString_sub(app,"Unequip",bw+60,by+25,8);
							}
						}

					// アーツメニュー //
					} else if ((draw_type==2) || (draw_type==1) || (draw_type==3)) {
						draw_ptn_sub2(app,get_skill_icon(_now_list),bw+13,by+17,60,60,0,100,ck,0,0,0,0,0,0);
						// Skills below 30 cost MP on a single row. Higher skills cost BP,
						// and their text moves up 14 pixels to fit a level and EXP row. Their
						// level and EXP are stored once for each group of three skills
						// ((index-30)/3).
						if (_now_list<30) {
							hn=0;
							if (japan) {
								drawString_sub(app,"ＭＰ",bw+291-16,by+25,8,20);
							} else {
								drawString_sub(app,"MP",bw+291-16,by+25,8,20);
							}
						} else {
							// Example: skill 35 is in group (35-30)/3=1, so its level comes from
							// scr_hensu[1156] and its EXP from scr_hensu[1196].
							hn=14;
							if (japan) {
								drawString_sub(app,"ＢＰ",bw+291-16,by+25-hn,8,20);
								drawString_sub(app,"ＬＶ",bw+60-8,by+25-hn+28,8,20);
								draw_kazu_str_sub(app,app.scr_hensu[1155+(_now_list-30)/3]+1,1,bw+60-8+58,by+25-hn+28,1,8,16);
								drawString_sub(app,"ＥＸＰ",bw+196,by+25-hn+28,8,20);
							} else {
								drawString_sub(app,"BP",bw+291-16,by+25-hn,8,20);
								drawString_sub(app,"LV",bw+60-8,by+25-hn+28,8,20);
								draw_kazu_str_sub(app,app.scr_hensu[1155+(_now_list-30)/3]+1,1,bw+60-8+58,by+25-hn+28,1,8,16);
								drawString_sub(app,"EXP",bw+196,by+25-hn+28,8,20);
							}
							// The displayed level is the stored value plus one. At 99 or more,
							// dashes replace both EXP numbers; for example, a stored 98 shows
							// level 99 and dashes.
							if ((app.scr_hensu[1155+(_now_list-30)/3]+1)>=99) {
								minus_draw_str(app,bw+360-16+4-48-8,by+25-hn+28,2,1,8,16);
								if (japan) {
									drawString_sub(app,"／",bw+360-16+4-32-4,by+25-hn+28,8);
								} else {
									drawString_sub(app,"/",bw+360-16+4-32-4,by+25-hn+28,8);
								}
								minus_draw_str(app,bw+360-16+4,by+25-hn+28,2,1,8,16);
							} else {
								draw_kazu_str_sub(app,skl_next_exp_tbl[(_now_list-30)/3],1,bw+360-16+4,by+25-hn+28,1,8,16);
								if (japan) {
									drawString_sub(app,"／",bw+360-16+4-32-4,by+25-hn+28,8);
									draw_kazu_str_sub(app,app.scr_hensu[1195+(_now_list-30)/3],1,bw+360-16+4-48-8,by+25-hn+28,1,8,16);
								} else {
									drawString_sub(app,"/",bw+360-16+4-32-4,by+25-hn+28,8);
									draw_kazu_str_sub(app,app.scr_hensu[1195+(_now_list-30)/3],1,bw+360-16+4-48-8,by+25-hn+28,1,8,16);
								}
							}
						}
						// The cost comes from ace_shouhi_sp_get with the skill's column 0 value.
						// It sits on the same row as the name, shifted up by hn for skills of 30
						// and above.
						draw_kazu_str_sub(app,ace_shouhi_sp_get(app,app.show_chr,skill_data_tbl[_now_list][0],_now_list),1,bw+360-16+4,by+25-hn,1,8,16);
						drawString_sub(app,draw_str_tbl[_now_list],bw+60-8,by+25-hn,8);
						
					} else if ((draw_type==11) || (draw_type==10)) {
						// プレイヤーステータス //
						if (_now_list!=0) {
							// Slots store skill index plus one in the low 12 bits, so low bits 1
							// give skill 0, and a zero word draws the unset text instead.
							rn=(short)((_now_list&4095)-1);
							draw_ptn_sub2(app,get_skill_icon(rn),bw+13,by+17,60,60,0,100,ck,0,0,0,0,0,0);
							if (rn<214) {
								if (japan) {
									drawString_sub(app,"ＭＰ",bw+291-16+12,by+25,8,20);
								} else {
									drawString_sub(app,"MP",bw+291-16+12,by+25,8,20);
								}
							}
							draw_kazu_str_sub(app,ace_shouhi_sp_get(app,app.show_chr,skill_data_tbl[rn][0],rn),1,bw+360-16+20,by+25,1,8,16);
							drawString_sub(app,draw_str_tbl[rn],bw+60,by+25,8);

							// The partner pair line uses font size 18, and size 24 is set back
							// afterwards so the next cells draw at the usual size. The pair is two
							// name-table entries picked by the high and low bytes of the slot
							// word.
							setFont(0,18);
							if (japan) {
								nl=app.scr_hensu[3074+(ex*6)+un];
								string nm=string.Format("{0}＋{1}",skill_name_tbl[(nl >> 8) & 255],skill_name_tbl[nl & 255]);
								drawString_sub(app,nm,bw+200,by+65,9);
							} else {
								nl=app.scr_hensu[3074+(ex*6)+un];
								string nm=string.Format("{0} + {1}",e_skill_name_tbl[(nl >> 8) & 255],e_skill_name_tbl[nl & 255]);
								drawString_sub(app,nm,bw+200,by+65,9);
							}
							setFont(0,24);
						} else {
							if (japan) {
								drawString_sub(app,"未設定",bw+60,by+25,8);
							} else {
								drawString_sub(app,"Unused:",bw+60,by+25,8);
							}
						}

					// ロッドカスタム //
					} else if ((draw_type==12) || (draw_type==13)) {
						// Both rod modes unpack the low 12 bits. Mode 13 also draws the portrait
						// for the partner field above bit 12, greyed when the cell is dimmed.
						rn=(short)((_now_list&4095)-1);
						draw_ptn_sub2(app,get_skill_icon(rn),bw+13,by+17,60,60,0,100,ck,0,0,0,0,0,0);
						if (draw_type==13)
							menu_bup_draw_sub(app,bw+209,by+8,(short)((_now_list>>12)&15),6,0,(ck==100)?0:1,0,-1,0,0,false,false);
						drawString_sub(app,draw_str_tbl[rn],bw+60,by+25,8);

					// 携帯ショップ //
					} else if ((draw_type==14) || (draw_type==15) || (draw_type==16)) {
						// tn is the instance id, taken from the held list for type 14 and from the
						// shop list for types 15 and 16.
						if (draw_type==14) {
							tn=app.have_item_list[un];
						} else {
							tn=app.shop_item_list[un];
						}
						// The 9999 sentinel becomes item 303; when tn is also 9999 that row draws
						// only a count and a name.
						if (_now_list==9999) {
							_now_list=303;
						} else if (_now_list>=150) {
							_now_list=app.scr_hensu[514+(_now_list-150)];
							ext_ppui=app.scr_hensu[1694+(tn-150)];
							if (japan) {
								drawString_sub(app,"Ｅ",bw+60-30,by+10,8);
							} else {
								drawString_sub(app,"E",bw+60-30,by+10,8);
							}
						} else {
							_now_list=(short)(app.scr_hensu[1700+tn]&255)+60;
							ext_ppui=(short)((app.scr_hensu[1700+tn]>>8)&255);
						}
						rn=get_item_icon(_now_list);
						if (rn>=0) {
							draw_ptn_sub2(app,rn,bw+13,by+31,60,60,0,100,ck,0,0,0,0,0,0);
						}
						if (tn!=9999) {
							wep_name_draw(app,tn,bw+60,by+10,0,8);
							wep_option_draw(app,bw+58,by+38,ext_ppui,0);
							if (japan) {
								drawString_sub(app,"ＡＴＫ",bw+189-16,by+72,8);
								draw_kazu_str_sub(app,wep_str_tbl[_now_list-60],1,bw+366-80,by+72,1,8,16);
							} else {
								drawString_sub(app,"ATK",bw+189-16,by+72,8);
								draw_kazu_str_sub(app,wep_str_tbl[_now_list-60],1,bw+366-80,by+72,1,8,16);
							}
							pn=get_have_wep_atk(app,tn,2);
							if (pn>0) {
								if (japan) {
									drawString_sub(app,"＋",bw+366-64+4,by+72,8);
									draw_kazu_str_sub(app,pn,1,bw+366,by+72,1,8,16);
								} else {
									drawString_sub(app,"+",bw+366-64+4,by+72,8);
									draw_kazu_str_sub(app,pn,1,bw+366,by+72,1,8,16);
								}
							}
							// The parameter icon follows the highlight bit: pattern 350 when
							// 0x4000 is set, 349 otherwise.
							if ((dh&0x4000)!=0) {
								pn=350;
							} else {
								pn=349;
							}
							draw_ptn(app,pn,bw+41,by+76);
							draw_kazu_str_sub(app,get_wep_param(app,ext_ppui,0),1,bw+58+61-4,by+38+5+29,1,8,16);
							// Only type 15 marks rows that have a pending count.
							if (draw_type==15) {
								if (app.shop_buy_num_list[un]!=0) {
									__setColor(app,0xff0700);
									_fillRect(bw+390+6,by+37+6,16,16);
								}
								draw_ptn(app,238,bw+390,by+37);
							}
						} else {
							draw_kazu_str_sub(app,app.scr_flg[600+_now_list-300],1,bw+360,by+38,1,8,16);
							drawString_sub(app,draw_str_tbl[_now_list],bw+60,by+38,8);
						}
					} else if (draw_type==6) {
						rn=get_item_icon(_now_list);
						if (rn>=0) {
							draw_ptn_sub2(app,rn,bw+13,by+31,60,60,0,100,ck,0,0,0,0,0,0);
						}
						// Selling in mode 1, type 0, names the row by the held instance id and
						// greys the name when dimmed. Other modes draw draw_str_tbl by row index
						// un rather than by item id.
						if ((app.shop_mode==1) && (app.shop_sell_type==0)) {
							ext_ppui=0;
							if (ck!=100)
								ext_ppui=1;
							wep_name_draw(app,app.have_item_list[un],bw+60,by+10,ext_ppui,8);
						} else {
							drawString_sub(app,draw_str_tbl[un],bw+60,by+23,8);
						}
						// Items with either of flag bits 0 and 1 use the equipment layout; all
						// others use the count layout below.
						if ((item_dat_tbl[_now_list][0]&3)!=0) {
							if ((app.shop_mode==1) && (app.shop_sell_type==0)) {
								wep_option_draw(app,bw+58,by+38,(short)((app.scr_hensu[1700+app.have_item_list[un]]>>8)&255),0);
								if (japan) {
									drawString_sub(app,"ＡＴＫ",bw+189-16-126,by+72,8,20);
								} else {
									drawString_sub(app,"ATK",bw+189-16-126,by+72,8,20);
								}
								draw_kazu_str_sub(app,wep_str_tbl[_now_list-60],1,bw+366-80-126,by+72,1,8,16);
								pn=get_have_wep_atk(app,(int)app.have_item_list[un],2);
								if (pn>0) {
									if (japan) {
										drawString_sub(app,"＋",bw+366-64-121,by+72,8);
										draw_kazu_str_sub(app,pn,1,bw+366-130,by+72,1,8,16);
									} else {
										drawString_sub(app,"+",bw+366-64-121,by+72,8);
										draw_kazu_str_sub(app,pn,1,bw+366-130,by+72,1,8,16);
									}
								}
								// pa and pb are both 0, so the price and G always sit at the same
								// x.
								int pa=0;
								int pb=0;
								// A negative price is drawn as five dashes instead of a number.
								if (app.shop_price_list[un]>=0) {
									draw_kazu_str_sub(app,app.shop_price_list[un],1,bw+372-pb,by+71,1,8,16);
								} else {
									minus_draw_str(app,bw+372-pb,by+71,5,1,8,16);
								}
								__setColor(app,0xffba00);
								if (japan) {
									drawString_sub(app,"Ｇ",bw+372-pa+16+5,by+71,8);
								} else {
									drawString_sub(app,"G",bw+372+16+5,by+71,8);
								}
								if (app.shop_buy_num_list[un]!=0) {
									__setColor(app,0xff0700);
									_fillRect(bw+390+6,by+37+6,16,16);
								}
								draw_ptn(app,238,bw+390,by+37);
							} else {
								if ((item_dat_tbl[_now_list][0]&1)!=0) {
									// In mode 8 the ATK label and value move 16 pixels right.
									pn=0;
									if (app.shop_mode==8)
										pn=16;
									if (japan) {
										drawString_sub(app,"ＡＴＫ",bw+pn+270,by+60,8,20);
									} else {
										drawString_sub(app,"ATK",bw+pn+270,by+60,8,20);
									}
									draw_kazu_str_sub(app,wep_str_tbl[_now_list-60],1,bw+pn+372,by+60,1,8,16);
									// pn is the total from get_have_*_num with mode 0 and rn the
									// count with mode 1. Mode 8 shows pn-rn as equipped and pn as
									// total, and other modes draw rn / pn.
									pn=get_have_wep_num(app,_now_list,0);
									rn=get_have_wep_num(app,_now_list,1);
								} else {
									if (japan) {
										drawString_sub(app,"ＤＥＦ",bw+270,by+60,8,20);
										draw_kazu_str_sub(app,amr_def_tbl[_now_list-180],1,bw+372,by+60,1,8,16);
									} else {
										drawString_sub(app,"DEF",bw+270,by+60,8,20);
										draw_kazu_str_sub(app,amr_def_tbl[_now_list-180],1,bw+372,by+60,1,8,16);
									}
									pn=get_have_item_num(app,_now_list,0);
									rn=get_have_item_num(app,_now_list,1);
								}
								if (app.shop_mode==8) {
									if (japan) {
										drawString_sub(app,"装備中",bw+60,by+60,8);
										draw_kazu_str_sub(app,pn-rn,1,bw+60+90,by+60,1,8,16);
										drawString_sub(app,"総数",bw+178,by+60,8);
										draw_kazu_str_sub(app,pn,1,bw+178+70,by+60,1,8,16);
									} else {
										drawString_sub(app,"Equip",bw+60,by+60,8);
										draw_kazu_str_sub(app,pn-rn,1,bw+60+90,by+60,1,8,16);
										drawString_sub(app,"Total: ",bw+178,by+60,8);
										draw_kazu_str_sub(app,pn,1,bw+178+70,by+60,1,8,16);
									}
								} else {
									if (japan) {
										if ((item_dat_tbl[_now_list][0]&1)!=0) {
											drawString_sub(app,"所持数",bw+84-23,by+60,8);
											draw_kazu_str_sub(app,pn,1,bw+240,by+60,1,8,16);
											drawString_sub(app,"／",bw+240-32-4-18,by+60,8);
											draw_kazu_str_sub(app,rn,1,bw+240-48-8-18,by+60,1,8,16);
										} else {
											drawString_sub(app,"所持数",bw+84,by+60,8);
											draw_kazu_str_sub(app,pn,1,bw+240,by+60,1,8,16);
											drawString_sub(app,"／",bw+240-32-4,by+60,8);
											draw_kazu_str_sub(app,rn,1,bw+240-48-8,by+60,1,8,16);
										}
									} else {
										if ((item_dat_tbl[_now_list][0]&1)!=0) {
											drawString_sub(app,"Stock: ",bw+84-23,by+60,8);
											draw_kazu_str_sub(app,pn,1,bw+240,by+60,1,8,16);
											drawString_sub(app,"/",bw+240-32-4-18,by+60,8);
											draw_kazu_str_sub(app,rn,1,bw+240-48-8-18,by+60,1,8,16);
										} else {
											drawString_sub(app,"Stock: ",bw+84,by+60,8);
											draw_kazu_str_sub(app,pn,1,bw+240,by+60,1,8,16);
											drawString_sub(app,"/",bw+240-32-4,by+60,8);
											draw_kazu_str_sub(app,rn,1,bw+240-48-8,by+60,1,8,16);
										}
									}
								}
							}
						} else {
							if (japan) {
								// For non-equipment rows, flag bits 0x104 add the second count.
								// Mode 8 instead shows equipped and total, or a set size from
								// kakin_item_para[un,3] when it exceeds 1.
								if ((app.shop_mode==8) && (item_dat_tbl[_now_list][0]&0x104)!=0) {
									drawString_sub(app,"装備中",bw+84,by+60,8);
									draw_kazu_str_sub(app,get_have_item_num(app,_now_list,0)-get_have_item_num(app,_now_list,1),1,bw+84+90,by+60,1,8,16);
									drawString_sub(app,"総数",bw+84+90+40,by+60,8);
									draw_kazu_str_sub(app,get_have_item_num(app,_now_list,0),1,bw+84+90+40+70,by+60,1,8,16);
								} else {
									draw_kazu_str_sub(app,get_have_item_num(app,_now_list,0),1,bw+240,by+60,1,8,16);
									if ((item_dat_tbl[_now_list][0]&0x104)!=0) {
										drawString_sub(app,"／",bw+240-32-4,by+60,8);
										draw_kazu_str_sub(app,get_have_item_num(app,_now_list,1),1,bw+240-48-8,by+60,1,8,16);
									} else if ((app.shop_mode==8) && (kakin_item_para[un,3]>1)) {
										drawString_sub(app,kakin_item_para[un,3]+"個セット",bw+290,by+60,8);
									}
									drawString_sub(app,"所持数",bw+84,by+60,8);
								}
							} else {
								if ((app.shop_mode==8) && (item_dat_tbl[_now_list][0]&0x104)!=0) {
									drawString_sub(app,"Equip",bw+84,by+60,8);
									draw_kazu_str_sub(app,get_have_item_num(app,_now_list,0)-get_have_item_num(app,_now_list,1),1,bw+84+90,by+60,1,8,16);
									drawString_sub(app,"Total: ",bw+84+90+40,by+60,8);
									draw_kazu_str_sub(app,get_have_item_num(app,_now_list,0),1,bw+84+90+40+70,by+60,1,8,16);
								} else {
									draw_kazu_str_sub(app,get_have_item_num(app,_now_list,0),1,bw+240,by+60,1,8,16);
									if ((item_dat_tbl[_now_list][0]&0x104)!=0) {
										drawString_sub(app,"/",bw+240-32-4,by+60,8);
										draw_kazu_str_sub(app,get_have_item_num(app,_now_list,1),1,bw+240-48-8,by+60,1,8,16);
									} else if ((app.shop_mode==8) && (kakin_item_para[un,3]>1)) {
										drawString_sub(app,kakin_item_para[un,3]+" Count-Set",bw+290,by+60,8);
									}
									drawString_sub(app,"Stock: ",bw+84,by+60,8);
								}
							}
						}
						// The price column is skipped only when selling in mode 1, type 0, which
						// drew its price earlier. The suffix is P in mode 8, a counter word in
						// Japanese or a blank in English for mode 4, and G otherwise.
						if ((app.shop_mode!=1) || (app.shop_sell_type!=0)) {
							if (app.shop_price_list[un]>=0) {
								draw_kazu_str_sub(app,app.shop_price_list[un],1,bw+372,by+27,1,8,16);
							} else {
								minus_draw_str(app,bw+372,by+27,5,1,8,16);
							}
							if (japan) {
								if (app.shop_mode==8) {
									__setColor(app,0xffba00);
									drawString_sub(app,"Ｐ",bw+372+16+5,by+27,8);
								} else if (app.shop_mode==4) {
									__setColor(app,0xffba00);
									drawString_sub(app,"枚",bw+372+16+7,by+27,8);
								} else {
									__setColor(app,0xffba00);
									drawString_sub(app,"Ｇ",bw+372+16+5,by+27,8);
								}
							} else {
								if (app.shop_mode==8) {
									__setColor(app,0xffba00);
									drawString_sub(app,"P",bw+372+16+5,by+27,8);
								} else if (app.shop_mode==4) {
									__setColor(app,0xffba00);
									drawString_sub(app," ",bw+372+16+7,by+27,8);
								} else {
									__setColor(app,0xffba00);
									drawString_sub(app,"G",bw+372+16+5,by+27,8);
								}
							}
						}
					}
					// Cell k registers input id sys_key_st+k at its resting position; a negative
					// sys_key_st turns registration off.
					if ((sys_key_st>=0) && !sys_timer_sts) {
						sys_key_req(sys_key_st+k,fn,gn,wh,ht,1,2);
					}
				}
				// un advances for empty cells too, keeping cell k matched to index start+k.
				un++;
			}
		}
		// Undoes the sliding setup: pending zoomed draws are flushed, the request is reset to the
		// plain layer zoom, and clipping is re-enabled.
		if (app.menu_pos_add_x != 0) {
			req_flush(1);
			g2d_req_init(layer_zoom[cam_layer]);
			clip_enable_flg=true;
		}
	} // ■item_list_draw2();
} // ◆gameSystem();
