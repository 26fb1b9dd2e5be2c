using System.Collections.Generic;
using UnityEngine;

// The field: the map build the start runs when phase 11 asks for it (the coroutine), the map's
// events (run_scr), the field's drawing (paint_scr), and the pieces of the world map and the game
// over. A map file's event lines: "warp x y map tx ty muki", "item x y item flag" (a treasure,
// taken once: scr_flg[flag]), "battle x y flag monster..." (an encounter, once), "chr x y muki
// text" (a character who says text, Japanese/English).
public partial class gameSystem {
	private const int NPC_IDX = 2;			// the first character slot of a map's characters (0 the player, 1 a supporter)
	private const int NPC_IMG = 2;			// their image (image_ptn)
	private const int BTL_BG_SLOT = 60;		// the battle background's image slot
	private const int ITEM_FOUND_CNT = 1105;	// scr_hensu: the treasures found (the record screen's last row)

	public int coroutine_make_flg;			// set to 1 by phase 11: the start builds the map
	public int coroutine_pha;				// 1 while it does
	private int zoom_tx = -1;				// the zoom's point, -1 none
	private int zoom_ty = -1;
	private int[] nuru_chk_tbl;
	private int[] nuru_chk_tbl_base;
	private static readonly string[] ask_str2 = { "はい" ,"いいえ" };
	private static readonly string[] e_ask_str2 = { "Yes" ,"No" };
	private static readonly string[] q_select_str = { "途中から再開" ,"再挑戦" ,"タイトルへ" };
	private static readonly string[] e_q_select_str = { "Resume" ,"Retry" ,"Title" };
	private int scr_last_x = -1;			// the cell the player's last step ended on
	private int scr_last_y = -1;
	private string scr_msg_str;				// the message window's text (scr_msg_wait 1 while shown)
	private int scr_msg_len;				// its letters shown so far: 1, 2 or 4 more a frame at the text speed
	private readonly List<string> npc_msg = new List<string>();	// what each map character says

	//--------------------------------------------------
	//  The map build
	//--------------------------------------------------

	// What the start runs when phase 11 asks: the map of map_next_no, its sheets, the player on
	// map_next_x/y facing map_next_muki, and the map's characters.
	private void map_make_coroutine( GameLib app ){
		coroutine_make_flg = 0;
		coroutine_pha = 1;
		map_load( app ,map_next_no );
		image_ptn_set_name_png( app ,"map" ,50 ,map_tile_ptn ,MAP_PTN ,map_png_idx ,120 );
		map_chr_img_set( app ,app.scr_hensu[299] );
		mov_yuka_chk_init( app );
		app.plyIdx = 0;
		app.ply_sub_num = app.ply_act_num = app.chr_eve_num = app.chr_eve_num_sub = -1;
		app.draw_chr_zoom_idx = app.draw_chr_zoom_idx_sub = -1;
		// The view, and in doubled units its size and the line characters are cut at.
		app.v2_scr_put_dot_size_x[0] = screen_width;
		app.v2_scr_put_dot_size_y[0] = screen_height;
		app.scr_put_dot_size_x = screen_width * 2;
		app.scr_put_dot_size_y = app.draw_chr_line = screen_height * 2;
		app.scr_min_x = app.scr_min_y = -CEL;
		app.scr_max_x = map_w * CEL;
		app.scr_max_y = map_h * CEL;
		for( int i=0; i<CHR_MAX; i++ ){
			app.gchr_flg[i] = 0;
			app.gchr_talk_flg[i] = -1;
			app.gchr_move_muki[i] = -1;
		}
		app.gchr_flg[0] = 1;
		app.gchr_image_num[0] = 1;
		gctrl_chara_worp( app ,0 ,(short)map_next_x ,(short)map_next_y ,(sbyte)map_next_muki );
		npc_msg.Clear();
		app.eveChrCnt = NPC_IDX;
		foreach( string[] w in map_event ){
			if( w[0]=="chr" ){
				int i = app.eveChrCnt++;
				app.gchr_flg[i] = 1;
				app.gchr_image_num[i] = NPC_IMG;
				gctrl_chara_worp( app ,i ,short.Parse( w[1] ) ,short.Parse( w[2] ) ,sbyte.Parse( w[3] ) );
				npc_msg.Add( string.Join( " " ,w ,4 ,w.Length - 4 ) );
			}
		}
		scr_last_x = map_next_x;
		scr_last_y = map_next_y;
		app.scr_msg_wait = 0;
		app.map_name_pha = 1;
		coroutine_pha = 0;
	}

	// The characters' sheet of a map (area: scr_hensu[299]), and its freeing.
	private void map_chr_img_set( GameLib app ,int area ){
		image_ptn_set_name_png( app ,"set1" ,CHR_IMG_SLOT ,chr_frm_ptn ,CHR_FRM_PTN ,30 ,120 );
	}

	private void map_chr_img_free( GameLib app ){
		image_delete( app ,CHR_IMG_SLOT );
	}

	// The battle's images and models go.
	private void btl_chr_img_init( GameLib app ){
		image_delete( app ,BTL_BG_SLOT );
		for( int j=0; j<6; j++ ){
			if( GSYS.cobj_data_obj[8 + j]!=null ){
				deleteGameObjectRec( 8 + j );
			}
		}
	}

	// The map's music, unless it plays already.
	private void map_bgm_req_set( GameLib app ){
		if( shared_data.bgm_no!=map_bgm_no ){
			bgm_req( app ,map_bgm_no );
		}
	}

	// A weapon in the stock that is no weapon (its item past the weapons) is taken out.
	private void wep_work_err_chk( GameLib app ){
		for( int i=0; i<WEP_HAVE_MAX; i++ ){
			if( app.scr_hensu[1700 + i]!=-1 && (app.scr_hensu[1700 + i] & 255) >= 120 ){
				app.scr_hensu[1700 + i] = -1;
			}
		}
	}

	//--------------------------------------------------
	//  The field
	//--------------------------------------------------

	// The map's events, a frame: a message waits for confirm; standing, the menu key opens the
	// field menu, confirm facing a character shows what it says, and a step ending on an event's
	// cell warps, takes a treasure or starts a battle. A quick save asked for is made.
	private void run_scr( GameLib app ){
		if( (app.mnuFlg & 1)!=0 ){
			return;
		}
		if( app.scr_msg_wait!=0 ){
			if( (app.joyTrg & (_KEY_DIR_SELECT | _KEY_DIR_0))!=0 ){
				// Confirm shows the rest of the text at once, and closes a whole one.
				snd_req_sub( app ,22 ,1 );
				if( scr_msg_len < scr_msg_str.Length ){
					scr_msg_len = scr_msg_str.Length;
				}else{
					app.scr_msg_wait = 0;
				}
			}else{
				scr_msg_len += 1 << txt_spd;
			}
			return;
		}
		if( app.q_save_flg ){
			quick_save_make( app );
		}
		int p = app.plyIdx;
		if( app.gchr_x[p]!=app.gchr_object_x[p] || app.gchr_y[p]!=app.gchr_object_y[p] ){
			return;
		}
		if( (app.joyTrg & 512)!=0 ){
			snd_req_sub( app ,22 ,1 );
			menu_main_init( app );
			return;
		}
		int cx = app.gchr_x[p] / CEL;
		int cy = app.gchr_y[p] / CEL;
		if( (app.joyTrg & _KEY_DIR_SELECT)!=0 ){
			int m = app.gchr_muki[p];
			for( int i=NPC_IDX; i<app.eveChrCnt; i++ ){
				if( app.gchr_x[i]==(cx + muki_dx[m]) * CEL && app.gchr_y[i]==(cy + muki_dy[m]) * CEL ){
					scr_msg_set( app ,npc_msg[i - NPC_IDX].Split( '/' )[japan ? 0 : 1] );
					return;
				}
			}
		}
		if( cx==scr_last_x && cy==scr_last_y ){
			return;
		}
		scr_last_x = cx;
		scr_last_y = cy;
		foreach( string[] w in map_event ){
			if( w.Length < 4 || w[1]!=cx.ToString() || w[2]!=cy.ToString() ){
				continue;
			}
			int flg = w[0]=="item" ? int.Parse( w[4] ) : int.Parse( w[3] );
			if( w[0]=="warp" ){
				scr_warp( app ,int.Parse( w[3] ) ,int.Parse( w[4] ) ,int.Parse( w[5] ) ,int.Parse( w[6] ) );
			}else if( w[0]=="item" && app.scr_flg[flg]==0 ){
				int item = int.Parse( w[3] );
				app.scr_flg[flg] = 1;
				app.scr_flg[660 + item]++;
				app.scr_hensu[ITEM_FOUND_CNT]++;
				top_msg_add( app ,str_f( japan ? "{0}を見つけた！" : "Found {0}!" ,japan ? item_nam_tbl[item] : e_item_nam_tbl[item] ) );
			}else if( w[0]=="battle" && app.scr_flg[flg]==0 ){
				app.scr_flg[flg] = 1;
				int[] mon = new int[w.Length - 4];
				for( int i=0; i<mon.Length; i++ ){
					mon[i] = int.Parse( w[4 + i] );
				}
				btl_encount( app ,mon ,true );
			}
		}
	}

	// A warp to cell (x,y) of map no facing muki: on this map at once, to another through its
	// load (phase 11), with a quick save on arrival.
	private void scr_warp( GameLib app ,int no ,int x ,int y ,int muki ){
		if( no==map_no ){
			chara_worp( app ,(short)x ,(short)y ,(sbyte)muki );
			scr_last_x = x;
			scr_last_y = y;
			return;
		}
		map_next_no = no;
		map_next_x = x;
		map_next_y = y;
		map_next_muki = muki;
		app.q_save_flg = app.scr_hensu[261]==0;
		app.gamPha = 11;
	}

	// A message in the message window until confirm; it goes into the message log.
	private void scr_msg_set( GameLib app ,string str ){
		scr_msg_str = str;
		scr_msg_len = 0;
		app.scr_msg_wait = 1;
		msg_rireki_tbl.Add( str );
	}

	// A line for the top of the screen, after those waiting.
	private void top_msg_add( GameLib app ,string str ){
		if( app.top_msg_tbl_cnt < top_msg_tbl.Length ){
			top_msg_tbl[app.top_msg_tbl_cnt++] = str;
		}
	}

	// The field's picture: the tiles under the view (the view follows the player, a map smaller
	// than the screen sits in its middle), the characters, the message window, the field menu
	// while it is open, and the cockpit over everything.
	private void paint_scr( GameLib app ){
		int p = app.plyIdx;
		app.scr_x = app.v2_scr_x[0] = scr_ofs_get( app.gchr_x[p] ,map_w * CEL ,screen_width );
		app.scr_y = app.v2_scr_y[0] = scr_ofs_get( app.gchr_y[p] ,map_h * CEL ,screen_height );
		__setColor( app ,0 );
		_fillRect( 0 ,0 ,960 ,640 );
		for( int y=0; y<map_h; y++ ){
			for( int x=0; x<map_w; x++ ){
				int dx = x * CEL - app.scr_x;
				int dy = y * CEL - app.scr_y;
				if( dx > -CEL && dx < screen_width && dy > -CEL && dy < screen_height ){
					draw_ptn( app ,MAP_PTN + map_tile[y * map_w + x] ,dx ,dy );
				}
			}
		}
		gctrl_char_disp( app ,0 );
		gctrl_char_disp( app ,1 );
		if( app.scr_msg_wait!=0 ){
			msg_window_draw( app ,0 ,460 ,0 );
			__setColor( app ,0xFFFFFF );
			drawString_sub( app ,scr_msg_str.Substring( 0 ,System.Math.Min( scr_msg_len ,scr_msg_str.Length ) ) ,40 ,490 ,8 );
		}
		if( (app.mnuFlg & 1)!=0 ){
			menu_main_ctrl( app );
		}
		cock_disp( app );
	}

	// The view's left (or top) for a character at pos on a map size long: centred on it, held at
	// the map's edges.
	private int scr_ofs_get( int pos ,int size ,int screen ){
		if( size <= screen ){
			return (size - screen) / 2;
		}
		return System.Math.Max( 0 ,System.Math.Min( size - screen ,pos + CEL / 2 - screen / 2 ) );
	}

	// The cockpit parts asked for are cleared; keep keeps the event portraits.
	private void cptDraw_clr( GameLib app ,int keep ){
		app.cptDrw &= keep!=0 ? 512 : 0;
	}

	// The application ends when the title's last entry asked for it.
	private void game_end_chk( GameLib app ){
		if( app.game_end_flg==1 ){
			Application.Quit();
		}
	}

	//--------------------------------------------------
	//  The world map and the game over
	//--------------------------------------------------

	// The world map from the field menu (phase 40; Back in 41 fades back to the field).
	private void menu_world_map_init( GameLib app ){
		kill_menu_ret_all( app );
		app.mnuFlg = 0;
		app.bk_gamPha = app.gamPha;
		app.gamPha = 40;
	}

	// Nonzero when a member of the party could cast the warp here: it knows it and has the MP,
	// and this map lets one warp (scr_hensu[256] 0, [299] up to 3).
	private int all_warp_use_chk( GameLib app ){
		if( app.scr_hensu[256]!=0 || app.scr_hensu[299] > 3 ){
			return 0;
		}
		for( int i=0; i<player_num_get( app ); i++ ){
			int chr = app.scr_hensu[269 + i];
			for( int s=0; s<30; s++ ){
				if( skill_data_tbl[s][8]==117 && skill_data_tbl[s][7]==0 && sint_bit_get( app ,app.scr_hensu ,602 + chr * 15 ,15 ,s + 1 )!=0 && skill_use_chk( app ,chr ,s ,app.scr_hensu[410 + chr] ,0 )==0 ){
					return 1;
				}
			}
		}
		return 0;
	}

	// A character's walk frames turn while it stands on the world map's field.
	private void gchr_cnt_ctrl( GameLib app ,int chr ){
		app.gchr_ptn_cnt[chr] = (app.gchr_ptn_cnt[chr] + 1) % 24;
	}

	// The game over's choice (selAsk, touch keys 14-16): resume for 100 AMP (not after Nemesis
	// fell, nor without the AMP), retry, or the title; the choice asks yes or no (q_active2).
	// Once the yes's fade runs, the phase it leads to waits for its end: the battle again (49)
	// or the title (5).
	private void q_select( GameLib app ){
		if( app.q_active2!=0 ){
			app.efe_end_next_pha = (short)(app.q_active2==3 ? 5 : 49);
			return;
		}
		bool resume = !app.llboss_death_flg && sint_get( app ,app.kakin_hensu ,0 ) + app.btl_shouhi_agp_num >= 100;
		for( int i=0; i<3; i++ ){
			window_draw3( app ,82 ,250 + i * 62 ,800 ,42 ,i==app.selAsk ? 16448 : 32 );
			sys_key_req( 14 + i ,80 ,248 + i * 62 ,800 ,46 ,1 ,2 );
			__setColor( app ,i==0 && !resume ? 0x808080 : i==app.selAsk ? 0xFFFF00 : 0xFFFFFF );
			drawString_sub( app ,japan ? q_select_str[i] : e_q_select_str[i] ,480 ,250 + i * 62 ,1 );
		}
		int pick = -1;
		if( (app.joyTrg & 0x1C000L)!=0 ){
			pick = get_sc_key_idx( app.joyTrg & 0x1C000L );
		}else if( (app.joyTrg & _KEY_DIR_SELECT)!=0 ){
			pick = app.selAsk;
		}else if( (app.joyTrg & (1 | 8))!=0 ){
			snd_req_sub( app ,21 ,1 );
			app.selAsk = (app.selAsk + ((app.joyTrg & 1)!=0 ? 2 : 1)) % 3;
		}
		if( pick < 0 || pick==0 && !resume ){
			return;
		}
		snd_req_sub( app ,22 ,1 );
		app.selAsk = pick;
		app.q_active2 = pick + 1;
		app.q_selAsk = 0;
		// The press that chose is used up: the question waits for the next one.
		app.joyTrg = 0;
	}
}
