// The unison screen's input (menu_brave_*), and the shop that spends AMP (kakin_hensu) on the items
// of kakin_item_para, with the review question the title opens (phase 80).
public partial class gameSystem {
	private const int KAKIN_DRAW_BIT = 0x4000000;	// cptDrw: the shop is up (menu_kakin_draw asks each frame)

	// The unison screen's questions: what to do with a set slot, and whether to add the unison.
	private void kakin_menu_tbl_init(){
		menu_sel_str_tbl[26] = new string[] { "このユニゾンをどうしますか？" };
		e_menu_sel_str_tbl[26] = new string[] { "What to do with this unison?" };
		menu_sel_ans_str_tbl[26] = new string[] { "変更" ,"解除" };
		e_menu_sel_ans_str_tbl[26] = new string[] { "Change" ,"Remove" };
		menu_sel_str_tbl[28] = new string[] { "このユニゾンを登録しますか？" };
		e_menu_sel_str_tbl[28] = new string[] { "Add this unison?" };
		menu_sel_ans_str_tbl[28] = new string[] { "はい" ,"いいえ" };
		e_menu_sel_ans_str_tbl[28] = new string[] { "Yes" ,"No" };
	}

	//--------------------------------------------------
	//  Unison. selGrp 0: the unison slots of show_chr (selOptSta 1: the cursor on the party, 0:
	//  on the slots; selOpt 1: the question on a set slot, selAsk 0 change, 1 remove). 2: the
	//  pickers, of the initiator's skill (selAsk 0; selEqu 0: the element tabs selUse, the last
	//  one its own skills; 1: the list) and of the collaborator's (selAsk 1). 1: the two picks and
	//  Confirm (selAsk 0-2; selOpt 1: the question, selUse 0 yes; 2: the "added" message). The
	//  picks are skill_gousei[0..1], (owner&15)<<12 | (skill+1); the slot is menu_csr.
	//  menu_brave_ret steps back a level and, from selGrp 1, builds the collaborator's list.
	//--------------------------------------------------

	private void menu_brave_ctrl( GameLib app ){
		if( app.selOpt!=0 ){
			brave_ask_ctrl( app );
		}else if( app.selGrp==0 ){
			brave_slot_ctrl( app );
		}else if( app.selGrp==1 ){
			brave_edit_ctrl( app );
		}else{
			brave_pick_ctrl( app );
		}
	}

	// The slots: on the party, left and right (or a tap on a panel) change the member and
	// confirm, up or down go to its slots; on the slots, confirm (or a tap on the one chosen) opens
	// the question on a set slot or the pickers on an empty one.
	private void brave_slot_ctrl( GameLib app ){
		int old = app.show_chr;
		if( (app.joyTrg & 0xF8000000L)!=0 ){
			int a = get_sc_key_idx( app.joyTrg & 0xF8000000L ) - KEY_DIR_SC_DN;
			if( a==app.show_chr && app.selOptSta!=0 ){
				app.selOptSta = 0;
				app.selSys = 1;
			}
			app.show_chr = (sbyte)a;
		}else if( app.selOptSta!=0 ){
			if( (app.joyTrg & (_KEY_DIR_SELECT | 1 | 8))!=0 ){
				snd_req_sub( app ,22 ,1 );
				app.selOptSta = 0;
				app.selSys = 1;
			}else if( (app.joyTrg & 128)!=0 ){
				app.show_chr = (sbyte)((app.show_chr + app.player_max - 1) % app.player_max);
			}else if( (app.joyTrg & 64)!=0 ){
				app.show_chr = (sbyte)((app.show_chr + 1) % app.player_max);
			}
		}else{
			if( list_pick_chk( app ,get_now_brave_max( app ) ) ){
				snd_req_sub( app ,22 ,1 );
				app.menu_csr = (short)app.itemIdx;
				if( app.have_item_list[app.itemIdx]!=0 ){
					app.selOpt = 1;
					app.selAsk = 0;
				}else{
					brave_pick_start( app );
				}
			}
		}
		if( old!=app.show_chr ){
			snd_req_sub( app ,21 ,1 );
			app.itemIdx = app.itemIdxSta = 0;
			use_skill_list_set( app ,0 ,app.scr_hensu[269 + app.show_chr] ,7 );
		}
	}

	// The initiator's picker with nothing picked: the first element tab and its list.
	private void brave_pick_start( GameLib app ){
		app.skill_gousei[0] = 0;
		app.skill_gousei[1] = 0;
		app.selGrp = 2;
		app.selAsk = 0;
		app.selEqu = 0;
		app.selUse = 0;
		app.sub_cock_draw_cancel_flg = 1;
		use_zoku_set( app ,app.scr_hensu[269 + app.show_chr] ,0 );
		sel_ctrl_init( app ,1 ,app.selUse ,app.use_zoku_max + 1 );
		brave_ini_list_set( app );
	}

	// The initiator's list of tab selUse, packed as the picks are: the learned magic of the tab's
	// element, or after the element tabs the learned skills of the character's own range
	// (characters 0-3 have one).
	private void brave_ini_list_set( GameLib app ){
		int[] h_idx_tbl = { 30 ,60 ,90 ,120 ,150 };
		int chr = app.scr_hensu[269 + app.show_chr];
		app.itemIdx = app.itemIdxSta = 0;
		app.have_item_list_max = 0;
		menu_flick_init( app );
		if( app.selUse < app.use_zoku_max ){
			use_skill_list_set( app ,1 << app.use_zoku_tbl[app.selUse] ,chr ,1 );
		}else if( chr + 1 < h_idx_tbl.Length ){
			for( int a=h_idx_tbl[chr]; a<h_idx_tbl[chr + 1]; a++ ){
				if( sint_bit_get( app ,app.scr_hensu ,chr * 15 + 602 ,15 ,a + 1 )!=0 ){
					app.have_item_list[app.have_item_list_max++] = (short)a;
				}
			}
		}
		for( int a=0; a<app.have_item_list_max; a++ ){
			app.have_item_list[a] = (short)((chr & 15) << 12 | ((app.have_item_list[a] & 0xfff) + 1));
		}
	}

	// The pickers: on the tabs, left and right (or a tap) change the tab and confirm or up go to
	// its list; in a list, confirm (or a tap on the one chosen) picks: the initiator's pick brings
	// the collaborator's list, the collaborator's (one who has the element the initiator's magic
	// needs) the two picks and Confirm.
	private void brave_pick_ctrl( GameLib app ){
		if( app.selAsk==0 && app.selEqu==0 ){
			int old = app.selUse;
			if( (app.joyTrg & 0x7C000L)!=0 ){
				app.selUse = get_sc_key_idx( app.joyTrg & 0x7C000L );
				sel_ctrl_sub_init( app ,1 ,app.selUse ,app.use_zoku_max + 1 ,1 ,1 );
			}else if( (app.joyTrg & (_KEY_DIR_SELECT | 1))!=0 ){
				if( app.have_item_list_max > 0 ){
					snd_req_sub( app ,22 ,1 );
					app.selEqu = 1;
				}
			}else{
				app.selUse = sel_ctrl( app );
			}
			if( old!=app.selUse ){
				brave_ini_list_set( app );
			}
			return;
		}
		int rows = app.selAsk==0 ? 4 : 5;
		bool pick = (app.joyTrg & _KEY_DIR_SELECT)!=0;
		if( (app.joyTrg & (0x3FFL << KEY_DIR_5))!=0 ){
			int a = get_sc_key_idx( app.joyTrg & (0x3FFL << KEY_DIR_5) ) - 5 + app.itemIdxSta;
			pick = a==app.itemIdx;
			app.itemIdx = a;
		}else if( !pick ){
			item_csr_ctrl3( app ,rows ,app.have_item_list_max ,2 );
		}
		list_flick_ctrl( app ,rows * 2 );
		if( !pick || app.have_item_list_max==0 ){
			return;
		}
		short entry = app.have_item_list[app.itemIdx];
		if( app.selAsk==0 ){
			snd_req_sub( app ,22 ,1 );
			app.skill_gousei[0] = entry;
			app.selGrp = 1;
			menu_brave_ret( app );
		}else if( (app.skill_gousei[0] & 0xfff) - 1 >= 30 || chr_zoku_chk( app ,(entry >> 12) & 15 ,(entry & 0xfff) - 1 )!=0 ){
			snd_req_sub( app ,22 ,1 );
			app.skill_gousei[1] = entry;
			app.selGrp = 1;
			app.selAsk = 2;
			sel_ctrl_init( app ,1 ,app.selAsk ,3 );
		}
	}

	// The two picks and Confirm: left and right choose; confirm on a pick picks it again, on
	// Confirm (or a tap on it, touch key 16) asks whether to add the unison once both are set.
	private void brave_edit_ctrl( GameLib app ){
		bool pick = (app.joyTrg & _KEY_DIR_SELECT)!=0;
		if( (app.joyTrg & _KEY_DIR_2)!=0 ){
			pick = true;
			app.selAsk = 2;
		}else if( !pick ){
			app.selAsk = sel_ctrl( app );
		}
		if( !pick ){
			return;
		}
		if( app.selAsk==0 ){
			snd_req_sub( app ,22 ,1 );
			brave_pick_start( app );
		}else if( app.selAsk==1 ){
			snd_req_sub( app ,22 ,1 );
			menu_brave_ret( app );
		}else if( app.skill_gousei[0]!=0 && app.skill_gousei[1]!=0 ){
			snd_req_sub( app ,22 ,1 );
			app.selOpt = 1;
			app.selUse = 0;
		}
	}

	// The question (left and right or taps on its keys 14 and 15 answer) or the message (confirm
	// or a tap anywhere ends it, back to the slots). A set slot is changed or emptied; the unison
	// is added as the pair of the two skills, the initiator's in the high byte.
	private void brave_ask_ctrl( GameLib app ){
		int chr = app.scr_hensu[269 + app.show_chr];
		if( app.selOpt==2 ){
			if( (app.joyTrg & (_KEY_DIR_SELECT | _KEY_DIR_0))!=0 ){
				snd_req_sub( app ,22 ,1 );
				menu_brave_ret( app );
			}
			return;
		}
		int ans = app.selGrp==0 ? app.selAsk : app.selUse;
		bool pick = (app.joyTrg & _KEY_DIR_SELECT)!=0;
		if( (app.joyTrg & 0xC000L)!=0 ){
			int a = get_sc_key_idx( app.joyTrg & 0xC000L );
			pick = a==ans;
			ans = a;
		}else if( !pick && (app.joyTrg & 0xC0L)!=0 ){
			ans = (ans + 1) & 1;
			snd_req_sub( app ,21 ,1 );
		}
		if( app.selGrp==0 ){
			app.selAsk = ans;
		}else{
			app.selUse = ans;
		}
		if( !pick ){
			return;
		}
		snd_req_sub( app ,22 ,1 );
		app.selOpt = 0;
		if( app.selGrp==0 ){
			if( ans==0 ){
				brave_pick_start( app );
			}else{
				app.scr_hensu[3074 + chr * 6 + app.menu_csr] = 0;
				use_skill_list_set( app ,0 ,chr ,7 );
			}
		}else if( ans==0 ){
			int a = (app.skill_gousei[0] & 0xfff) - 1;
			int b = (app.skill_gousei[1] & 0xfff) - 1;
			app.scr_hensu[3074 + chr * 6 + app.menu_csr] = (short)(a << 8 | b);
			app.selOpt = 2;
		}
	}

	//--------------------------------------------------
	//  The AMP shop. selGrp 0: its rows (shop_mode 8, the list have_item_list with shop_price_list)
	//  with the cursor (selSys 0), or the question whether to buy the row (selSys 1, shop_sel_flg,
	//  selAsk 0 yes). 5: the review question. It buys with the AMP held only: no path here asks a
	//  store for money.
	//--------------------------------------------------

	// The shop's screen grp, its cursor on its first entry and no question open (the list of
	// kakin_item_para's rows for 0).
	private void kakin_sel_ctrl_init( GameLib app ,int grp ){
		app.selGrp = grp;
		app.selSys = 0;
		app.selAsk = 0;
		app.shop_sel_flg = 0;
		app.itemIdx = app.itemIdxSta = 0;
		menu_flick_init( app );
		if( grp==0 ){
			app.shop_mode = 8;
			app.shop_all_price = 0;
			app.have_item_list_max = (short)kakin_item_para.GetLength( 0 );
			for( int i=0; i<app.have_item_list_max; i++ ){
				app.have_item_list[i] = (short)kakin_item_para[i ,0];
				app.shop_price_list[i] = (short)kakin_item_para[i ,1];
				app.shop_buy_num_list[i] = 0;
			}
		}
		sel_ctrl_init( app ,1 ,app.selAsk ,2 );
	}

	private void set_kakin_shop_menu_title( GameLib app ){
		app.menu_title = japan ? "ＡＭＰショップ" : "AMP Shop";
	}

	// The shop's input, each frame and on Back (menu_kakin_ctrl and menu_kakin_ret, the title's
	// phase 81). Back closes the question, else leaves: kakin_shop_flg 99 from the menu.
	private void kakin_chk_ctrl( GameLib app ){
		bool back = (app.joyTrg & _KEY_DIR_SOFT1)!=0 || isTapReturn();
		if( app.selGrp==5 ){
			kakin_review_ctrl( app ,back );
			return;
		}
		if( back ){
			snd_req_sub( app ,22 ,1 );
			if( app.selSys!=0 ){
				app.selSys = 0;
				app.shop_sel_flg = 0;
			}else{
				app.kakin_shop_flg = 99;
				app.cptDrw &= ~KAKIN_DRAW_BIT;
			}
			return;
		}
		if( app.selSys!=0 ){
			kakin_ask_ctrl( app );
			return;
		}
		if( list_pick_chk( app ,app.have_item_list_max ) && kakin_buy_chk( app ,app.itemIdx ) ){
			snd_req_sub( app ,22 ,1 );
			app.selSys = 1;
			app.shop_sel_flg = 1;
			app.selAsk = 0;
			sel_ctrl_init( app ,1 ,app.selAsk ,2 );
		}
	}

	// A list of count rows, 4 of 2 a page (row keys KEY_DIR_5 on): a tap moves the cursor and a
	// second tap on it picks, as confirm does; else the cursor keys move it and a page slide runs
	// on. True when the row under the cursor is picked.
	private bool list_pick_chk( GameLib app ,int count ){
		bool pick = (app.joyTrg & _KEY_DIR_SELECT)!=0;
		if( (app.joyTrg & 0x7F80000L)!=0 ){
			int a = get_sc_key_idx( app.joyTrg & 0x7F80000L ) - 5 + app.itemIdxSta;
			pick = a==app.itemIdx;
			app.itemIdx = a;
		}else if( !pick ){
			item_csr_ctrl3( app ,4 ,count ,2 );
		}
		list_flick_ctrl( app ,8 );
		return pick;
	}

	// True when row can be bought: the AMP held covers its price and the item is under the most
	// one may hold (the rule the list greys its rows by).
	private bool kakin_buy_chk( GameLib app ,int row ){
		int item = app.have_item_list[row];
		return app.shop_price_list[row] >= 0
			&& sint_get( app ,app.kakin_hensu ,0 ) - (app.shop_all_price + app.shop_price_list[row]) >= 0
			&& getHaveItemCnt( item ,app.shop_buy_num_list[row] ) < getZokuHaveItemMax( item ,1 ,kakin_item_para[row ,4] );
	}

	// The question: left and right or taps on its keys 14 and 15 answer; yes buys.
	private void kakin_ask_ctrl( GameLib app ){
		bool pick = (app.joyTrg & _KEY_DIR_SELECT)!=0;
		if( (app.joyTrg & 0xC000L)!=0 ){
			int a = get_sc_key_idx( app.joyTrg & 0xC000L );
			pick = a==app.selAsk;
			app.selAsk = a;
			sel_ctrl_init( app ,1 ,a ,2 );
		}else if( !pick ){
			app.selAsk = sel_ctrl( app );
		}
		if( !pick ){
			return;
		}
		snd_req_sub( app ,22 ,1 );
		if( app.selAsk==0 ){
			kakin_buy( app ,app.itemIdx );
		}
		app.selSys = 0;
		app.shop_sel_flg = 0;
	}

	// Buys row: its price comes off the AMP, saved at once (record 6), and its set of items is
	// added to their count, up to the most one may hold; a message tells it.
	private void kakin_buy( GameLib app ,int row ){
		int item = app.have_item_list[row];
		sint_add( app ,app.kakin_hensu ,0 ,-app.shop_price_list[row] );
		data_idx_save_short( app ,app.kakin_hensu ,6 ,0 ,app.kakin_hensu.Length );
		int idx = item < 300 ? 660 + item : 600 + item - 300;
		app.scr_flg[idx] = (sbyte)System.Math.Min( app.scr_flg[idx] + kakin_item_para[row ,3] ,getHaveItemMax( item ) );
		string name = japan ? item_nam_tbl[item] : e_item_nam_tbl[item];
		dialog( app ,japan ? name + "を購入しました。" : "Bought " + name + "." );
	}

	// The review question the title asks (selGrp 5): left and right or taps answer, confirm or
	// Back ends it and the title comes back. Yes marks review_flg: there is no store to open.
	private void kakin_review_ctrl( GameLib app ,bool back ){
		bool pick = (app.joyTrg & _KEY_DIR_SELECT)!=0;
		if( (app.joyTrg & 0xC000L)!=0 ){
			int a = get_sc_key_idx( app.joyTrg & 0xC000L );
			pick = a==app.selAsk;
			app.selAsk = a;
		}else if( !pick && !back && (app.joyTrg & 0xC0L)!=0 ){
			app.selAsk = (app.selAsk + 1) & 1;
			snd_req_sub( app ,21 ,1 );
		}
		if( !pick && !back ){
			return;
		}
		snd_req_sub( app ,22 ,1 );
		if( pick && app.selAsk==0 ){
			app.review_flg = 1;
		}
		app.gamPha = 6;
	}

	// The shop: the AMP held, the page dots, the rows with their prices (touch keys KEY_DIR_5 on)
	// and the question on the row chosen; or the review question. mode is not read.
	private void kakin_menu_draw( GameLib app ,int mode ){
		string[] ans = japan ? new string[] { "はい" ,"いいえ" } : new string[] { "Yes" ,"No" };
		if( app.selGrp==5 ){
			string[] ask = { japan ? "このゲームのレビューを書きますか？" : "Would you like to review this game?" };
			sel_window_draw( app ,8 ,205 ,ask ,ans ,2 ,app.selAsk ,14 ,0 );
			return;
		}
		window_draw( app ,6 ,8 ,948 ,74 ,4 ,1 ,100 );
		__setColor( app ,0xFFFFFF );
		setShadowColor( app ,0 );
		drawString_sub( app ,(japan ? "所持ＡＭＰ：" : "AMP: ") + sint_get( app ,app.kakin_hensu ,0 ) ,480 ,16 + 15 ,9 );
		int pages = (app.have_item_list_max + 7) / 8;
		if( app.menu_flick_jump_idx >= 0 ){
			page_window_draw( app ,480 ,104 ,28 ,36 ,pages ,app.menu_flick_jump_idx / 8 ,0 ,960 ,0 );
		}else{
			page_window_draw( app ,480 ,104 ,28 ,36 ,pages ,app.itemIdxSta / 8 ,app.menu_pos_add_x ,960 ,0 );
		}
		string[] names = new string[app.have_item_list_max];
		for( int i=0; i<names.Length; i++ ){
			names[i] = japan ? item_nam_tbl[app.have_item_list[i]] : e_item_nam_tbl[app.have_item_list[i]];
		}
		item_list_draw2( app ,86 ,141 ,383 ,94 ,404 ,100 ,app.have_item_list ,names ,app.itemIdxSta ,8 ,app.have_item_list_max ,2 ,app.itemIdx ,app.selSys==0 ? 0 : 2 ,6 ,0 ,KEY_DIR_5 );
		if( app.selSys!=0 ){
			int row = app.itemIdx;
			string[] ask = { japan ? str_f( "{0}（{1}個）を{2}ＡＭＰで購入しますか？" ,names[row] ,kakin_item_para[row ,3] ,app.shop_price_list[row] )
				: str_f( "Buy {0} x{1} for {2} AMP?" ,names[row] ,kakin_item_para[row ,3] ,app.shop_price_list[row] ) };
			fillRectRGB( 0 ,0 ,960 ,640 ,0x7F000000 ,0 ,1 );
			sel_window_draw( app ,8 ,205 ,ask ,ans ,2 ,app.selAsk ,14 ,0 );
		}
	}
}
