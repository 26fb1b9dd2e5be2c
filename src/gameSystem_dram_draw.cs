/*
 * Draws and steers drum-style scrolling lists, one per drag_id from 0 to 2, whose geometry, row
 * counts, selected row and content lists sit in the parallel per-id arrays below.
 * dram_roll_item_draw paints the background, lets dram_button_draw_ctrl shift the origin and first
 * visible index, then draws the row texts by draw_type, optionally inside a zoomed 2D request
 * region. After the rows it adds fade bands, a frame and a blinking highlight on the selected row.
 * dram_item_list_ctrl turns dram_button_ctrl's result into a wrapped list index, and the static
 * japan flag picks the Japanese or English name tables.
 */
using UnityEngine;


/*
			ゲームメインシステム
*/
public partial class gameSystem
{
	/*-------------------------------------------------------------------------------
		ワーク
	-------------------------------------------------------------------------------*/
	public float[] layer_zoom = new float[7];
	/// <summary>
	/// Rows begin drag_key_area_ofy pixels below the roll top and are drag_btn_height tall, so row
	/// n starts at top+4+n*24.
	/// </summary>
	private int[] drag_key_area_ofy = { 4, 4, 4 };
	private int[] drag_btn_height = { 24, 24, 24 };
	/// <summary>
	/// all_num is the list length that indexes wrap around; drag_btn_gyo is how many rows are drawn
	/// per frame.
	/// </summary>
	int[] drag_btn_list_all_num = { 9, 9, 9 };
	int[] drag_btn_gyo = { 9, 9, 9 }; //表示行数
	/// <summary>
	/// -1 means no selected row, so every drawn row can take the highlight colour; it also feeds
	/// the row-position sums below.
	/// </summary>
	int[] drag_btn_select_idx = { -1, -1, -1 }; // 0 ~ 0x7fffffff 初期 -1
	/// <summary>
	/// Values here index other tables: title names for draw_type 1, names and icons for draw_type
	/// 2; for draw_type 5, -1 and lower values are placeholders and headings.
	/// </summary>
	short[][] dram_roll_list = new short[][] {
		new short[] { (short)0,(short)1,(short)2,(short)3,(short)4,(short)5,(short)6,(short)7,(short)8,(short)9,(short)10,(short)11,(short)12},
		new short[] { (short)0,(short)1,(short)2,(short)3,(short)4,(short)5,(short)6,(short)7,(short)8,(short)9,(short)10,(short)11,(short)12 },
		null
	};
	string[][] dram_roll_str_list = new string[][] {
		null,
		null,
		null,
	};
	short[][]dram_roll_icon_list = new short[][] { null,null,null };

	/// <summary>
	/// 93+24 gives 117 pixels for the third roll.
	/// </summary>
	private int[] dram_roll_width = { 110, 110, 93+24 }; //横幅
	private int[] dram_roll_height = { 110, 110, 266 }; //縦幅
	/// <summary>
	/// Nonzero draws only the middle row and shrinks background and frame to the selected row.
	/// </summary>
	private sbyte[] dram_roll_move_flg = { 0, 0, 0 };

	/// <summary>
	/// Colour pairs; only win_col_tbl[4][0] is used here, as the roll background.
	/// </summary>
	private int[][] win_col_tbl = new int[][] {
		new int[]{  0x0, 0x000080} ,
		new int[]{ 0x1e90ff, 0x0080ff} ,
		new int[]{ 0x00ff00, 0x00d400} ,
		new int[]{ 0xFF8C00, 0xFF4500} ,
		new int[]{ 0x8324B5, 0x4A148C} ,
		new int[]{ 0xFAED96, 0xFCE052} ,
		new int[]{ 0x99BB99, 0x558B2F} ,
		new int[]{ 0x99BB99, 0x558B2F} ,
		new int[]{ 0xFF0000, 0xaa0000}
	};
	string[] zukan_kasira_str = {
		"奉賛の印",
		"人数の印",
		"戦いの印",
		"青鬼の印",
		"赤鬼の印",
		"親愛の印",
		"憎悪の印",
		"救済の印",
		"団結の印",
		"情愛の印",
		"判断の印",
		"逃走の印",
		"連行の印"
	};
	/// <summary>
	/// The heading for zukan value v is entry -v-2: values -2 to -14 give the 13 seals, and -15 to
	/// -40 give the letters A to Z, which only this English table holds.
	/// </summary>
	string[] e_zukan_kasira_str = {
		"Seal of devotion.",
		"Seal of practicality",
		"Seal of conflict",
		"Seal of the blue demon",
		"Seal of the red demon",
		"Seal of affection",
		"Seal of hatred",
		"Seal of salvation",
		"Seal of collusion",
		"Seal of love",
		"Seal of judgement",
		"Seal of escape",
		"Seal of abduction",
		// The English list's headings: one letter each (chk_name_idx).
		"A" ,"B" ,"C" ,"D" ,"E" ,"F" ,"G" ,"H" ,"I" ,"J" ,"K" ,"L" ,"M" ,"N" ,"O" ,"P" ,"Q" ,"R" ,"S" ,"T" ,"U" ,"V" ,"W" ,"X" ,"Y" ,"Z"
	};
	string[] title_str_tbl = {
"赤鬼",
"青鬼",
"ヒロシ",
"ジェシカ",
"あかり",
"ケンジ",
"マサオ",
"マリエ",
"ベティ",
"ダイ",
"アヤ",
"春香",
"クンシキ",
"ソラ",
"カツグ",
"木造",
 };
	/// <summary>
	/// Parallel to title_str_tbl, 16 names each, chosen by japan.
	/// </summary>
	string[] e_title_str_tbl = {
"Red Demon",
"Blue demon",
"Joe",
"Judy",
"Amy",
"Ken",
"Matt",
"Mary",
"Betty",
"Dai",
"Ayasa",
"Haru",
"Kensaku",
"Guy",
"Casper",
"Will"
 };
	/// <summary>
	/// Static, so the language choice is shared by every gameSystem instance.
	/// </summary>
	public static bool japan = false;
	/*-------------------------------------------------------------------------------
		dram_roll_item_draw	アイテムデータ表示
	-------------------------------------------------------------------------------*/
	void dram_roll_item_draw( gameSystem.GameLib app , int drag_id,
				    int x, int y,
				    ref int draw_idx_sta,
					int stop_sel, int draw_type)
	{
		setFont(0,28);
		int	drw_ystop;
		int	 idx;
		int i;
		int wk_updw = 0;
		int text_col_id = 100;
		string str;
		bool cam_flag;
		int rate = 75;
		int pt_no, ite_pt;
		int ret;
		int sh, sw, eh,ev;
		int grad_h;
		int aa;
		short[] roll_list = dram_roll_list[drag_id];
		string[] roll_str_list = dram_roll_str_list[drag_id];
		short[] roll_icon_list = dram_roll_icon_list[drag_id];
		int move_speed = -15;

		// Alpha is 255*75/100 = 191 by default, or 255 when sys_save[63] is nonzero; it is packed
		// into the top byte of the colour.
		int wk_rate = app.sys_save[63];
		if( wk_rate != 0 ){
			rate = 100;
		}

		//座標
		int gyo_wk=drag_btn_gyo[drag_id];
		int all_num=drag_btn_list_all_num[drag_id];

		int move_flg = dram_roll_move_flg[drag_id];

		if( move_flg==(sbyte)0 ){
			fillRectRGB(x+1,y+1,
			    dram_roll_width[drag_id]-2,
			    dram_roll_height[drag_id]-2,
							win_col_tbl[4][0]|((255*rate/100)&0xff)<<24, 0,1);		/*true blend*/

		}else{
			// Covers only the selected row: with index 2 the fill starts at y+4+2*24+1 = y+53.
			fillRectRGB(x+1,
				    y+drag_key_area_ofy[drag_id]+drag_btn_select_idx[drag_id]*drag_btn_height[drag_id]+1,
	    		    	dram_roll_width[drag_id]-2,
	    		    	drag_btn_height[drag_id]-2,
				win_col_tbl[4][0]|((255*rate/100)&0xff)<<24, 0,1);		/*true blend*/
		}

		// ev/eh keep the roll's top-left for the frame pass, because x and y are changed below.
		ev = sw = x;
		eh = sh = y;
		//y表示開始座標
		y+=drag_key_area_ofy[drag_id];
		//表示開始座標だし
		ret = dram_button_draw_ctrl(drag_id,ref x,ref y,ref draw_idx_sta);

		// A nonzero result draws one extra row and turns off the yellow highlight.
		if(ret != 0){
			gyo_wk++;
			cam_flag = false;
		}else{
			cam_flag = true;
		}


		// Opens a zoomed request region of the roll's size and shifts x and y so rows are drawn
		// relative to that region's origin.
		if(app.list_camera_cancel == 0 ) {
			req_flush(1);
			g2d_req_init(layer_zoom[cam_layer],
						 (float)(sw + screen_ofx), (float)(sh  + 1 - screen_ofy),
						 (float)dram_roll_width[drag_id],
						 (float)( dram_roll_height[drag_id]-2),
						 (float)(dram_roll_width[drag_id]/2),				/* base x */
						 (float)((dram_roll_height[drag_id]-2)/2));			/* base y */
		  	clip_enable_flg = false;

			x -= ( sw + screen_ofx );
			y  -= ( sh + 1 + screen_ofy );
		}

		idx = draw_idx_sta;

		for(i = 0; i < gyo_wk; i++,idx++){
			// idx still advances on skipped rows, so with 9 rows only i=4 is drawn, showing
			// draw_idx_sta+4.
			if(move_flg != 0 && i != gyo_wk / 2)		continue;

			sw = x;
			sh = y + ((int)i)*drag_btn_height[drag_id];

			// Wraps idx into 0..all_num-1, for example 11 becomes 2 and -1 becomes 8 when all_num
			// is 9; all_num must be above zero for these loops to end.
			while(idx>=all_num){
				idx-=all_num;
			}
			while(idx<0){
				idx+=all_num;
			}
			text_col_id = 100;
			drw_ystop = 9;
			__setColor(app, 0xffffff);
			setShadowColor(app,0x000000);
			// i is the on-screen row, so it is compared with the selected row, not with a list
			// index.
			if(drag_btn_select_idx[drag_id]==-1||i==drag_btn_select_idx[drag_id]){
				if(cam_flag && stop_sel != -2)						__setColor(app, 0xffff00);
			}
			switch(draw_type){
				case 1:
					// Title entry 2 is greyed, with icon tint 50, while ttlDsp is 0.
					if( roll_list[idx] == 2 && app.ttlDsp == 0 ){
						__setColor(app, 0x949494 );
						text_col_id = 50;
					}
					if(japan == true) {
						drawString_sub(app,""+title_str_tbl[roll_list[idx]] , x+dram_roll_width[drag_id]/2 , sh+drag_btn_height[drag_id]/2 +move_speed, drw_ystop);
					}else {

						drawString_sub(app,""+e_title_str_tbl[roll_list[idx]] , x+dram_roll_width[drag_id]/2 , sh+drag_btn_height[drag_id]/2 +move_speed, drw_ystop);
					}

				break;
				case 2://ショップ
					// Greying checks shop_item_list at the wrapped row index, while name and icon
					// go through roll_list.
					if( app.shop_item_list[idx]==1 ){
						__setColor(app, 0x949494 );
						text_col_id = 50;
					}
					//名称
					str = roll_str_list[roll_list[idx]];
					//アイコン
					ite_pt = roll_icon_list[roll_list[idx]];
					drawString_sub(app,""+str , x+dram_roll_width[drag_id]/2 , sh+drag_btn_height[drag_id]/2 +move_speed, drw_ystop);
					draw_ptn_sub2(app,ite_pt, x+30-5 , sh+5, 100,100,0,100, text_col_id, 0,0,0,0,0,0);
				break;
				case 3://クイック
					drawString_sub(app,""+roll_str_list[idx] , x+dram_roll_width[drag_id]/2, sh+drag_btn_height[drag_id]/2 +move_speed, drw_ystop);
				break;
				case 4://バイオリズム表示
					// Shifts the anchor 19/2 pixels right per extra character: 123 gives
					// (3-1)*19/2 = 19.
					wk_updw=((""+roll_list[idx]).Length-1)*19/2;
					draw_kazu_str_sub( app, roll_list[idx], 1 , x+dram_roll_width[drag_id]/2+wk_updw, sh+drag_btn_height[drag_id]/2 +move_speed, 1,drw_ystop,19);
				break;
				case 5://図鑑
					// Zero or above shows the row's name, -1 a placeholder, and anything lower a
					// bracketed heading.
					if( roll_list[idx] > -1 ){
						drawString_sub(app,roll_str_list[idx] , x+dram_roll_width[drag_id]/2, sh+drag_btn_height[drag_id]/2 +move_speed, drw_ystop);
					}else if( roll_list[idx] == -1 ){
						if(japan == true) {
							drawString_sub(app,"？？？？？？？？？" , x+dram_roll_width[drag_id]/2, sh+drag_btn_height[drag_id]/2 +move_speed, drw_ystop);
						}else {
							drawString_sub(app,"???" , x+dram_roll_width[drag_id]/2, sh+drag_btn_height[drag_id]/2 +move_speed, drw_ystop);
						}
					}else {
						if(japan == true) {
							str = string.Format("【{0}】",zukan_kasira_str[roll_list[idx] * -1 - 2] );
						}else {
							str = string.Format("【{0}】",e_zukan_kasira_str[roll_list[idx] * -1 - 2] );
						}
						drawString_sub(app, str , x + dram_roll_width[drag_id]/2, sh+drag_btn_height[drag_id]/2 +move_speed, drw_ystop);
					}
				break;
				default:
					drawString_sub(app,""+roll_str_list[idx] , x+dram_roll_width[drag_id]/2, sh+drag_btn_height[drag_id]/2 +move_speed, drw_ystop);
				break;
			}
		}

		// Closes the zoom region with a flush and turns clipping back on.
		if(app.list_camera_cancel == 0 ) {
			req_flush(1);
			g2d_req_init(layer_zoom[cam_layer]);
		  	clip_enable_flg = true;
		}
				if(move_flg==(sbyte)0){
					// Top and bottom fade bands are each 30% of the height, 33 pixels for 110 or
					// 79 for 266, going 100 to 0 and 0 to 100.
					grad_h = dram_roll_height[drag_id]*30/100;
					fillRectGradationRGB(ev+2, eh+2, dram_roll_width[(int)drag_id]-4, grad_h, 0x28170d, 0x28170d, 100, 0, 0);
					fillRectGradationRGB(ev+2, eh + dram_roll_height[drag_id] - 2 - grad_h, dram_roll_width[drag_id]-4, grad_h, 0x28170d, 0x28170d, 0, 100, 0);

					window_draw(app,ev,eh,dram_roll_width[drag_id],dram_roll_height[drag_id],8,11,100 );
				}else{
					window_draw(app,ev,
						    eh+drag_key_area_ofy[drag_id]+drag_btn_select_idx[drag_id]*drag_btn_height[drag_id],
					 	    dram_roll_width[drag_id],
					    	drag_btn_height[drag_id],
					    	8,
					    	11,100);
				}
				// From here on eh is the selected row's top, where the highlight and side patterns
				// go.
				eh = eh+drag_key_area_ofy[drag_id]+drag_btn_select_idx[drag_id]*drag_btn_height[drag_id];
				pt_no = 318;
				// 0xffff divides by 5 exactly, so aa works out to (width+2)*20, which is 2240 for
				// width 110.
				wk_updw = (dram_roll_width[drag_id]+2)*0x0000ffff/5;
				aa =(wk_updw*100+0x0000e666)/0x0000ffff;
				// The colour comes from sysTim, so the highlight bar changes over time.
				draw_ptn_sub2(app,pt_no, ev-1, eh+2, aa,90,0,100,icade_col_par_get_sub(2,app.sysTim,0),0,0,0,0,0,0);
				draw_ptn( app, 178, ev-12, eh );
				draw_ptn( app, 179, ev+dram_roll_width[drag_id]-13, eh );
				setFont(0,24);
	}
	/*-------------------------------------------------------------------------------
		ホイール関係制御
	-------------------------------------------------------------------------------*/
	int dram_item_list_ctrl( gameSystem.GameLib app , int drag_id,long key )
	{
		int  idx,  up;
		int  ret;
		int cash_sta = 0;
		int select_pos = 0;
		int all_num=drag_btn_list_all_num[drag_id];
		// A result of -1 means no row was picked; otherwise it is an offset from cash_sta.
		ret = dram_button_ctrl( drag_id, ref cash_sta, ref select_pos ,true,key);
		if(ret!=-1){
			idx = cash_sta+ret;
			// Wraps only once, so a cash_sta of 7 plus an offset of 4 gives 11-9 = 2 when all_num
			// is 9.
			if(idx>=all_num){
				idx-=all_num;
			}
			up = idx;
			// Sets the select bit in joyTrg so the caller sees that a pick happened this frame.
			app.joyTrg|=_KEY_DIR_SELECT;
			return up;
		}
		// With nothing picked, the current select_pos is returned instead.
		up = select_pos;
		return up;
	}
	//----------------------------
	void menu_title_draw( GameLib app, int x, int y)
	{
	}
}
