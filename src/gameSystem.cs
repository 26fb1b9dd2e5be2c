/*
 * Runs one step of the game's screen state machine, updating and drawing a single frame for the
 * phase held in app.gamPha. Boot is also staged through app.gamMod. After that come the warning,
 * logo, title, difficulty, prologue, map loading, field, battle, game over, world map and title
 * menu phases. Before the phase switch, several early exits can take the whole call: the first
 * start-screen draw, counted black frames, an open dialog, and the staged resource loader driven
 * by get_res_mode. Phases hand off by writing gamPha, often with goto case so the next phase runs
 * in the same call. Soft key requests left in sftKeyChg and sftKeyChg2 are applied once at the end
 * of the call.
 */
using System;
using UnityEngine;

public partial class gameSystem {
	/// <summary>
	/// Most branches return or break early, so the shared tail (pad check, soft key labels,
	/// ijyou_soubi_chk) runs only when control reaches the end of the phase switch.
	/// </summary>
	private void paint_sub(GameLib app){

		// msg_show_flg counts down one per call, and while it is zero msg_skip_wait is held at 5
		// on every call.
		if(msg_show_flg>0){
			msg_show_flg--;
		}
		else{
			msg_skip_wait = 5;
		}
		
		// On the first call with no dialog open, only the start screen is drawn. init_flg is then
		// set so this branch never runs again.
		if(app.init_flg==0 && app.dialogFlg==0){
			init_start_draw();
			app.init_flg = 1;
			return;
		}
		// While back_draw_cnt is positive, each call only fills the 960x640 screen black and
		// returns, so a count of 3 gives three black frames before normal processing resumes.
		if(back_draw_cnt>0){
			__setColor( app ,0x000000);
			_fillRect( 0 ,0 ,960 ,640 );
			back_draw_cnt--;
			return;
		}
		// The font is reset and input is read before any phase code, so every phase below sees
		// this call's joyTrg.
		setFont( 0 ,24 );
		key_proc( app );

		if( app.keep_data_chk_start!=0 ) chr_soubi_keep( app );
		zoom_normal_flg = 0;
		// An open dialog owns the whole call. It is redrawn every call, and nothing else runs
		// until a trigger bit in 0x8400 closes it.
		if( app.dialogFlg!=0 ){
			dialog( app, "rewrite" );
			if( (app.joyTrg & 0x8400)!=0 ){
				if( app.gamPha == 13 || app.gamPha == 10 ){
					app.not_flip_cnt = 2;
				}

				app.diaSubStr="";
				for(int i=0; i<2; i++ ){
					app.dia_sub_str[i]="";
				}
				app.dia_sub_str_col_num = 0;
				app.map_rewrite_flg = 1;
				app.dialogFlg = 0;
				app.dialog_disp_flg = 0;
				app.joy_wait = 5;
				app.sysTim = app.diaTim;
				// If menu flag 0x080000 is set, the soft keys are restored with label 21 on the
				// second key and a selection of player_max entries. Otherwise both keys are
				// cleared and any pending item or skill use is checked again.
				if( (app.mnuFlg & 0x080000)!=0 ){
					// Setting sftKeyNum to 0 while requesting the old label makes the tail see a
					// difference and redraw the label, unless the old label number was itself 0.
					app.sftKeyChg = app.sftKeyNum;
					app.sftKeyNum = 0;
					app.sftKeyChg2 = 21;
					app.sftKeyNum2 = 21;
					sel_ctrl_init( app ,2 ,app.selUse ,app.player_max );
					drag_ctrl_wait_set( 0 ,5 );
				}else{
					app.sftKeyChg = app.sftKeyNum;
					app.sftKeyNum = 0;
					app.sftKeyChg2 = app.sftKeyNum2;
					app.sftKeyNum2 = 0;
					drag_ctrl_wait_set( 0 ,5 );
					// flg stays 0 unless the pending use can go on. Modes 1, 2 and 7 go on when
					// get_have_item_num returns non-zero for the item. Modes 5 and 6 go on when
					// the shown character's parameter 6 is 0 or less, or its scr_hensu state has a
					// bit of 0x040400 set, or when scr_hensu[410+use_item_chr] is at least the
					// ace_shouhi_sp_get cost. Where a selection is reopened, modes 2 and 6 get 2
					// entries and the others get player_max.
					if( app.item_use_mode != 0 ){
						snd_req_sub( app, 22 ,1 );
						int flg;
						flg = 0;
						if( app.item_use_mode == 1 || app.item_use_mode == 2 || app.item_use_mode == 7 ){
							if( get_have_item_num( app ,app.use_item_num ,0 )!=0 ){
								flg = 1;
								if( app.item_use_mode == 2 ){
									sel_ctrl_init( app ,1 ,app.selUse ,2 );
								}else{
									sel_ctrl_init( app ,1 ,app.selUse ,app.player_max );
								}
							}
						}else if( app.item_use_mode == 5 || app.item_use_mode == 6 ){
							if( chr_para_get( app ,app.scr_hensu[269+app.show_chr] ,6 )<=0 || (app.scr_hensu[864+app.scr_hensu[269+app.show_chr]]&0x040400)!=0 ){
								flg = 1;
							}else if( app.scr_hensu[410+app.use_item_chr] >= ace_shouhi_sp_get( app ,btl_narabi_idx_get( app ,app.use_item_chr ) ,skill_data_tbl[app.use_item_num][0] ,app.use_item_num ) ){
								flg = 1;
								if( app.item_use_mode == 6 ){
									sel_ctrl_init( app ,1 ,app.selUse ,2 );
								}else{
									sel_ctrl_init( app ,1 ,app.selUse ,app.player_max );
								}
							}
						}
						// When the use cannot go on, the use state is reset: bits 8320 are cleared
						// from mnuFlg and the item and character are set to -1. selSys also
						// returns to 0 if the held item list is empty.
						if( flg==0 ){
							app.mnuFlg &= ~8320;
							app.use_item_num = -1;
							app.use_item_chr = -1;
							app.item_use_mode = 0;
							app.use_item_wait_cnt = 0;
							if( app.have_item_list_max <= 0 ){
								app.selSys = 0;
							}
							app.sub_cock_draw_cancel_flg = 0;
						}
					}
				}
			}
			return;
		}

		// Each call runs one step of the staged load. The step is read from get_res_mode_tbl at
		// row get_res_mode-1 and column get_res_mode_idx. The column then moves on unless the step
		// is 4, which ends the sequence. Steps 1, 2, 3, 7 and 9 move the gauge through 0, 90, 180,
		// 270 and 360. Step 8 decrements the index while coroutine_pha is 1, and the increment
		// below cancels this, so the step repeats until the coroutine phase changes.
		if( app.get_res_mode!=0 ){
			shared_data.sys_window_flg = 32;
				switch( get_res_mode_tbl[app.get_res_mode-1][app.get_res_mode_idx] ){
				case 5 ://dummy
					break;
				case 6 ://dummy
					break;
				case 1 :
					app.curTim = app.sysTim;
					app.draw_gage_len = 0;
					break;
				case 2 :
					app.draw_gage_len = 90;
					break;
				case 3 :
					// Step 3 needs 1024*400 = 409600 bytes. When check_free_size returns 0,
					// err_code 2 is set and the call returns with the index unchanged.
					if( check_free_size( app ,1024*400 )==0 ){
						shared_data.err_code = 2;
						return;
					}
					char_font_set( app ,1 );
					char_font_set( app ,2 );
					app.datIni = 1;
					app.draw_gage_len = 180;
					break;
				case 7 :
					app.draw_gage_len = 270;
					break;
				case 9 :
					app.draw_gage_len = 360;
					break;
				case 8 :
					if( coroutine_pha==1 ){
						app.get_res_mode_idx--;
					}
					break;
				case 10 ://dummy
					break;
				}
				// Step 4 is never passed, so the index stays on it until the finish test below
				// succeeds.
				if( get_res_mode_tbl[app.get_res_mode-1][app.get_res_mode_idx]!=4){
					app.get_res_mode_idx++;
				}
				
				// Mode 1 redraws the start screen. Other modes clear to white when scr_flg[101] is
				// 2, and to black otherwise, and show the loading animation only when scr_flg[101]
				// is 0.
				if( app.get_res_mode==1 ){
					init_start_draw();
				}else{
					if( app.scr_flg[101]==2 ){
						__setColor( app ,0xFFFFFF);
					}else{
						__setColor( app ,0x000000);
					}
					_fillRect( 0 ,0 ,960 ,640 );
					if( app.scr_flg[101]==0 ){
						draw_now_loading( app ,app.curTim ,icade_col_par_get_sub(1,app.curTim,0) );
					}
				}
				// Finishing also waits until sysTim and curTim agree modulo 8. For example, with
				// sysTim 100 (100%8=4) and curTim 37 (37%8=5), curTim climbs until it reaches 44
				// on the eighth call. sysTim then takes 44, so timer-based animation continues
				// from the loader's count. This also clears bit 0x20, which the sys_window_flg =
				// 32 assignment above had set.
				if( get_res_mode_tbl[app.get_res_mode-1][app.get_res_mode_idx] == 4 && app.sysTim%8==app.curTim %8 ){
					app.get_res_mode = 0;
					app.get_res_mode_idx = 0;
					shared_data.sys_window_flg &= ~0x20;
					app.sysTim = app.curTim;
				}
				app.curTim++;
			return;
		}
		// For a normal frame, sysTim steps once and the two sub-counters are derived from it.
		// curTim repeats 0,0,1,1,2,2, and curTim2 holds each value for 4 frames. For example,
		// sysTim 7 gives curTim 3%3=0 and curTim2 1%3=1.
		app.sysTim++;
		
		app.curTim  = app.sysTim /2 %3;
		app.curTim2 = app.sysTim /4 %3;
		app.key_pad_chg_draw = 0;
		// While pad_chg_wait counts down, touch input and any queued move target are cleared on
		// every call.
		if( app.pad_chg_wait!=0 ){
			touch_pos_clr();
			ply_next_pos_init( app );
			app.pad_chg_wait--;
		}
		switch( app.gamPha ){
		// Phase 0 is the boot sequence. gamMod steps through 0, 20, 3, then 1 or 2, then 103 and
		// 104, with 2 falling through to 103 and 104 in the same call.
		case 0:
			_setSoftLabel( app ,0, "" );
			app.sftKeyChg = -1;
			app.sftKeyNum = 0;
			_setSoftLabel( app ,1, "" );
			app.sftKeyChg2 = -1;
			app.sftKeyNum2 = 0;
			
			__setColor( app ,0x000000);//背景防止のため黒くしておく
			_fillRect( 0 ,0 ,960 ,640 );
			init_start_draw();
			
			__setColor( app ,0xFFFFFF);
			switch( app.gamMod ){
			case 0 :
				app.time_f = Time.time;
				shared_data.sys_window_flg = 0x2;
				
				//データ初動ロード
				if( shared_data.err_code==0 && file_free_size( app )==0 ){
					shared_data.err_code = 1;
					return ;
				}
				
				app.gamMod = 20;
				break;
			case 20 :
				// A non-zero err_code after _initRecordStore holds gamMod at 20, so later calls
				// stay on this step.
				_initRecordStore( app );
				if( shared_data.err_code!=0 ){
					return;
				}
				app.gamMod = 3;
				break;
			case 3 :
				// A zero first byte of the loaded index, or gamIniFlg, means a fresh start. The
				// script flags (2000), script variables (4000), the 10 blocks of 121 temp values
				// and all of kakin_hensu are zeroed, and kakin_point_set is given 1500.
				data_idx_load( app ,app.any_buff , 0 ,app.sys_save.Length );
				if( app.gamIniFlg || app.any_buff[0]==0 ){
					app.gamIniFlg = false;
					for( int i=0;i<2000;i++ ){
						app.scr_flg[i] = 0;
					}
					for( int i=0;i<4000;i++ ){
						app.scr_hensu[i] = 0;
					}
					for( int i=0; i<10; i++){
						for( int j=0;j<121;j++){
							app.tmp_hensu[ i*121 + j ] = 0;
						}
					}
					for( int i=0;i<app.kakin_hensu.Length;i++ ){
						app.kakin_hensu[i] = 0;
					}
					kakin_point_set( app ,1500 );
					app.gamMod = 1;
					snd_vol_chg( app );
				}else{
					data_idx_load( app ,app.sys_save , 0 ,app.sys_save.Length );
					setPlatform_sys_save( app );
					snd_vol_chg( app );
					txt_spd_chg( app );
					// Each key position is built from two save bytes, low byte first. For example,
					// sys_save[200]=0x2C and sys_save[201]=0x01 give 0x012C = 300.
					key_pos_chg( ((app.sys_save[201]&0xFF)<<8)|(app.sys_save[200]&0xFF) ,((app.sys_save[203]&0xFF)<<8)|(app.sys_save[202]&0xFF) );
					// Each of the four 32-bit seeds is masked to an unsigned value. When all four
					// are zero, a new seed comes from the current millisecond plus 1, which is 1
					// to 1000 and so never 0. The resulting generator state is written back at the
					// same offsets, and the first 256 bytes are saved.
					long tmp_seed_x = bdat_get( app ,app.sys_save , 110 ,4 )&0xFFFFFFFFL;
					long tmp_seed_y = bdat_get( app ,app.sys_save , 114 ,4 )&0xFFFFFFFFL;
					long tmp_seed_z = bdat_get( app ,app.sys_save , 118 ,4 )&0xFFFFFFFFL;
					long tmp_seed_w = bdat_get( app ,app.sys_save , 122 ,4 )&0xFFFFFFFFL;
					if( tmp_seed_x==0 && tmp_seed_y==0 && tmp_seed_z==0 && tmp_seed_w==0 ){
						set_seed( app ,1 ,DateTime.Now.Millisecond+1 );
						bdat_set( app ,app.sys_save , 110 ,(int)(app.srnd_x[1]&0xFFFFFFFFL) ,4 );
						bdat_set( app ,app.sys_save , 114 ,(int)(app.srnd_y[1]&0xFFFFFFFFL) ,4 );
						bdat_set( app ,app.sys_save , 118 ,(int)(app.srnd_z[1]&0xFFFFFFFFL) ,4 );
						bdat_set( app ,app.sys_save , 122 ,(int)(app.srnd_w[1]&0xFFFFFFFFL) ,4 );
						data_idx_save( app ,app.sys_save , 0 ,0 , 256 );
					}else{
						set_seed( app ,1 ,tmp_seed_x ,tmp_seed_y ,tmp_seed_z ,tmp_seed_w );
					}

					// A zero sys_save[0] goes to gamMod 1, which writes 1 there and saves it once
					// before moving on to 2. Any other value goes straight to 2.
					if( app.sys_save[0]==0 ){
						app.gamMod = 1;
					}else{
						app.gamMod = 2 ;
					}
				}
				app.gage_disp_flg = 1;
				break;
			case 1 :
				if( app.sys_save[0]!=1 ){
					app.sys_save[0] = 1;
					data_idx_save( app ,app.sys_save , 0 ,0 , 256 );
				}
				app.gamMod++;
				break;
			// gamMod 2 arms loader mode 1 and falls into 103. 103 waits until at least 2 seconds
			// have passed since time_f was set in gamMod 0.
			case 2 :
				app.get_res_mode = 1;
				app.get_res_mode_idx = 0;
				app.draw_gage_len = 0;
				app.gamMod = 103;
				goto case 103;
			case 103 :
				if( Time.time - app.time_f >= 2.0f ){
					app.gamMod = 104;
					goto case 104;
				}
				break;
			// The boot hands over to phase 9 with fade_cnt -1. The first call of phase 9 then
			// draws the start screen without overlay, and the font load happens on the second
			// call.
			case 104 :
				app.gamPha = 9;
				app.gage_disp_flg = 0;
				app.fade_cnt = -1;
				shared_data.key_spr_not_draw = 1;
				if( icade_btn_data_init_chk() ){
					icade_btn_data_init();
				}
				icade_joy_data_work_set();
				// icade_active follows sys_save[101]: any non-zero value turns it on. The same
				// rule is applied again when the title is set up.
				if( app.sys_save[101] != 0 ){
					icade_active = true;
				}else{
					icade_active = false;
				}
				icade_key_csr_init();
				break;
			}
			break;
		case 78://dsp warning
			_setSoftLabel( app ,0, "" );
			app.sftKeyChg = -1;
			app.sftKeyNum = 0;
			app.time_f = Time.time;
			app.gamPha = 79;
			app.genCnt = 0;
			app.gamIniFlg2 = false;
			goto case 79;
		case 79:
			int x ,y;
			int c;
			x = 50;
			y = 160;
			fillRectGradationRGB( x ,y ,860 ,160 ,0xff0000 ,0x000000 ,100 ,100 , 0 );
			fillRectGradationRGB( x ,y+160 ,860 ,160 ,0x000000 ,0xff0000 ,100 ,100 , 0 );
			
			window_draw( app ,x ,y ,860 ,320 ,8 ,5 ,100 );
			__setColor( app, 0xffff00 );
			setShadowColor( app ,0 );
			if( japan ) {
				drawString_sub( app, shokai_msg_str[0], 480, 186, 9 );
				c = shokai_msg_str.Length;
			} else {
				drawString_sub( app, e_shokai_msg_str[0], 480, 186, 9 );
				c = e_shokai_msg_str.Length;
			}
			for(int i=1 ;i<c;i++){
				__setColor( app ,0xFFFFFF);
				if(i>=10){
					__setColor( app ,0xFF0000);
				}
				if( japan ) {
					drawString_sub( app, shokai_msg_str[i] ,480 ,154+i*36, 9  );
				} else {
					drawString_sub( app, e_shokai_msg_str[i] ,480 ,154+i*36, 9  );
				}
			}
			// After 3 seconds, a trigger is accepted. genCnt then runs 5 down to 1, darkening the
			// overlay with alpha 255*(5-genCnt)/5 = 0, 51, 102, 153, 204 before phase 9.
			if( (Time.time-app.time_f)>=3 ){
				if(app.genCnt==0){
					sys_key_req( 14 ,-screen_ofx ,-screen_ofy ,screen_width ,screen_height ,1 ,2  );
					draw_ptn( app, 281 ,850 ,400+(app.sysTim/4%5) );

					if( (app.joyTrg & 0x4400)!=0 ) {
						app.genCnt = 5;
					}
				}else{
					fillRectRGB( 0 ,0 ,960 ,640 ,(255*(5-app.genCnt)/5 & 0xFF)<<24 ,0x000000  ,1 );
					app.genCnt--;
					if(app.genCnt==0){
						app.gamPha = 9;
					}
				}
			}
			break;
		case 9:
			// Phase 9 fade. From fade_cnt 0 the font set is loaded, then the count rises. Overlay
			// alpha is 255*fade_cnt/5, for example 51 at 1 and 204 at 4. At 5 the phase moves to
			// 2.
			if( app.fade_cnt==0 ) char_font_set( app ,128 );
			app.fade_cnt++;
			if( app.fade_cnt>=5 ){
				app.gamPha = 2;
			}else{
				init_start_draw();
				if(app.fade_cnt>0) fillRectRGB( 0 ,0 ,960 ,640 ,(255*app.fade_cnt/5 & 0xFF)<<24 ,0x000000  ,1 );
			}
			break;
		case 2:
			game_q_save_data = -1;
			_setSoftLabel( app ,0, "" );
			app.sftKeyChg = -1;
			app.sftKeyNum = 0;
			app.logo_idx = 0;
			app.fade_cnt = 0;
			ver_str = "Ver:1.0.0";
			init_start_end();
			goto case 3;
		case 3:
			// logo_ptn_tbl has one entry, so logo_idx must be 0 whenever phase 3 runs.
			int[] logo_ptn_tbl = { 1 };
			image_ptn_set_name_png( app ,"set" ,1 ,null ,-1 ,logo_ptn_tbl[app.logo_idx] ,120 );
			app.logo_cnt = logo_cnt_tim[ app.logo_idx ];
			app.fade_cnt = 5;
			app.gamPha = 4;
			break;
		case 4://logo
			__setColor( app ,0xFFFFFF);
			_fillRect( 0 ,0 ,960 ,640 );
			clip_enable_flg = false;
			// The logo is stretched to 1136x640 starting at x=-88, so (1136-960)/2 = 88 pixels
			// overflow each side. Clipping is off only for this draw.
			SprReqSubF(shared_data.all_img[1] , -88, 0 , -1, -1 , -1 , -1 ,0 ,0
					, 1136f/Iget_image_width(1)  ,640f/Iget_image_height(1) ,0 ,-1  ,0 ,100 ,100 );
			clip_enable_flg = true;
			fillRectRGB( 0 ,0 ,960 ,640 ,(255*app.fade_cnt/5 & 0xFF)<<24 ,0x000000  ,1 );
			i3d_flush( app );
			// When logo_cnt reaches 0, the next phase comes from logo_pha_chg. A move to title
			// phase 5 also clears the screen black.
			if( app.logo_cnt==0 ) {
				app.gamPha = logo_pha_chg[ app.logo_idx ];
				app.logo_idx++;
				if( app.gamPha == 5 ) {
					__setColor( app ,0x000000);
					_fillRect( 0 ,0 ,960 ,640 );
					app.gamPha = 5;//タイトル
					app.genCnt = 0;
				}
			} else {
				// On the first logo frame, the character models and their shadows are loaded while
				// the logo is showing. sys_save[43] gives the model count, and a shadow
				// object is made only for objects that loaded.
				if( app.logo_cnt==logo_cnt_tim[ app.logo_idx ] ) {
					btl_chr_material_load();
					app.def_chr_obj_num = app.sys_save[43];
					for( int i=0;i<app.sys_save[43];i++ ) {
						GSYS.fbx_data_read( i ,"cha/cha0"+i );
						btl_chr_material_set( i );
						cha_btl_trans_obj_set( app, i, 0 );
						if( !app.shadow_use_flg && GSYS.cobj_data_obj[i]!=null ){
							GSYS.fbx_data_read( 36+i ,"cha/S" );
							GSYS.obj_parent_set( i ,36+i ,"shadow" );
						}
					}
				}
				sys_key_req( 14 ,-screen_ofx ,-screen_ofy ,screen_width ,screen_height ,1 ,2  );
				// A trigger once the fade-in is complete cuts the logo to its last 5 frames.
				// fade_cnt falls from 5 to 0 while logo_cnt is 5 or more, then rises again over
				// the last frames to fade out.
				if( app.fade_cnt==0 && (app.joyTrg & 0x4400)!=0 ) {
					app.logo_cnt = 5;
				}
				app.logo_cnt--;
				if( app.logo_cnt<5 ) {
					app.fade_cnt++;
				} else if(app.fade_cnt!=0){
					app.fade_cnt--;
				}
			}
			break;
		case 5:
			// Leaving the opening map, any pending btl_shouhi_agp_num is added to kakin_hensu[0],
			// saved at slot 6 and cleared before the kakin values are reloaded below. The title
			// images are then reset.
			if( app.map_op_del_flg ){
				if( app.btl_shouhi_agp_num != 0 ){
					sint_add( app ,app.kakin_hensu ,0 ,app.btl_shouhi_agp_num );
					data_idx_save_short( app ,app.kakin_hensu ,6 ,0 ,app.kakin_hensu.Length );
					app.btl_shouhi_agp_num = 0;
				}
				image_ptn_set_name_png( app ,"set1" ,39 ,null ,-1 ,25 ,120 );
				menu_bup_img_reset( app );
				app_image_load();
				app.map_op_del_flg = false;
			}
			game_q_save_data = -1;
			data_idx_load_short( app ,app.kakin_hensu , 6 ,app.kakin_hensu.Length*2 );
			shared_data.sys_window_flg = 4;
			app.joy_wait = 6;
			app.joyTrg = 0;
			app.selOpt = 0;//タイトル初期位置
			app.selOptSta = 0;
			snd_stop( app ,0 );
			snd_stop( app ,1 );
			voi_stop( app );
			ctl_img_free( app );
			btl_chr_img_init( app );
			map_chr_img_free( app );
			btl_voi_all_release();
			
			GSYS.game_btl_flg = false;
			
			app.fldNum = -1;
			app.plaNum = -1;
			app.startGameTime = app.suspendTime = 0;
			
			app.cur_col = 0;
			if( app.clr_save_flg!=0 ){
				app.clr_save_flg = 0;
			}

				if( icade_btn_data_init_chk() ){
					icade_btn_data_init();
				}
				icade_joy_data_work_set();

			// The title needs 1024*300 = 307200 bytes. When check_free_size returns 0, err_code 2
			// is set and the call returns while still in phase 5.
			if( check_free_size( app ,1024*300 )==0 ){
				shared_data.err_code = 2;
				return;
			}
			
			app.keep_data_chk_start = 0;

			// These title images fill slots 1, 2, 9, 3 and 10, which the quick load and the
			// difficulty confirmation delete again before leaving the title.
			image_ptn_set_name_png( app ,"set" ,1 ,title_new_ptn ,420 ,0 ,120 );
			image_ptn_set_name_png( app ,"set" ,2 ,null ,-1 ,3 ,120 );
			image_ptn_set_name_png( app ,"set" ,9 ,kumo03_ptn ,425 ,7 ,120 );
			image_ptn_set_name_png( app ,"set" ,3 ,null ,-1 ,10 ,120 );
			image_ptn_set_name_png( app ,"set" ,10 ,null ,-1 ,8 ,120 );

			app.title_bg_cnt = 0;
			app.title_bg_cnt2 = 0;
			app.title_bg_add = 32767;
			app.title_bg_add_hugo = 1;
			draw_title_init( app );
			
			app.logo_cnt = 0;
			app.fade_cnt = 5;
			for(int i=1;i<7;i++){
				layer_zoom[i] = 1f;
			}
			app.bk_layer_zoom=0f;
			app.game_load_flg = 0;
			app.kakin_shop_flg = 0;
			app.review_flg = 0;
			app.kakin_jump_flg = 0;
			menu_ret_cancel_flg = 0;
			chr_draw_scale_half_flg = 0;
			back_enable_flg = 1;
			cock_half_wait_init( app );
			// A full collection runs after the images and voices are freed and before the title
			// starts its own loading.
			System.GC.Collect( );
			System.GC.WaitForPendingFinalizers( );
			app.now_loading_type = 0;
			app.menu_pos_add_x = 0;
			app.menu_pos_spd_x = 0;
			app.soft_key_ret_hide = 0;
			app.zukan_jump_flg = 0;
			app.kakin_gatya_flg = 0;
			menu_work_init();
			_titleSelNum = -1;

			goto case 6;
		case 6:
			game_q_save_flg = 1;
			game_q_save_data = -1;
			int v;
			int selPos;
			selPos = v = 0;
			app.ttlDsp = 0;
			app.worpWalk = 0;
			app.mini_map_wait = 0;
			app.mini_map_pos = 255;

			int chk_sum;
			chk_sum = 0;
			
			save_item_make( app );
			// ttlDsp becomes 1 when any of the 10 save entries built by save_item_make has a
			// non-zero first value. The default cursor then moves to 2.
			for( int i=0;i<10;i++) {
				if(app.sav_tmp_dat[i][0]!=0) {
					chk_sum = 1;
					break;
				}
			}
			if(chk_sum!=0) {
				app.ttlDsp = 1;
				v = 2;
				selPos=2;
			}

			sel_ctrl_init( app ,0 ,v ,5 );
			// A _titleSelNum of -1 means this is the first visit. The cursor then goes to 2 when
			// save data exists, or to 1 when a quick save exists. Later visits restore the last
			// chosen entry.
			if( _titleSelNum==-1 ){
				if( isThereSaveData() ){
					app.selNum = selPos=2;
				}else if( quick_save_chk( app )!=0 ){
					app.selNum = selPos=1;
				}
			}else{
				app.selNum = _titleSelNum;
			}
			
			if( app.sys_save[101] != 0 ){
				icade_active = true;
			}else{
				icade_active = false;
			}
			icade_key_csr_init();

			app.endFlg = 0;
			app.genFlg = 0;
			app.genCnt = 0;
			app.sftKeyChg = 0;
			app.sftKeyChg2 = 0;
			app.taiken_save_flg = 0;
			app.efe_wait_pha = 0;
			app.efe_wait_worp_x = -1;
			app.debComIdx = 0;
			app.bk_bgm = 1;
			app.bk_gamPha = 6;
			app.gamPha = 7;
			app.keep_data_chk_start = 0;
			shared_data.sys_window_flg = 16;
			shared_data.key_spr_not_draw = 1;
			app.menu_act_time = 0;
			gctrl_game_init( app );
			app.review_flg = 0;
			movie_loop_cnt = Time.realtimeSinceStartup;
			app.mnuFlg = 0;
			
			app.efe_end_next_pha = 0;
			
			// The menu list holds entry ids. With a quick save it is 0 to 5. Without one, id 1 is
			// dropped to leave 0,2,3,4,5, so a cursor on id 2 must become list index 1.
			if( quick_save_chk( app )!=0 ){
				app.have_item_list[0] = 0;
				app.have_item_list[1] = 1;
				app.have_item_list[2] = 2;
				app.have_item_list[3] = 3;
				app.have_item_list[4] = 4;
				app.have_item_list[5] = 5;
				app.have_item_list_max = 6;
			}else{
				app.have_item_list[0] = 0;
				app.have_item_list[1] = 2;
				app.have_item_list[2] = 3;
				app.have_item_list[3] = 4;
				app.have_item_list[4] = 5;
				app.have_item_list_max = 5;
				if( selPos!=0 ){
					selPos=1;
				}
			}
			app.itemIdxSta = 0;
			app.itemIdx = 0;
			dram_roll_init( 0 ,1 ,300 ,262 ,app.have_item_list ,null ,null ,300 ,60 ,app.have_item_list_max ,5 ,selPos-2 ,2 );
			
			goto case 7;

		case 240:
			goto case 7;
		case 7:
			// When CSteamBridge.CheckCrack returns non-zero, it is reset and a login message is
			// logged and shown in a dialog. bk_gamPha is set to 240, which runs as phase 7.
			if( CSteamBridge.CheckCrack() != 0 ){
				CSteamBridge.ResetCrack();
				if( japan ){
					Debug.LogError("スチームにログインして下さい。");
					dialog(app ,"スチームにログインして下さい。");
				}else{
					Debug.LogError("Please log in to Steam.");
					dialog(app ,"Please log in to Steam.");
				}
				app.bk_gamPha = 240;
			}

			// -1 means the quick save has not been checked yet. It is resolved once per title
			// entry to 1 or 0.
			if( game_q_save_data==-1 ){
				game_q_save_data = 0;
				if( quick_save_chk( app ) != 0 ){
					game_q_save_data=1;
				}
			}
			
			shared_data.enable_vol = 1;
			app.btl_jump = app.title_jump = 0;
			app.kakin_jump_flg = 0;
			app.sync_time = 90;
			bgm_req( app ,1 );

			__setColor( app ,0x0C0037 );
			
			draw_title( app );
			
			i3d_flush( app );
			int cds;
			int sel_done = 0;
			__setColor( app ,0xFFFF00 );
			setHutiColor( app ,0 );
			int wsub;
			wsub = 0;
			// logo_cnt -1 means the scrolling menu is live. Otherwise only the key area is
			// requested, and wsub 1 blocks selection on that call. The select trigger then sets
			// logo_cnt to -1.
			if( app.logo_cnt==-1 ) {
				if(app.selNum<6){
					app.itemIdx = dram_item_list_ctrl( app ,0 ,app.joyCnt );
				}
				dram_area_set( 0 ,330 ,353 ,280 ,303 ,400 ,362 );
				dram_roll_item_draw( app ,0 ,330 ,353 ,ref app.itemIdxSta ,0 ,1 );
			} else {
				wsub = 1;
				sys_key_req( 10 ,-screen_ofx ,-screen_ofy ,screen_width ,screen_height ,1 ,2  );
				if( (app.joyTrg & _KEY_DIR_SELECT)!=0 ) {
					app.logo_cnt = -1;
				}
			}

			if( app.menu_act_time==0 ){
				// A choice is taken only when no menu animation is running. It comes either from
				// endFlg, or from a select trigger on a live menu that is not fading. The list
				// index is turned into an entry id through have_item_list. Choosing id 2 with no
				// save entry shown sets cds to 2, so nothing happens and sel_done still stops the
				// fade code.
				if(app.endFlg!=0 || (app.selNum<6 && (app.joyTrg & _KEY_DIR_SELECT)!=0 && app.fade_cnt==0 && wsub==0) ){
					cds = 0;
					
					if( (app.joyTrg & _KEY_DIR_SELECT)!=0 ){
						app.selNum = app.have_item_list[app.itemIdx];
						if( app.selNum == 2 && app.ttlDsp==0 ){
							cds = 2;
						}
					}
					if( touch_mode!=0 && cds==1 ){
						cds = 0;
					}
					if(cds==0) {
						
						_setSoftLabel(app,1,"");
						app.sftKeyChg2 = -1;
						app.sftKeyNum2 = 0;
						_setSoftLabel(app,0,"");
						app.sftKeyChg = -1;
						app.sftKeyNum = 0;
						app.joy_wait = 2;
						snd_req_sub( app, 22, 1 );
						app.continue_flg = 0;
						app.con_mst_flg = 0;
						app.worpFlg = 0;
						app.efe_draw_flg = 0;

						_titleSelNum = app.selNum;

						// Id 1 stops the audio, deletes the title images, loads the quick save and
						// returns at once. Ids 3, 4 and 2 open options, help and the load menu
						// with title_jump set. Id 5 sets game_end_flg and returns to phase 6. Id
						// 0, the only id left, goes to difficulty select.
						if(app.selNum==1){
							bgm_stop( app );
							snd_stop( app ,0 );
							image_delete( app ,1 );
							image_delete( app ,2 );
							image_delete( app ,9 );
							image_delete( app ,3 );
							image_delete( app ,10 );
							game_load( app ,3 );
							app.not_flip_cnt = 2;
							return;
						}else if(app.selNum==3) {
							app.sftKeyChg = 0;
							app.selOpt = 0;//タイトル初期位置
							app.selOptSta = 0;
							app.gamPha = 17;
							app.selMnu = 10;
							app.title_jump = 1;
							app.selSys = app.selGrp = 4;
						}else if(app.selNum==4) {
							app.help_idx = app.help_sub_idx = 0;
							app.help_idx_sta = 0;
							app.sftKeyChg = 0;
							app.selMnu = 10;
							app.gamPha = 14;
							app.title_jump = 1;
							app.selSys = app.selGrp = 3;
						}else if(app.selNum==2) {
							app.gamPha = 20;
							app.selMnu = 10;
							app.title_jump = 1;
							app.selSys = app.selGrp = 1;
						}else if(app.selNum==5) {
							app.joyTrg = 0;
							app.joy = 0;
							gameLibWork.game_end_flg = 1;
							app.joy_wait = 3;
							app.selNum = 5;
							app.gamPha = 6;
							app.title_jump = 1;
						}else{
							app.gamPha = 57;
							app.sftKeyChg = 3;
							icade_key_csr_init();
							sel_ctrl_init(app, 1, 1, 2 );
						}
					}else if(cds==1) {
						snd_req_sub( app, 21, 1 );
					}
					sel_done = 1;
				}
			}

			if( sel_done==0 ){
				if(app.fade_cnt==0) {
					snd_on_off_chk( app );
				}

				// 0 and 9999 both mean no fade. A positive count fades in, with alpha 255*n/5 as
				// it falls to 0. A negative count darkens: for example, -2 gives alpha 153, then
				// -1 gives 204, and reaching 0 becomes 9999 so the fade does not restart.
				if( app.fade_cnt!=0 && app.fade_cnt!=9999 ){
					if( app.fade_cnt>0 ){
						str_canvas_flush();
						fillRectRGB( 0 ,0 ,960 ,640 ,(255*app.fade_cnt/5 & 0xFF)<<24 ,0x000000  ,1 );
						i3d_flush( app );
						app.fade_cnt--;
					}else{
						str_canvas_flush();
						fillRectRGB( 0 ,0 ,960 ,640 ,(255*(5+app.fade_cnt)/5 & 0xFF)<<24 ,0x000000  ,1 );
						i3d_flush( app );
						app.fade_cnt++;
						if(app.fade_cnt==0) app.fade_cnt=9999;
					}
				}
			}

			if( app.menu_act_time!=0 ){
				title_menu_back( app );
				title_menu_back_end( app );
			}
			break;
		case 57:
			bgm_req( app ,1 );
			app.selNum = icade_key_csr_get( app.selNum );
			
			__setColor( app ,0x0C0037 );
			
			draw_title( app );

			if( japan )
			{
				draw_ptn_key_sub( app, "ＥＡＳＹ", 30, 385, 202, 72, 14, 0, app.selNum, 0 );
				draw_ptn_key_sub( app, "ＮＯＲＭＡＬ", 255, 385, 202, 72, KEY_DIR_1, 1, app.selNum, 0 );
				draw_ptn_key_sub( app, "ＨＡＲＤ", 480, 385, 202, 72, KEY_DIR_2, 2, app.selNum, 0 );
				draw_ptn_key_sub( app, "ＨＥＬＬ", 705, 385, 202, 72, KEY_DIR_3, 3, app.selNum, 0 );
				fillRectRGB( -screen_ofx ,480 +screen_ofy ,screen_width ,160 ,unchecked((int)0xCC000000) ,-1 ,1 );
				__setColor( app ,0xFFF726 );
				drawStringCenter( "難易度を選択してください。" , 480 ,490+screen_ofy );
				__setColor( app ,0xFFFFFF );
				drawStringCenter( "ＥＡＳＹ: 初心者向けで、敵が弱めです。" , 480 ,520+screen_ofy );
				drawStringCenter( "ＮＯＲＭＡＬ: 敵の強さがバランス良く設定されています。" , 480 ,550+screen_ofy );
				__setColor( app ,0xFF8899 );
				drawStringCenter( "ＨＡＲＤ: 敵が強く、獲得経験値なども少し高めです。" , 480 ,580+screen_ofy );
				__setColor( app ,0xFF3344 );
				drawStringCenter( "ＨＥＬＬ: 上級者向けでとても敵が強く、獲得経験値なども高いです。" , 480 ,610+screen_ofy );
			}else{
				draw_ptn_key_sub( app, "Easy", 30, 385, 202, 72, 14, 0, app.selNum, 0 );
				draw_ptn_key_sub( app, "Normal", 255, 385, 202, 72, KEY_DIR_1, 1, app.selNum, 0 );
				draw_ptn_key_sub( app, "Hard", 480, 385, 202, 72, KEY_DIR_2, 2, app.selNum, 0 );
				draw_ptn_key_sub( app, "Expert", 705, 385, 202, 72, KEY_DIR_3, 3, app.selNum, 0 );
				fillRectRGB( -screen_ofx ,480 +screen_ofy ,screen_width ,160 ,unchecked((int)0xCC000000) ,-1 ,1 );
				__setColor( app ,0xFFF726 );
				drawStringCenter( "Please select a difficulty." , 480 ,490+screen_ofy );
				__setColor( app ,0xFFFFFF );
				drawStringCenter( "Easy: This mode is for players new to the RPG genre." , 480 ,520+screen_ofy );
				drawStringCenter( "Normal: This mode provides a good balance and challenge." , 480 ,550+screen_ofy );
				__setColor( app ,0xFF8899 );
				drawStringCenter( "Hard: This mode increases enemy strength, but also the rewards." , 480 ,580+screen_ofy );
				__setColor( app ,0xFF3344 );
				drawStringCenter( "Expert: This mode is not for the faint of heart." , 480 ,610+screen_ofy );
			}
			// Pressing the button already under the cursor confirms it, and pressing another only
			// moves the cursor with sound 21. In touch mode any of the four buttons confirms at
			// once.
			if( (app.joyTrg & 0x3C000)!=0 ){
				int others = 0;
				if( (app.joyTrg & _KEY_DIR_0)!=0 ){
					if(app.selNum!=0) {
						app.selNum = 0;
						shared_data._selNum = 0;
						others=1;
					}
				}else if( (app.joyTrg & _KEY_DIR_1)!=0 ){
					if(app.selNum!=1) {
						app.selNum = 1;
						shared_data._selNum = 1;
						others=1;
					}
				}else if( (app.joyTrg & _KEY_DIR_2)!=0 ){
					if(app.selNum!=2) {
						app.selNum = 2;
						shared_data._selNum = 2;
						others=1;
					}
				}else if( (app.joyTrg & _KEY_DIR_3)!=0 ){
					if(app.selNum!=3) {
						app.selNum = 3;
						shared_data._selNum = 3;
						others=1;
					}
				}
				if( touch_mode!=0 && others==1 ){
					others=0;
				}
				if(others==0){
					snd_req_sub( app, 22 ,1 );
					snd_stop( app ,0 );
					image_delete( app ,1 );
					app.sync_time = 33;
					image_delete( app ,2 );
					image_delete( app ,9 );
					image_delete( app ,3 );
					image_delete( app ,10 );
					
					__setColor( app ,0x000000);
					_fillRect( 0 ,0 ,960 ,640 );
					// On confirm, the game data is initialized and the difficulty is stored in
					// scr_flg[140] and sys_save[25] and saved. Phase 11 then loads the map given
					// by scr_hensu[260]. Soft key 1 instead returns to the title menu.
					game_data_init( app );
					
					app.scr_flg[140] = (sbyte)app.selNum;
					app.sys_save[25] = app.scr_flg[140];
					data_idx_save( app ,app.sys_save , 0 ,0 , 256 );
					app.map_name_idx = app.scr_hensu[260];
					app.map_name_cancel = 0;
					app.battle_flg = false;
					app.jskl_set_flg = false;
					app.sftKeyChg = 0;
					app.gamPha = 11;
					icade_key_csr_init();
					app.genCnt = 0;
					app.genFlg = 0;
					app.image_ptn[1] = get_ply_ptn( app ,app.scr_hensu[269] );
					app.startGameTime = currentTimeMillis();
					app.suspendTime = 0;

					msg_rireki_init( app );

				} else if(others==1) {
					snd_req_sub( app, 21, 1 );
				}
			}else if( (app.joyTrg & _KEY_DIR_SOFT1)!=0 ){
				snd_req_sub( app, 22 ,1 );
				app.gamPha = 6;
				app.sftKeyChg = 0;
			}
			cock_waku_draw( app ,0 );
			break;
		case 42:
			app.gamPha = 43;
			app.proPha = 0;
			goto case 43;
		case 43:
			int _tempbai;
			// draw_pos_bai_flg is cleared for the prologue and restored at the end of the phase.
			// Holding select advances genCnt by 8 per call instead of 1, fast-forwarding the
			// scroll.
			_tempbai = draw_pos_bai_flg;
			draw_pos_bai_flg = 0;
			snd_on_off_chk( app );
			__setColor( app ,788026 );
			_fillRect( 0 ,0 ,960 ,640 );
			sys_key_req( 10 ,-screen_ofx ,-screen_ofy ,screen_width ,screen_height ,1 ,2 );
			
			if( (app.joy & _KEY_DIR_SELECT)!=0 ){
				app.genCnt+=8;
			}else{
				app.genCnt++;
			}
			switch( app.proPha ){
			// proPha 0 starts the music and effect 13 and then moves to 5. There, once bit 0x80 of
			// efe_draw_flg is set, genCnt and pro_str_idx are reset for the scroll.
			case 0 :
				bgm_req( app ,8 );
				app.proPha = 5;
				app.pro_fill_ht = 40;
				efe_set( app ,13 ,10 ,0 ,0 ,0 );
				goto case 5;
			case 5 :
				SprReqSubF(shared_data.all_img[1] , -88, -64 , -1, -1 , -1 , -1 ,0 ,0
						, 1136f/Iget_image_width(1) ,768f/Iget_image_height(1) ,0 ,-1  ,0 ,100 ,100 );
				disp_efe_ctrl( app );
				if( (app.efe_draw_flg & 0x80)!=0 ){
					app.genCnt = 0;
					app.pro_str_idx = -9;
					app.proPha++;
				}else{
					efe_draw( app );
				}
				break;
			case 6 :
				SprReqSubF(shared_data.all_img[1] , -88, -64 , -1, -1 , -1 , -1 ,0 ,0
						, 1136f/Iget_image_width(1) ,768f/Iget_image_height(1) ,0 ,-1  ,0 ,100 ,100 );
				setClipPush();
				setClip( 0, 115 ,960 ,429 );
				// A new text line appears every 26 frames. pro_str_idx starts at -9, so
				// the first lines enter from below, and any index outside the string table is
				// skipped.
				if( app.genCnt>=(app.pro_str_idx+10)*26 ){
					app.pro_str_idx++;
				}
				// The clip window spans y 115 to 544. The index first reaches 0 at the eighth
				// step, when genCnt reaches 208. That first line then enters at slot i=8,
				// y=(64+208-genCnt%26)*2, moving up 2 pixels per call from 544 to 494. Each
				// entry's first field is parsed as a col_tbl index.
				for(int i=0;i<9;i++){
					if( japan ) {
						if( i+app.pro_str_idx<0 || i+app.pro_str_idx>=prologue2_str.Length )continue;
						int n;
						n = int.Parse(prologue2_str[i+app.pro_str_idx][0]);
						__setColor( app, col_tbl[n] );
						drawString_sub( app, prologue2_str[i+app.pro_str_idx][1] ,480 ,(64+i*26-app.genCnt%26)*2 ,1 );
					} else {
						if( i+app.pro_str_idx<0 || i+app.pro_str_idx>=e_prologue2_str.Length )continue;
						int n;
						n = int.Parse(e_prologue2_str[i+app.pro_str_idx][0]);
						__setColor( app, col_tbl[n] );
						drawString_sub( app, e_prologue2_str[i+app.pro_str_idx][1] ,480 ,(64+i*26-app.genCnt%26)*2 ,1 );
					}
				}
				setClipPop();
				// The prologue ends once the scroll has gone 8 line heights past the last line,
				// plus 30 extra frames.
				if( (japan && (app.genCnt>(prologue2_str.Length+8)*26+30))
				 || (!japan && (app.genCnt>(e_prologue2_str.Length+8)*26+30)) ){
					app.proPha = 7;
					efe_set( app ,14 ,10 ,0 ,0 ,0 );
				}
				break;
			// proPha 7 waits for fade effect 14 to finish before clearing the screen, deleting
			// image 1 and stopping the sound.
			case 7 :
				SprReqSubF(shared_data.all_img[1] , -88, -64 , -1, -1 , -1 , -1 ,0 ,0
						, 1136f/Iget_image_width(1) ,768f/Iget_image_height(1) ,0 ,-1  ,0 ,100 ,100 );
				disp_efe_ctrl( app );
				if( (app.efe_draw_flg & 0x80)!=0 ){
					__setColor( app ,0x00 );
					_fillRect( 0 ,0 ,960 ,640 );
					image_delete( app ,1 );
					// A zero scr_hensu[90] goes to phase 44. A non-zero value goes
					// straight to map loading and hides the map name.
					if( app.scr_hensu[90]==0 ){
						app.gamPha = 44;
						app.sftKeyChg = 18;
						app.sftKeyChg2 = 0;
					}else{
						app.gamPha = 11;
						app.scr_flg[60] = 1;
						app.scr_hensu[88] = 99;
						app.map_name_cancel = 1;
					}
					app.efe_draw_flg = 0;
					snd_stop( app ,0 );
					app.sftKeyChg = 0;
				}else{
					efe_draw( app );
				}
				break;
			// proPha 8 does the same cleanup without waiting for an effect and always goes to map
			// loading.
			case 8 :
				__setColor( app ,0x00 );
				_fillRect( 0 ,0 ,960 ,640 );
				image_delete( app ,1 );
				app.gamPha = 11;
				app.efe_draw_flg = 0;
				snd_stop( app ,0 );
				app.sftKeyChg = 0;
				break;
			}
			draw_pos_bai_flg = _tempbai;
			break;
		case 44://end
			__setColor( app ,0x00 );
			
			_fillRect( 0 ,0 ,960 ,640 );
			msg_window_draw( app ,-screen_ofx,480+screen_ofy , 0 );
			setFont( 0 ,32 );
			__setColor( app, 0xFFFFFF );
			if( japan ){
				drawStringCenter( "クリアデータをセーブすると「◆」マークがつきます。" ,480  ,480+screen_ofy+26 );
				drawStringCenter( "このセーブデータをロードすると" ,480  ,480+screen_ofy+26+42 );
				drawStringCenter( "新たなお話の展開があるかもしれません。"  ,480  ,480+screen_ofy+26+84 );
			}else{
				drawStringCenter( "Saving the Clear Data will cause a ◆ mark to appear" ,480  ,480+screen_ofy+26 );
				drawStringCenter( "next to the Save Data. Loading this Save Data will"  ,480  ,480+screen_ofy+26+42);
				drawStringCenter( "allow for a new ending!"  ,480  ,480+screen_ofy+26+84);
			}
			setFont( 0 ,24 );
			// The prompt arrow bobs through 0 to 4 pixels, moving every 4 calls of sysTim.
			draw_ptn( app, 281 ,894+screen_ofx ,480+104-12+screen_ofy+app.sysTim/4%5 );
			sys_key_req( 10 ,-screen_ofx ,-screen_ofy ,screen_width ,screen_height ,1 ,2  );
			// Confirming records clear data with clear_save_make, saves sys_save[19]=1 and opens
			// the save menu with clr_save_flg set.
			if( (app.joyTrg & _KEY_DIR_SELECT)!=0 ){
				snd_req_sub( app, 22 ,1 );
				app.gamPha = 24;
				app.clr_save_flg = 1;
				app.title_jump = 1;
				clear_save_make( app );// ここでクリアを保存する
				app.sys_save[19] = 1;
				data_idx_save( app ,app.sys_save , 0 ,0 , 256 );
				app.sftKeyChg = 9;
			}
			break;
		case 20://read
			menu_load_init( app );
			goto case 21;
		// menu_load_ctrl may change gamPha, so drawing happens only while the phase is still 21.
		// The same guard is used for the save, help, option and review menus below.
		case 21:
			draw_title( app );
			menu_load_ctrl( app );
			if( app.gamPha == 21 ){
				title_menu_back( app );
				if( app.menu_act_time != 0|| app.title_menu_end_flg==0 ){
					menu_load_draw( app );
				}
				title_menu_back_end( app );
				if( app.title_jump!= 0){
					cock_waku_draw( app ,0);
				}
			}
			break;
		case 24:
			menu_save_init( app );
			goto case 25;
		case 25:
			__setColor( app ,0x00 );
			_fillRect( 0 ,0 ,960 ,640 );
			menu_save_ctrl( app );
			if( app.gamPha == 25 ){
				title_menu_back( app );
				if( app.menu_act_time != 0|| app.title_menu_end_flg==0 ){
					menu_save_draw( app );
				}
				title_menu_back_end( app );
				if( app.title_jump!= 0 || app.clr_save_flg!=0 || app.taiken_save_flg!=0 ) cock_waku_draw( app ,0 );
			}
			break;
		case 11:
			// Phase 11 frees the map resources and arms loader mode 2. The next calls run the
			// staged loader at the top until it finishes, and only then does phase 12 run.
			ctl_img_free( app );
			btl_chr_img_init( app );
			btl_voi_all_release();
			map_chr_img_free( app );
			
			image_delete( app ,50 );
			image_delete( app ,51 );
			image_delete( app ,57 );
			image_delete( app ,11 );
			image_delete( app ,49 );
			
			// When continuing with scr_flg[60] at 0, the warp walk is cleared and efe_wait_pha is
			// set to 2.
			if( app.continue_flg != 0 && app.scr_flg[60]==0 ) {
				app.worpWalk = 0;
				app.efe_wait_pha = 2;
			}

			app.get_res_mode = 2;
			app.get_res_mode_idx = 0;
			app.draw_gage_len = 0;
			
			app.gamPha = 12;
			app.sftKeyChg = 0;
			app.bk_sftKeyChg = app.bk_sftKeyChg2 = -1;
			app.niku_reset_cancel_flg = 0;
			shared_data.key_spr_not_draw = 0;
			app.sub_cock_draw_cancel_flg = 0;
			app.game_load_flg = 0;
			layer_zoom[1] = 1f;
			
			GSYS.res_unload_req_flg = 1;

			// Collecting again after WaitForPendingFinalizers also frees objects that were kept
			// alive only by their finalizers.
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
			
			key_buf_clear();
			if( app.scr_flg[101]==2 ){
				__setColor( app ,0xFFFFFF);
			}else{
				__setColor( app ,0x000000);
			}
			_fillRect( 0 ,0 ,960 ,640 );

			coroutine_make_flg = 1;
			break;
		case 12:
			layer_zoom[1] = 1f;
			if( app.scr_flg[101]==2 ){
				__setColor( app , 0xFFFFFF);
			}else{
				__setColor( app , 0x000000);
			}
			_fillRect( 0 ,0 ,960 ,640 );

			if( app.scr_flg[101]==0 ){
				draw_now_loading( app ,app.sysTim ,icade_col_par_get( 0 ) );
			}
			
			// Phase 12 keeps showing the loading screen until the coroutine requested in phase 11
			// has cleared both coroutine_pha and coroutine_make_flg. The field then starts at
			// phase 13.
			if( coroutine_pha == 0 && coroutine_make_flg==0 ){
				GSYS.route_ctrl_init( 1 );
				zoom_tx = zoom_ty = -1;
				app.gamPha = 13;
				app.scr_flg[28] = 16;
				app.scr_flg[63] = 0;
				app.now_loading_type = 0;
				
				cel_move_cnt = 4;

				nuru_chk_tbl = nuru_chk_tbl_base;
				map_bgm_req_set(app);
				
				wep_work_err_chk( app );
			}
			
			shared_data.sys_window_flg = 16;
			break;
		case 32://battle
			pha_btl_ini( app );
			GSYS.route_ctrl_init( 1 );
			zoom_tx = zoom_ty = -1;
			ply_next_pos_init( app );
			break;
		case 49://戦闘リトライ
			pha_btl_retry_ini( app );
			break;
		case 33:
			pha_btl_ini_map( app );
			break;
		case 52:
			pha_btl_ini_map2( app );
			break;
		case 75:
			char_font_set( app ,16 );
			__setColor( app ,0x000000);
			_fillRect( 0 ,0 ,960 ,640 );
			draw_now_loading( app ,app.sysTim ,icade_col_par_get( 0 ) );
			// Phase 75 repeats the font set for 6 calls, counted by ply_fbx_load_idx, before the
			// battle setup continues in phase 76.
			app.ply_fbx_load_idx++;
			if( app.ply_fbx_load_idx>=6 ){
				app.gamPha = 76;
				app.ply_fbx_load_idx = 0;
			}
			break;
		case 76:
			pha_btl_ini2( app );
			break;
		case 77:
			pha_btl_ini3( app );
			break;
		case 34:
			pha_btl( app );
			break;
		case 13://フィールド
			player_move_flg = 0;
			shared_data.sys_window_flg |= 16;
			snd_on_off_chk( app );
			app.sync_time = 33;
			// While the message history is shown, the script does not run. Draw bits 8 and 512 are
			// cleared while an effect of type 1 to 3 plays, or while effect requests exceed
			// tefe_lock_cnt, unless mov_next_flg is set.
			if(app.rireki_disp_flg!=0){
				app.cptDrw |= app.msgFlg;
				if( (app.efe_draw_flg & 0x7f)==2 || (app.efe_draw_flg & 0x7f)==3 || (app.efe_draw_flg & 0x7f)==1 || (shared_data.effect_req_cnt>app.tefe_lock_cnt && app.gamPha!=64) ){
					if( !app.mov_next_flg ) app.cptDrw &= ~(8|512);
				}
				if( app.scr_msg_wait== 2){
					if( app.uin_cnt>0 ){
						app.uin_cnt_copy = app.uin_cnt;
					}
					app.uin_cnt = 0;
				}
				if( app.scr_msg_wait== 3 || app.scr_msg_wait== 4){
					cptDraw_clr( app, app.bup_not_clr );
				}
			}else{
				// Route movement runs only with no script lock, no message wait, no running effect
				// (or a finished one) and no menu open. Every other case resets the route and the
				// queued target, so the player stops.
				if( !Scr_lock_chk( app ) && app.scr_msg_wait==0 ){
					if( app.efe_draw_flg==0 || (app.efe_draw_flg & 0x80)!=0 ){
						if( app.mnuFlg == 0 ){
							GSYS.route_ctrl_exec();
							
							if( app.sys_save[31] == 0 ){
								app.key_pad_chg_draw = 1;
							}
							
							// 自動回復スキルの処理及び描画
							if(app.heal_auto_pha!=0) { // 自動回復スキルが有効なら
								GSYS.route_ctrl_init( 1 ); // プレイヤー移動初期化
								ply_next_pos_init( app );
								zoom_tx = zoom_ty = -1;
							}
						}else{
							GSYS.route_ctrl_init( 1 );
							ply_next_pos_init( app );
						}
					}else{
						GSYS.route_ctrl_init( 1 );
						ply_next_pos_init( app );
					}
				}else{
					GSYS.route_ctrl_init( 1 );
					ply_next_pos_init( app );
				}
				run_scr( app );
				// A load started during run_scr skips paint_scr and the end check for this call.
				if( app.game_load_flg != 0){
					app.game_load_flg = 0;
					break;
				}

				// sync_time is 90 while a menu or any cptDrw bit in 5128 is active. It is 60
				// during a script lock or message wait, and otherwise keeps the 33 set above.
				if( app.mnuFlg!= 0 || (app.cptDrw&5128) !=0 ){
					app.sync_time = 90;
				}else if(Scr_lock_chk( app ) || app.scr_msg_wait!=0 ) {
					app.sync_time = 60;
				}
			}
			paint_scr( app );
			// ゲーム終了処理
			game_end_chk( app );
			
			// cock_half_wait counts idle frames up to 40 while there is no movement input.
			// Any movement input or queued target resets it.
			if( player_move_flg==0 && shared_data.key_deg==-1 && !icade_move_key_on() ){
				if( app.cock_half_wait<40 ){
					app.cock_half_wait++;
				}
			}else if( shared_data.key_deg!=-1 || icade_move_key_on() || app.ply_next_pos_x>=0 || app.ply_next_pos_y>=0 ){
				app.cock_half_wait = 0;
			}
			break;
		case 47:
			pha_btl_end_ini( app );
			break;
		case 37:
			pha_btl_end( app );
			break;
		case 71:
			__setColor( app ,0x000000);
			_fillRect( 0 ,0 ,960 ,640 );
			// Phase 71 shows loading frames while genCnt counts down. It then sets the map
			// characters, commits any pending btl_shouhi_agp_num as in phase 5, restores a saved
			// layer zoom and returns to the field.
			if( app.genCnt>0){
				app.genCnt--;
				draw_now_loading( app ,app.sysTim ,icade_col_par_get( 0 ) );
			} else {
				map_chr_img_set( app ,app.scr_hensu[299] );
				
				// When leaving the opening map, the font set depends on map scr_hensu[299]: ≤3
				// uses flag 32, otherwise flag 64.
				if( app.map_op_del_flg ){
					if( app.scr_hensu[299]<=3 ){
						char_font_set( app ,32 );
					}else{
						char_font_set( app ,64 );
					}
					app.map_op_del_flg = false;
				}
				if( app.scr_hensu[261]==2 ){
					app.scr_hensu[261] = 0;
					efe_set( app ,13 ,5 ,0 ,0 ,0 );
				}
				
				app.mnuFlg = 0;
				app.selMnu = 0;
				app.map_rewrite_flg = 1;
				app.gamPha = 13;
				app.bk_gamPha = 13;
				shared_data.sys_window_flg &= ~0x20;
				shared_data.key_spr_not_draw = 0;
				if( app.bk_layer_zoom!=0f ){
					layer_zoom[1] = app.bk_layer_zoom;
					app.bk_layer_zoom = 0f;
				}
				key_buf_clear();
				if( app.btl_shouhi_agp_num != 0 ){
					sint_add( app ,app.kakin_hensu ,0 ,app.btl_shouhi_agp_num );
					data_idx_save_short( app ,app.kakin_hensu ,6 ,0 ,app.kakin_hensu.Length );
					app.btl_shouhi_agp_num = 0;
				}
				break;
			}
			break;
		case 38:
			app.gamPha = 39;
			app.genCnt = 0;
			app.sftKeyChg = 0;
			app.sftKeyChg2 = 0;
			app.q_active = 0;
			app.q_active2 = 0;
			goto case 39;
		case 39:
			shared_data.sys_window_flg = 16;
			snd_on_off_chk( app );
			app.genCnt++;

			// The menu becomes active only on the sixth call of phase 39. The shown total adds the
			// not yet committed btl_shouhi_agp_num to kakin_hensu[0].
			if( app.q_active == 0 && app.genCnt>5 ){
				app.q_active = 1;
				app.selAsk = 0;
				app.q_selAsk = 0;
			}

			__setColor( app ,0x000000);
			_fillRect( 0 ,0 ,960 ,640 );
			req_flush(1);
			g2d_req_init( 1f );
			__setColor( app ,0xFFFFFF);
			setFont( 0 ,32 );
			if( japan ){
				if( app.q_active2==0 ) {
					_drawStringWidthCenter( "ゲームオーバー" ,480 ,188+app.fonty );
				}
				_drawStringWidthCenter( "現在の所持ＡＭＰ："+(sint_get(app,app.kakin_hensu,0)+app.btl_shouhi_agp_num) ,480 ,428 +app.fonty );
			}else{
				if( app.q_active2==0 ) {
					_drawStringWidthCenter( "Game Over" ,480 ,188+app.fonty );
				}
				_drawStringWidthCenter( "Current AMP: "+(sint_get(app,app.kakin_hensu,0)+app.btl_shouhi_agp_num) ,480 ,428 +app.fonty );
			}
			if(app.llboss_death_flg){
				if( japan ){
					_drawStringWidthCenter("※ネメシスが倒れたので、途中から再開は出来ません。",480,490+app.fonty);
				} else {
					_drawStringWidthCenter("※Nemesis was swoon, so cannot continue battle.",480,490+app.fonty);
				}
			}
			
			setFont( 0 ,24 );
			if( app.q_active == 1 ){
				// q_select runs while no confirmation is open or while an effect is running.
				// q_active2 values 1 to 3 pick which confirmation text is shown.
				if( app.q_active2 == 0 || app.efe_draw_flg!=0 ){
					q_select( app );
				}

				if( app.q_active2 != 0 ){
					int hito;
					hito = 0;
					setFont( 0 ,30 );
					int fif;
					fif = 48;
					if( app.q_active2==1 ){
						if( japan ){
							_drawStringWidthCenter( "１００ＡＭＰを消費し、途中から戦闘を再開します。",480 ,126+app.fonty );
						}else{
							_drawStringWidthCenter( "Using 100 AMP will resume the previous battle.",480 ,126+app.fonty );
						}
					}else if( app.q_active2==2 ){
						if( japan ){
							_drawStringWidthCenter( "この戦闘の始めから再挑戦します。",480,126+app.fonty );
							__setColor( app ,0xFF0000);
							_drawStringWidthCenter( "※この戦闘で得た経験値やアイテムは全て失われます。",480,126+fif*2+app.fonty );
							__setColor( app ,0xFFFFFF);
						}else{
							_drawStringWidthCenter( "Retry",480,126+app.fonty );
							__setColor( app ,0xFF0000);
							_drawStringWidthCenter( "※All experience and items gained in this battle will be lost.",480,126+fif*2+app.fonty );
							__setColor( app ,0xFFFFFF);
						}
					}else if( app.q_active2==3 ){
						if( japan ){
							_drawStringWidthCenter( "タイトルへ戻ります。",480,126+app.fonty );
							__setColor( app ,0xFF0000);
							_drawStringWidthCenter( "※この戦闘で得た経験値やアイテム全ては失われます。",480,126+fif*2+app.fonty );
						}else{
							_drawStringWidthCenter( "Return to title",480,126+app.fonty );
							__setColor( app ,0xFF0000);
							_drawStringWidthCenter( "※All experience and items gained in this battle will be lost.",480,126+fif*2+app.fonty );
						}
						__setColor( app ,0xFFFFFF);
					}
					if( japan ){
						_drawStringWidthCenter( "よろしいですか？", 480,126+fif+app.fonty );
					}else{
						_drawStringWidthCenter( "Is this okay?", 480,126+fif+app.fonty );
					}
					for( int i=0;i<2;i++){
						int selcolor = 32;
						int _flip = 0x01;
						__setColor( app, 0xFFFFFF);
						// The selected row is drawn in yellow with a different frame, and its
						// window sits 1 pixel lower than the others.
						if(i==app.q_selAsk) {
							selcolor = 16448;
							__setColor( app, 0xFFFF00 );
							setHutiColor( app, 0 );
							_flip |= 4;
						}
						app.sys_key_req_hosei_flg = 0;
						window_draw3( app ,82 ,312+i*62-4-((i==app.q_selAsk)?0:1) ,800 ,42 ,selcolor );
						sys_key_req( 14+i ,80 ,312+i*62-6 , 800 ,46 , 1 , 2  );
						app.sys_key_req_hosei_flg = 1;
						if( japan ){
							drawString_sub( app ,ask_str2[i] , 480, 312+i*62,	_flip );
						}else{
							drawString_sub( app ,e_ask_str2[i] , 480, 312+i*62,	_flip );
						}
					}

					setFont( 0 ,24 );
					// Choices are read only while joyCnt has none of the bits in 1+8+64+128+1024.
					// Hitting the highlighted row confirms it (hito 1). Hitting the other row only
					// moves to it (hito 2), so confirmation cannot happen on that call.
					if( (app.joyCnt & (1+8+64+128 +1024))==0 && (app.joyTrg & 0xC000)!=0 ){
						int oldSel;
						oldSel = app.q_selAsk;
						app.q_selAsk = (sbyte)get_sc_key_idx( app.joyTrg & 0xC000 );
						if( oldSel == app.q_selAsk ){
							hito = 1;
						}else{
							snd_req_sub( app, 21 ,1 );
							hito = 2;
						}
					}
					if(hito!=2){
						if( (app.joyTrg & _KEY_DIR_SELECT)!=0 || hito!=0 ) {
							snd_req_sub( app, 22 ,1 );
							// Row 0 starts fade effect 14, and row 1 closes the confirmation. Held
							// bits 1 or 8 toggle the row with (n+1)&1, so 0 becomes 1 and 1
							// becomes 0.
							if(app.q_selAsk==0) {
								efe_set( app ,14 ,5 ,0 ,0 ,0 );
							}else{
								app.q_active2 = 0;
							}
						}else if( (app.joyCnt & (1+8))!=0 ){
							snd_req_sub( app, 21 ,1 );
							app.q_selAsk = (sbyte)((app.q_selAsk+1)&1);
						}
					}
				}
			}

			cock_waku_draw( app ,1 );
			// When the effect ends, the screen is cleared black. If the phase has already left 39
			// with no effect running, scr_flg[59] is also reset.
			if( app.efe_draw_flg!=0 ){
				disp_efe_ctrl( app );
				if( (app.efe_draw_flg & 0x80)!=0 ){
					__setColor( app ,0x00 );
					_fillRect( 0 ,0 ,960 ,640 );
				}else{
					efe_draw( app );
				}
			}else if( app.gamPha!= 39){
				__setColor( app ,0x00 );
				_fillRect( 0 ,0 ,960 ,640 );
				app.scr_flg[59] = 0;
			}
			break;
		case 40:
			app.gamPha = 41;
			app.sftKeyChg2 = 0;
			app.sftKeyChg = 3;
			app.map_name_pha = 0;
			if( all_warp_use_chk( app )==0 ){
				app.sftKeyChg2 = 0;
			}
			app.player_max = (sbyte)player_num_get( app );
			app.selCurPos = app.show_chr = 0;
			world_map_show_init( app );
			shared_data.key_spr_not_draw = 1;
			app.selEqu = 0;
			app.genCnt = 0;
			app.selOpt = 0;
			app.selMnu = 0;
			break;
		case 41:
			app.sync_time = 90;
			snd_on_off_chk( app );
			// Only event characters whose gchr_flg is non-zero and has neither bit of 48 set are
			// animated on the world map.
			for( int i=0; i<app.eveChrCnt; i++ ){
				if( app.gchr_flg[i]!=0 && (app.gchr_flg[i]&48)==0 ){
					gchr_cnt_ctrl( app ,i );
				}
			}
			paint_scr( app );
			world_map_show( app );
			cock_waku_draw( app ,0 );
			if( app.efe_draw_flg==0 ){
				// Soft key 1 starts fade effect 14 with bk_gamPha as the phase to return to. A
				// negative efe_end_next_pha then triggers the cleanup and restores the soft key
				// labels.
				if( (app.joyTrg & _KEY_DIR_SOFT1)!=0 ) {
					snd_req_sub( app, 22 ,1 );
					efe_set( app ,14 ,5 ,0 ,0 ,0 );
					app.efe_end_next_pha = (short)app.bk_gamPha;
					app.sync_time = 33;
				}
			}else{
				disp_efe_ctrl( app );
				if( app.efe_end_next_pha<0 ){
					image_delete( app ,1 );
					shared_data.key_spr_not_draw = 0;
					app.sftKeyChg = 2;
					app.sftKeyChg2 = 5;
					app.selEqu = 0;
					app.genCnt = 0;
					app.selOpt = 0;
					app.selMnu = 0;
					app.selSys = 0;
					app.selGrp = 0;
				}
				if( (app.efe_draw_flg & 0x80)!=0 ){
					if( (app.efe_draw_flg & 0x7f)==13){
						/*fadout*/app.efe_draw_flg = 0;
					}
				}else{
					efe_draw( app );
				}
			}
			break;

		case 58:
			icade_config_init( app );
			app.gamPha = 59;
			goto case 59;
		case 59://icade_conf
			int _tempbai2;
			_tempbai2 = draw_pos_bai_flg;
			// draw_pos_bai_flg is cleared only around icade_config_ctrl and restored right after.
			draw_pos_bai_flg = 0;
			icade_config_ctrl( app );
			draw_pos_bai_flg = _tempbai2;
			break;
		case 14://help
			menu_help_init( app );
			goto case 18;
		case 18:
			draw_title( app );
			menu_help_ctrl( app );
			if( app.gamPha == 18 ){
				title_menu_back( app );
				if( app.menu_act_time != 0|| app.title_menu_end_flg==0 ){
					menu_help_draw( app );
				}
				title_menu_back_end( app );
				if( app.title_jump!= 0 ){
					cock_waku_draw( app ,0 );
				}
			}
			break;

		case 17://setting
			menu_option_init( app );
			goto case 19;
		case 19:
			draw_title( app );
			if( app.sub_menu_flg == 0 ){
				menu_option_ctrl( app );
			}else if( app.sub_menu_flg == 1 ){
				menu_setting_ctrl( app );
			}
			// The left soft key is hidden (label 0) while the menu slides, and shows label 3 once
			// menu_pos_spd_x is 0.
			if( app.menu_pos_spd_x!=0 ){
				app.sftKeyChg = 0;
			}else{
				app.sftKeyChg = 3;
			}
			if( app.gamPha == 19 ){
				title_menu_back( app );
				if( app.menu_act_time != 0|| app.title_menu_end_flg==0 ){
					if( app.sub_menu_flg == 0 ){
						menu_option_draw( app );
					}else if( app.sub_menu_flg == 1 ){
						menu_setting_draw( app );
					}
				}
				title_menu_back_end( app );
				if( app.title_jump!= 0 ){
					cock_waku_draw( app ,0 );
				}
			}
			break;
		case 80:
			app.selGrp = 5;
			app.selSys = 1;
			app.sftKeyChg = 4;
			app.sftKeyChg2 = 0;
			app.gamPha = 81;
			if( japan ){
				app.menu_title = "レビュー";
			}else{
				app.menu_title = "Review";
			}
			goto case 81;
		case 81:
			draw_title( app );
			kakin_chk_ctrl( app );
			if( app.gamPha == 81 ){
				kakin_menu_draw( app ,0 );
				cock_waku_draw( app ,0 );
			}
			break;
		case 50://credit
			// Credits set their counters, stop the music and move to phase 44, with credit_timer
			// starting at -6.
			app.gamPha = 44;
			app.sftKeyChg = 18;
			app.sftKeyChg2 = 0;
			app.credit_timer = -6;
			app.credit_img_idx = 0;
			app.credit_img_idx2 = 0;
			app.credit_idx = 0;
			__setColor( app ,0x00 );
			_fillRect( 0 ,0 ,960 ,640 );

			bgm_stop(app);
			break;
		}
		pad_chg_chk( app );
		// Black frames requested during this call also cover whatever the phase drew.
		if(back_draw_cnt>0){
			__setColor( app ,0x000000);
			_fillRect( 0 ,0 ,960 ,640 );
		}
		// efe_end_next_pha -1 lasts one call only, so any cleanup that tests for a negative value
		// runs once.
		if( app.efe_end_next_pha==-1 ){
			app.efe_end_next_pha = 0;
		}
		// When soft_all_chg_chk returns non-zero, both labels are set to table entry 0 before the
		// pending requests below are applied.
		if( soft_all_chg_chk( app )!=0){
			if( japan ) {
				_setSoftLabel( app ,1 ,sftKeyTbl[0] );
				_setSoftLabel( app ,0 ,sftKeyTbl[0] );
			} else {
				_setSoftLabel( app ,1 ,e_sftKeyTbl[0] );
				_setSoftLabel( app ,0 ,e_sftKeyTbl[0] );
			}
		}
		// A request of -1 means no change. A request redraws the label only when it differs from
		// sftKeyNum, and is always cleared. For example, with sftKeyNum 3 and a request of 3,
		// nothing is redrawn. On the second key, a request of 6 becomes 0 while btl_tut_flg is
		// set.
		if( app.sftKeyChg!= -1){
			if(app.sftKeyNum != app.sftKeyChg ) {
				if( japan ) {
					_setSoftLabel( app ,0 ,sftKeyTbl[app.sftKeyChg] );
				} else {
					_setSoftLabel( app ,0 ,e_sftKeyTbl[app.sftKeyChg] );
				}
				app.sftKeyNum = app.sftKeyChg;
			}
			app.sftKeyChg = -1;
		}
		if( app.sftKeyChg2!= -1){
			if( app.btl_tut_flg!=0 && app.sftKeyChg2==6 ) app.sftKeyChg2 = 0;
			if(app.sftKeyNum2 != app.sftKeyChg2 ) {
				if( japan ) {
					_setSoftLabel( app ,1 ,sftKeyTbl[app.sftKeyChg2] );
				} else {
					_setSoftLabel( app ,1 ,e_sftKeyTbl[app.sftKeyChg2] );
				}
				app.sftKeyNum2 = app.sftKeyChg2;
			}
			app.sftKeyChg2 = -1;
		}
		
		if( app.keep_data_chk_start!=0 )ijyou_soubi_chk( app );
	}
}
