// Drawing pieces the menus share: gauges, icon buttons, portraits, the party panels, play time
// and gold, weapon names.
public partial class gameSystem {
	private const int MENU_BUP_SLOT = 41;	// the image slot of the menu portraits
	private const int MENU_BUP_PTN = 460;	// their patterns: 4 faces of each character
	private short[] menu_bup_ptn;
	private bool _isBupPartyDraw;

	// A gauge of val out of max (type 0 HP, 1 MP, 3 BP) under its numbers.
	private void stat_gage_draw( GameLib app ,int val ,int max ,int x ,int y ,int type ){
		int[] col = { 0x40FF40 ,0x40A0FF ,0xFFFFFF ,0xFFC040 };
		int w = max > 0 ? 120 * System.Math.Max( 0 ,System.Math.Min( val ,max ) ) / max : 0;
		fillRectRGB( x ,y + 8 ,120 ,5 ,unchecked((int)0xFF202020) ,0 ,1 );
		fillRectRGB( x ,y + 8 ,w ,5 ,unchecked((int)0xFF000000) | col[type] ,0 ,1 );
	}

	// A number drawn with the digit images, zoomed zx percent; here as text.
	private void draw_kazu_img_sub( GameLib app ,int val ,int type ,int x ,int y ,int zx ,int zy ,int p7 ,int p8 ,int pitch ){
		draw_kazu_str_sub( app ,val ,type ,x ,y ,1 ,8 ,pitch * zx / 100 );
	}

	// A menu icon (pattern icon) at (x,y), zoom percent, with its touch key (0: none).
	private void draw_menu_icon_button( GameLib app ,int icon ,int x ,int y ,int zoom ,int key ,int blend ,int alpha ,int p8 ,int p9 ,int p10 ,int p11 ){
		draw_ptn_sub2( app ,icon ,x ,y ,zoom ,zoom ,0 ,alpha ,blend ,0 ,0 ,0 ,0 ,0 ,0 );
		if( key!=0 ){
			sys_key_req( key ,x ,y ,get_ptn_width( app ,icon ) * zoom / 100 ,get_ptn_height( app ,icon ) * zoom / 100 ,1 ,2 );
		}
	}

	// A dark backdrop, alpha percent.
	private void fillRect_half( int x ,int y ,int w ,int h ,int alpha ){
		fillRectRGB( x ,y ,w ,h ,(alpha * 255 / 100) << 24 ,0 ,1 );
	}

	// Character chr's portrait with face (0 normal, 1 acting, 2 hurt, 3 won), greyed when gray
	// is 1, in the panel at (x,y); key registers its touch key.
	private void menu_bup_draw_sub( GameLib app ,int x ,int y ,int chr ,int mode ,int face ,int gray ,int ofs_w ,int opt ,int key ,int cen ,bool isScale ,bool isCurrent ){
		int ptn = MENU_BUP_PTN + (chr & 7) * 4 + (face & 3);
		draw_ptn_sub2( app ,ptn ,x + 8 + ofs_w ,y + 8 ,100 ,100 ,0 ,100 ,gray==1 ? 50 : 100 ,0 ,0 ,0 ,0 ,0 ,0 );
		if( key > 0 ){
			sys_key_req( key ,x ,y ,get_ptn_width( app ,ptn ) + 16 ,get_ptn_height( app ,ptn ) + 16 ,1 ,2 );
		}
	}

	private void menu_bup_img_set( GameLib app ){
		image_ptn_set_name_png( app ,"set1" ,MENU_BUP_SLOT ,menu_bup_ptn ,MENU_BUP_PTN ,27 ,120 );
	}

	private void menu_bup_img_reset( GameLib app ){
		image_delete( app ,MENU_BUP_SLOT );
		menu_bup_img_set( app );
	}

	// Images load at once when asked, so no load waits to be made here.
	private void app_image_load(){
	}

	// The party's panels along the bottom: sel is the one under the cursor, lock_idx the one chosen.
	private void party_stat_draw( GameLib app ,int sel ,int lock_idx ,int p3 ,int cm ,int ofs_y ,bool bup ){
		for( int i=0; i<6; i++ ){
			if( app.scr_hensu[269 + i] >= 0 ){
				ply_stat_one_draw( app ,8 + i * 158 ,478 + ofs_y ,i ,0 ,lock_idx >= 0 && i!=lock_idx ? 1 : 0 ,bup ,i==lock_idx ,i==sel );
			}
		}
	}

	// Play time: what earlier sessions saved (suspendTime) and this one, in milliseconds.
	private int play_time_get( GameLib app ){
		return app.suspendTime + currentTimeMillis() - app.startGameTime;
	}

	private void time_gold_draw( GameLib app ,int x ,int y ){
		int t = play_time_get( app ) / 1000;
		__setColor( app ,0xFFFFFF );
		drawString_sub( app ,str_f( "{0}:{1:00}:{2:00}" ,t / 3600 ,t / 60 % 60 ,t % 60 ) ,x + 110 ,y ,2 );
		drawString_sub( app ,sint_get( app ,app.scr_hensu ,308 ) + " G" ,x + 110 ,y + 30 ,2 );
	}

	// The name of the weapon of stock index idx (or worn, 150+chr), grey when gray is set.
	private void wep_name_draw( GameLib app ,int idx ,int x ,int y ,int gray ,int flags ){
		int item = wep_dat_get( app ,idx ) & 65535;
		__setColor( app ,gray!=0 ? 0x949494 : 0xFFFFFF );
		drawString_sub( app ,japan ? item_nam_tbl[item] : e_item_nam_tbl[item] ,x ,y ,flags );
	}

	// A weapon's option as a badge: +n of its value.
	private void wep_option_draw( GameLib app ,int x ,int y ,int option ,int mode ){
		if( option==0 ){
			return;
		}
		__setColor( app ,0xFFE040 );
		drawString_sub( app ,"+" + get_wep_param( app ,option ,0 ) ,x ,y ,8 ,20 );
	}

	// How many status (kind 0) or stat-change (kind 1) icons the status bits call for.
	private int st_icon_draw_num_get( GameLib app ,int stat ,int kind ){
		int n = 0;
		if( kind==0 ){
			foreach( int bit in stat_darw_list ){
				if( (stat & bit)!=0 ) n++;
			}
		}else{
			for( int i=0; i<stat_up_flg_list.Length; i++ ){
				if( (stat & (stat_up_flg_list[i] | stat_down_flg_list[i]))!=0 ) n++;
			}
		}
		return n;
	}

	public int currentTimeMillis(){
		return (int)(UnityEngine.Time.realtimeSinceStartup * 1000);
	}
}
