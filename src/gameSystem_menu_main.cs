// The field menu: the main menu's grid of entries (slots hold entries, getSelMnu), which opens the
// screen of the entry chosen on the menu stack, and closes with Back. mnuFlg bit 1 is set while
// it is open; menu_act_time runs from -MENU_OPEN_TIME up to 0 while it opens and from
// MENU_OPEN_TIME down to 0 while it closes.
public partial class gameSystem {
	// The screen each entry opens, by entry id.
	private Delegate[] menu_main_init_tbl(){
		return new Delegate[] {
			null ,menu_senryaku_init ,menu_zukan_init ,menu_skill_init ,null ,menu_memo_init ,menu_help_init ,menu_sys_init ,menu_world_map_init ,menu_kakin_init ,null ,menu_brave_init ,
		};
	}

	private void menu_main_init( GameLib app ){
		app.mnuFlg |= 1;
		app.menu_act_time = -MENU_OPEN_TIME;
		app.selMnu = 0;
		app.show_chr_sel = 0;
		app.sftKeyChg = 3;
		app.menu_title = japan ? "メニュー" : "Menu";
		sel_ctrl_sub_init( app ,2 ,app.selMnu ,16 ,4 ,1 );
	}

	// True when the entry in slot j may be chosen (the draw dims the others).
	private bool menu_main_sel_chk( GameLib app ,int j ){
		int id = getSelMnu( j );
		if( id < 0 || (shared_data.crack_flg!=0 && j==9) ){
			return false;
		}
		return id!=11 || (app.player_max > 1 && app.scr_hensu[20] >= 156);
	}

	// One frame of the field menu: the main menu behind, then the screen on top of the stack, or
	// the grid itself.
	private void menu_main_ctrl( GameLib app ){
		bool sub = delegate_idx > 0;
		menu_main_draw( app ,0 ,sub ? 16 : 0 );
		if( sub ){
			menu_ctrl( app );
			return;
		}
		if( app.menu_act_time < 0 ){
			app.menu_act_time++;
			return;
		}
		if( app.menu_act_time > 0 ){
			if( --app.menu_act_time==0 ){
				app.mnuFlg &= ~1;
				app.sftKeyChg = 0;
			}
			return;
		}
		if( (app.joyTrg & _KEY_DIR_SOFT1)!=0 ){
			snd_req_sub( app ,22 ,1 );
			app.menu_act_time = MENU_OPEN_TIME;
			return;
		}
		bool pick = (app.joyTrg & _KEY_DIR_SELECT)!=0;
		if( (app.joyTrg & 0x3FFFC000L)!=0 ){
			int j = get_sc_key_idx( app.joyTrg & 0x3FFFC000L );
			pick = j==app.selMnu;
			app.selMnu = j;
			sel_ctrl_sub_init( app ,2 ,j ,16 ,4 ,1 );
		}else if( !pick ){
			app.selMnu = sel_ctrl( app );
		}
		if( pick && menu_main_sel_chk( app ,app.selMnu ) ){
			snd_req_sub( app ,22 ,1 );
			menu_sel_snap_ctrl( app ,menu_main_init_tbl()[getSelMnu( app.selMnu )] );
		}
	}

	// The memo: the story and quest tabs over the quest screen; the list has the keys first.
	private void menu_memo_init( GameLib app ){
		app.selSys = app.selOpt = 0;
		app.selOptSta = 1;
		menu_quest_init( app );
		add_menu( menu_memo_ctrl ,menu_memo_draw ,menu_memo_ret );
	}

	// The tabs take the keys while selOptSta is 0: left and right move between them, confirm or a
	// tap (keys 15 and 16) opens one, up or down goes back into the list.
	private void menu_memo_ctrl( GameLib app ){
		if( app.selOptSta!=0 ){
			menu_quest_ctrl( app );
			return;
		}
		int tab = -1;
		if( (app.joyTrg & (_KEY_DIR_1 | _KEY_DIR_2))!=0 ){
			tab = get_sc_key_idx( app.joyTrg & (_KEY_DIR_1 | _KEY_DIR_2) ) - 1;
		}else if( (app.joyTrg & _KEY_DIR_SELECT)!=0 ){
			tab = app.selOpt;
		}else if( (app.joyTrg & 9)!=0 ){
			tab = app.selSys;
		}else{
			sel_ctrl_init( app ,1 ,app.selOpt ,2 );
			app.selOpt = sel_ctrl( app );
		}
		if( tab >= 0 ){
			snd_req_sub( app ,22 ,1 );
			if( tab!=app.selSys ){
				app.selSys = tab;
				menu_quest_init( app );
			}
			app.selOpt = tab;
			app.selOptSta = 1;
		}
	}
}
