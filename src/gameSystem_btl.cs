using UnityEngine;

// The battle: an encounter hands over to phase 32; the set-up phases (32, 33, 52, then 75 in
// paint_sub, 76, 77) lead to the battle itself (34), and it ends in the result (47, 37, then back
// to the field through 71), the game over (38) or an escape (71). Battle characters 0 to
// btl_ply_max-1 are the party slots in order, from btl_ply_max the monsters of btl_emy_no.
// Each round every living character acts once, the fastest first (btl_act_que_tbl); btl_pha:
// 0 a round starts, 1 the next actor, 2 the command column (btl_cock_draw), 6 an ally and 7 an
// enemy to aim at, 49 the flee question, 4 the action shown.
public partial class gameSystem {
	private const int BTL_ACT_WAIT = 30;	// frames an action's log and effect stay
	private const int BTL_BGM = 3;			// the battle's BGM, and the victory's
	private const int BTL_WIN_BGM = 4;
	private const int BTL_GUARD = 16;		// btl_chr_flg: guarding until its next turn
	private static readonly int[] btl_difficulty_par_tbl = { 60 ,100 ,150 ,200 };

	private int btl_act_que_cnt;			// actors left in btl_act_que_tbl this round
	private int btl_act_kind;				// what the actor does: a selBtl action (0 attack, 1 skill, 2 unison, 4 magic, 5 item, 6 guard, 8 flee)
	private bool btl_escape_flg;			// the party fled
	private short[] btl_retry_scr_hensu;	// the game as the battle began, for a retry
	private sbyte[] btl_retry_scr_flg;
	private readonly string[] btl_msg_log = new string[3];	// the last lines of the battle log, the newest last
	private int btl_exp_get;				// what the victory gave
	private int btl_gold_get;
	private int btl_lvup_cnt;
	// What btl_cock_draw offered this frame (the buttons a hint would name).
	private bool isDrawBtn_Auto, isDrawBtn_SemiAuto, isDrawBtn_Escape, isDrawBtn_TagChg;
	private int _tagChrSelectEnableCnt;

	// The command column's tables (gameSystem_btl_cock.cs): its slots from the top of the right
	// side, then the left side (narabi); the slot left or right leads to (change); captions; touch
	// keys (the slots, then the escape icon); the monsters' areas in target order; icons;
	// portraits.
	private void btl_tbl_init(){
		btl_cmd_narabi_tbl = new int[] { 2 ,0 ,4 ,1 ,5 ,6 ,7 ,3 };
		btl_cmd_change_tbl = new int[] { 7 ,7 ,7 ,5 ,7 ,3 ,3 ,1 };
		btl_cmd_name = new string[] { "攻撃" ,"魔法" ,"連携" ,"セミオート" ,"アイテム" ,"防御" ,"スキル" ,"オート" };
		e_btl_cmd_name = new string[] { "Attack" ,"Magic" ,"Unison" ,"Semi-auto" ,"Item" ,"Guard" ,"Skill" ,"Auto" };
		b_key_tbl = new int[][] { new int[] { 14 ,15 ,16 ,17 ,18 ,19 ,20 ,21 } ,new int[] { 22 } };
		b_chk_area = new int[] { 0 ,1 ,2 ,3 ,4 ,5 };
		mon_icon_tbl = new int[] { 130 ,131 ,132 };
		menu_bup_start_tbl = new short[PLY_CHR_MAX];
		for( int i=0; i<PLY_CHR_MAX; i++ ){
			menu_bup_start_tbl[i] = bup_num_tbl[i][0];
		}
		esc_ask_str = new string[] { "はい" ,"いいえ" };
		e_esc_ask_str = new string[] { "Yes" ,"No" };
	}

	//--------------------------------------------------
	//  Start and set-up
	//--------------------------------------------------

	// An encounter: monsters mon (up to 6, by number) fight the party; esc: it may flee.
	private void btl_encount( GameLib app ,int[] mon ,bool esc ){
		for( int i=0; i<6; i++ ){
			app.btl_emy_no[i] = i < mon.Length ? mon[i] : -1;
		}
		app.btl_esc_flg = esc;
		app.bk_gamPha = app.gamPha;
		app.gamPha = 32;
	}

	private void pha_btl_ini( GameLib app ){
		btl_retry_scr_hensu = (short[])app.scr_hensu.Clone();
		btl_retry_scr_flg = (sbyte[])app.scr_flg.Clone();
		app.bk_bgm = shared_data.bgm_no;
		btl_work_set( app );
		app.gamPha = 33;
	}

	// The game over's choice (q_active2): 1 goes on with the party back on its feet for 100 AMP,
	// the monsters as they were; 2 starts the battle again from the game as it began.
	private void pha_btl_retry_ini( GameLib app ){
		if( app.q_active2==1 ){
			app.btl_shouhi_agp_num -= 100;
			for( int i=0; i<app.btl_ply_max; i++ ){
				app.btl_chr_hp[i] = app.btl_chr_hp_write[i] = app.btl_chr_hp_max[i];
				app.btl_chr_sp_write[i] = app.btl_chr_sp_max[i];
				app.btl_chr_stat[i] = 0;
			}
		}else{
			System.Array.Copy( btl_retry_scr_hensu ,app.scr_hensu ,app.scr_hensu.Length );
			System.Array.Copy( btl_retry_scr_flg ,app.scr_flg ,app.scr_flg.Length );
			btl_work_set( app );
		}
		app.btl_end_flg = false;
		app.efe_draw_flg = 0;
		app.gamPha = 33;
	}

	// The battle's characters: the party from scr_hensu, the monsters from their table.
	private void btl_work_set( GameLib app ){
		app.battle_flg = true;
		app.btl_end_flg = false;
		app.result_start_flg = false;
		app.btl_auto_flg = app.btl_auto_flg_keep = false;
		app.btl_jinkei_type = 0;
		app.leader_kouka = -1;
		app.btl_ply_max = player_num_get( app );
		btl_escape_flg = false;
		for( int i=0; i<BTL_CHR_MAX; i++ ){
			app.btl_chr_hp[i] = app.btl_chr_hp_max[i] = app.btl_chr_hp_write[i] = 0;
			app.btl_chr_flg[i] = app.btl_chr_flg2[i] = app.btl_chr_flg3[i] = 0;
			app.btl_chr_stat[i] = 0;
			app.btl_chr_area[i] = -1;
		}
		for( int i=0; i<app.btl_ply_max; i++ ){
			int chr = app.scr_hensu[269 + i];
			app.btl_chr_hp[i] = app.btl_chr_hp_write[i] = chr_para_get( app ,chr ,6 );
			app.btl_chr_hp_max[i] = chr_para_get( app ,chr ,8 );
			app.btl_chr_sp_write[i] = chr_para_get( app ,chr ,7 );
			app.btl_chr_sp_max[i] = chr_para_get( app ,chr ,4 );
			app.btl_chr_bp_write[i] = app.scr_hensu[800 + chr];
			app.btl_chr_stat[i] = app.scr_hensu[864 + chr];
		}
		for( int j=0; j<6; j++ ){
			int k = app.btl_ply_max + j;
			int mon = app.btl_emy_no[j];
			if( mon < 0 ){
				continue;
			}
			app.btl_chr_hp[k] = app.btl_chr_hp_write[k] = app.btl_chr_hp_max[k] = btl_mon_hp_get( app ,mon );
			app.btl_chr_img_no[k] = monster_tbl[mon][0];
			app.btl_chr_size[k] = 1;
			app.btl_chr_area[k] = j;
			app.kibako_open_chr_flg[j] = false;
		}
	}

	// The most HP of monster mon, as the bestiary shows it: its table's HP, x100 for the first 30
	// monsters, x10 with flag 1, by the difficulty (scr_flg[140]).
	private int btl_mon_hp_get( GameLib app ,int mon ){
		int hp = monster_tbl[mon][6];
		if( mon < 30 ){
			hp *= 100;
		}
		if( (monster_tbl[mon][21] & 1)!=0 ){
			hp *= 10;
		}
		return hp * btl_difficulty_par_tbl[app.scr_flg[140]] / 100;
	}

	// The background.
	private void pha_btl_ini_map( GameLib app ){
		image_ptn_set_name_png( app ,"set1" ,BTL_BG_SLOT ,btbg_ptn ,BTBG_PTN ,30 ,120 );
		app.btbg_kousei_tbl_idx = 0;
		System.Array.Clear( app.btbg_act_koma ,0 ,app.btbg_act_koma.Length );
		app.gamPha = 52;
	}

	// The monsters' models, in their places; then the party's (phase 75).
	private void pha_btl_ini_map2( GameLib app ){
		for( int j=0; j<6; j++ ){
			if( app.btl_emy_no[j] >= 0 ){
				btl_mon_fbx_road( app ,monster_tbl[app.btl_emy_no[j]][0] ,0 ,j ,0 );
				GSYS.cobj_data_obj[8 + j].transform.position = new Vector3( btl_mon_pos_dat[j ,0] ,btl_mon_pos_dat[j ,1] ,btl_mon_pos_dat[j ,2] );
			}
		}
		app.ply_fbx_load_idx = 0;
		app.gamPha = 75;
	}

	// Places, effects and the log.
	private void pha_btl_ini2( GameLib app ){
		btl_chr_work_init();
		for( int i=0; i<app.btl_ply_max; i++ ){
			app.btl_chr_pos[i] = app.scr_hensu[538 + app.scr_hensu[269 + i]] * 2;
			app.btl_chr_pos_dat[i ,0] = 2.0f + app.btl_chr_pos[i] * 0.75f;
			app.btl_chr_pos_dat[i ,2] = 1.0f + i * 1.5f;
			GameObject obj = GSYS.cobj_data_obj[app.scr_hensu[269 + i]];
			if( obj!=null ){
				obj.transform.position = new Vector3( app.btl_chr_pos_dat[i ,0] ,0 ,app.btl_chr_pos_dat[i ,2] );
			}
		}
		for( int j=0; j<6; j++ ){
			int k = app.btl_ply_max + j;
			app.btl_chr_pos[k] = j < 3 ? 0 : 2;
			app.btl_chr_pos_dat[k ,0] = btl_mon_pos_dat[j ,0];
			app.btl_chr_pos_dat[k ,2] = btl_mon_pos_dat[j ,2];
		}
		effect_work_init();
		req_efe_idx = 0;
		draw_2d_req_init( app );
		for( int i=0; i<btl_msg_log.Length; i++ ){
			btl_msg_log[i] = null;
		}
		app.btl_msg_log_time = app.btl_msg_log_time2 = 0;
		app.moji_time = 0;
		app.btl_moji_flg = 0;
		app.btl_menu_move_time = 0;
		app.btl_menu_move_set_flg = false;
		app.btl_com_pha = 0;
		app.selBtlBk = 0;
		app.gamPha = 77;
	}

	// The music, and who came.
	private void pha_btl_ini3( GameLib app ){
		bgm_req( app ,BTL_BGM );
		for( int j=0; j<6; j++ ){
			if( app.btl_emy_no[j] >= 0 ){
				btl_msg_log_add( app ,str_f( japan ? "{0}が現れた！" : "{0} appears!" ,btl_chr_name_get( app ,app.btl_ply_max + j ) ) );
			}
		}
		app.btl_pha = 0;
		app.gamPha = 34;
	}

	//--------------------------------------------------
	//  The battle
	//--------------------------------------------------

	private void pha_btl( GameLib app ){
		btl_draw( app );
		// Back, or a tap on the auto icon (key 18), ends auto from the next member's turn.
		if( app.btl_auto_flg && (app.joyTrg & (_KEY_DIR_SOFT1 | 1L << 18))!=0 ){
			app.btl_auto_flg = app.btl_auto_flg_keep = false;
		}
		switch( app.btl_pha ){
		case 0:
			btl_que_make( app );
			app.btl_pha = 1;
			break;
		case 1:
			btl_next_actor( app );
			break;
		case 2:
			if( delegate_idx > 0 ){
				menu_ctrl( app );
			}else{
				btl_com_ctrl( app );
			}
			break;
		case 6:
		case 7:
			btl_tag_ctrl( app );
			break;
		case 49:
			btl_esc_ask_ctrl( app );
			break;
		case 4:
			btl_act_ctrl( app );
			break;
		}
	}

	// The round's order: every living character, the fastest first.
	private void btl_que_make( GameLib app ){
		btl_act_que_cnt = 0;
		for( int i=0; i<BTL_CHR_MAX; i++ ){
			if( app.btl_chr_hp[i] > 0 ){
				int n = btl_act_que_cnt++;
				while( n > 0 && btl_spd_get( app ,app.btl_act_que_tbl[n - 1] ) < btl_spd_get( app ,i ) ){
					app.btl_act_que_tbl[n] = app.btl_act_que_tbl[n - 1];
					n--;
				}
				app.btl_act_que_tbl[n] = (short)i;
			}
		}
	}

	private int btl_spd_get( GameLib app ,int idx ){
		if( idx < app.btl_ply_max ){
			return chr_para_get( app ,app.scr_hensu[269 + idx] ,3 );
		}
		return monster_tbl[app.btl_emy_no[idx - app.btl_ply_max]][4];
	}

	// The head of the queue acts: a monster at once, a member by the command column unless it
	// fights by itself (auto, or what gameSystem_btl_cock.cs draws no column for).
	private void btl_next_actor( GameLib app ){
		while( btl_act_que_cnt > 0 && app.btl_chr_hp[app.btl_act_que_tbl[0]] <= 0 ){
			btl_que_next( app );
		}
		if( btl_act_que_cnt==0 ){
			app.btl_pha = 0;
			return;
		}
		int act = app.btl_act_que_tbl[0];
		app.btl_chr_flg[act] &= ~(4 | BTL_GUARD);
		app.ret_btl_pha_idx = 0;
		if( act >= app.btl_ply_max ){
			btl_tag_idx = btl_rnd_tag_get( app ,0 ,app.btl_ply_max );
			btl_act_set( app ,0 );
			return;
		}
		if( app.btl_auto_flg || !btl_cmd_chk( app ,act ) ){
			btl_tag_idx = btl_first_tag_get( app );
			btl_act_set( app ,0 );
			return;
		}
		semi_auto_msg_get( app ,act );
		app.btl_com_dat = 0;
		app.btl_com_pha = 0;
		app.btl_pha = 2;
	}

	// False when the member in battle place act takes no commands (as btl_cock_draw draws none).
	private bool btl_cmd_chk( GameLib app ,int act ){
		return (app.btl_chr_flg2[act] & 2304)==0 && chr_soubi_chk( app ,act ,86 )==0 && (app.btl_chr_stat[act] & 32768)==0 && chr_soubi_chk( app ,act ,104 )==0 && chr_soubi_chk( app ,act ,279 )==0;
	}

	private void btl_que_next( GameLib app ){
		for( int i=1; i<btl_act_que_cnt; i++ ){
			app.btl_act_que_tbl[i - 1] = app.btl_act_que_tbl[i];
		}
		btl_act_que_cnt--;
	}

	// The action of kind (btl_act_kind) begins.
	private void btl_act_set( GameLib app ,int kind ){
		btl_act_kind = kind;
		app.btl_chr_flg[app.btl_act_que_tbl[0]] |= 4;
		app.genCnt = 0;
		app.btl_pha = 4;
	}

	//--------------------------------------------------
	//  Commands
	//--------------------------------------------------

	// The column (the slots of btl_cock_draw, the cursor selBtlBk): up and down in
	// btl_cmd_narabi_tbl's order, left and right to the other side (btl_cmd_change_tbl) and from
	// the left side on to the escape icon (btl_com_pha 1); confirm or a tap picks.
	private void btl_com_ctrl( GameLib app ){
		int act = app.btl_act_que_tbl[0];
		int pick = -1;
		if( (app.joyTrg & 0x3FC000L)!=0 ){
			pick = get_sc_key_idx( app.joyTrg & 0x3FC000L );
			app.btl_com_pha = 0;
		}else if( (app.joyTrg & (1L << b_key_tbl[1][0]))!=0 && app.btl_esc_flg ){
			app.btl_com_pha = 1;
			pick = 8;
		}else if( (app.joyTrg & _KEY_DIR_SELECT)!=0 ){
			pick = app.btl_com_pha!=0 ? 8 : app.selBtlBk;
		}else if( app.btl_com_pha!=0 ){
			if( (app.joyTrg & (8 | 64))!=0 ){
				snd_req_sub( app ,21 ,1 );
				app.btl_com_pha = 0;
			}
		}else if( (app.joyTrg & (1 | 8))!=0 ){
			snd_req_sub( app ,21 ,1 );
			int p = retBtlCmd( app.selBtlBk ) + ((app.joyTrg & 1)!=0 ? 7 : 1);
			app.selBtlBk = getBtlCmd( p % 8 );
		}else if( (app.joyTrg & 128)!=0 && (app.selBtlBk==3 || app.selBtlBk==7) && app.btl_esc_flg ){
			snd_req_sub( app ,21 ,1 );
			app.btl_com_pha = 1;
		}else if( (app.joyTrg & (64 | 128))!=0 ){
			snd_req_sub( app ,21 ,1 );
			app.selBtlBk = chgBtlCmd( app.selBtlBk );
		}
		if( pick < 0 ){
			return;
		}
		if( pick==8 ){
			snd_req_sub( app ,22 ,1 );
			app.genFlg &= ~1;
			app.btl_pha = 49;
			return;
		}
		app.selBtlBk = pick;
		if( !btl_cmd_ok( app ,act ,pick ) ){
			return;
		}
		snd_req_sub( app ,22 ,1 );
		switch( pick ){
		case 0:		// attack
			app.btl_com_dat = 1;
			app.selBtl = 0;
			btl_tag_idx = btl_first_tag_get( app );
			btl_tag_start( app ,7 );
			break;
		case 1:		// magic, skills and unison: the magic menu, with the list of the kind
		case 2:
		case 6:
			app.selBtl = pick==1 ? 4 : pick==2 ? 2 : 1;
			btl_skill_menu_init( app ,act );
			break;
		case 3:		// semi-auto: what tactics set
			btl_semi_auto_set( app ,act );
			break;
		case 4:		// item
			app.selBtl = 5;
			btl_item_init( app );
			break;
		case 5:		// guard
			btl_act_set( app ,6 );
			break;
		case 7:		// auto: this member and the next ones attack by themselves
			app.btl_auto_flg = app.btl_auto_flg_keep = true;
			btl_tag_idx = btl_first_tag_get( app );
			btl_act_set( app ,0 );
			break;
		}
	}

	// False for a slot btl_cock_draw greys out.
	private bool btl_cmd_ok( GameLib app ,int act ,int slot ){
		int chr = app.scr_hensu[269 + act];
		bool quest = app.scr_flg[142]!=0;
		int rule = app.scr_hensu[18] * 3 + app.scr_hensu[19];
		switch( slot ){
		case 1:
			return (app.btl_chr_flg2[act] & 33554432)==0;
		case 2:
			return app.scr_hensu[832 + chr]==0 && app.scr_hensu[20] >= 156 && (app.btl_chr_flg2[act] & 33554432)==0 && !(quest && rule==10);
		case 4:
			return !(quest && rule==7);
		}
		return true;
	}

	// The magic menu for the member in battle place act, listing magic (selBtl 4), skills (1) or
	// its unison slots (2).
	private void btl_skill_menu_init( GameLib app ,int act ){
		int chr = app.scr_hensu[269 + act];
		menu_skill_init( app );
		app.show_chr = (sbyte)act;
		use_zoku_set( app ,chr ,0 );
		if( app.selBtl==4 ){
			use_skill_list_set( app ,1 << app.use_zoku_tbl[0] ,chr ,1 );
		}else{
			use_skill_list_set( app ,0 ,chr ,app.selBtl==2 ? 7 : 5 );
		}
		sel_ctrl_init( app ,1 ,0 ,app.use_zoku_max );
		app.selSys = app.have_item_list_max > 0 ? 1 : 0;
	}

	// The semi-auto action of the member in battle place act (scr_hensu[984+chr], its item or
	// skill at [992+chr]); attack when it cannot be done.
	private void btl_semi_auto_set( GameLib app ,int act ){
		int chr = app.scr_hensu[269 + act];
		int kind = app.scr_hensu[984 + chr];
		int no = app.scr_hensu[992 + chr];
		btl_tag_idx = btl_first_tag_get( app );
		if( kind==6 || (kind==8 && app.btl_esc_flg) ){
			btl_act_set( app ,kind );
			return;
		}
		if( kind==5 && no >= 0 && get_have_item_num( app ,no ,1 ) > 0 ){
			app.use_item_num = no;
			btl_tag_idx = btl_item_tag_kind( no )==6 ? act : btl_tag_idx;
			if( item_effect_no_tbl[no][1]==1 ){
				btl_tag_idx = -1;
			}
			btl_act_set( app ,5 );
			return;
		}
		if( (kind==1 || kind==4) && no >= 0 && chr_zoku_chk( app ,chr ,no )!=0 && btl_skill_cost_ok( app ,act ,no ) ){
			app.btl_chr_skill[act] = (short)no;
			fast_tag_set( app ,0 );
			btl_act_set( app ,kind );
			return;
		}
		btl_act_set( app ,0 );
	}

	private bool btl_skill_cost_ok( GameLib app ,int act ,int skill ){
		int sp = (skill_data_tbl[skill][1] & 7)!=0 ? app.btl_chr_bp_write[act] : app.btl_chr_sp_write[act];
		return sp >= ace_shouhi_sp_get( app ,act ,skill_data_tbl[skill][0] ,skill );
	}

	// The flee question (sel_window_draw in btl_cock_draw, the answer genFlg&1: 0 yes).
	private void btl_esc_ask_ctrl( GameLib app ){
		int ans = -1;
		if( (app.joyTrg & 0xC0000L)!=0 ){
			ans = get_sc_key_idx( app.joyTrg & 0xC0000L ) - 4;
		}else if( (app.joyTrg & _KEY_DIR_SELECT)!=0 ){
			ans = app.genFlg & 1;
		}else if( (app.joyTrg & _KEY_DIR_SOFT1)!=0 ){
			ans = 1;
		}else if( (app.joyTrg & (64 | 128))!=0 ){
			snd_req_sub( app ,21 ,1 );
			app.genFlg ^= 1;
		}
		if( ans < 0 ){
			return;
		}
		snd_req_sub( app ,22 ,1 );
		if( ans==0 ){
			btl_act_set( app ,8 );
		}else{
			app.btl_com_pha = 0;
			app.btl_pha = 2;
		}
	}

	//--------------------------------------------------
	//  Items: the battle's item list (item_list_draw2 type 0), on the menu stack
	//--------------------------------------------------

	private void btl_item_init( GameLib app ){
		app.have_item_list_max = 0;
		for( int i=0; i<60; i++ ){
			if( app.scr_flg[660 + i] > 0 && (item_dat_tbl[i][0] & 128)!=0 ){
				app.have_item_list[app.have_item_list_max++] = (short)i;
			}
		}
		app.itemIdx = app.itemIdxSta = 0;
		add_menu( btl_item_ctrl ,btl_item_draw ,btl_item_ret );
	}

	private void btl_item_ctrl( GameLib app ){
		if( app.have_item_list_max==0 ){
			return;
		}
		int pick = -1;
		if( (app.joyTrg & 0x7F80000L)!=0 ){
			pick = get_sc_key_idx( app.joyTrg & 0x7F80000L ) - 5 + app.itemIdxSta;
		}else if( (app.joyTrg & _KEY_DIR_SELECT)!=0 ){
			pick = app.itemIdx;
		}else{
			item_csr_ctrl3( app ,4 ,app.have_item_list_max ,2 );
		}
		if( pick < 0 || pick >= app.have_item_list_max ){
			return;
		}
		app.itemIdx = pick;
		int item = app.have_item_list[pick];
		int kind = item_dat_tbl[item][2];
		// Greyed as the list draws it: a revive while everyone lives, an escape where one may not.
		if( (kind==27 || kind==28) && living_chr_get( app ,0 )==app.btl_ply_max || kind==4 && !app.btl_esc_flg ){
			return;
		}
		snd_req_sub( app ,22 ,1 );
		app.use_item_num = item;
		app.btl_com_dat = 3;
		app.ret_btl_pha[app.ret_btl_pha_idx++] = app.btl_pha;
		if( kind==4 ){
			kill_menu_ret_all( app );
			btl_act_set( app ,8 );
			return;
		}
		int side = btl_item_tag_kind( item );
		if( item_effect_no_tbl[item][1]==1 ){
			btl_tag_idx = -1;
		}else if( side==6 ){
			btl_tag_idx = kind==27 ? btl_first_fallen_get( app ) : app.btl_act_que_tbl[0];
		}else{
			btl_tag_idx = btl_first_tag_get( app );
		}
		btl_tag_start( app ,side );
	}

	// The btl_pha that aims item: 6 at an ally, 7 at an enemy (a damage item).
	private int btl_item_tag_kind( int item ){
		return item_dat_tbl[item][2]==3 ? 7 : 6;
	}

	private void btl_item_draw( GameLib app ){
		if( app.btl_pha!=2 ){
			return;
		}
		string[] name_tbl = japan ? item_nam_tbl : e_item_nam_tbl;
		item_list_draw2( app ,86 ,226 ,383 ,56 ,404 ,60 ,app.have_item_list ,name_tbl ,app.itemIdxSta ,8 ,app.have_item_list_max ,2 ,app.itemIdx ,0 ,0 ,1 ,KEY_DIR_5 );
	}

	private void btl_item_ret( GameLib app ){
		kill_menu();
	}

	//--------------------------------------------------
	//  Targets
	//--------------------------------------------------

	// Aiming starts (btl_pha side: 6 allies, 7 enemies); Back returns to where it began.
	private void btl_tag_start( GameLib app ,int side ){
		if( app.btl_pha!=6 && app.btl_pha!=7 ){
			app.ret_btl_pha[app.ret_btl_pha_idx++] = app.btl_pha;
		}
		app.btl_pha = side;
	}

	// Left and right step the target through the side's characters it may take, a tap on an
	// ally's key (btl_cock_draw) takes it; confirm acts, Back returns.
	private void btl_tag_ctrl( GameLib app ){
		if( app.btl_com_dat!=1 ){
			app.btl_moji_flg |= 512;
			app.moji_time = 2;
		}
		bool ally = app.btl_pha==6;
		if( (app.joyTrg & _KEY_DIR_SOFT1)!=0 ){
			snd_req_sub( app ,22 ,1 );
			app.btl_chr_flg[app.btl_act_que_tbl[0]] &= ~4;
			app.ret_btl_pha_idx--;
			app.btl_pha = app.ret_btl_pha[app.ret_btl_pha_idx];
			app.moji_time = 0;
			app.btl_moji_flg = 0;
			return;
		}
		bool pick = (app.joyTrg & _KEY_DIR_SELECT)!=0;
		if( ally && (app.joyTrg & 0xFC000L)!=0 ){
			btl_tag_idx = get_sc_key_idx( app.joyTrg & 0xFC000L );
			pick = true;
		}else if( btl_tag_idx >= 0 && (app.joyTrg & (1 | 8 | 64 | 128))!=0 ){
			int sta = ally ? 0 : app.btl_ply_max;
			int n = ally ? app.btl_ply_max : BTL_CHR_MAX - app.btl_ply_max;
			int step = (app.joyTrg & (8 | 64))!=0 ? 1 : n - 1;
			for( int k=1; k<n; k++ ){
				int i = sta + (btl_tag_idx - sta + step * k) % n;
				if( btl_tag_ok( app ,i ) ){
					snd_req_sub( app ,21 ,1 );
					btl_tag_idx = i;
					break;
				}
			}
		}
		if( !pick ){
			return;
		}
		snd_req_sub( app ,22 ,1 );
		app.moji_time = 0;
		app.btl_moji_flg = 0;
		int kind = app.btl_com_dat==1 ? 0 : app.btl_com_dat==3 ? 5 : app.selBtl;
		kill_menu_ret_all( app );
		btl_act_set( app ,kind );
	}

	// True when character i may be aimed at now: a living monster (an attack needs one
	// btl_atk_chk lets through), a living ally, or for a revive a fallen one.
	private bool btl_tag_ok( GameLib app ,int i ){
		if( app.btl_pha==6 ){
			bool revive = app.btl_com_dat==3 ? item_dat_tbl[app.use_item_num][2]==27 : skill_data_tbl[app.skillIdxSta][2]==11;
			return revive ? app.btl_chr_hp[i] <= 0 : app.btl_chr_hp[i] > 0;
		}
		return app.btl_chr_area[i] >= 0 && app.btl_chr_hp[i] > 0 && (app.btl_com_dat!=1 || btl_atk_chk( app ,i )!=0);
	}

	// The first monster an attack may reach, -1 none.
	private int btl_first_tag_get( GameLib app ){
		for( int i=app.btl_ply_max; i<BTL_CHR_MAX; i++ ){
			if( app.btl_chr_area[i] >= 0 && app.btl_chr_hp[i] > 0 && btl_atk_chk( app ,i )!=0 ){
				return i;
			}
		}
		return -1;
	}

	private int btl_first_fallen_get( GameLib app ){
		for( int i=0; i<app.btl_ply_max; i++ ){
			if( app.btl_chr_hp[i] <= 0 ){
				return i;
			}
		}
		return -1;
	}

	// A living character of places sta to end-1, at random.
	private int btl_rnd_tag_get( GameLib app ,int sta ,int end ){
		int n = 0;
		for( int i=sta; i<end; i++ ){
			if( app.btl_chr_hp[i] > 0 ) n++;
		}
		int r = srnd_get( app ,0 ,n );
		for( int i=sta; i<end; i++ ){
			if( app.btl_chr_hp[i] > 0 && r-- == 0 ) return i;
		}
		return -1;
	}

	// Nonzero when the monster at battle place idx can be hit by a blow: it is in the front row,
	// large, or no one stands in front of it.
	private int btl_atk_chk( GameLib app ,int idx ){
		if( app.btl_chr_pos[idx]==0 || app.btl_chr_size[idx]==2 ){
			return 1;
		}
		for( int i=app.btl_ply_max; i<BTL_CHR_MAX; i++ ){
			if( app.btl_chr_area[i] >= 0 && app.btl_chr_hp[i] > 0 && app.btl_chr_pos[i]==0 ){
				return 0;
			}
		}
		return 1;
	}

	// The monster standing in area (its place among the monsters), -1 none.
	private int area_emy_idx_get( GameLib app ,int area ){
		for( int i=app.btl_ply_max; i<BTL_CHR_MAX; i++ ){
			if( app.btl_chr_area[i]==area ){
				return i;
			}
		}
		return -1;
	}

	// Nonzero when the enemy aimed at can be changed: more than one lives.
	private int tag_emy_chr_chg_chk( GameLib app ){
		return living_chr_get( app ,1 ) > 1 ? 1 : 0;
	}

	//--------------------------------------------------
	//  Actions
	//--------------------------------------------------

	// The head of the queue acts on its first frame; after BTL_ACT_WAIT frames the battle goes
	// on, or ends.
	private void btl_act_ctrl( GameLib app ){
		if( app.genCnt==0 ){
			btl_act_exec( app );
		}
		app.genCnt++;
		if( app.genCnt < BTL_ACT_WAIT ){
			return;
		}
		effect_work_init();
		req_efe_idx = 0;
		if( btl_escape_flg ){
			btl_chr_end_set( app );
			btl_field_ret( app );
		}else if( living_chr_get( app ,1 )==0 ){
			app.gamPha = 47;
		}else if( living_chr_get( app ,0 )==0 ){
			bgm_stop( app );
			app.btl_end_flg = true;
			app.gamPha = 38;
		}else{
			btl_que_next( app );
			app.btl_pha = 1;
		}
	}

	private void btl_act_exec( GameLib app ){
		int act = app.btl_act_que_tbl[0];
		string who = btl_chr_name_get( app ,act );
		switch( btl_act_kind ){
		case 0:
			if( btl_tag_idx < 0 || app.btl_chr_hp[btl_tag_idx] <= 0 ){
				btl_tag_idx = act < app.btl_ply_max ? btl_first_tag_get( app ) : btl_rnd_tag_get( app ,0 ,app.btl_ply_max );
			}
			btl_msg_log_add( app ,str_f( japan ? "{0}の攻撃！" : "{0} attacks!" ,who ) );
			btl_dam_set( app ,act ,btl_tag_idx ,btl_atk_dam_get( app ,act ,btl_tag_idx ) ,1 );
			break;
		case 6:
			app.btl_chr_flg[act] |= BTL_GUARD;
			btl_msg_log_add( app ,str_f( japan ? "{0}は身を守っている。" : "{0} guards." ,who ) );
			break;
		case 8:
			btl_escape_flg = true;
			btl_msg_log_add( app ,japan ? "うまく逃げ切れた！" : "Escaped!" );
			break;
		case 5:
			btl_item_use( app ,act );
			break;
		default:
			btl_skill_use( app ,act );
			break;
		}
	}

	// The targets of an action: all of the side when btl_tag_idx is -1, else the one.
	private int[] btl_tag_list_get( GameLib app ,bool ally ){
		if( btl_tag_idx >= 0 ){
			return new int[] { btl_tag_idx };
		}
		System.Collections.Generic.List<int> l = new System.Collections.Generic.List<int>();
		int sta = ally ? 0 : app.btl_ply_max;
		int end = ally ? app.btl_ply_max : BTL_CHR_MAX;
		for( int i=sta; i<end; i++ ){
			if( app.btl_chr_hp[i] > 0 && (ally || app.btl_chr_area[i] >= 0) ){
				l.Add( i );
			}
		}
		return l.ToArray();
	}

	// A skill: its MP (BP for skills of a kind) is paid, then each effect ([8], [9]) works on each
	// target: 1 magic damage, 3 a blow, 2 a heal, 22 a revive, 117 the escape.
	private void btl_skill_use( GameLib app ,int act ){
		int skill = app.btl_chr_skill[act];
		int cost = ace_shouhi_sp_get( app ,act ,skill_data_tbl[skill][0] ,skill );
		if( (skill_data_tbl[skill][1] & 7)!=0 ){
			app.btl_chr_bp_write[act] -= cost;
		}else{
			app.btl_chr_sp_write[act] -= cost;
		}
		btl_msg_log_add( app ,str_f( japan ? "{0}の{1}！" : "{0} uses {1}!" ,btl_chr_name_get( app ,act ) ,japan ? skill_name_tbl[skill] : e_skill_name_tbl[skill] ) );
		bool ally = skill_data_tbl[skill][2] >= 10;
		foreach( int tag in btl_tag_list_get( app ,ally ) ){
			for( int k=8; k<10; k++ ){
				switch( skill_data_tbl[skill][k] ){
				case 1:
					btl_dam_set( app ,act ,tag ,btl_mag_dam_get( app ,act ,tag ) ,2 );
					break;
				case 3:
					btl_dam_set( app ,act ,tag ,btl_atk_dam_get( app ,act ,tag ) ,1 );
					break;
				case 2:
					btl_heal_set( app ,tag ,btl_int_get( app ,act ) * 4 ,false );
					break;
				case 22:
					btl_heal_set( app ,tag ,app.btl_chr_hp_max[tag] / 4 ,true );
					break;
				case 117:
					if( app.btl_esc_flg ){
						btl_escape_flg = true;
					}
					break;
				}
			}
		}
	}

	// An item, one fewer held: a use kind ([2]) of 1 gives back 50 HP, 2 gives 20 MP,
	// 27 brings back a fallen member with a quarter of its HP, 3 hurts for 40.
	private void btl_item_use( GameLib app ,int act ){
		int item = app.use_item_num;
		int kind = item_dat_tbl[item][2];
		app.scr_flg[660 + item]--;
		btl_msg_log_add( app ,str_f( japan ? "{0}は{1}を使った！" : "{0} uses {1}!" ,btl_chr_name_get( app ,act ) ,japan ? item_nam_tbl[item] : e_item_nam_tbl[item] ) );
		foreach( int tag in btl_tag_list_get( app ,kind!=3 ) ){
			if( kind==1 ){
				btl_heal_set( app ,tag ,50 ,false );
			}else if( kind==2 ){
				app.btl_chr_sp_write[tag] = System.Math.Min( app.btl_chr_sp_max[tag] ,app.btl_chr_sp_write[tag] + 20 );
			}else if( kind==27 ){
				btl_heal_set( app ,tag ,app.btl_chr_hp_max[tag] / 4 ,true );
			}else if( kind==3 ){
				btl_dam_set( app ,act ,tag ,40 ,1 );
			}
		}
	}

	// A blow: the attacker's attack (a member's STR and weapon, a monster's [2]) less half the
	// defence (VIT and armour, a monster's [3]), and up to an eighth more at random; at least 1,
	// halved against a guard.
	private int btl_atk_dam_get( GameLib app ,int act ,int tag ){
		int atk;
		if( act < app.btl_ply_max ){
			int chr = app.scr_hensu[269 + act];
			atk = chr_para_get( app ,chr ,0 ) + get_have_wep_atk( app ,WEP_EQU_IDX + chr ,0 );
		}else{
			atk = monster_tbl[app.btl_emy_no[act - app.btl_ply_max]][2];
		}
		int def;
		if( tag < app.btl_ply_max ){
			int chr = app.scr_hensu[269 + tag];
			def = chr_para_get( app ,chr ,1 ) + get_soubi_dat( app ,app.scr_hensu[522 + chr] );
		}else{
			def = monster_tbl[app.btl_emy_no[tag - app.btl_ply_max]][3];
		}
		return btl_dam_calc( app ,atk ,def ,tag );
	}

	// Magic: twice the caster's INT (a monster's wisdom) less half the target's.
	private int btl_mag_dam_get( GameLib app ,int act ,int tag ){
		return btl_dam_calc( app ,btl_int_get( app ,act ) * 2 ,btl_int_get( app ,tag ) ,tag );
	}

	private int btl_dam_calc( GameLib app ,int atk ,int def ,int tag ){
		int dam = atk - def / 2 + srnd_get( app ,0 ,atk / 8 + 1 );
		if( (app.btl_chr_flg[tag] & BTL_GUARD)!=0 ){
			dam /= 2;
		}
		return System.Math.Max( 1 ,dam );
	}

	private int btl_int_get( GameLib app ,int idx ){
		if( idx < app.btl_ply_max ){
			return chr_para_get( app ,app.scr_hensu[269 + idx] ,2 );
		}
		return monster_tbl[app.btl_emy_no[idx - app.btl_ply_max]][7];
	}

	// Damage dam to battle place tag, with the hit's effect (efe) and the log.
	private void btl_dam_set( GameLib app ,int act ,int tag ,int dam ,int efe ){
		if( tag < 0 || app.btl_chr_hp[tag] <= 0 ){
			return;
		}
		app.btl_chr_hp[tag] = app.btl_chr_hp_write[tag] = System.Math.Max( 0 ,app.btl_chr_hp[tag] - dam );
		btl_efe_set( app ,act ,tag ,efe );
		btl_msg_log_add( app ,str_f( japan ? "{0}に{1}のダメージ！" : "{0} takes {1} damage!" ,btl_chr_name_get( app ,tag ) ,dam ) );
		if( app.btl_chr_hp[tag]==0 ){
			btl_msg_log_add( app ,str_f( japan ? "{0}は倒れた。" : "{0} falls." ,btl_chr_name_get( app ,tag ) ) );
		}
	}

	// HP add for battle place tag, up to its most: a living one, or with revive a fallen one.
	private void btl_heal_set( GameLib app ,int tag ,int add ,bool revive ){
		if( tag < 0 || (app.btl_chr_hp[tag] > 0)==revive ){
			return;
		}
		add = System.Math.Max( 1 ,System.Math.Min( add ,app.btl_chr_hp_max[tag] - app.btl_chr_hp[tag] ) );
		app.btl_chr_hp[tag] = app.btl_chr_hp_write[tag] = app.btl_chr_hp[tag] + add;
		btl_efe_set( app ,app.btl_act_que_tbl[0] ,tag ,3 );
		btl_msg_log_add( app ,str_f( japan ? "{0}のＨＰが{1}回復した。" : "{0} recovers {1} HP." ,btl_chr_name_get( app ,tag ) ,add ) );
	}

	// The effect efe from battle place act at tag.
	private void btl_efe_set( GameLib app ,int act ,int tag ,int efe ){
		Vector3 from = new Vector3( app.btl_chr_pos_dat[act ,0] ,app.btl_chr_pos_dat[act ,1] ,app.btl_chr_pos_dat[act ,2] );
		Vector3 to = new Vector3( app.btl_chr_pos_dat[tag ,0] ,app.btl_chr_pos_dat[tag ,1] ,app.btl_chr_pos_dat[tag ,2] );
		effect_request( efe ,(int)(to.x * 100) ,(int)(to.y * 100) ,(int)(to.z * 100) ,act + 1 ,0 ,1.0f ,from ,to );
	}

	private string btl_chr_name_get( GameLib app ,int idx ){
		if( idx < app.btl_ply_max ){
			return get_chr_name( app ,app.scr_hensu[269 + idx] );
		}
		int mon = app.btl_emy_no[idx - app.btl_ply_max];
		return japan ? monster_name_tbl[mon] : e_monster_name_tbl[mon];
	}

	// A number 0 to max-1 from xorshift series slot.
	private int srnd_get( GameLib app ,int slot ,int max ){
		// A series never seeded (all zero, as the boot tells it) is seeded from the clock.
		if( (app.srnd_x[slot] | app.srnd_y[slot] | app.srnd_z[slot] | app.srnd_w[slot])==0 ){
			set_seed( app ,slot ,(int)System.DateTime.Now.Millisecond + 1 );
		}
		int t = app.srnd_x[slot] ^ (app.srnd_x[slot] << 11);
		app.srnd_x[slot] = app.srnd_y[slot];
		app.srnd_y[slot] = app.srnd_z[slot];
		app.srnd_z[slot] = app.srnd_w[slot];
		app.srnd_w[slot] = (app.srnd_w[slot] ^ (int)((uint)app.srnd_w[slot] >> 19)) ^ (t ^ (int)((uint)t >> 8));
		return max <= 0 ? 0 : (int)((uint)app.srnd_w[slot] % (uint)max);
	}

	//--------------------------------------------------
	//  The end
	//--------------------------------------------------

	// The party's HP, MP, BP and state go back to scr_hensu.
	private void btl_chr_end_set( GameLib app ){
		for( int i=0; i<app.btl_ply_max; i++ ){
			int chr = app.scr_hensu[269 + i];
			app.scr_hensu[394 + chr] = (short)app.btl_chr_hp[i];
			app.scr_hensu[1115 + chr] = (short)(app.btl_chr_hp[i] >> 16);
			app.scr_hensu[410 + chr] = (short)app.btl_chr_sp_write[i];
			app.scr_hensu[800 + chr] = (short)app.btl_chr_bp_write[i];
			app.scr_hensu[864 + chr] = (short)app.btl_chr_stat[i];
		}
	}

	// Victory: the gold, the EXP for every living member's skill groups, the monsters into the
	// bestiary (bit 2n at 1331).
	private void pha_btl_end_ini( GameLib app ){
		app.btl_end_flg = true;
		app.result_start_flg = true;
		btl_exp_get = btl_gold_get = 0;
		for( int j=0; j<6; j++ ){
			int mon = app.btl_emy_no[j];
			if( mon < 0 ){
				continue;
			}
			int exp = monster_tbl[mon][14];
			int gold = monster_tbl[mon][15];
			if( (monster_tbl[mon][21] & 2048)!=0 ){
				exp *= 10;
				gold *= 10;
			}
			if( app.scr_flg[140]==2 ){
				exp = exp * 150 / 100;
				gold = gold * 150 / 100;
			}else if( app.scr_flg[140]==3 ){
				exp += exp;
				gold += gold;
			}
			btl_exp_get += exp;
			btl_gold_get += gold;
			byte_bit_set( app ,app.scr_flg ,1331 ,100 ,mon << 1 ,1 );
		}
		sint_add( app ,app.scr_hensu ,308 ,btl_gold_get );
		btl_lvup_cnt = 0;
		for( int i=0; i<app.btl_ply_max; i++ ){
			if( app.btl_chr_hp[i] > 0 ){
				btl_exp_add( app ,app.scr_hensu[269 + i] ,btl_exp_get );
			}
		}
		btl_chr_end_set( app );
		bgm_req( app ,BTL_WIN_BGM );
		app.genCnt = 0;
		app.gamPha = 37;
	}

	// EXP to each skill group (three skills of 30-149) character chr has learned a skill of; a
	// group's level (1155+g) rises at skl_next_exp_tbl, with a level-up bonus.
	private void btl_exp_add( GameLib app ,int chr ,int exp ){
		for( int g=0; g<40; g++ ){
			int skill = 30 + g * 3;
			if( skill_data_tbl[skill][1]==0 || chr!=(skill - 30) / 30 ){
				continue;
			}
			bool learned = false;
			for( int s=skill; s<skill + 3; s++ ){
				learned |= sint_bit_get( app ,app.scr_hensu ,602 + chr * 15 ,15 ,s + 1 )!=0;
			}
			if( !learned ){
				continue;
			}
			int e = app.scr_hensu[1195 + g] + exp;
			while( e >= skl_next_exp_tbl[g] && app.scr_hensu[1155 + g] + 1 < 99 ){
				e -= skl_next_exp_tbl[g];
				app.scr_hensu[1155 + g]++;
				bonus_status_up( app ,g % 6 ,chr );
				btl_lvup_cnt++;
			}
			app.scr_hensu[1195 + g] = (short)e;
		}
	}

	// The result over the battle's background; confirm (or a tap) after half a second returns to
	// the field.
	private void pha_btl_end( GameLib app ){
		btl_map_draw( app ,0 ,100 ,1 );
		btl_map_draw( app ,0 ,100 ,0 );
		req_flush( 1 );
		window_draw( app ,230 ,150 ,500 ,260 ,4 ,1 ,100 );
		__setColor( app ,0xFFFFFF );
		drawString_sub( app ,japan ? "勝利！" : "Victory!" ,480 ,180 ,1 );
		drawString_sub( app ,str_f( japan ? "経験値 {0}" : "EXP {0}" ,btl_exp_get ) ,480 ,240 ,1 );
		drawString_sub( app ,str_f( japan ? "{0} ゴールド" : "{0} Gold" ,btl_gold_get ) ,480 ,290 ,1 );
		if( btl_lvup_cnt > 0 ){
			drawString_sub( app ,japan ? "スキルのレベルが上がった！" : "Skill level up!" ,480 ,340 ,1 );
		}
		sys_key_req( 14 ,-screen_ofx ,-screen_ofy ,screen_width ,screen_height ,1 ,2 );
		app.genCnt++;
		if( app.genCnt > 15 && (app.joyTrg & (_KEY_DIR_SELECT | _KEY_DIR_0))!=0 ){
			snd_req_sub( app ,22 ,1 );
			btl_field_ret( app );
		}
	}

	// Back to the field: its music, the battle's images and models freed, phase 71 after a short
	// load.
	private void btl_field_ret( GameLib app ){
		app.battle_flg = false;
		app.btl_auto_flg = app.btl_auto_flg_keep = false;
		btl_chr_img_init( app );
		bgm_req( app ,app.bk_bgm );
		app.genCnt = 10;
		app.gamPha = 71;
	}

	//--------------------------------------------------
	//  Drawing
	//--------------------------------------------------

	// A battle frame: the background behind, the models, the front layers, the party's panels,
	// the command column, the log, the effects, and the magic or item menu while it has the keys.
	private void btl_draw( GameLib app ){
		btl_map_draw( app ,0 ,100 ,1 );
		req_flush( 1 );
		draw3d_start( 0 ,0 ,960 ,640 );
		for( int i=0; i<BTL_CHR_MAX; i++ ){
			int slot = i < app.btl_ply_max ? app.scr_hensu[269 + i] : 8 + app.btl_chr_area[i];
			if( app.btl_chr_hp[i] > 0 && (i < app.btl_ply_max || app.btl_chr_area[i] >= 0) && GSYS.cobj_data_obj[slot]!=null ){
				g3d_req( GSYS.cobj_data_obj[slot] );
			}
		}
		draw3d_end();
		btl_map_draw( app ,0 ,100 ,0 );
		req_flush( 1 );
		for( int i=0; i<app.btl_ply_max; i++ ){
			// The portrait and gauges (mode 1), then the HP, MP and BP numbers over them (1 + 11).
			ply_stat_one_draw( app ,90 + i % 3 * 250 ,420 + i / 3 * 110 ,i ,1 ,app.btl_pha==2 && app.btl_act_que_tbl[0]==i ? 1 : 0 );
			ply_stat_one_draw( app ,90 + i % 3 * 250 ,420 + i / 3 * 110 ,i ,1 + 11 ,0 );
		}
		isDrawBtn_Auto = isDrawBtn_SemiAuto = isDrawBtn_Escape = isDrawBtn_TagChg = false;
		if( delegate_idx==0 || app.btl_pha!=2 ){
			btl_cock_draw( app );
		}
		btl_moji_disp( app );
		draw_req_effect( 0 ,0 );
		draw_2d_req_draw( app );
	}

	// The log: its last lines at the top while btl_msg_log_time runs, then fading out over
	// btl_msg_log_time2.
	private void btl_msg_log_add( GameLib app ,string str ){
		for( int i=1; i<btl_msg_log.Length; i++ ){
			btl_msg_log[i - 1] = btl_msg_log[i];
		}
		btl_msg_log[btl_msg_log.Length - 1] = str;
		app.btl_msg_log_time = 60;
		app.btl_msg_log_time2 = 0;
	}

	private void btl_msg_log_draw( GameLib app ){
		if( app.btl_msg_log_time==0 && app.btl_msg_log_time2==0 ){
			return;
		}
		int alpha = app.btl_msg_log_time > 0 ? 100 : app.btl_msg_log_time2 * 10;
		window_draw( app ,80 - screen_ofx ,10 - screen_ofy ,800 ,110 ,4 ,1 ,alpha );
		__setColor( app ,0xFFFFFF );
		for( int i=0; i<btl_msg_log.Length; i++ ){
			if( btl_msg_log[i]!=null ){
				drawString_sub( app ,btl_msg_log[i] ,100 - screen_ofx ,22 - screen_ofy + i * 30 ,8 );
			}
		}
	}

	private void btl_msg_log_ctrl( GameLib app ){
		if( app.btl_msg_log_time > 0 ){
			if( --app.btl_msg_log_time==0 ){
				app.btl_msg_log_time2 = 10;
			}
		}else if( app.btl_msg_log_time2 > 0 ){
			app.btl_msg_log_time2--;
		}
	}

	// The target's caption while aiming: the one aimed at, or the whole side for a target kind of
	// 1 (all).
	private void skill_target_name_draw( GameLib app ,int kind ){
		string str;
		if( btl_tag_idx < 0 || kind==1 ){
			str = app.btl_pha==6 ? (japan ? "味方全員" : "All allies") : (japan ? "敵全員" : "All enemies");
		}else{
			str = btl_chr_name_get( app ,btl_tag_idx );
		}
		__setColor( app ,0xFFFF00 );
		drawString_sub( app ,str ,480 ,150 - screen_ofy ,1 );
	}

	// The row of have_item_list holding id (an item, kind 5, or a skill), -1 none.
	private int have_item_list_idx_get( GameLib app ,int id ,int kind ){
		for( int i=0; i<app.have_item_list_max; i++ ){
			if( app.have_item_list[i]==id ){
				return i;
			}
		}
		return -1;
	}
}
