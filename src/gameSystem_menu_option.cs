// The options screen's tables and input (menu_option_draw/ret and the pad-position screen are in
// gameSystem_menu_setting.cs), the volume gauge and the settings they apply, and the help screen.
public partial class gameSystem {
	// sys_save slots of the settings only these screens keep: text speed and vibration.
	private const int SYS_SAV_TXT_SPD = 29;
	private const int SYS_SAV_VIB = 30;
	// The option rows that open another screen: the pad position and the button settings.
	private const int OPT_PAD_POS = 4;
	private const int OPT_BUTTON = 11;
	// A volume moves this much a key press.
	private const int OPT_VOL_STEP = 10;
	// Topics of the help screen, two a row.
	private const int HELP_MAX = 10;

	// The version shown at the bottom of the options.
	private string ver_str = "Ver:1.0.0";
	// The message speed the message code reads: 0 slow, 1 normal, 2 fast.
	private int txt_spd;
	// Frames of pad vibration asked for; 0 with vibration off. No pad vibrates here.
	private int vib_time;

	//--------------------------------------------------
	//  The option tables: an option's id is its row.
	//--------------------------------------------------

	private void option_tbl_init(){
		optNarabiTbl = new sbyte[] { 0 ,1 ,2 ,3 ,4 ,5 ,6 ,7 ,8 ,9 ,10 ,11 };
		sys_sav_tbl = new short[] { 25 ,SYS_SAV_TXT_SPD ,31 ,63 ,-1 ,2 ,26 ,27 ,28 ,42 ,SYS_SAV_VIB ,-1 };
		opt_idx_cnt = new sbyte[] { 4 ,3 ,2 ,2 ,1 ,101 ,101 ,101 ,3 ,2 ,2 ,1 };
		opt_idx_str = new string[] { "難易度" ,"文字の速さ" ,"カーソルの強調" ,"リストの背景" ,"操作パッドの位置" ,"ＢＧＭの音量" ,"効果音の音量" ,"ボイスの音量" ,"操作パッドの種類" ,"大きい操作パッド" ,"振動" ,"ボタン設定" };
		e_opt_idx_str = new string[] { "Difficulty" ,"Text Speed" ,"Cursor Highlight" ,"List Background" ,"Gamepad Position" ,"BGM Volume" ,"SE Volume" ,"Voice Volume" ,"Gamepad Type" ,"Large Gamepad" ,"Vibration" ,"Button Settings" };
		opt_setumei_tbl = new string[] {
			"敵の強さを変えます。" ,"" ,"" ,
			"メッセージが出る速さを変えます。" ,"" ,"" ,
			"選んでいる項目を色で強調します。" ,"" ,"" ,
			"リストの背景を不透明にします。" ,"" ,"" ,
			"画面の操作パッドの位置と透明度を設定します。" ,"" ,"" ,
			"ＢＧＭの音量を変えます。" ,"" ,"" ,
			"効果音の音量を変えます。" ,"" ,"" ,
			"ボイスの音量を変えます。" ,"" ,"" ,
			"画面の操作パッドの種類を変えます。" ,"" ,"" ,
			"画面の操作パッドを大きく表示します。" ,"" ,"" ,
			"コントローラーの振動を切り替えます。" ,"" ,"" ,
			"決定・戻る・メニューのボタンを設定します。" ,"" ,"" ,
		};
		e_opt_setumei_tbl = new string[] {
			"Changes the strength of the enemies." ,"" ,"" ,
			"Changes how fast messages appear." ,"" ,"" ,
			"Highlights the chosen item in colour." ,"" ,"" ,
			"Makes the background of lists opaque." ,"" ,"" ,
			"Sets the place and transparency of the on-screen gamepad." ,"" ,"" ,
			"Changes the volume of the music." ,"" ,"" ,
			"Changes the volume of the sound effects." ,"" ,"" ,
			"Changes the volume of the voices." ,"" ,"" ,
			"Changes the type of the on-screen gamepad." ,"" ,"" ,
			"Shows the on-screen gamepad larger." ,"" ,"" ,
			"Turns controller vibration on or off." ,"" ,"" ,
			"Sets the buttons for confirm, back and menu." ,"" ,"" ,
		};
		// The volume rows show a gauge, not a value label.
		opt_dat_str = new string[][] {
			new string[] { "ＥＡＳＹ" ,"ＮＯＲＭＡＬ" ,"ＨＡＲＤ" ,"ＨＥＬＬ" } ,
			new string[] { "遅い" ,"普通" ,"速い" } ,
			new string[] { "オフ" ,"オン" } ,
			new string[] { "透明" ,"不透明" } ,
			new string[] { "設定する" } ,
			new string[] { "" } ,
			new string[] { "" } ,
			new string[] { "" } ,
			new string[] { "タイプ１" ,"タイプ２" ,"タイプ３" } ,
			new string[] { "オフ" ,"オン" } ,
			new string[] { "オフ" ,"オン" } ,
			new string[] { "設定する" } ,
		};
		e_opt_dat_str = new string[][] {
			new string[] { "Easy" ,"Normal" ,"Hard" ,"Expert" } ,
			new string[] { "Slow" ,"Normal" ,"Fast" } ,
			new string[] { "Off" ,"On" } ,
			new string[] { "Clear" ,"Opaque" } ,
			new string[] { "Set" } ,
			new string[] { "" } ,
			new string[] { "" } ,
			new string[] { "" } ,
			new string[] { "Type 1" ,"Type 2" ,"Type 3" } ,
			new string[] { "Off" ,"On" } ,
			new string[] { "Off" ,"On" } ,
			new string[] { "Set" } ,
		};
		// The yes/no questions before the pad position (8) and the button settings (9): answer
		// 0 is yes (touch key 15), answer 1 no (key 14).
		menu_sel_str_tbl[8] = new string[] { "操作パッドの位置を設定しますか？" };
		e_menu_sel_str_tbl[8] = new string[] { "Set the gamepad position?" };
		menu_sel_str_tbl[9] = new string[] { "ボタンを設定しますか？" };
		e_menu_sel_str_tbl[9] = new string[] { "Set the buttons?" };
		menu_sel_ans_str_tbl[8] = menu_sel_ans_str_tbl[9] = new string[] { "はい" ,"いいえ" };
		e_menu_sel_ans_str_tbl[8] = e_menu_sel_ans_str_tbl[9] = new string[] { "Yes" ,"No" };
	}

	// The number of option rows.
	private int getOptMax(){
		return optNarabiTbl.Length;
	}

	// True for an option kept as a volume (0-100).
	private bool opt_vol_chk( int id ){
		return sys_sav_tbl[id]==2 || sys_sav_tbl[id]==26 || sys_sav_tbl[id]==27;
	}

	//--------------------------------------------------
	//  The options screen: selOpt the row, selOptSta the page's first row, selSubMnu 1 while
	//  the yes/no question is up (selAsk 1 yes), selEqu the version label's kind.
	//--------------------------------------------------

	private void menu_option_init( GameLib app ){
		app.sftKeyChg = 3;
		app.selGrp = 4;
		app.selOptSta = app.selOpt / 4 * 4;
		app.selSubMnu = 0;
		app.selAsk = 0;
		app.selEqu = 0;
		app.sub_menu_flg = 0;
		app.title_menu_end_flg = 0;
		menu_flick_init( app );
		sel_ctrl_sub_init( app ,0 ,app.selOpt ,getOptMax() ,1 ,1 );
		if( app.title_jump==0 ){
			add_menu( menu_option_ctrl ,menu_option_draw ,menu_option_ret );
			app.sub_cock_draw_cancel_flg = 1;
		}else{
			// From the title the screen is its phase: 17 opens it, 19 runs it.
			app.gamPha = 19;
		}
		app.menu_title = japan ? "オプション" : "Option";
	}

	// From the title Back is read here: it closes the question, or slides the screen out and,
	// once it is out, saves and goes back to the title. Elsewhere menu_option_ret answers it.
	private void menu_option_ctrl( GameLib app ){
		if( app.title_jump!=0 ){
			if( app.title_menu_end_flg!=0 ){
				if( app.menu_act_time==0 ){
					option_save( app );
					app.title_menu_end_flg = 0;
					app.gamPha = 6;
				}
				return;
			}
			if( (app.joyTrg & _KEY_DIR_SOFT1)!=0 ){
				snd_req_sub( app ,22 ,1 );
				if( app.selSubMnu!=0 ){
					app.selSubMnu = 0;
				}else{
					app.title_menu_end_flg = 1;
				}
				return;
			}
		}
		if( app.menu_pos_spd_x!=0 ){
			int sta = app.selOptSta;
			if( menu_flick_ctrl( app ,ref sta ,4 )!=0 && app.menu_flick_jump_idx >= 0 ){
				sta = app.menu_flick_jump_idx;
				app.menu_flick_jump_idx = -1;
			}
			app.selOptSta = sta;
			return;
		}
		if( app.selSubMnu==1 ){
			option_ask_ctrl( app );
			return;
		}
		long tap = (app.joyCnt & 1225)==0 ? app.joyTrg : 0;
		if( (tap & (1L << 25))!=0 ){
			app.selEqu ^= 1;
			return;
		}
		if( (tap & (_KEY_DIR_SC_UP | _KEY_DIR_SC_DN))!=0 ){
			option_page_turn( app ,(tap & _KEY_DIR_SC_UP)!=0 ? -1 : 1 );
			return;
		}
		int row = -1;
		for( int i=0; i<4; i++ ){
			if( (tap & (1L << (16 + i)))!=0 ){
				row = app.selOptSta + i;
			}
		}
		for( int i=0; i<3; i++ ){
			if( (tap & (1L << (51 + i)))!=0 ){
				row = 5 + i;
			}
		}
		if( row >= 0 ){
			// A tap on another row picks it; on the picked row's value box it changes the value.
			bool other = row!=app.selOpt;
			app.selOpt = row;
			sel_ctrl_sub_init( app ,0 ,row ,getOptMax() ,1 ,1 );
			if( other && touch_mode==0 ){
				snd_req_sub( app ,21 ,1 );
			}else if( opt_vol_chk( optNarabiTbl[row] ) ){
				option_vol_touch( app );
			}else{
				option_decide( app );
			}
		}else if( (app.joyTrg & _KEY_DIR_SELECT)!=0 ){
			option_decide( app );
		}else if( (app.joyCnt & 128)!=0 ){
			option_val_chg( app ,-1 );
		}else if( (app.joyCnt & 64)!=0 ){
			option_val_chg( app ,1 );
		}else{
			int n = sel_ctrl( app );
			if( n!=app.selOpt ){
				app.selOpt = n;
				option_page_go( app ,n / 4 ,(app.joyCnt & 8)!=0 ? 1 : -1 );
			}
		}
	}

	// The yes/no question: touch keys 15 (yes) and 14 (no), left/right, confirm.
	private void option_ask_ctrl( GameLib app ){
		int touched = 0;
		if( (app.joyCnt & 1225)==0 && (app.joyTrg & 0xC000L)!=0 ){
			int ans = get_sc_key_idx( app.joyTrg & 0xC000L );
			if( app.selAsk!=ans ){
				app.selAsk = ans;
				if( touch_mode==0 ){
					snd_req_sub( app ,21 ,1 );
				}else{
					touched = 1;
				}
			}else{
				touched = 1;
			}
		}
		if( (app.joyTrg & _KEY_DIR_SELECT)!=0 || touched!=0 ){
			snd_req_sub( app ,22 ,1 );
			app.selSubMnu = 0;
			if( app.selAsk!=0 ){
				if( optNarabiTbl[app.selOpt]==OPT_PAD_POS ){
					menu_setting_init( app );
				}else{
					app.bk_gamPha = app.gamPha;
					app.gamPha = 58;
				}
			}
		}else if( (app.joyCnt & 0xC0)!=0 ){
			app.selAsk = app.selAsk + 1 & 1;
			snd_req_sub( app ,21 ,1 );
		}
	}

	// Confirm on a row: the next value, or the question before another screen. A volume waits
	// for left/right.
	private void option_decide( GameLib app ){
		int id = optNarabiTbl[app.selOpt];
		if( id==OPT_PAD_POS || id==OPT_BUTTON ){
			snd_req_sub( app ,22 ,1 );
			app.selAsk = 0;
			app.selSubMnu = 1;
		}else if( !opt_vol_chk( id ) ){
			option_val_chg( app ,1 );
		}
	}

	// Steps the row's value: a volume by OPT_VOL_STEP within 0-100, a choice round its list.
	// Row 0 (difficulty) stays as it is from the title or a battle.
	private void option_val_chg( GameLib app ,int add ){
		int id = optNarabiTbl[app.selOpt];
		int s = sys_sav_tbl[id];
		if( s < 0 || (app.selOpt==0 && (app.btl_jump!=0 || app.title_jump!=0)) ){
			return;
		}
		int v = app.sys_save[s];
		if( opt_vol_chk( id ) ){
			v = System.Math.Max( 0 ,System.Math.Min( 100 ,v + add * OPT_VOL_STEP ) );
		}else{
			v = (v + add + opt_idx_cnt[id]) % opt_idx_cnt[id];
		}
		if( v!=app.sys_save[s] ){
			app.sys_save[s] = (sbyte)v;
			snd_req_sub( app ,21 ,1 );
		}
	}

	// A tap on the picked volume's strip sets the volume where the gauge (x 359, 504 wide) was
	// touched; while a change of the input device clears where taps are, it does nothing.
	private void option_vol_touch( GameLib app ){
		if( touch_x < 0 ){
			return;
		}
		int s = sys_sav_tbl[optNarabiTbl[app.selOpt]];
		int v = System.Math.Max( 0 ,System.Math.Min( 100 ,(touch_x - 359) * 100 / 504 ) );
		if( v!=app.sys_save[s] ){
			app.sys_save[s] = (sbyte)v;
			snd_req_sub( app ,21 ,1 );
		}
	}

	// The page arrows: the page before (-1) or after (1), round the ends, the cursor at the same
	// place on it.
	private void option_page_turn( GameLib app ,int dir ){
		int max = getOptMax();
		int pages = (max + 3) / 4;
		if( pages <= 1 ){
			return;
		}
		int page = (app.selOptSta / 4 + dir + pages) % pages;
		app.selOpt = System.Math.Min( max - 1 ,page * 4 + app.selOpt - app.selOptSta );
		sel_ctrl_sub_init( app ,0 ,app.selOpt ,max ,1 ,1 );
		snd_req_sub( app ,21 ,1 );
		option_page_go( app ,page ,dir );
	}

	// Slides to page (dir 1 on, -1 back): the next one slides in, one round the end is jumped to.
	private void option_page_go( GameLib app ,int page ,int dir ){
		int now = app.selOptSta / 4;
		if( page==now ){
			return;
		}
		if( page==now + dir ){
			app.menu_pos_add_x = 0;
			app.menu_pos_spd_x = -dir;
		}else{
			menu_flick_set( app ,page ,app.selOptSta ,4 ,1 );
		}
	}

	// Keeps the settings and applies those read elsewhere, as menu_option_ret does.
	private void option_save( GameLib app ){
		data_idx_save( app ,app.sys_save ,0 ,0 ,256 );
		vib_time_set( app ,99 );
		txt_spd_chg( app );
	}

	// A volume gauge w wide at (x,y): filled val/max of the way, the value at its right.
	private void vol_gage_draw( GameLib app ,int val ,int max ,int x ,int y ,int w ){
		fillRectRGB( x ,y + 12 ,w ,18 ,0x7F404040 ,0 ,1 );
		fillRectRGB( x ,y + 12 ,w * val / max ,18 ,unchecked( (int)0xFF40C0FF ) ,0 ,1 );
		__setColor( app ,0xFFFFFF );
		drawString_sub( app ,val.ToString() ,x + w + 46 ,y + 9 ,2 );
	}

	private void txt_spd_chg( GameLib app ){
		txt_spd = app.sys_save[SYS_SAV_TXT_SPD];
	}

	// Asks for time frames of vibration, if vibration is on.
	private void vib_time_set( GameLib app ,int time ){
		vib_time = app.sys_save[SYS_SAV_VIB]!=0 ? time : 0;
	}

	// A number of at least keta digits (zeros in front); full-width in Japanese.
	private string get_str_large_num( GameLib app ,int num ,int keta ){
		string s = num.ToString().PadLeft( keta ,'0' );
		if( !japan ){
			return s;
		}
		char[] c = s.ToCharArray();
		for( int i=0; i<c.Length; i++ ){
			c[i] = c[i]=='-' ? '－' : (char)(c[i] - '0' + '０');
		}
		return new string( c );
	}

	// Width (axis 0) or height (1) of system image img (2: the on-screen pad).
	private int get_sys_image_size( int img ,int axis ){
		int slot = shared_data.sys_tex_font[img];
		return axis==0 ? Iget_image_width( slot ) : Iget_image_height( slot );
	}

	//--------------------------------------------------
	//  The help screen: sys_menu_pha 0 the topics (help_sub_idx the cursor, touch keys 14-23),
	//  1 the page of topic help_idx, read on page by page. help_idx_sta and help_idx_ana_y/spd
	//  keep what menu_help_init gives them: all topics fit, and nothing is dragged here.
	//--------------------------------------------------

	// A topic a page: its title, then its lines.
	private static readonly string[][] help_str_tbl = {
		new string[] { "操作方法" ,"方向キーで移動、Enterで決定します。" ,"Bキーで戻り、Aキーでメニューを開きます。" ,"ボタンはオプションのボタン設定で変えられます。" } ,
		new string[] { "フィールド" ,"方向キーでマップを歩きます。" ,"Aキーでメニューを開きます。" } ,
		new string[] { "メニュー" ,"隊列と作戦、モンスター、魔法、クエスト、" ,"ヘルプ、システム、ショップ、連携技があります。" } ,
		new string[] { "バトル" ,"仲間ごとに行動を選んで戦います。" ,"勝つと経験値とお金が手に入ります。" } ,
		new string[] { "魔法" ,"魔法はＭＰを使います。" ,"属性のタブを選び、使う魔法を選びます。" } ,
		new string[] { "装備" ,"武器、防具、アクセサリーを装備できます。" ,"最強装備で一番強いものを身につけます。" } ,
		new string[] { "クエスト" ,"受けているクエストと終えたクエストを確かめられます。" } ,
		new string[] { "連携技" ,"二人で使う連携技を決めます。" } ,
		new string[] { "セーブ・ロード" ,"システムメニューから１０か所にセーブできます。" ,"ロードはタイトルかシステムメニューからします。" } ,
		new string[] { "オプション" ,"音量、難易度、操作パッドなどを設定します。" ,"難易度はタイトルとバトルでは変えられません。" } ,
	};
	private static readonly string[][] e_help_str_tbl = {
		new string[] { "Controls" ,"Move with the arrow keys; Enter confirms." ,"B goes back and A opens the menu." ,"The buttons can be changed in the options' Button Settings." } ,
		new string[] { "Field" ,"Walk the map with the arrow keys." ,"A opens the menu." } ,
		new string[] { "Menu" ,"Formation and tactics, monsters, magic, quests," ,"help, system, shop and unison skills." } ,
		new string[] { "Battle" ,"Choose what each member does." ,"Winning gives experience and gold." } ,
		new string[] { "Magic" ,"Magic uses MP." ,"Choose an element's tab, then the magic." } ,
		new string[] { "Equipment" ,"Weapons, armour and accessories can be worn." ,"Best equipment puts on the strongest of each." } ,
		new string[] { "Quests" ,"See the quests taken and the quests done." } ,
		new string[] { "Unison Skills" ,"Set the skills two members use together." } ,
		new string[] { "Save and Load" ,"Save in one of ten slots from the system menu." ,"Load from the title or the system menu." } ,
		new string[] { "Options" ,"Set the volumes, the difficulty, the gamepad and more." ,"The difficulty cannot be changed from the title or a battle." } ,
	};

	// From the title Back is read here (in the field menu_help_ret answers it): it goes from a
	// page to the topics, from the topics it slides the screen out and back to the title.
	private void menu_help_ctrl( GameLib app ){
		if( app.title_jump!=0 ){
			if( app.title_menu_end_flg!=0 ){
				if( app.menu_act_time==0 ){
					app.title_menu_end_flg = 0;
					app.gamPha = 6;
				}
				return;
			}
			if( (app.joyTrg & _KEY_DIR_SOFT1)!=0 ){
				snd_req_sub( app ,22 ,1 );
				if( app.sys_menu_pha!=0 ){
					app.sys_menu_pha = 0;
				}else{
					app.title_menu_end_flg = 1;
				}
				return;
			}
		}
		if( app.sys_menu_pha==0 ){
			long tap = (app.joyCnt & 1225)==0 ? app.joyTrg & 0xFFC000L : 0;
			if( tap!=0 ){
				int i = get_sc_key_idx( tap );
				bool other = i!=app.help_sub_idx;
				app.help_sub_idx = (sbyte)i;
				sel_ctrl_sub_init( app ,2 ,i ,HELP_MAX ,2 ,1 );
				if( other && touch_mode==0 ){
					snd_req_sub( app ,21 ,1 );
					return;
				}
			}else if( (app.joyTrg & _KEY_DIR_SELECT)==0 ){
				app.help_sub_idx = (sbyte)sel_ctrl( app );
				return;
			}
			snd_req_sub( app ,22 ,1 );
			app.help_idx = app.help_sub_idx;
			app.sys_menu_pha = 1;
			return;
		}
		int add = 0;
		if( (app.joyTrg & (_KEY_DIR_SC_DN | _KEY_DIR_SELECT))!=0 || (app.joyCnt & 64)!=0 ){
			add = 1;
		}else if( (app.joyTrg & _KEY_DIR_SC_UP)!=0 || (app.joyCnt & 128)!=0 ){
			add = -1;
		}
		int idx = app.help_idx + add;
		if( add!=0 && idx >= 0 && idx < HELP_MAX ){
			app.help_idx = (sbyte)idx;
			app.help_sub_idx = (sbyte)idx;
			sel_ctrl_sub_init( app ,2 ,idx ,HELP_MAX ,2 ,1 );
			snd_req_sub( app ,21 ,1 );
		}
	}

	private void menu_help_draw( GameLib app ){
		string[][] tbl = japan ? help_str_tbl : e_help_str_tbl;
		window_draw( app ,6 ,8 ,948 ,104 ,4 ,1 ,100 );
		__setColor( app ,0xFFFFFF );
		setShadowColor( app ,0 );
		if( app.sys_menu_pha==0 ){
			drawString_sub( app ,japan ? "見たい項目を選んでください。" : "Choose a topic." ,480 ,46 ,9 );
			for( int i=0; i<HELP_MAX; i++ ){
				int x = 40 + i % 2 * 450;
				int y = 130 + i / 2 * 90;
				bool cur = i==app.help_sub_idx;
				draw_win_cur_area( app ,x ,y ,430 ,70 ,cur ? 16384 | 8 : 8 ,cur ? 4 : 0 ,100 ,14 + i );
				__setColor( app ,cur ? 0xFFFF00 : 0xFFFFFF );
				drawString_sub( app ,tbl[i][0] ,x + 215 ,y + 23 ,9 );
			}
			return;
		}
		string[] page = tbl[app.help_idx];
		drawString_sub( app ,page[0] ,480 ,46 ,9 );
		page_window_draw( app ,480 ,127 ,28 ,36 ,HELP_MAX ,app.help_idx ,0 ,960 ,0 );
		window_draw( app ,40 ,171 ,880 ,400 ,8 ,0 ,100 );
		__setColor( app ,0xFFFFFF );
		for( int i=1; i<page.Length; i++ ){
			drawString_sub( app ,page[i] ,80 ,171 + i * 50 ,8 );
		}
		draw_ptn_sub2( app ,328 ,10 - app.sysTim / 4 % 4 ,250 ,100 ,100 ,0 ,70 ,100 ,0 ,0 ,0 ,0 ,0 ,0 );
		sys_key_req( KEY_DIR_SC_UP ,10 ,245 ,50 ,50 ,1 ,2 );
		draw_ptn_sub2( app ,329 ,900 + app.sysTim / 4 % 4 ,250 ,100 ,100 ,0 ,70 ,100 ,0 ,0 ,0 ,0 ,0 ,0 );
		sys_key_req( KEY_DIR_SC_DN ,895 ,245 ,50 ,50 ,1 ,2 );
	}

	// Back in the field: from a page to the topics, from the topics back to the main menu.
	private void menu_help_ret( GameLib app ){
		if( app.sys_menu_pha!=0 ){
			app.sys_menu_pha = 0;
			return;
		}
		sel_ctrl_sub_init( app ,2 ,app.selMnu ,16 ,4 ,1 );
		app.sub_cock_draw_cancel_flg = 0;
		app.selGrp = 0;
		app.menu_title = japan ? "MENU" : "Menu";
		kill_menu();
	}
}
