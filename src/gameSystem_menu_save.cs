// The save and load screens: the ten slots in a list (cursor menu_csr, touch keys 14-23), the
// party of the slot under the cursor below it. From the title (title_jump) they run in their own
// phases and Back slides back to the title; from the system menu they sit on the menu stack.
public partial class gameSystem {
	private void save_menu_init( GameLib app ,string title ,string e_title ){
		app.menu_csr = 0;
		app.sys_menu_pha = 0;
		app.sftKeyChg = 3;
		app.title_menu_end_flg = 0;
		save_item_make( app );
		sel_ctrl_sub_init( app ,0 ,app.menu_csr ,10 ,1 ,1 );
		app.menu_title = japan ? title : e_title;
	}

	private void menu_save_init( GameLib app ){
		save_menu_init( app ,"セーブ" ,"Save" );
		if( app.title_jump==0 && app.clr_save_flg==0 ){
			add_menu( menu_save_ctrl ,menu_save_draw ,menu_save_ret );
		}else{
			app.gamPha = 25;
		}
	}

	private void menu_load_init( GameLib app ){
		save_menu_init( app ,"ロード" ,"Load" );
		if( app.title_jump==0 ){
			add_menu( menu_load_ctrl ,menu_load_draw ,menu_load_ret );
		}else{
			app.gamPha = 21;
		}
	}

	// The cursor and Back of both screens; true when the slot under the cursor was chosen.
	private bool save_menu_sel( GameLib app ){
		if( app.title_jump!=0 || app.clr_save_flg!=0 ){
			if( app.title_menu_end_flg!=0 ){
				if( app.menu_act_time==0 ){
					app.gamPha = app.clr_save_flg!=0 ? 5 : 6;
				}
				return false;
			}
			if( (app.joyTrg & _KEY_DIR_SOFT1)!=0 ){
				snd_req_sub( app ,22 ,1 );
				app.title_menu_end_flg = 1;
				return false;
			}
		}
		if( (app.joyTrg & 0xFFC000L)!=0 ){
			int slot = get_sc_key_idx( app.joyTrg & 0xFFC000L );
			if( slot==app.menu_csr ){
				return true;
			}
			app.menu_csr = (short)slot;
			sel_ctrl_sub_init( app ,0 ,slot ,10 ,1 ,1 );
			snd_req_sub( app ,21 ,1 );
			return false;
		}
		if( (app.joyTrg & _KEY_DIR_SELECT)!=0 ){
			return true;
		}
		app.menu_csr = (short)sel_ctrl( app );
		return false;
	}

	private void menu_save_ctrl( GameLib app ){
		if( app.sys_menu_pha==27 ){
			app.sys_menu_pha = 0;
			if( save_err_flg ){
				dialog( app ,japan ? "セーブできませんでした。" : "The game could not be saved." );
			}else{
				dialog( app ,japan ? "セーブしました。" : "The game was saved." );
			}
			return;
		}
		if( save_menu_sel( app ) && !isDrawNotifySaveNow_ScrSub() ){
			snd_req_sub( app ,22 ,1 );
			game_save( app ,app.menu_csr );
		}
	}

	private void menu_load_ctrl( GameLib app ){
		if( save_menu_sel( app ) ){
			if( app.sav_tmp_dat[app.menu_csr][0]==0 ){
				return;
			}
			snd_req_sub( app ,22 ,1 );
			if( app.title_jump==0 ){
				kill_menu_ret_all( app );
				app.mnuFlg = 0;
			}
			bgm_stop( app );
			game_load( app ,0 );
		}
	}

	// The slots: number, clear mark, place, play time and gold, or "no data"; the party of the
	// slot under the cursor below.
	private void save_list_draw( GameLib app ){
		window_draw( app ,40 ,20 ,880 ,48 ,4 ,1 ,100 );
		__setColor( app ,0xFFFFFF );
		drawString_sub( app ,app.menu_title ,480 ,32 ,ANCHOR_HCENTER );
		for( int i=0; i<10; i++ ){
			short[] h = app.sav_tmp_dat[i];
			int y = 76 + i * 38;
			window_draw( app ,40 ,y ,880 ,36 ,i==app.menu_csr ? 16384 | 16 : 16 ,i==app.menu_csr ? 4 : 0 ,100 );
			__setColor( app ,i==app.menu_csr ? 0xFFFF00 : 0xFFFFFF );
			string no = str_f( "No.{0:00}{1}" ,i + 1 ,h[1]!=0 ? "◆" : "" );
			if( h[0]==0 ){
				drawString_sub( app ,no + "  " + (japan ? "データなし" : "No data") ,60 ,y + 6 ,0 ,20 );
			}else{
				int t = (h[3] & 0xFFFF) | (h[4] << 16);
				int gold = (h[5] & 0xFFFF) | (h[6] << 16);
				drawString_sub( app ,str_f( "{0}  {1}  {2}:{3:00}:{4:00}  {5} G" ,no ,map_name_get( h[2] ) ,t / 3600 ,t / 60 % 60 ,t % 60 ,gold ) ,60 ,y + 6 ,0 ,20 );
			}
			if( app.dialogFlg==0 ){
				sys_key_req( 14 + i ,40 ,y ,880 ,36 ,1 ,2 );
			}
		}
		short[] sel = app.sav_tmp_dat[app.menu_csr];
		for( int i=0, n=0; sel[0]!=0 && i<6; i++ ){
			if( sel[8 + i] >= 0 ){
				app.save_item_chr_idx = sel[8 + i];
				ply_stat_one_draw( app ,8 + n++ * 158 ,478 ,sel[8 + i] ,10 ,0 );
			}
		}
	}

	private void menu_save_draw( GameLib app ){
		save_list_draw( app );
	}

	private void menu_load_draw( GameLib app ){
		save_list_draw( app );
	}

	// Back to the system menu.
	private void menu_save_ret( GameLib app ){
		sel_ctrl_sub_init( app ,2 ,app.selSys ,5 ,2 ,1 );
		app.menu_title = japan ? "MENU" : "Menu";
		kill_menu();
	}

	private void menu_load_ret( GameLib app ){
		menu_save_ret( app );
	}
}
