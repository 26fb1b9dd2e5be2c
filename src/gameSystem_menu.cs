using UnityEngine;

// The machinery the menu screens share: the stack of open screens and its driver, the cursor
// controllers, page slides and page dots, the drags and flicks, and the one-message dialog.
public partial class gameSystem {
	// One screen of the menu stack: its input, its drawing and its answer to Back.
	private delegate void Delegate( GameLib app );

	private const int MENU_STACK_MAX = 8;
	// The touch key of a tap on the left soft key's label (key_proc).
	private const int MENU_RET_KEY = 45;
	// The touch keys of the page dots, one a dot for the first PAGE_KEY_MAX dots.
	private const int PAGE_KEY_BASE = 54;
	private const int PAGE_KEY_MAX = 10;
	// Pixels a page slide moves a frame.
	private const int MENU_FLICK_STEP = 96;

	private readonly Delegate[] menu_ctrl_tbl = new Delegate[MENU_STACK_MAX];
	private readonly Delegate[] menu_draw_tbl = new Delegate[MENU_STACK_MAX];
	private readonly Delegate[] menu_ret_tbl = new Delegate[MENU_STACK_MAX];
	// The cursor of the screen under each one (sel_ctrl's state and app.selMax), put back when the
	// one over it closes, whatever cursor its ret set.
	private readonly int[][] menu_sel_keep = new int[MENU_STACK_MAX][];
	private int[] menu_sel_snap;
	// Screens open: the top one is delegate_idx-1.
	private int delegate_idx;
	// Set by a ret to keep Back silent.
	private int menu_ret_snd_cancel_flg;
	// The Back being answered came from a tap on the Back soft key.
	private bool menu_ret_tap;

	// The cursor of sel_ctrl: 0 up/down, 1 left/right, 2 a grid sel_cols wide; wraps at the
	// ends when sel_wrap is set. app.selMax holds the number of entries.
	private int sel_mode;
	private int sel_now;
	private int sel_cols = 1;
	private int sel_wrap;

	// The one-message dialog's text.
	private string dialog_msg = "";

	//--------------------------------------------------
	//  The menu stack
	//--------------------------------------------------

	private void menu_work_init(){
		for( int i=0; i<MENU_STACK_MAX; i++ ){
			menu_ctrl_tbl[i] = menu_draw_tbl[i] = menu_ret_tbl[i] = null;
		}
		delegate_idx = 0;
		menu_ret_snd_cancel_flg = 0;
		menu_ret_tap = false;
	}

	// Opens a screen on top of the others.
	private void add_menu( Delegate ctrl ,Delegate draw ,Delegate ret ){
		menu_sel_keep[delegate_idx] = menu_sel_snap;
		menu_ctrl_tbl[delegate_idx] = ctrl;
		menu_draw_tbl[delegate_idx] = draw;
		menu_ret_tbl[delegate_idx] = ret;
		delegate_idx++;
	}

	// Runs a screen's ctrl; a screen it opens keeps the cursor as it was before, and gets it back
	// when that screen closes.
	private void menu_sel_snap_ctrl( GameLib app ,Delegate ctrl ){
		menu_sel_snap = new int[] { sel_mode ,sel_now ,sel_cols ,sel_wrap ,app.selMax };
		ctrl( app );
		menu_sel_snap = null;
	}

	// Closes the top screen; the one under it runs again.
	private void kill_menu(){
		delegate_idx--;
		menu_ctrl_tbl[delegate_idx] = menu_draw_tbl[delegate_idx] = menu_ret_tbl[delegate_idx] = null;
		int[] k = menu_sel_keep[delegate_idx];
		if( k!=null ){
			sel_ctrl_sub_init( gameLibWork ,k[0] ,k[1] ,k[4] ,k[2] ,k[3] );
		}
	}

	// Closes every screen at once, as on the way to the title: no ret runs, since a ret steps
	// back one level (and some only close on a later Back).
	private void kill_menu_ret_all( GameLib app ){
		while( delegate_idx > 0 ){
			kill_menu();
		}
	}

	// One frame of the open menu: Back (the back button, or a tap on the Back soft key) runs
	// the top screen's ret, with the decide sound unless the ret cancels it; any other frame runs
	// its ctrl. Then the screen on top after that draws. False when no screen is open.
	private bool menu_ctrl( GameLib app ){
		if( delegate_idx==0 ){
			return false;
		}
		menu_ret_tap = (app.joyTrg & (1L << MENU_RET_KEY))!=0;
		if( (app.joyTrg & _KEY_DIR_SOFT1)!=0 || menu_ret_tap ){
			menu_ret_snd_cancel_flg = 0;
			menu_ret_tbl[delegate_idx - 1]( app );
			if( menu_ret_snd_cancel_flg==0 ){
				snd_req_sub( app ,22 ,1 );
			}
		}else{
			menu_sel_snap_ctrl( app ,menu_ctrl_tbl[delegate_idx - 1] );
		}
		menu_ret_tap = false;
		if( delegate_idx > 0 ){
			menu_draw_tbl[delegate_idx - 1]( app );
		}
		return true;
	}

	// The menu was opened by a tap: the last input came from touch.
	private bool isTapMenu(){
		return pad_type==2;
	}

	// The Back being answered came from a tap on the Back soft key.
	private bool isTapReturn(){
		return menu_ret_tap;
	}

	//--------------------------------------------------
	//  Cursors
	//--------------------------------------------------

	// A cursor on entry sel of max, wrapping at the ends; mode 0 moves with up/down, 1 with
	// left/right, 2 on a grid (one column wide).
	public static void sel_ctrl_init( GameLib app ,int mode ,int sel ,int max ){
		sel_ctrl_sub_init( app ,mode ,sel ,max ,1 ,1 );
	}

	// As sel_ctrl_init, with the grid cols wide (mode 2) and wrap 0 to stop at the ends.
	public static void sel_ctrl_sub_init( GameLib app ,int mode ,int sel ,int max ,int cols ,int wrap ){
		gameSystem gs = Glb.Wk.game_system;
		gs.sel_mode = mode;
		gs.sel_now = sel;
		gs.sel_cols = cols;
		gs.sel_wrap = wrap;
		app.selMax = max;
	}

	// Moves the cursor with the direction keys (one a frame, up before down, left, right), with
	// the cursor sound; gives back the entry it is on.
	public static int sel_ctrl( GameLib app ){
		gameSystem gs = Glb.Wk.game_system;
		int max = app.selMax;
		int now = gs.sel_now;
		if( max <= 1 ){
			return now;
		}
		int cols = gs.sel_mode==0 ? 1 : gs.sel_mode==1 ? max : gs.sel_cols;
		int row = now - now % cols;
		int row_end = System.Math.Min( row + cols ,max ) - 1;
		int col_end = now % cols + (max - 1 - now % cols) / cols * cols;
		if( (app.joyCnt & 1)!=0 ){
			now = now - cols >= 0 ? now - cols : gs.sel_wrap!=0 ? col_end : now;
		}else if( (app.joyCnt & 8)!=0 ){
			now = now + cols < max ? now + cols : gs.sel_wrap!=0 ? now % cols : now;
		}else if( (app.joyCnt & 128)!=0 ){
			now = now > row ? now - 1 : gs.sel_wrap!=0 ? row_end : now;
		}else if( (app.joyCnt & 64)!=0 ){
			now = now < row_end ? now + 1 : gs.sel_wrap!=0 ? row : now;
		}
		if( now!=gs.sel_now ){
			snd_req_sub( app ,21 ,1 );
			gs.sel_now = now;
		}
		return now;
	}

	// The cursor itemIdx of a list shown rows x cols a page from itemIdxSta. Up and down stay on
	// the page (at its edge the cursor stays put, and the caller moves on); left and right step
	// along a row and at its end turn the page, as a tap on the page arrows does.
	private void item_csr_ctrl3( GameLib app ,int rows ,int count ,int cols ){
		int page = rows * cols;
		int idx = app.itemIdx;
		int col = (idx - app.itemIdxSta) % cols;
		if( (app.joyTrg & _KEY_DIR_SC_UP)!=0 ){
			item_csr_page( app ,1 ,count ,page );
		}else if( (app.joyTrg & _KEY_DIR_SC_DN)!=0 ){
			item_csr_page( app ,-1 ,count ,page );
		}else if( (app.joyCnt & 1)!=0 ){
			if( idx - cols >= app.itemIdxSta ){
				idx -= cols;
			}
		}else if( (app.joyCnt & 8)!=0 ){
			if( idx + cols < app.itemIdxSta + page && idx + cols < count ){
				idx += cols;
			}
		}else if( (app.joyCnt & 128)!=0 ){
			if( col > 0 ){
				idx--;
			}else{
				item_csr_page( app ,1 ,count ,page );
			}
		}else if( (app.joyCnt & 64)!=0 ){
			if( col < cols - 1 && idx + 1 < count ){
				idx++;
			}else{
				item_csr_page( app ,-1 ,count ,page );
			}
		}
		if( idx!=app.itemIdx ){
			snd_req_sub( app ,21 ,1 );
			app.itemIdx = idx;
		}
	}

	// Turns a list of pages one back (dir 1) or on (dir -1): a slide, or from an end a jump
	// round to the other end that keeps the cursor's place on the page.
	private void item_csr_page( GameLib app ,int dir ,int count ,int page ){
		int last = (count - 1) / page;
		int now = app.itemIdxSta / page;
		if( last <= 0 ){
			return;
		}
		snd_req_sub( app ,21 ,1 );
		if( (dir > 0 && now > 0) || (dir < 0 && now < last) ){
			app.menu_pos_add_x = 0;
			app.menu_pos_spd_x = dir;
		}else{
			menu_flick_set( app ,dir > 0 ? last : 0 ,app.itemIdxSta ,page ,1 );
			app.menu_flick_jump_csr = (short)(app.menu_flick_jump_idx + app.itemIdx - app.itemIdxSta);
		}
	}

	// A window that is a button: touch key key (0 for none) over it.
	public static void draw_win_cur_area( GameLib app ,int x ,int y ,int w ,int h ,int flags ,int cur_ofs ,int alpha ,long key ){
		Glb.Wk.game_system.window_draw( app ,x ,y ,w ,h ,flags ,cur_ofs ,alpha );
		if( key!=0 ){
			sys_key_req( (int)key ,x ,y ,w ,h ,1 ,2 );
		}
	}

	//--------------------------------------------------
	//  Page slides: menu_pos_add_x is how far the page has moved (plus: the page before comes in
	//  from the left), menu_pos_spd_x its way (1 back, -1 on, 0 at rest), menu_flick_jump_idx
	//  the entry a jump lands on (-1 none) and menu_flick_jump_csr the cursor it leaves (-1: the
	//  first entry shown).
	//--------------------------------------------------

	private void menu_flick_init( GameLib app ){
		app.menu_pos_add_x = 0;
		app.menu_pos_spd_x = 0;
		app.menu_flick_jump_idx = -1;
		app.menu_flick_jump_csr = -1;
	}

	// 1 while a slide runs or when this frame's flick starts one (to the left a page on, to the
	// right a page back), 2 for a flick on from the last page (sta at last: round to the first),
	// 3 for one back from the first (round to the last); else 0.
	private int menu_flick_chk( GameLib app ,int sta ,int last ){
		if( app.menu_pos_spd_x!=0 ){
			return 1;
		}
		int flick = drag_flick;
		drag_flick = 0;
		if( flick==0 ){
			return 0;
		}
		if( flick < 0 ? sta >= last : sta <= 0 ){
			return flick < 0 ? 2 : 3;
		}
		snd_req_sub( app ,21 ,1 );
		app.menu_pos_add_x = 0;
		app.menu_pos_spd_x = flick;
		return 1;
	}

	// A jump to page target (of step entries) from the list shown from sta: it slides back when
	// the page lies before, on when after; mode 1 (round the end) slides the other way.
	private void menu_flick_set( GameLib app ,int target ,int sta ,int step ,int mode ){
		app.menu_flick_jump_idx = target * step;
		app.menu_flick_jump_csr = -1;
		app.menu_pos_add_x = 0;
		app.menu_pos_spd_x = app.menu_flick_jump_idx < sta ? 1 : -1;
		if( mode!=0 ){
			app.menu_pos_spd_x = -app.menu_pos_spd_x;
		}
	}

	// Moves a running slide on; when it has gone a screen wide, sta steps a page (step entries)
	// back or on (a jump leaves sta to the caller) and 1 comes back, else 0.
	private int menu_flick_ctrl( GameLib app ,ref int sta ,int step ){
		if( app.menu_pos_spd_x==0 ){
			return 0;
		}
		app.menu_pos_add_x += app.menu_pos_spd_x * MENU_FLICK_STEP;
		if( app.menu_pos_add_x > -screen_width && app.menu_pos_add_x < screen_width ){
			return 0;
		}
		if( app.menu_flick_jump_idx < 0 ){
			sta -= app.menu_pos_spd_x * step;
		}
		app.menu_pos_add_x = 0;
		app.menu_pos_spd_x = 0;
		return 1;
	}

	//--------------------------------------------------
	//  Page dots: a row of pages dots, each in a w x h cell, centred on cx with its top at y.
	//--------------------------------------------------

	// The current page's dot is yellow, and follows a slide of slide_x pixels of a page width
	// wide. mode is not read.
	private void page_window_draw( GameLib app ,int cx ,int y ,int w ,int h ,int pages ,int page ,int slide_x ,int width ,int mode ){
		int x = cx - pages * w / 2;
		for( int i=0; i<pages; i++ ){
			fillRectRGB( x + i * w + w / 4 ,y + (h - w / 2) / 2 ,w / 2 ,w / 2 ,0x7FFFFFFF ,0 ,1 );
			if( i==page ){
				fillRectRGB( x + i * w + w / 4 - slide_x * w / width ,y + (h - w / 2) / 2 ,w / 2 ,w / 2 ,unchecked( (int)0xFFFFFF00 ) ,0 ,1 );
			}
		}
	}

	// A tap is a single click: there is no touch held from one frame to the next to forget.
	private void page_window_touch_init( GameLib app ){
	}

	// The dot tapped, as its page + 1, or 0; the dots take touch keys for the next frame.
	private int page_window_touch_ctrl( GameLib app ,int cx ,int y ,int w ,int h ,int pages ,int page ){
		int x = cx - pages * w / 2;
		int ret = 0;
		for( int i=0; i<pages && i<PAGE_KEY_MAX; i++ ){
			if( (app.joyTrg & (1L << (PAGE_KEY_BASE + i)))!=0 ){
				ret = i + 1;
			}
			sys_key_req( PAGE_KEY_BASE + i ,x + i * w ,y ,w ,h ,1 ,2 );
		}
		return ret;
	}

	//--------------------------------------------------
	//  Drags: the mouse button held (a touch), read each frame by drag_proc. A drag that starts
	//  on a drum-roll list turns it (gameSystem_dram); a quick sideways one that starts in the
	//  page area is a flick, that menu_flick_chk turns into a page.
	//--------------------------------------------------

	private const int FLICK_MIN = 60;	// pixels sideways a flick moves at least
	private const int FLICK_TIME = 10;	// in at most these frames
	private bool drag_hold;				// the button is held
	private bool drag_run;				// held, and the press was not held off
	private int drag_x;					// where it is (where it was let go)
	private int drag_y;
	private int drag_sta_x;				// where it was pressed
	private int drag_sta_y;
	private int drag_time;				// frames held
	private int drag_wait;				// frames left in which a press starts no drag
	private int drag_flick;				// this frame's flick: -1 to the left, 1 to the right, 0 none
	private readonly int[] drag_area = { 0 ,0 ,960 ,640 };	// the page area: x, y, width, height

	private void drag_proc(){
		bool hold = Input.GetMouseButton( 0 );
		drag_flick = 0;
		if( drag_wait > 0 ){
			drag_wait--;
		}
		if( hold ){
			drag_x = (int)Input.mousePosition.x - screen_ofx;
			drag_y = screen_height - (int)Input.mousePosition.y - screen_ofy;
			if( !drag_hold ){
				drag_sta_x = drag_x;
				drag_sta_y = drag_y;
				drag_time = 0;
				drag_run = drag_wait==0;
			}
			drag_time++;
		}else if( drag_run ){
			drag_run = false;
			int dx = drag_x - drag_sta_x;
			int[] a = drag_area;
			if( drag_time <= FLICK_TIME && System.Math.Abs( dx ) >= FLICK_MIN && System.Math.Abs( dx ) > System.Math.Abs( drag_y - drag_sta_y )
			 && drag_sta_x >= a[0] && drag_sta_x < a[0] + a[2] && drag_sta_y >= a[1] && drag_sta_y < a[1] + a[3] ){
				drag_flick = dx > 0 ? 1 : -1;
			}
		}
		drag_hold = hold;
	}

	// The page area that flicks are taken in.
	private void drag_area_set( int id ,int x ,int y ,int w ,int h ,int p5 ,int p6 ,int p7 ,int p8 ,int p9 ,int p10 ,int p11 ,int p12 ){
		drag_area[0] = x;
		drag_area[1] = y;
		drag_area[2] = w;
		drag_area[3] = h;
	}

	// Holds drag input off for frames frames.
	private void drag_ctrl_wait_set( int id ,int frames ){
		drag_wait = frames;
	}

	// The row a drag picked, or -1.
	public static int drag_button_ctrl( int id ,ref int sta ,ref int idx ,bool flg ){
		return -1;
	}

	// Moves x,y by the drag; nonzero while dragging.
	public static int drag_button_draw_ctrl( int id ,ref int x ,ref int y ,ref int sta ){
		return 0;
	}

	// The list's top row is now sta.
	public static void drag_button_idx_chk( int id ,int sta ){
		gameSystem gs = Glb.Wk.game_system;
		int n = gs.drag_btn_list_all_num[id];
		gs.dram_top[id] = (sta % n + n) % n;
		gs.dram_ofs[id] = 0;
	}

	// Nonzero while a drag turns drum-roll list id.
	public static int drag_button_stat_chk( int id ){
		return Glb.Wk.game_system.dram_drag==id ? 1 : 0;
	}

	//--------------------------------------------------
	//  The dialog
	//--------------------------------------------------

	// A box with one message, closed by paint_sub on confirm or on touch key KEY_DIR_1 (joyTrg
	// 0x8400). "rewrite" draws the open box again. The box runs its prompt on sysTim, which the
	// close puts back to diaTim, and blanks the soft keys, which the close sends again.
	private void dialog( GameLib app ,string str ){
		if( str!="rewrite" ){
			dialog_msg = str;
			if( app.dialogFlg==0 ){
				app.dialogFlg = 1;
			}
			app.dialog_disp_flg = 1;
			app.diaTim = app.sysTim;
			_setSoftLabel( app ,0 ,"" );
			_setSoftLabel( app ,1 ,"" );
			return;
		}
		app.sysTim++;
		window_draw( app ,8 ,205 ,944 ,230 ,8 ,5 ,100 );
		__setColor( app ,0xFFFFFF );
		setShadowColor( app ,0 );
		drawString_sub( app ,dialog_msg ,480 ,307 ,9 );
		draw_ptn( app ,281 ,902 ,355 + app.sysTim / 4 % 5 );
		sys_key_req( KEY_DIR_1 ,-screen_ofx ,-screen_ofy ,screen_width ,screen_height ,1 ,2 );
	}
}
