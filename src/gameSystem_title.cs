using UnityEngine;

// The boot, logo, loading and title pieces of paint_sub: the start screen and its gauge, the
// load steps, the logo, the title and the screens over it, the warning and prologue texts, and
// the state paint_sub keeps around its phases.
public partial class gameSystem {
	private const int TITLE_LOGO_PTN = 420;		// title_new_ptn: the logo, then the prompt
	private const int TITLE_PUSH_PTN = 421;
	private const int TITLE_KUMO_PTN = 425;		// kumo03_ptn: three clouds
	private const int TITLE_GLOW_MAX = 32767;	// title_bg_add at its brightest
	private const int TITLE_GLOW_STEP = 1024;	// how far title_bg_add moves a frame
	private const int TITLE_BACK_ALPHA = 60;	// the backdrop of a screen over the title, percent
	private const int SYS_SAV_ICADE = 101;		// sys_save: keys and pads (the iCade path) in use
	private const int SOUBI_CHR_MAX = 8;		// characters whose equipment is kept

	// Load steps of get_res_mode 1 (the boot) and 2 (a map): 1 starts, 2, 3 (fonts, 400 KB),
	// 7 and 9 fill the gauge, 8 waits for the map coroutine, 4 ends.
	private static readonly int[][] get_res_mode_tbl = {
		new int[] { 1 ,2 ,3 ,7 ,9 ,4 } ,
		new int[] { 1 ,2 ,3 ,8 ,7 ,9 ,4 } ,
	};
	// Frames each logo shows, and the phase that follows it (5: the title).
	private static readonly int[] logo_cnt_tim = { 60 };
	private static readonly int[] logo_pha_chg = { 5 };
	// The title's patterns (x, y, width, height each): the logo and the prompt, from 420; the
	// clouds, from 425.
	private static readonly short[] title_new_ptn = { 0 ,0 ,640 ,240 ,0 ,240 ,400 ,48 };
	private static readonly short[] kumo03_ptn = { 0 ,0 ,256 ,128 ,256 ,0 ,256 ,128 ,0 ,128 ,256 ,128 };
	// The clouds' start places and speeds: x, y, pixels a frame.
	private static readonly int[] title_kumo_tbl = { 80 ,60 ,1 ,520 ,140 ,2 ,300 ,260 ,1 };
	private readonly int[] title_kumo_x = new int[3];
	// The slide-out of a screen over the title has started.
	private bool title_menu_out;

	// The warning screen (phase 79): [0] its heading, then its lines; from 10 on they are red.
	private static readonly string[] shokai_msg_str = {
		"注意" ,"注意文１" ,"注意文２" ,"注意文３" ,"注意文４" ,"注意文５" ,"注意文６" ,"注意文７" ,"注意文８" ,"注意文９" ,"注意文１０" ,
	};
	private static readonly string[] e_shokai_msg_str = {
		"Notice" ,"Notice line 1" ,"Notice line 2" ,"Notice line 3" ,"Notice line 4" ,"Notice line 5" ,"Notice line 6" ,"Notice line 7" ,"Notice line 8" ,"Notice line 9" ,"Notice line 10" ,
	};
	// The prologue's lines: the colour (a col_tbl index) and the text.
	private static readonly string[][] prologue2_str = {
		new string[] { "0" ,"プロローグ１" } ,
		new string[] { "0" ,"プロローグ２" } ,
		new string[] { "0" ,"プロローグ３" } ,
		new string[] { "1" ,"プロローグ４" } ,
	};
	private static readonly string[][] e_prologue2_str = {
		new string[] { "0" ,"Prologue line 1" } ,
		new string[] { "0" ,"Prologue line 2" } ,
		new string[] { "0" ,"Prologue line 3" } ,
		new string[] { "1" ,"Prologue line 4" } ,
	};
	private static readonly int[] col_tbl = { 0xFFFFFF ,0xFFFF00 };

	// The title list's last choice; -1: none yet, the cursor goes by the saves.
	private int _titleSelNum = -1;
	// Frames left that are only a black screen.
	private int back_draw_cnt;
	// Frames a message still shows; msg_skip_wait the wait before it may be skipped.
	private int msg_show_flg;
	private int msg_skip_wait;
	// When the title last came up (Time.realtimeSinceStartup).
	private float movie_loop_cnt;
	// Set: a menu's Back is not taken; Back may be used; draw places are doubled (the prologue
	// and the button settings draw with it off).
	private int menu_ret_cancel_flg;
	private int back_enable_flg;
	private int draw_pos_bai_flg;
	// The party's equipment as it was when the frame began: slot s of character c at s*8+c,
	// the weapon options after.
	private readonly short[] soubi_keep = new short[5 * SOUBI_CHR_MAX];

	//--------------------------------------------------
	//  The start screen and the loading
	//--------------------------------------------------

	// The start screen (phase 0 lays black under it): the boot's gauge, draw_gage_len of 360
	// pixels, while gage_disp_flg is set.
	private void init_start_draw(){
		GameLib app = gameLibWork;
		if( app.gage_disp_flg!=0 ){
			fillRectRGB( 300 ,560 ,360 ,8 ,unchecked((int)0xFF404040) ,0 ,1 );
			fillRectRGB( 300 ,560 ,app.draw_gage_len ,8 ,unchecked((int)0xFFFFFFFF) ,0 ,1 );
		}
	}

	// The start screen is done with: its gauge goes.
	private void init_start_end(){
		gameLibWork.gage_disp_flg = 0;
		gameLibWork.draw_gage_len = 0;
	}

	// "Now Loading" at the bottom right, white at alpha percent, its dots counting with tim.
	private void draw_now_loading( GameLib app ,int tim ,int alpha ){
		int c = 255 * alpha / 100 & 0xFF;
		__setColor( app ,c << 16 | c << 8 | c );
		drawString_sub( app ,"Now Loading" + new string( '.' ,tim / 8 % 4 ) ,900 ,600 ,2 );
	}

	//--------------------------------------------------
	//  The boot's settings
	//--------------------------------------------------

	// The AMP balance (kakin_hensu words 0 and 1) set to point, and the counters saved (record 6).
	private void kakin_point_set( GameLib app ,int point ){
		app.kakin_hensu[0] = (short)point;
		app.kakin_hensu[1] = (short)(point >> 16);
		data_idx_save_short( app ,app.kakin_hensu ,6 ,0 ,app.kakin_hensu.Length );
	}

	// A loaded system save on this platform (PC): keys and pads, which come in on the iCade
	// path, are always there.
	private void setPlatform_sys_save( GameLib app ){
		app.sys_save[SYS_SAV_ICADE] = 1;
	}

	//--------------------------------------------------
	//  The logo's models
	//--------------------------------------------------

	// The battle models' materials: the models are blank (there is no art) and carry none, so
	// there is nothing to load or to put on model i.
	private void btl_chr_material_load(){
	}

	private void btl_chr_material_set( int i ){
	}

	// Model i made ready for the battles: at rest (mode 0, the only one asked for) at the
	// origin, unturned, full size, until a battle places it.
	private void cha_btl_trans_obj_set( GameLib app ,int i ,int mode ){
		GameObject obj = GSYS.cobj_data_obj[i];
		if( obj==null ){
			return;
		}
		obj.transform.position = new Vector3( 0 ,0 ,0 );
		obj.transform.eulerAngles = new Vector3( 0 ,0 ,0 );
		obj.transform.localScale = new Vector3( 1 ,1 ,1 );
	}

	//--------------------------------------------------
	//  The title
	//--------------------------------------------------

	// The clouds back at their start places.
	private void draw_title_init( GameLib app ){
		for( int i=0; i<title_kumo_x.Length; i++ ){
			title_kumo_x[i] = title_kumo_tbl[i * 3];
		}
	}

	// The title: the sky (image 2), the clouds (image 9) drifting left, the land (image 3), the
	// glow (image 10) breathing with title_bg_add, the logo (image 1) fading in with
	// title_bg_cnt2; until the list is up (logo_cnt -1) the prompt blinks under it.
	private void draw_title( GameLib app ){
		__setColor( app ,0x0C0037 );
		_fillRect( 0 ,0 ,960 ,640 );
		title_img_draw( 2 ,100 );
		for( int i=0; i<title_kumo_x.Length; i++ ){
			int w = get_ptn_width( app ,TITLE_KUMO_PTN + i );
			title_kumo_x[i] -= title_kumo_tbl[i * 3 + 2];
			if( title_kumo_x[i] < -w ){
				title_kumo_x[i] += 960 + w;
			}
			draw_ptn( app ,TITLE_KUMO_PTN + i ,title_kumo_x[i] ,title_kumo_tbl[i * 3 + 1] );
		}
		title_img_draw( 3 ,100 );
		title_img_draw( 10 ,app.title_bg_add * 100 / TITLE_GLOW_MAX );
		app.title_bg_add -= app.title_bg_add_hugo * TITLE_GLOW_STEP;
		if( app.title_bg_add <= 0 || app.title_bg_add >= TITLE_GLOW_MAX ){
			app.title_bg_add = System.Math.Max( 0 ,System.Math.Min( TITLE_GLOW_MAX ,app.title_bg_add ) );
			app.title_bg_add_hugo = -app.title_bg_add_hugo;
		}
		if( app.title_bg_cnt2 < 100 ){
			app.title_bg_cnt2 += 10;
		}
		draw_ptn_sub2( app ,TITLE_LOGO_PTN ,160 ,20 ,100 ,100 ,0 ,app.title_bg_cnt2 ,100 ,0 ,0 ,0 ,0 ,0 ,0 );
		if( app.logo_cnt!=-1 && app.title_bg_cnt / 15 % 2==0 ){
			draw_ptn( app ,TITLE_PUSH_PTN ,280 ,440 );
		}
		app.title_bg_cnt++;
	}

	// Image slot over the whole screen at alpha percent.
	private void title_img_draw( int slot ,int alpha ){
		SprReqSubF( shared_data.all_img[slot] ,0 ,0 ,-1 ,-1 ,-1 ,-1 ,0 ,0 ,960f / Iget_image_width( slot ) ,640f / Iget_image_height( slot ) ,0 ,-1 ,0 ,alpha ,100 );
		req_flush( 1 );
	}

	// The dark backdrop of a screen over the title. Back there (title_menu_end_flg) starts its
	// slide out: menu_act_time counts MENU_OPEN_TIME frames down while it fades, and the screen
	// leaves once it is 0.
	private void title_menu_back( GameLib app ){
		if( app.title_menu_end_flg==0 ){
			title_menu_out = false;
		}else if( !title_menu_out ){
			title_menu_out = true;
			app.menu_act_time = MENU_OPEN_TIME;
		}
		int a = TITLE_BACK_ALPHA;
		if( app.menu_act_time > 0 ){
			a = a * app.menu_act_time / MENU_OPEN_TIME;
		}
		fillRectRGB( 0 ,0 ,960 ,640 ,(a * 255 / 100) << 24 ,0 ,1 );
	}

	// The slide a frame on.
	private void title_menu_back_end( GameLib app ){
		if( app.menu_act_time > 0 ){
			app.menu_act_time--;
		}else if( app.menu_act_time < 0 ){
			app.menu_act_time++;
		}
	}

	// A button of the difficulty choice: a band w x h at (x,y) with str in its middle, yellow
	// when it is the chosen one (idx==sel); a click on it presses touch key key.
	private void draw_ptn_key_sub( GameLib app ,string str ,int x ,int y ,int w ,int h ,int key ,int idx ,int sel ,int mode ){
		window_draw3( app ,x ,y ,w ,h ,0 );
		__setColor( app ,idx==sel ? 0xFFFF00 : 0xFFFFFF );
		drawString_sub( app ,str ,x + w / 2 ,y + h / 2 ,ANCHOR_HCENTER | 4 );
		sys_key_req( key ,x ,y ,w ,h ,1 ,2 );
	}

	//--------------------------------------------------
	//  Resets of a game's state
	//--------------------------------------------------

	// No field characters are left from a game before.
	private void gctrl_game_init( GameLib app ){
		app.eveChrCnt = 0;
		System.Array.Clear( app.gchr_flg ,0 ,app.gchr_flg.Length );
		ply_next_pos_init( app );
	}

	// The idle count that half-hides the cockpit starts again.
	private void cock_half_wait_init( GameLib app ){
		app.cock_half_wait = 0;
	}

	// The message log is emptied.
	private void msg_rireki_init( GameLib app ){
		msg_rireki_tbl.Clear();
	}

	//--------------------------------------------------
	//  The equipment check around a frame (keep_data_chk_start)
	//--------------------------------------------------

	private void chr_soubi_keep( GameLib app ){
		for( int c=0; c<SOUBI_CHR_MAX; c++ ){
			for( int s=0; s<4; s++ ){
				soubi_keep[s * SOUBI_CHR_MAX + c] = app.scr_hensu[soubi_idx_tbl[s] + c];
			}
			soubi_keep[4 * SOUBI_CHR_MAX + c] = app.scr_hensu[1694 + c];
		}
	}

	// Equipment the frame left in a slot it does not fit (a weapon is 60-179, armour 180-239,
	// an accessory 240-299; -1 is none) is put back as it was kept, with the weapon's option,
	// and that character's stats are made again.
	private void ijyou_soubi_chk( GameLib app ){
		int[] lo = { 60 ,180 ,240 ,240 };
		int[] hi = { 180 ,240 ,300 ,300 };
		for( int c=0; c<SOUBI_CHR_MAX; c++ ){
			bool bad = false;
			for( int s=0; s<4; s++ ){
				int item = app.scr_hensu[soubi_idx_tbl[s] + c];
				if( item!=-1 && (item < lo[s] || item >= hi[s]) ){
					app.scr_hensu[soubi_idx_tbl[s] + c] = soubi_keep[s * SOUBI_CHR_MAX + c];
					if( s==0 ){
						app.scr_hensu[1694 + c] = soubi_keep[4 * SOUBI_CHR_MAX + c];
					}
					bad = true;
				}
			}
			if( bad ){
				soubi_para_set( app ,c );
			}
		}
	}
}
