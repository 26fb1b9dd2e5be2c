using System.Collections.Generic;
using UnityEngine;

// The cockpit: what the field shows over the map (the event portraits, the frame, the map name,
// the top message and the message log), and the battle models.
public partial class gameSystem {
	private const int MAP_NAME_TIME = 90;	// frames the map name shows
	private const int TOP_MSG_TIME = 60;	// frames a top message shows
	private string[] top_msg_tbl = new string[8];
	private int top_msg_time;
	private List<string> msg_rireki_tbl = new List<string>();

	// Draws the cockpit parts that cptDrw asks for (512: the event portraits). They stay up until
	// their owners clear their bits, so none is reported done.
	private int cock_wrt( GameLib app ,int bits ){
		if( (bits & 512)!=0 ){
			for( int pos=0; pos<3; pos++ ){
				if( app.bupNum[pos]!=0 ){
					draw_ptn( app ,app.bupNum[pos] ,app.bupPosX[pos] ,app.bupPosY[pos] );
				}
			}
		}
		int done = 0;
		if( (bits & 0x4000000)!=0 ){
			kakin_menu_draw( app ,1 );
			done |= 0x4000000;
		}
		return done;
	}

	// The frame of the 960x640 game: the screen outside it is black.
	private void cock_waku_draw( GameLib app ,int mode ){
		if( screen_ofx > 0 ){
			fillRectRGB( -screen_ofx ,-screen_ofy ,screen_ofx ,screen_height ,unchecked((int)0xFF000000) ,0 ,1 );
			fillRectRGB( 960 ,-screen_ofy ,screen_ofx ,screen_height ,unchecked((int)0xFF000000) ,0 ,1 );
		}
		if( screen_ofy > 0 ){
			fillRectRGB( -screen_ofx ,-screen_ofy ,screen_width ,screen_ofy ,unchecked((int)0xFF000000) ,0 ,1 );
			fillRectRGB( -screen_ofx ,640 ,screen_width ,screen_ofy ,unchecked((int)0xFF000000) ,0 ,1 );
		}
	}

	// The map's name across the top for a while after it loads (map_name_pha counts the frames
	// from 1; 0 shows nothing).
	private void map_name_ctrl( GameLib app ){
		if( app.map_name_pha==0 ){
			return;
		}
		if( app.map_name_cancel==0 ){
			fillRectGradationRGB( 0 ,40 ,960 ,60 ,0x000000 ,0x000000 ,70 ,0 ,1 );
			__setColor( app ,0xFFFFFF );
			drawString_sub( app ,map_name[japan ? 0 : 1] ,40 ,70 ,4 );
		}
		if( ++app.map_name_pha > MAP_NAME_TIME ){
			app.map_name_pha = 0;
		}
	}

	// The first waiting top message, shown for a while, then the next.
	private void top_msg_draw( GameLib app ){
		fillRectRGB( 0 ,0 ,960 ,40 ,unchecked((int)0xA0000000) ,0 ,1 );
		__setColor( app ,0xFFFFFF );
		drawString_sub( app ,top_msg_tbl[0] ,480 ,8 ,ANCHOR_HCENTER );
		if( ++top_msg_time >= TOP_MSG_TIME ){
			top_msg_time = 0;
			app.top_msg_tbl_cnt--;
			for( int i=0; i<app.top_msg_tbl_cnt; i++ ){
				top_msg_tbl[i] = top_msg_tbl[i + 1];
			}
		}
	}

	// The messages shown so far, the newest at the bottom.
	private void rireki_draw( GameLib app ){
		fillRectRGB( 20 ,20 ,920 ,600 ,unchecked((int)0xC0000000) ,0 ,1 );
		__setColor( app ,0xFFFFFF );
		int n = System.Math.Min( msg_rireki_tbl.Count ,20 );
		for( int i=0; i<n; i++ ){
			drawString_sub( app ,msg_rireki_tbl[msg_rireki_tbl.Count - n + i] ,40 ,40 + i * 28 ,0 );
		}
	}

	// The battle model of the character in party slot idx: the first sys_save[43] models came at
	// boot; mode 2 loads one beyond them.
	private void btl_chr_fbx_road_idx( GameLib app ,int p2 ,int idx ,int mode ){
		int chr = app.scr_hensu[269 + idx];
		if( chr >= 0 && mode==2 ){
			GSYS.fbx_data_read( chr ,"cha/cha0" + chr );
		}
	}
}
