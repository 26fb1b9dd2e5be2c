// The drum-roll lists of gameSystem_dram_draw: a wheel of entries per drag_id that turns a row
// at a time with up and down, wraps round, turns a clicked row to its select row and picks it,
// and turns with a drag that starts on it.
public partial class gameSystem {
	private const int DRAM_STEP = 3;	// frames a turn of one row takes
	// Per wheel: the entry at its top row, the shift of the turn under way (pixels), where it is
	// drawn and the area that takes clicks.
	private int[] dram_top = new int[3];
	private int[] dram_ofs = new int[3];
	private int[][] dram_area = { new int[6] ,new int[6] ,new int[6] };
	// The wheel a drag turns (-1 none), and the pointer's y it last followed.
	private int dram_drag = -1;
	private int dram_drag_y;

	// Wheel drag_id over list (names strs, icons icons) of count entries, rows rows of rowH
	// pixels, width w; top is the entry on the top row (any whole number, wrapped) and selRow
	// the row that selects.
	private void dram_roll_init( int drag_id ,int mode ,int x ,int y ,short[] list ,string[] strs ,short[] icons ,int w ,int rowH ,int count ,int rows ,int top ,int selRow ){
		dram_roll_list[drag_id] = list;
		dram_roll_str_list[drag_id] = strs;
		dram_roll_icon_list[drag_id] = icons;
		dram_roll_width[drag_id] = w;
		dram_roll_height[drag_id] = rowH * rows;
		drag_btn_height[drag_id] = rowH;
		drag_btn_list_all_num[drag_id] = count;
		drag_btn_gyo[drag_id] = rows;
		drag_btn_select_idx[drag_id] = selRow;
		dram_top[drag_id] = (top % count + count) % count;
		dram_ofs[drag_id] = 0;
		dram_drag = -1;
		dram_area_set( drag_id ,x ,y ,x ,y ,w ,rowH * rows );
	}

	// The wheel is drawn at (x,y); clicks count inside (ax,ay,aw,ah).
	public static void dram_area_set( int drag_id ,int x ,int y ,int ax ,int ay ,int aw ,int ah ){
		int[] area = Glb.Wk.game_system.dram_area[drag_id];
		area[0] = x;
		area[1] = y;
		area[2] = ax;
		area[3] = ay;
		area[4] = aw;
		area[5] = ah;
	}

	// One frame of the wheel: a drag on it moves it with the pointer, keeping the entry nearest
	// the select row there; else a turn under way goes on; else held up or down (key) starts one.
	// cash_sta gets the top entry and select_pos the entry at the select row; a click on a row
	// turns it to the select row and gives that row, else -1.
	private int dram_button_ctrl( int drag_id ,ref int cash_sta ,ref int select_pos ,bool flg ,long key ){
		int n = drag_btn_list_all_num[drag_id];
		int h = drag_btn_height[drag_id];
		int ret = -1;
		if( dram_drag==drag_id ){
			if( drag_y!=dram_drag_y ){
				dram_ofs[drag_id] += drag_y - dram_drag_y;
				dram_drag_y = drag_y;
				for( ; dram_ofs[drag_id] > h / 2; dram_ofs[drag_id] -= h ){
					dram_top[drag_id] = (dram_top[drag_id] + n - 1) % n;
				}
				for( ; dram_ofs[drag_id] <= -h / 2; dram_ofs[drag_id] += h ){
					dram_top[drag_id] = (dram_top[drag_id] + 1) % n;
				}
			}
			if( !drag_run ){
				dram_drag = -1;
			}
		}else if( dram_ofs[drag_id]!=0 ){
			int step = h / DRAM_STEP;
			dram_ofs[drag_id] = dram_ofs[drag_id] > 0 ? System.Math.Max( 0 ,dram_ofs[drag_id] - step ) : System.Math.Min( 0 ,dram_ofs[drag_id] + step );
		}else if( (key & 1)!=0 ){
			dram_top[drag_id] = (dram_top[drag_id] + n - 1) % n;
			dram_ofs[drag_id] = -h;
			snd_req_sub( gameLibWork ,21 ,1 );
		}else if( (key & 8)!=0 ){
			dram_top[drag_id] = (dram_top[drag_id] + 1) % n;
			dram_ofs[drag_id] = h;
			snd_req_sub( gameLibWork ,21 ,1 );
		}else if( touch_x >= 0 ){
			int[] a = dram_area[drag_id];
			if( touch_x >= a[2] && touch_x < a[2] + a[4] && touch_y >= a[3] && touch_y < a[3] + a[5] ){
				int row = (touch_y - a[1] - drag_key_area_ofy[drag_id]) / h;
				if( row >= 0 && row < drag_btn_gyo[drag_id] ){
					int d = drag_btn_select_idx[drag_id] >= 0 ? row - drag_btn_select_idx[drag_id] : 0;
					dram_top[drag_id] = ((dram_top[drag_id] + d) % n + n) % n;
					dram_ofs[drag_id] = d * h;
					ret = row - d;
				}
				if( drag_run ){
					dram_drag = drag_id;
					dram_drag_y = touch_y;
				}
			}
		}
		cash_sta = dram_top[drag_id];
		select_pos = (dram_top[drag_id] + drag_btn_select_idx[drag_id]) % n;
		return ret;
	}

	// Where to draw: from the top entry, shifted by the turn under way (whole rows of it are
	// rows before or after the top); non-zero while it turns.
	private int dram_button_draw_ctrl( int drag_id ,ref int x ,ref int y ,ref int sta ){
		int ofs = dram_ofs[drag_id];
		int h = drag_btn_height[drag_id];
		int rows = ofs > 0 ? (ofs + h - 1) / h : ofs / h;
		sta = dram_top[drag_id] - rows;
		y += ofs - rows * h;
		return dram_ofs[drag_id];
	}
}
