using System.Collections.Generic;
using UnityEngine;

// Input. Keys and controller buttons reach the twelve icade buttons through icade_key_event_chk
// (0-3 the directions, 4 Enter, 5 "B", 6 "A", 7-11 F1-F5); a click is a touch of the area that a
// sys_key_req registered under it in the frame before. key_proc turns them into the bits of joy
// and joyCnt (held) and joyTrg (new this frame): 1 up, 8 down, 64 right, 128 left, 256 back,
// 512 menu, 1024 confirm, 1L<<n touch key n. Which button confirms, goes back or opens the menu
// is the player's choice, kept in sys_save.
public partial class gameSystem {
	private const int BTN_SAV_SELECT = 102;	// sys_save slots of the buttons that confirm,
	private const int BTN_SAV_BACK = 103;	// go back
	private const int BTN_SAV_MENU = 104;	// and open the menu
	private bool icade_active;
	private int icade_btn_num;
	private int icade_btn_num_trg = -1;
	private int icade_btn_on_cnt;
	private short icade_button_type_now = -1;
	private int icade_joy_mem;
	private int icade_opt_chg_btn = -1;
	private int icade_opt_chg_num;
	private int check_dim_key_csr_x;
	private int check_dim_key_csr_y;
	// The analog stick's direction bits, before and new: no stick is read here.
	private long chk_real_ana_key;
	private long chk_real_ana_key_old;
	private long chk_real_ana_key_trg;
	private bool code_escape_on;
	private bool code_menu_on;
	private int button_cancel_b;
	private int sys_key_flg;
	private sbyte sys_key_wait;
	private int sys_menu_csr_add_x;
	private int sys_menu_csr_add_y;
	private int sys_menu_csr_select;
	private float timeAmplitude;
	// The joy bits of each icade button.
	private long[] icade_joy_tbl = new long[12];
	// The touch areas registered since the last key_proc: key, x, y, width, height.
	private List<int[]> sys_key_area = new List<int[]>();
	// This frame's click on the screen; -1 when none.
	private int touch_x = -1;
	private int touch_y = -1;
	// The device of the last input: 0 keys, 1 controller, 2 touch.
	private int pad_type;

	// Soft key labels, left (SOFT1, back) and right.
	private static readonly string[] sftKeyTbl = new string[32];
	private static readonly string[] e_sftKeyTbl = new string[32];

	private void key_init(){
		// Key codes of key_code_event_*_chk: 24-27 up, right, down, left; 28 "A"; 31 "B"; 34
		// Enter; 35-39 F1-F5. Each key presses its button (0) and lets it go (1); the last column
		// is its kind: 0 direction, 1 button.
		List<short[]> tbl = new List<short[]>();
		short[] code = { 24 ,25 ,26 ,27 ,34 ,31 ,28 ,35 ,36 ,37 ,38 ,39 };
		for( int i=0; i<code.Length; i++ ){
			tbl.Add( new short[] { code[i] ,0 ,(short)i ,0 ,(short)(i < 4 ? 0 : 1) } );
			tbl.Add( new short[] { code[i] ,1 ,(short)i ,1 ,(short)(i < 4 ? 0 : 1) } );
		}
		tbl.Add( new short[] { -1 } );
		icade_key_code_tbl = tbl.ToArray();
		for( int i=0; i<sftKeyTbl.Length; i++ ){
			sftKeyTbl[i] = e_sftKeyTbl[i] = "";
		}
		sftKeyTbl[3] = "戻る";
		e_sftKeyTbl[3] = "Back";
		sftKeyTbl[5] = "メニュー";
		e_sftKeyTbl[5] = "Menu";
		sftKeyTbl[6] = "オート";
		e_sftKeyTbl[6] = "Auto";
		sftKeyTbl[18] = "スキップ";
		e_sftKeyTbl[18] = "Skip";
		icade_button_selected = new bool[12];
		icade_button_type = new short[12];
		icade_init();
		icade_btn_data_init();
		icade_joy_data_work_set();
	}

	// True when the saved buttons are not three different buttons of 4-11.
	private bool icade_btn_data_init_chk(){
		sbyte[] s = gameLibWork.sys_save;
		for( int i=BTN_SAV_SELECT; i<=BTN_SAV_MENU; i++ ){
			if( s[i] < 4 || s[i] >= 12 ){
				return true;
			}
		}
		return s[BTN_SAV_SELECT]==s[BTN_SAV_BACK] || s[BTN_SAV_SELECT]==s[BTN_SAV_MENU] || s[BTN_SAV_BACK]==s[BTN_SAV_MENU];
	}

	// Enter confirms, "B" goes back, "A" opens the menu.
	private void icade_btn_data_init(){
		gameLibWork.sys_save[BTN_SAV_SELECT] = 4;
		gameLibWork.sys_save[BTN_SAV_BACK] = 5;
		gameLibWork.sys_save[BTN_SAV_MENU] = 6;
	}

	private void icade_joy_data_work_set(){
		long[] dir = { 1 ,64 ,8 ,128 };
		for( int i=0; i<12; i++ ){
			icade_joy_tbl[i] = i < 4 ? dir[i] : 0;
		}
		icade_joy_tbl[gameLibWork.sys_save[BTN_SAV_SELECT]] |= _KEY_DIR_SELECT;
		icade_joy_tbl[gameLibWork.sys_save[BTN_SAV_BACK]] |= _KEY_DIR_SOFT1;
		icade_joy_tbl[gameLibWork.sys_save[BTN_SAV_MENU]] |= 512;
	}

	// The input of one frame into joy, joyCnt and joyTrg; nothing reaches them while joy_wait
	// counts down.
	private void key_proc( GameLib app ){
		icade_key_event_chk();
		if( sys_key_wait > 0 ){
			sys_key_wait--;
		}
		if( sys_key_flg==3 ){
			sys_key_flg = 0;
		}
		long held = 0;
		for( int i=0; i<12; i++ ){
			if( icade_button_selected[i] ){
				held |= icade_joy_tbl[i];
			}
		}
		touch_pos_clr();
		drag_proc();
		if( drag_hold ){
			// Where the pad-position screen drags the pad to, while the button is held.
			shared_data.analog_gage_x_w[1] = drag_x + disp_size_ofs;
			shared_data.analog_gage_y_w[1] = drag_y + screen_ofy;
		}
		if( Input.GetMouseButtonDown( 0 ) ){
			// The press, on the screen as drag_proc took it.
			touch_x = drag_x;
			touch_y = drag_y;
		}
		// The touch key under the held button stays held; on the press it is new (tap).
		long touch = 0;
		// The area registered last lies on top.
		for( int i=sys_key_area.Count - 1; i>=0 && drag_hold; i-- ){
			int[] a = sys_key_area[i];
			if( drag_x >= a[1] && drag_x < a[1] + a[3] && drag_y >= a[2] && drag_y < a[2] + a[4] ){
				touch = 1L << a[0];
				break;
			}
		}
		// Under every area, the left soft key's label while one is drawn (draw_req_trans): a tap
		// on it presses that soft key, and menu_ctrl takes it as a tap on Back.
		if( touch==0 && drag_hold && shared_data.soft_label[0]!="" && drag_x < 160 - screen_ofx && drag_y >= 590 + screen_ofy ){
			touch = (1L << MENU_RET_KEY) | _KEY_DIR_SOFT1;
		}
		long tap = touch_x >= 0 ? touch : 0;
		// A screen that reads the key cursor (shared_data._selNum) over its touch keys: a direction
		// moves the cursor to the next key, the confirm button presses the key under it.
		int csr_add = sys_menu_csr_add_x + sys_menu_csr_add_y;
		bool csr_select = sys_menu_csr_select==1;
		sys_menu_csr_add_x = sys_menu_csr_add_y = 0;
		if( csr_select ){
			sys_menu_csr_select = 2;
		}
		int keys = sys_key_area.Count;
		if( app.joy_wait > 0 ){
			app.joy_wait--;
			held = tap = touch = 0;
		}else if( shared_data._selNum >= 0 && keys > 0 ){
			if( csr_add!=0 ){
				shared_data._selNum = (shared_data._selNum + csr_add + keys) % keys;
				snd_req_sub( app ,21 ,1 );
			}else if( csr_select ){
				tap |= 1L << sys_key_area[System.Math.Min( shared_data._selNum ,keys - 1 )][0];
			}
		}
		sys_key_area.Clear();
		app.joyTrg = (held & ~app.joy) | tap;
		app.joy = app.joyCnt = held | tap | touch;
		pad_chg_chk( app );
	}

	// A touch area for this frame: a click inside it presses key.
	public static void sys_key_req( int key ,int x ,int y ,int w ,int h ,int p6 ,int p7 ){
		Glb.Wk.game_system.sys_key_area.Add( new int[] { key ,x ,y ,w ,h } );
	}

	// The touch key of the lowest bit of the mask: bit 14 is key 0; -1 for none.
	public static int get_sc_key_idx( long mask ){
		if( mask==0 ){
			return -1;
		}
		int bit = 0;
		while( (mask & (1L << bit))==0 ){
			bit++;
		}
		return bit - 14;
	}

	private void key_buf_clear(){
		GameLib app = gameLibWork;
		app.joy = app.joyCnt = app.joyTrg = 0;
		touch_pos_clr();
	}

	private void touch_pos_clr(){
		touch_x = touch_y = -1;
	}

	// When input comes from another device than before (keys, controller, touch), the input of
	// the next frames is held off and the soft keys are labelled anew.
	private void pad_chg_chk( GameLib app ){
		int type = -1;
		foreach( CSteamBridge.EButton b in System.Enum.GetValues( typeof( CSteamBridge.EButton ) ) ){
			if( CSteamBridge.IsButtonDown( b ) ){
				type = 1;
			}
		}
		if( type < 0 && (app.joyTrg & ~0x3FFFL)!=0 ){
			type = 2;
		}else if( type < 0 && (app.joyTrg & 0x3FFF)!=0 ){
			type = 0;
		}
		if( type >= 0 && type!=pad_type ){
			pad_type = type;
			app.pad_chg_wait = 5;
			app.key_pad_chg_draw = 1;
		}
	}

	private int soft_all_chg_chk( GameLib app ){
		return app.key_pad_chg_draw;
	}

	private void _setSoftLabel( GameLib app ,int idx ,string str ){
		shared_data.soft_label[idx] = str;
	}

	private void dim_key_reset(){
		check_dim_key_csr_x = check_dim_key_csr_y = 0;
		sys_key_flg = 0;
		sys_menu_csr_add_x = sys_menu_csr_add_y = 0;
		sys_menu_csr_select = 0;
	}

	private void icade_csr_move_num_set( int x ,int y ,int mode ){
		check_dim_key_csr_x = x;
		check_dim_key_csr_y = y;
	}

	// The keyboard cursor on entry csr of a list.
	private void check_dem_key_csr_pos_set( int csr ,int mode ){
		icade_csr_move_num_set( 0 ,csr < 0 ? 0 : csr ,mode );
	}

	// The on-screen pad's place (kept as 16-bit values with their sign), and keeping it in the
	// system save.
	private void key_pos_chg( int x ,int y ){
		shared_data.key_disp_ofs[0].ofsX = (short)x;
		shared_data.key_disp_ofs[0].ofsY = (short)y;
	}

	private void key_pos_save( GameLib app ,int x ,int y ){
		bdat_set( app ,app.sys_save ,200 ,x ,2 );
		bdat_set( app ,app.sys_save ,202 ,y ,2 );
		data_idx_save( app ,app.sys_save ,0 ,0 ,256 );
	}

	//--------------------------------------------------
	//  Button settings (phases 58 and 59): a row for each button the player picks (confirm,
	//  back, menu) and End. On a row, the button pressed becomes that row's; the row that had
	//  it takes the old one. The confirm button on End leaves for bk_gamPha.
	//--------------------------------------------------
	private static readonly sbyte[] icade_cfg_cnt_tbl = { 1 ,1 ,1 ,1 };
	private static readonly sbyte[] icade_cfg_sav_tbl = { BTN_SAV_SELECT ,BTN_SAV_BACK ,BTN_SAV_MENU ,0 };
	private static readonly sbyte[] icade_cfg_typ_tbl = { 1 ,1 ,1 ,0 };
	private static readonly string[] icade_cfg_str = { "決定" ,"戻る" ,"メニュー" ,"終了" };
	private static readonly string[] e_icade_cfg_str = { "Confirm" ,"Back" ,"Menu" ,"End" };
	private static readonly string[] icade_btn_str = { "" ,"" ,"" ,"" ,"Enter" ,"B" ,"A" ,"F1" ,"F2" ,"F3" ,"F4" ,"F5" };

	private void icade_config_init( GameLib app ){
		dim_key_reset();
		icade_btn_num_trg = -1;
		icade_opt_chg_btn = -1;
	}

	private void icade_config_ctrl( GameLib app ){
		int rows = icade_cfg_cnt_tbl.Length;
		if( (app.joyTrg & 1)!=0 ){
			check_dim_key_csr_y = (check_dim_key_csr_y + rows - 1) % rows;
			icade_btn_num_trg = 0;
			snd_req_sub( app ,21 ,1 );
		}else if( (app.joyTrg & 8)!=0 ){
			check_dim_key_csr_y = (check_dim_key_csr_y + 1) % rows;
			icade_btn_num_trg = 2;
			snd_req_sub( app ,21 ,1 );
		}else if( sys_key_flg==1 && icade_btn_num >= 4 ){
			// The press is taken once: 2 until it is let go.
			sys_key_flg = 2;
			if( icade_cfg_typ_tbl[check_dim_key_csr_y]==1 ){
				icade_opt_chg_btn = icade_btn_num;
				icade_opt_chg_num = check_dim_key_csr_y;
			}else if( icade_btn_num==app.sys_save[BTN_SAV_SELECT] ){
				snd_req_sub( app ,22 ,1 );
				app.gamPha = app.bk_gamPha;
			}
		}
		icade_opt_chk( icade_cfg_cnt_tbl ,icade_cfg_sav_tbl ,icade_cfg_typ_tbl );
		icade_opt_chg_btn = -1;

		__setColor( app ,0x000000 );
		_fillRect( -screen_ofx ,-screen_ofy ,screen_width ,screen_height );
		__setColor( app ,0xFFFFFF );
		drawString_sub( app ,japan ? "ボタン設定" : "Button Settings" ,480 ,40 ,ANCHOR_HCENTER );
		drawString_sub( app ,japan ? "項目を選び、割り当てるボタンを押してください。" : "Choose a row and press the button for it." ,480 ,90 ,ANCHOR_HCENTER );
		for( int i=0; i<rows; i++ ){
			int y = 160 + i * 90;
			if( i==check_dim_key_csr_y ){
				fillRectRGB( 160 ,y - 10 ,640 ,60 ,(icade_col_par_get( 0 ) * 255 / 100 / 2)<<24 | 0x3060C0 ,0 ,1 );
			}
			__setColor( app ,0xFFFFFF );
			drawString_sub( app ,japan ? icade_cfg_str[i] : e_icade_cfg_str[i] ,200 ,y ,0 );
			if( icade_cfg_typ_tbl[i]==1 ){
				drawString_sub( app ,icade_btn_str[app.sys_save[icade_cfg_sav_tbl[i]]] ,760 ,y ,2 );
			}
		}
	}
}
