using UnityEngine;

// The magic screen's body, the use of a skill on the party and the warp it opens, the formation's
// sprites, and the tactics tab of the strategy screen (each member's semi-auto action in battle).
public partial class gameSystem {
	private const int SKILL_CHR_KEY = 14 + KEY_DIR_SC_DN;	// touch keys of the party's panels (0xF8000000)
	private const int SKILL_ASK_KEY = KEY_DIR_22;			// the use step's yes and no
	private const int WARP_KEY = KEY_DIR_22;				// the warp's places, one a row
	private const int WARP_ROW_MAX = 8;
	// The actions of the tactics tab in their order, as scr_hensu[984+chr] holds them and the
	// battle's semi_auto_msg_get names them: attack, skill, magic, item, guard, flee.
	private static readonly int[] tactics_act_tbl = { 0 ,1 ,4 ,5 ,6 ,8 };
	private static readonly string[] tactics_act_str = { "通常攻撃" ,"ビートスキル" ,"魔法" ,"アイテム" ,"ガード" ,"逃走" };
	private static readonly string[] e_tactics_act_str = { "Attack" ,"Skill" ,"Magic" ,"Item" ,"Guard" ,"Flee" };

	// The warp's places (map numbers) and the screen drawn under them.
	private System.Collections.Generic.List<int> warp_map_list = new System.Collections.Generic.List<int>();
	private Delegate warp_back_draw;
	// The target the battle's command menu leaves (-1: all of them), and the phase of the blink
	// of the target cursor.
	private int btl_tag_idx = -1;
	private int btl_alpha_pos;
	// Set while characters are drawn at half their size (the formation screen).
	private int chr_draw_scale_half_flg;

	// The strategy screen's tab labels.
	private void skill_menu_tbl_init(){
		menu_sel_ans_str_tbl[21] = new string[] { "陣形" ,"作戦" };
		e_menu_sel_ans_str_tbl[21] = new string[] { "Formation" ,"Tactics" };
	}

	//--------------------------------------------------
	//  Magic
	//--------------------------------------------------

	// The body of the skill screen of show_chr: the help of the entry under the cursor, the
	// element tabs (mode 0, magic: touch keys 14 on), the page dots, the list (mode 0 the magic of
	// the tab, or the unison entries in battle with selBtl 2; mode 14 the unison slots) with its
	// row keys KEY_DIR_5 on, and outside battle the keys of the party's panels. Asked for a use
	// (mnuFlg 8192), it opens the use step over the screen.
	private void chr_skill_draw( GameLib app ,int mode ){
		string[] text_tbl = japan ? skill_setumei_tbl : e_skill_setumei_tbl;
		int list_max = mode==0 ? app.have_item_list_max : get_now_brave_max( app );
		window_draw( app ,6 ,8 ,948 ,74 ,4 ,1 ,100 );
		__setColor( app ,0xFFFFFF );
		setShadowColor( app ,0 );
		int skill = skill_cur_get( app ,mode );
		if( skill >= 0 && app.menu_pos_add_x==0 ){
			for( int i=0; i<2; i++ ){
				drawString_sub( app ,text_tbl[skill * 2 + i] ,480 ,16 + i * 30 ,9 );
			}
		}
		if( mode==0 ){
			skill_tab_draw( app );
		}
		int dots_y = mode==0 ? 184 : 104;
		if( app.menu_flick_jump_idx >= 0 ){
			page_window_draw( app ,480 ,dots_y ,28 ,36 ,(list_max + 7) / 8 ,app.menu_flick_jump_idx / 8 ,0 ,960 ,0 );
		}else{
			page_window_draw( app ,480 ,dots_y ,28 ,36 ,(list_max + 7) / 8 ,app.itemIdxSta / 8 ,app.menu_pos_add_x ,960 ,0 );
		}
		string[] name_tbl = japan ? skill_name_tbl : e_skill_name_tbl;
		if( mode==0 ){
			int type = app.battle_flg && app.selBtl==2 ? 11 : 2;
			item_list_draw2( app ,86 ,226 ,383 ,56 ,404 ,60 ,app.have_item_list ,name_tbl ,app.itemIdxSta ,8 ,list_max ,2 ,app.itemIdx ,app.selSys==1 ? 0 : 1 ,type ,app.battle_flg ? 1 : 0 ,KEY_DIR_5 );
		}else{
			item_list_draw2( app ,86 ,141 ,383 ,74 ,404 ,80 ,app.have_item_list ,name_tbl ,app.itemIdxSta ,8 ,list_max ,2 ,app.itemIdx ,app.selOptSta==0 ? 0 : 1 ,10 ,0 ,KEY_DIR_5 );
		}
		if( !app.battle_flg ){
			for( int i=0; i<app.player_max; i++ ){
				sys_key_req( SKILL_CHR_KEY + i ,8 + i * 158 ,478 ,150 ,150 ,1 ,2 );
			}
		}
		bool use_open = delegate_idx > 0 && menu_ctrl_tbl[delegate_idx - 1]==(Delegate)menu_skill_use_ctrl;
		if( mode==0 && (app.mnuFlg & 8192)!=0 && !use_open ){
			add_menu( menu_skill_use_ctrl ,menu_skill_use_draw ,menu_skill_use_ret );
		}
	}

	// The skill of the entry under the cursor (unison entries hold it +1 in their low 12 bits);
	// -1 for none.
	private int skill_cur_get( GameLib app ,int mode ){
		if( app.itemIdx < 0 || app.itemIdx >= app.have_item_list_max ){
			return -1;
		}
		int e = app.have_item_list[app.itemIdx];
		if( mode==0 && !(app.battle_flg && app.selBtl==2) ){
			return e;
		}
		return e==0 ? -1 : (e & 4095) - 1;
	}

	// The element tabs of the magic screen, marked while they have the cursor (selSys 0).
	private void skill_tab_draw( GameLib app ){
		int x0 = 448 - (app.use_zoku_max - 1) * 47;
		for( int a=0; a<app.use_zoku_max; a++ ){
			int icon = get_skill_icon( app.use_zoku_tbl[a] * 10 );
			int x = x0 + a * 95;
			bool cur = a==app.selGrp && app.selSys==0 && app.sys_save[31]!=0;
			drawSelectPtnScale( app ,icon ,x ,100 ,100 ,a==app.selGrp ? 100 : 50 ,cur );
			if( app.menu_pos_spd_x==0 ){
				sys_key_req( 14 + a ,x ,100 ,get_ptn_width( app ,icon ) ,get_ptn_height( app ,icon ) ,1 ,2 );
			}
		}
	}

	// A running page slide of a list of page entries a page: when it ends the cursor moves as the
	// page did (or to where a jump put it), inside the list.
	private void list_flick_ctrl( GameLib app ,int page ){
		int sta = app.itemIdxSta;
		if( menu_flick_ctrl( app ,ref app.itemIdxSta ,page )==0 ){
			return;
		}
		if( app.menu_flick_jump_idx >= 0 ){
			app.itemIdx = app.itemIdxSta = app.menu_flick_jump_idx;
			if( app.menu_flick_jump_csr >= 0 ){
				app.itemIdx = app.menu_flick_jump_csr;
			}
			app.menu_flick_jump_idx = -1;
			app.menu_flick_jump_csr = -1;
		}else{
			app.itemIdx += app.itemIdxSta - sta;
		}
		if( app.itemIdx >= app.have_item_list_max ){
			app.itemIdx = app.have_item_list_max - 1;
		}
	}

	// The use step over the skill screen (mnuFlg 8192, item_use_mode 5: left and right pick the
	// member (selUse), 6: yes (selUse 0) or no to using it on everyone). Confirm casts it; the
	// step stays until paint_sub, closing the message, finds no MP left for it (and clears 8192).
	private void menu_skill_use_ctrl( GameLib app ){
		if( (app.mnuFlg & 8192)==0 ){
			skill_use_end( app );
			return;
		}
		long mask = app.item_use_mode==5 ? 0xF8000000L : 3L << SKILL_ASK_KEY;
		int key = app.item_use_mode==5 ? SKILL_CHR_KEY : SKILL_ASK_KEY;
		bool pick = (app.joyTrg & _KEY_DIR_SELECT)!=0;
		if( (app.joyTrg & mask)!=0 ){
			int a = get_sc_key_idx( app.joyTrg & mask ) + 14 - key;
			pick = a==app.selUse;
			app.selUse = a;
			sel_ctrl_sub_init( app ,1 ,a ,app.selMax ,1 ,1 );
		}else if( !pick ){
			app.selUse = sel_ctrl( app );
		}
		if( !pick ){
			return;
		}
		snd_req_sub( app ,22 ,1 );
		if( app.item_use_mode==6 && app.selUse!=0 ){
			skill_use_end( app );
			return;
		}
		skill_field_use( app );
	}

	// The skill screen with the party's panels over it, the member to receive the skill marked,
	// or the question for a skill on everyone.
	private void menu_skill_use_draw( GameLib app ){
		menu_skill_draw( app );
		party_stat_draw( app ,app.item_use_mode==5 ? app.selUse : -1 ,-1 ,0 ,1 ,0 ,false );
		if( app.item_use_mode==6 ){
			string name = japan ? skill_name_tbl[app.use_item_num] : e_skill_name_tbl[app.use_item_num];
			string[] ask = { japan ? name + "を使いますか？" : "Use " + name + "?" };
			string[] ans = japan ? new string[] { "はい" ,"いいえ" } : new string[] { "Yes" ,"No" };
			sel_window_draw( app ,8 ,205 ,ask ,ans ,2 ,app.selUse ,SKILL_ASK_KEY ,0 );
		}
	}

	// Back: the use step closes.
	private void menu_skill_use_ret( GameLib app ){
		skill_use_end( app );
	}

	// The skill screen has the cursor again: the use is over and the tab cursor back.
	private void skill_use_end( GameLib app ){
		app.mnuFlg &= ~8192;
		app.item_use_mode = 0;
		app.use_item_num = -1;
		app.use_item_chr = -1;
		app.use_item_wait_cnt = 0;
		app.show_chr_sel = 1;
		app.sub_cock_draw_cancel_flg = 0;
		sel_ctrl_init( app ,1 ,app.selGrp ,app.use_zoku_max );
		kill_menu();
	}

	// Casts use_item_num of use_item_chr in the field on the member under the cursor (mode 5) or
	// the whole party (6), pays its MP and tells the HP given back in a message; a skill that
	// changes nothing costs nothing.
	private void skill_field_use( GameLib app ){
		int skill = app.use_item_num;
		int caster = app.use_item_chr;
		int sta = app.item_use_mode==5 ? app.selUse : 0;
		int end = app.item_use_mode==5 ? app.selUse + 1 : app.player_max;
		int sum = 0;
		for( int i=sta; i<end; i++ ){
			sum += skill_field_effect( app ,skill ,caster ,app.scr_hensu[269 + i] );
		}
		if( sum==0 ){
			dialog( app ,japan ? "使用できませんでした｡" : "Cannot use." );
			return;
		}
		app.scr_hensu[410 + caster] -= (short)ace_shouhi_sp_get( app ,btl_narabi_idx_get( app ,caster ) ,skill_data_tbl[skill][0] ,skill );
		string who = app.item_use_mode==5 ? get_chr_name( app ,app.scr_hensu[269 + app.selUse] ) : japan ? "味方" : "The party";
		dialog( app ,japan ? str_f( "{0}のＨＰが{1}回復した。" ,who ,sum ) : str_f( "{0} recovered {1} HP." ,who ,sum ) );
	}

	// What skill of caster does to character chr in the field, as the HP it gives back: a heal
	// (effect 2) 4 a point of the caster's INT, up to the most HP, to a living member; a revive
	// (effect 22) a quarter of the most HP to a fallen one.
	private int skill_field_effect( GameLib app ,int skill ,int caster ,int chr ){
		int hp = chr_para_get( app ,chr ,6 );
		int max = chr_para_get( app ,chr ,8 );
		int add = 0;
		for( int k=8; k<10; k++ ){
			if( skill_data_tbl[skill][k]==2 && hp > 0 ){
				add = System.Math.Min( chr_para_get( app ,caster ,2 ) * 4 ,max - hp );
			}else if( skill_data_tbl[skill][k]==22 && hp <= 0 ){
				add = System.Math.Max( 1 ,max / 4 );
			}
		}
		int v = hp + add;
		app.scr_hensu[394 + chr] = (short)v;
		app.scr_hensu[1115 + chr] = (short)(v >> 16);
		return add;
	}

	// The warp skill's list of places, the maps of Resources/Data, over the screen back_draw
	// draws (mnuFlg 1048576 while it is open); the cursor is selUse.
	private void menu_item_warp_init( GameLib app ,Delegate back_draw ){
		warp_back_draw = back_draw;
		warp_map_list.Clear();
		for( int no=0; Resources.Load( str_f( "Data/map{0:00}" ,no ) ) is TextAsset; no++ ){
			warp_map_list.Add( no );
		}
		app.selUse = 0;
		sel_ctrl_init( app ,0 ,app.selUse ,warp_map_list.Count );
		add_menu( menu_item_warp_ctrl ,menu_item_warp_draw ,menu_item_warp_ret );
	}

	// Up and down or a tap choose a place; confirm (or a tap on the one chosen) warps there.
	private void menu_item_warp_ctrl( GameLib app ){
		long mask = 0xFFL << WARP_KEY;
		bool pick = (app.joyTrg & _KEY_DIR_SELECT)!=0;
		if( (app.joyTrg & mask)!=0 ){
			int a = get_sc_key_idx( app.joyTrg & mask ) + 14 - WARP_KEY;
			pick = a==app.selUse;
			app.selUse = a;
			sel_ctrl_init( app ,0 ,a ,warp_map_list.Count );
		}else if( !pick ){
			app.selUse = sel_ctrl( app );
		}
		if( pick ){
			snd_req_sub( app ,22 ,1 );
			warp_exec( app ,warp_map_list[app.selUse] );
		}
	}

	private void menu_item_warp_draw( GameLib app ){
		warp_back_draw( app );
		fillRectRGB( 0 ,0 ,960 ,640 ,0x7F000000 ,0 ,1 );
		int n = System.Math.Min( warp_map_list.Count ,WARP_ROW_MAX );
		window_draw( app ,250 ,100 ,460 ,80 + n * 60 ,8 ,5 ,100 );
		__setColor( app ,0xFFFFFF );
		setShadowColor( app ,0 );
		drawString_sub( app ,japan ? "ワープ先を選んでください。" : "Choose where to warp." ,480 ,120 ,9 );
		for( int k=0; k<n; k++ ){
			bool cur = k==app.selUse;
			draw_win_cur_area( app ,280 ,165 + k * 60 ,400 ,52 ,cur ? 8 | 0x4000 : 8 ,cur ? 4 : 0 ,100 ,WARP_KEY + k );
			__setColor( app ,cur ? 0xFFFF00 : 0xFFFFFF );
			drawString_sub( app ,map_name_get( warp_map_list[k] ) ,480 ,165 + k * 60 + 14 ,9 );
		}
	}

	// Back: the list closes and the skill screen has the cursor again.
	private void menu_item_warp_ret( GameLib app ){
		app.mnuFlg &= ~1048576;
		app.item_use_mode = 0;
		app.use_item_num = -1;
		app.use_item_chr = -1;
		sel_ctrl_init( app ,1 ,app.selGrp ,app.use_zoku_max );
		kill_menu();
	}

	// Pays the warp's MP and sends the party to the start of map no: on this map at once
	// (chara_worp), to another through its load (the next-map fields, gamPha 11). The menu closes.
	private void warp_exec( GameLib app ,int no ){
		int skill = app.use_item_num;
		int caster = app.use_item_chr;
		app.scr_hensu[410 + caster] -= (short)ace_shouhi_sp_get( app ,btl_narabi_idx_get( app ,caster ) ,skill_data_tbl[skill][0] ,skill );
		int[] pos = warp_start_get( no );
		if( no==map_no ){
			chara_worp( app ,(short)pos[0] ,(short)pos[1] ,(sbyte)pos[2] );
		}else{
			map_next_no = no;
			map_next_x = pos[0];
			map_next_y = pos[1];
			map_next_muki = pos[2];
			app.gamPha = 11;
		}
		app.mnuFlg = 0;
		app.item_use_mode = 0;
		app.use_item_num = -1;
		app.use_item_chr = -1;
		app.show_chr_sel = 0;
		app.sub_cock_draw_cancel_flg = 0;
		app.sftKeyChg = 0;
		_setBupPartyDraw( false );
		kill_menu_ret_all( app );
	}

	// The start cell and facing of map no (its "start x y muki" line).
	private int[] warp_start_get( int no ){
		TextAsset txt = Resources.Load( str_f( "Data/map{0:00}" ,no ) ) as TextAsset;
		foreach( string line in txt.text.Replace( "\r" ,"" ).Split( '\n' ) ){
			if( line.StartsWith( "start " ) ){
				string[] w = line.Split( ' ' );
				return new int[] { int.Parse( w[1] ) ,int.Parse( w[2] ) ,int.Parse( w[3] ) };
			}
		}
		return new int[] { 0 ,0 ,0 };
	}

	// The first target of the skill the acting member chose: all of them (-1) for one on all, else
	// the first it can aim at (a living monster, the actor itself for an ally, the first fallen
	// member for a revive). The pick of an ally (btl_pha 6) or an enemy (7) starts on it; mode is
	// not read.
	private void fast_tag_set( GameLib app ,int mode ){
		int act = app.btl_act_que_tbl[0];
		int type = skill_data_tbl[app.btl_chr_skill[act]][2];
		btl_tag_idx = -1;
		if( type==0 ){
			for( int i=BTL_CHR_MAX - 1; i>=app.btl_ply_max; i-- ){
				if( app.btl_chr_hp[i] > 0 ) btl_tag_idx = i;
			}
		}else if( type==10 ){
			btl_tag_idx = act;
		}else if( type==11 ){
			for( int i=app.btl_ply_max - 1; i>=0; i-- ){
				if( app.btl_chr_hp[i] <= 0 ) btl_tag_idx = i;
			}
		}
		app.tag_set_flg = true;
	}

	// The target cursor's blink starts over.
	private void btl_alpha_pos_reset( GameLib app ){
		btl_alpha_pos = 0;
	}

	// The menu's portraits are loaded once for field and battle (menu_bup_img_set), so a menu
	// opened from battle has no images of its own to free.
	private void menu_bup_sub_img_del( GameLib app ){
	}

	//--------------------------------------------------
	//  Formation
	//--------------------------------------------------

	// The party as the formation screen shows it: members moved up over empty slots, player_max
	// their count.
	private void narabi_chk( GameLib app ){
		int n = 0;
		for( int i=0; i<6; i++ ){
			if( app.scr_hensu[269 + i] >= 0 ){
				app.scr_hensu[269 + n++] = app.scr_hensu[269 + i];
			}
		}
		for( int i=n; i<6; i++ ){
			app.scr_hensu[269 + i] = -1;
		}
		app.player_max = (sbyte)n;
	}

	// The field sprite of character chr, as its row of chr_ptn_tbl: character 0 has the player's
	// row at a map's start (53, gameSystem_window's image_ptn[1]), the others follow it.
	private short get_ply_ptn( GameLib app ,int chr ){
		return (short)(53 + chr);
	}

	// The pattern of character code-2 walking, facing down, at frame (0-23, a step every 6).
	// There is one palette, so color is not read.
	private int chr_pat_get( GameLib app ,int code ,int color ,byte frame ){
		return chr_ptn_tbl[get_ply_ptn( app ,code - 2 )][3 * 4 + frame / 6];
	}

	// A character's pattern at (x,y), zoomed zx,zy percent, half that with chr_draw_scale_half_flg.
	private void gchr_draw_chr( GameLib app ,int mode ,int x ,int y ,int pat ,int zx ,int zy ,int p7 ,int p8 ){
		int div = chr_draw_scale_half_flg!=0 ? 2 : 1;
		draw_ptn_sub2( app ,pat ,x ,y ,zx / div ,zy / div ,0 ,100 ,100 ,0 ,0 ,0 ,0 ,0 ,0 );
	}

	//--------------------------------------------------
	//  Tactics: a row a member (selSys) with the action it takes in a semi-auto battle
	//  (scr_hensu[984+chr], the item or skill at [992+chr], -1 none chosen), and a last row
	//  setting everyone to attack. genCnt is set while the list of items or skills is open.
	//--------------------------------------------------

	private void menu_tactics_init( GameLib app ){
		app.player_max = (sbyte)player_num_get( app );
		app.selSys = 0;
		sel_ctrl_sub_init( app ,0 ,app.selSys ,app.player_max + 1 ,1 ,1 );
		tactics_cur_init( app );
		app.menu_title = japan ? "作　戦" : "Tactics";
	}

	// The cursor on row selSys: left and right step its member's action (selPos, its place in
	// tactics_act_tbl); no list is open.
	private void tactics_cur_init( GameLib app ){
		app.genCnt = 0;
		app.selPos = 0;
		if( app.selSys < app.player_max ){
			app.selPos = (short)System.Array.IndexOf( tactics_act_tbl ,(int)app.scr_hensu[984 + app.scr_hensu[269 + app.selSys]] );
		}
	}

	// Up and down move between the rows and past the first or last out to the tab bar (the other
	// tab marked), left and right change the action, confirm (or a tap on the row chosen) opens
	// the list of an item or skill action, or on the last row sets everyone to attack.
	private void menu_tactics_ctrl( GameLib app ){
		if( app.genCnt!=0 ){
			tactics_list_ctrl( app );
			return;
		}
		bool pick = (app.joyTrg & _KEY_DIR_SELECT)!=0;
		long mask = 0x7FL << 14;
		if( (app.joyCnt & 0x4C9L)==0 && (app.joyTrg & mask)!=0 ){
			int a = get_sc_key_idx( app.joyTrg & mask );
			pick = a==app.selSys;
			if( !pick ){
				snd_req_sub( app ,21 ,1 );
				app.selSys = a;
				tactics_cur_init( app );
			}
		}
		if( pick ){
			tactics_row_pick( app );
		}else if( (app.joyCnt & (1 | 8))!=0 ){
			int a = app.selSys + ((app.joyCnt & 1)!=0 ? -1 : 1);
			snd_req_sub( app ,21 ,1 );
			if( a < 0 || a > app.player_max ){
				app.selOptSta = 0;
				app.selOpt = 0;
			}else{
				app.selSys = a;
				tactics_cur_init( app );
			}
		}else if( (app.joyCnt & (64 | 128))!=0 && app.selSys < app.player_max ){
			int n = tactics_act_tbl.Length;
			app.selPos = (short)((app.selPos + ((app.joyCnt & 64)!=0 ? 1 : n - 1)) % n);
			int chr = app.scr_hensu[269 + app.selSys];
			app.scr_hensu[984 + chr] = (short)tactics_act_tbl[app.selPos];
			app.scr_hensu[992 + chr] = -1;
			snd_req_sub( app ,21 ,1 );
		}
	}

	private void tactics_row_pick( GameLib app ){
		if( app.selSys==app.player_max ){
			snd_req_sub( app ,22 ,1 );
			for( int i=0; i<app.player_max; i++ ){
				app.scr_hensu[984 + app.scr_hensu[269 + i]] = 0;
				app.scr_hensu[992 + app.scr_hensu[269 + i]] = -1;
			}
			return;
		}
		int chr = app.scr_hensu[269 + app.selSys];
		tactics_list_set( app ,chr );
		if( app.have_item_list_max==0 ){
			return;
		}
		snd_req_sub( app ,22 ,1 );
		app.genCnt = 1;
		app.itemIdx = System.Math.Max( 0 ,System.Array.IndexOf( app.have_item_list ,app.scr_hensu[992 + chr] ,0 ,app.have_item_list_max ) );
		app.itemIdxSta = app.itemIdx / 8 * 8;
	}

	// have_item_list of what character chr's action can take, as the battle lists it: the battle
	// items held (item), its magic of its elements (magic), its skills (skill); none for the rest.
	private void tactics_list_set( GameLib app ,int chr ){
		int act = app.scr_hensu[984 + chr];
		app.have_item_list_max = 0;
		if( act==5 ){
			for( int i=0; i<60; i++ ){
				if( app.scr_flg[660 + i] > 0 && (item_dat_tbl[i][0] & 128)!=0 ){
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
		}else if( act==4 ){
			use_zoku_set( app ,chr ,0 );
			int mask = 0;
			for( int i=0; i<app.use_zoku_max; i++ ){
				mask |= 1 << app.use_zoku_tbl[i];
			}
			use_skill_list_set( app ,mask ,chr ,3 );
		}else if( act==1 ){
			use_skill_list_set( app ,0 ,chr ,5 );
		}
	}

	// The open list: up and down or a tap choose, confirm (or a tap on the one chosen) makes it
	// the member's; Back (menu_senryaku_ret) closes it.
	private void tactics_list_ctrl( GameLib app ){
		bool pick = (app.joyTrg & _KEY_DIR_SELECT)!=0;
		long mask = 0xFFL << 14;
		if( (app.joyTrg & mask)!=0 ){
			int a = app.itemIdxSta + get_sc_key_idx( app.joyTrg & mask );
			pick = a==app.itemIdx;
			app.itemIdx = a;
		}else if( (app.joyCnt & 1)!=0 && app.itemIdx > 0 ){
			app.itemIdx--;
			snd_req_sub( app ,21 ,1 );
		}else if( (app.joyCnt & 8)!=0 && app.itemIdx < app.have_item_list_max - 1 ){
			app.itemIdx++;
			snd_req_sub( app ,21 ,1 );
		}
		app.itemIdxSta = app.itemIdx / 8 * 8;
		if( pick ){
			snd_req_sub( app ,22 ,1 );
			app.scr_hensu[992 + app.scr_hensu[269 + app.selSys]] = app.have_item_list[app.itemIdx];
			app.genCnt = 0;
		}
	}

	// The rows (touch keys 14 on) with each member's action, the last row, and the open list.
	private void menu_tactics_draw( GameLib app ){
		window_draw( app ,6 ,12 ,948 ,43 ,4 ,1 ,100 );
		__setColor( app ,0xFFFFFF );
		setShadowColor( app ,0 );
		drawString_sub( app ,japan ? "セミオート戦闘での行動を選んでください。" : "Choose each member's semi-auto action." ,480 ,20 ,9 );
		for( int i=0; i<=app.player_max; i++ ){
			int y = 70 + i * 68;
			bool cur = i==app.selSys && app.selOptSta!=0 && app.sys_save[31]!=0;
			draw_win_cur_area( app ,71 ,y ,818 ,60 ,cur ? 16 | 0x4000 : 16 ,cur ? 4 : 0 ,100 ,app.genCnt==0 ? 14 + i : 0 );
			__setColor( app ,cur ? 0xFFFF00 : 0xFFFFFF );
			if( i < app.player_max ){
				int chr = app.scr_hensu[269 + i];
				drawString_sub( app ,get_chr_name( app ,chr ) ,100 ,y + 18 ,8 );
				drawString_sub( app ,"< " + tactics_act_name( app ,chr ) + " >" ,640 ,y + 18 ,9 );
			}else{
				drawString_sub( app ,japan ? "全員を通常攻撃にする" : "Set everyone to Attack" ,480 ,y + 18 ,9 );
			}
		}
		if( app.genCnt!=0 ){
			tactics_list_draw( app );
		}
	}

	// A member's action as the battle names it: the item or skill chosen, else the kind.
	private string tactics_act_name( GameLib app ,int chr ){
		int act = app.scr_hensu[984 + chr];
		int no = app.scr_hensu[992 + chr];
		if( (act==1 || act==4) && no >= 0 ){
			return japan ? skill_name_tbl[no] : e_skill_name_tbl[no];
		}
		if( act==5 && no >= 0 ){
			return japan ? item_nam_tbl[no] : e_item_nam_tbl[no];
		}
		int k = System.Array.IndexOf( tactics_act_tbl ,act );
		return japan ? tactics_act_str[k] : e_tactics_act_str[k];
	}

	// The list of the row's action, 8 a page, a touch key a row from 14.
	private void tactics_list_draw( GameLib app ){
		int act = app.scr_hensu[984 + app.scr_hensu[269 + app.selSys]];
		string[] name_tbl = act==5 ? (japan ? item_nam_tbl : e_item_nam_tbl) : (japan ? skill_name_tbl : e_skill_name_tbl);
		fillRectRGB( 0 ,0 ,960 ,640 ,0x7F000000 ,0 ,1 );
		window_draw( app ,250 ,70 ,460 ,500 ,8 ,5 ,100 );
		for( int k=0; k<8 && app.itemIdxSta + k < app.have_item_list_max; k++ ){
			int idx = app.itemIdxSta + k;
			bool cur = idx==app.itemIdx;
			draw_win_cur_area( app ,280 ,90 + k * 58 ,400 ,52 ,cur ? 8 | 0x4000 : 8 ,cur ? 4 : 0 ,100 ,14 + k );
			__setColor( app ,cur ? 0xFFFF00 : 0xFFFFFF );
			drawString_sub( app ,name_tbl[app.have_item_list[idx]] ,480 ,90 + k * 58 + 14 ,9 );
		}
	}

	// Back: out of the rows to the tab bar (this tab marked), then the screen closes.
	private void menu_tactics_ret( GameLib app ){
		if( app.selOptSta!=0 && !isTapReturn() ){
			app.selOptSta = 0;
			app.selOpt = 1;
			return;
		}
		app.selSys = 0;
		app.genCnt = 0;
		app.menu_title = japan ? "MENU" : "Menu";
		app.sub_cock_draw_cancel_flg = 0;
		int tmp = retSelMnu( 1 );
		if( tmp!=-1 ) app.selMnu = tmp;
		sel_ctrl_sub_init( app ,2 ,app.selMnu ,16 ,4 ,1 );
		kill_menu();
	}
}
