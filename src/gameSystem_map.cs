using System;
using System.Collections.Generic;
using UnityEngine;

// The field's map: tiles of 60 pixels read from the map files (Resources/Data/mapNN.txt), where
// characters stand and walk, and the moving floors. A character walks from its place
// (gchr_x/y) to its target (gchr_object_x/y) gchr_spd pixels a frame; facings are 0 right,
// 1 up, 2 left, 3 down.
public partial class gameSystem {
	private const int CEL = 60;
	private const int MAP_PTN = 500;		// the tiles' patterns in the map sheet (slot 50)
	private static readonly int[] muki_dx = { 1 ,0 ,-1 ,0 };
	private static readonly int[] muki_dy = { 0 ,-1 ,0 ,1 };
	// Map file characters and the tiles they stand for: floor, wall, water, grass, conveyors
	// right, up, left, down, ice.
	private const string MAP_TILE_CHR = ".#~,>^<v*";
	private const int TILE_CONVEYOR = 4;
	private const int TILE_ICE = 8;
	private int cel_move_cnt = 4;
	// Set when the player starts a step this frame.
	private int player_move_flg;
	private int map_bgm_no;
	// The map now: its number, tileset, size in cells, tiles of its one layer, the tiles that
	// block, names and the lines of its events.
	private int map_no;
	private int map_png_idx;
	private int map_w;
	private int map_h;
	private int[] map_tile = new int[0];
	private string map_block = "#~";
	private string[] map_name = { "" ,"" };
	private List<string[]> map_event = new List<string[]>();
	private short[] map_tile_ptn;

	private void map_tbl_init(){
		// One tileset: conveyor tiles 4-7 and the ice tile 8, on layer 0.
		MyukaTbl = new short[][] { new short[] { TILE_CONVEYOR ,TILE_CONVEYOR + 3 ,0 } };
		KyukaTbl = new sbyte[][] { new sbyte[] { TILE_ICE ,0 } };
		map_tile_ptn = ptn_tbl_make( 16 ,CEL ,CEL );
	}

	// Reads map no: "name", "size", "area" (scr_hensu[299]), "tileset", "bgm", "start x y muki",
	// "tiles" and its rows, "block" (tile characters that stop a walk), and event lines kept as
	// they are for run_scr; "//" starts a comment line.
	private void map_load( GameLib app ,int no ){
		TextAsset txt = Resources.Load( str_f( "Data/map{0:00}" ,no ) ) as TextAsset;
		string[] lines = txt.text.Replace( "\r" ,"" ).Split( '\n' );
		map_no = no;
		map_event.Clear();
		int row = -1;
		foreach( string raw in lines ){
			string line = raw.StartsWith( "//" ) ? "" : raw.Trim();
			if( row >= 0 && row < map_h ){
				for( int x=0; x<map_w; x++ ){
					map_tile[row * map_w + x] = MAP_TILE_CHR.IndexOf( raw[x] );
				}
				row++;
				continue;
			}
			if( line.Length==0 ){
				continue;
			}
			string[] w = line.Split( ' ' );
			switch( w[0] ){
			case "name": map_name = line.Substring( 5 ).Split( '/' ); break;
			case "size":
				map_w = int.Parse( w[1] );
				map_h = int.Parse( w[2] );
				map_tile = new int[map_w * map_h];
				break;
			case "area": app.scr_hensu[299] = short.Parse( w[1] ); break;
			case "tileset": map_png_idx = int.Parse( w[1] ); break;
			case "bgm": map_bgm_no = int.Parse( w[1] ); break;
			case "block": map_block = w[1]; break;
			case "tiles": row = 0; break;
			default: map_event.Add( w ); break;
			}
		}
	}

	// The name of map no, in the language shown.
	private string map_name_get( int no ){
		TextAsset txt = Resources.Load( str_f( "Data/map{0:00}" ,no ) ) as TextAsset;
		foreach( string line in txt.text.Replace( "\r" ,"" ).Split( '\n' ) ){
			if( line.StartsWith( "name " ) ){
				return line.Substring( 5 ).Split( '/' )[japan ? 0 : 1];
			}
		}
		return "";
	}

	private int gctrl_map_png_idx_get( GameLib app ){
		return map_png_idx;
	}

	// The tile under map pixel (x,y); outside the map, a wall.
	private int map_ptn_no_get( GameLib app ,int x ,int y ,int layer ){
		int cx = x / CEL;
		int cy = y / CEL;
		if( x < 0 || y < 0 || cx >= map_w || cy >= map_h ){
			return 1;
		}
		return map_tile[cy * map_w + cx];
	}

	// True when a character may step on the cell at map pixel (x,y): no blocking tile and no
	// other living character there.
	private bool map_pass_chk( GameLib app ,int chr ,int x ,int y ){
		if( map_block.IndexOf( MAP_TILE_CHR[map_ptn_no_get( app ,x ,y ,0 )] ) >= 0 ){
			return false;
		}
		for( int i=0; i<app.eveChrCnt; i++ ){
			if( i!=chr && gchr_chk_life( app ,i ) && app.gchr_object_x[i]==x && app.gchr_object_y[i]==y ){
				return false;
			}
		}
		return true;
	}

	// Puts character chr on cell (x,y) facing muki, standing.
	private void gctrl_chara_worp( GameLib app ,int chr ,short x ,short y ,sbyte muki ){
		app.gchr_x[chr] = app.gchr_object_x[chr] = (short)(x * CEL);
		app.gchr_y[chr] = app.gchr_object_y[chr] = (short)(y * CEL);
		app.gchr_muki[chr] = muki;
		app.gchr_move_muki[chr] = muki;
	}

	// No tapped place waits for the player to walk to.
	private void ply_next_pos_init( GameLib app ){
		app.ply_next_pos_x = app.ply_next_pos_y = -1;
	}

	private void gchr_disp( GameLib app ,int chr ){
		gctrl_gchr_disp( app ,chr );
	}

	// On ice a character slides on the way it moves until something stops it; stopped on ice, the
	// player sets off again with a direction key.
	private void ice_yuka_mov_chk_sub( GameLib app ,int cidx ,int midx ){
		int x = app.gchr_x[cidx];
		int y = app.gchr_y[cidx];
		if( map_ptn_no_get( app ,x ,y ,KyukaTbl[map_png_idx][1] )!=KyukaTbl[map_png_idx][0] ){
			app.mov_yuka_x[midx] = app.mov_yuka_y[midx] = 0;
			return;
		}
		int muki = app.gchr_move_muki[cidx];
		if( muki < 0 ){
			muki = cidx==app.plyIdx ? key_vect_get( (int)app.joy ) : -1;
			if( muki < 0 ){
				return;
			}
			app.gchr_muki[cidx] = (sbyte)muki;
		}
		if( !map_pass_chk( app ,cidx ,x + muki_dx[muki] * CEL ,y + muki_dy[muki] * CEL ) ){
			app.mov_yuka_x[midx] = app.mov_yuka_y[midx] = 0;
			app.gchr_move_muki[cidx] = -1;
			app.gchr_flg[cidx] &= ~1088;
			return;
		}
		app.mov_yuka_x[midx] = (short)(muki_dx[muki] * CEL);
		app.mov_yuka_y[midx] = (short)(muki_dy[muki] * CEL);
		app.gchr_move_muki[cidx] = muki;
		app.gchr_object_x[cidx] = (short)(x + app.mov_yuka_x[midx]);
		app.gchr_object_y[cidx] = (short)(y + app.mov_yuka_y[midx]);
		app.gchr_spd[cidx] = (short)(CEL / cel_move_cnt * 2);
		// Held by the floor as a conveyor holds, till it lets go off the ice.
		app.gchr_flg[cidx] |= 1088;
	}

	// The player's walk of one frame: standing, the floor under it may move it, else a held
	// direction starts a step to the next cell if it is free; then every character goes on
	// toward its target.
	public void route_ctrl_exec( GameLib app ){
		int p = app.plyIdx;
		if( app.gchr_x[p]==app.gchr_object_x[p] && app.gchr_y[p]==app.gchr_object_y[p] ){
			if( mov_yuka_chk( app ,p )!=0 ){
				jidou_yuka_mov_chk( app );
				ice_yuka_mov_chk( app );
			}else{
				int muki = key_vect_get( (int)app.joy );
				if( muki >= 0 ){
					app.gchr_muki[p] = (sbyte)muki;
					app.gchr_move_muki[p] = muki;
					int nx = app.gchr_x[p] + muki_dx[muki] * CEL;
					int ny = app.gchr_y[p] + muki_dy[muki] * CEL;
					if( map_pass_chk( app ,p ,nx ,ny ) ){
						app.gchr_object_x[p] = (short)nx;
						app.gchr_object_y[p] = (short)ny;
						app.gchr_spd[p] = (short)(CEL / cel_move_cnt);
						player_move_flg = 1;
					}
				}
			}
		}
		for( int i=0; i<app.eveChrCnt; i++ ){
			gchr_move( app ,i );
		}
	}

	// The player's walk starts afresh: a step under way ends at once on its cell.
	public void route_ctrl_init( GameLib app ,int mode ){
		int p = app.plyIdx;
		app.gchr_x[p] = app.gchr_object_x[p];
		app.gchr_y[p] = app.gchr_object_y[p];
	}

	// Character chr a frame on toward its target, its walk frames turning as it goes.
	private void gchr_move( GameLib app ,int chr ){
		int dx = app.gchr_object_x[chr] - app.gchr_x[chr];
		int dy = app.gchr_object_y[chr] - app.gchr_y[chr];
		if( dx==0 && dy==0 ){
			return;
		}
		int spd = Math.Max( 1 ,(int)app.gchr_spd[chr] );
		app.gchr_x[chr] += Math.Max( -spd ,Math.Min( spd ,dx ) );
		app.gchr_y[chr] += Math.Max( -spd ,Math.Min( spd ,dy ) );
		app.gchr_ptn_cnt[chr] = (app.gchr_ptn_cnt[chr] + 1) % 24;
	}
}
