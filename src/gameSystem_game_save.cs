using System.IO;
using UnityEngine;

// The game's saves: ten slots (records 10-19) and the quick save (record 20) that continue loads.
// A save is its header (SAVE_HEAD_LEN values, what the lists show), then the game's state:
// scr_flg, scr_hensu, and the map and the player's cell. Header: [0] 1 when used, [1] the clear
// mark, [2] the map, [3][4] play time in seconds, [5][6] gold, [8]-[13] the party; per character
// c (0-7) HP [24+c]/[89+c], MP [32+c], status [40+c], max HP [48+c]/[97+c], max MP [56+c],
// portrait [65+c], BP [105+c], max BP [113+c], as the status panel reads them.
public partial class gameSystem {
	private const int QUICK_SAVE_REC = 20;
	// The quick save: -1 not looked for yet, 0 none, 1 there; and whether it may be made.
	private int game_q_save_data = -1;
	private int game_q_save_flg;
	// Set by clear_save_make: the next save carries the clear mark.
	private int save_clear_mark;
	// Set when the last save could not be written.
	private bool save_err_flg;
	// Where the next map load puts the player: map, cell and facing.
	private int map_next_no;
	private int map_next_x;
	private int map_next_y;
	private int map_next_muki;

	private void save_head_make( GameLib app ,short[] h ){
		short[] v = app.scr_hensu;
		System.Array.Clear( h ,0 ,h.Length );
		h[0] = 1;
		h[1] = (short)save_clear_mark;
		h[2] = (short)map_no;
		int t = play_time_get( app ) / 1000;
		h[3] = (short)t;
		h[4] = (short)(t >> 16);
		h[5] = v[308];
		h[6] = v[309];
		for( int i=0; i<6; i++ ){
			h[8 + i] = v[269 + i];
		}
		for( int c=0; c<8; c++ ){
			h[24 + c] = v[394 + c];
			h[89 + c] = v[1115 + c];
			h[32 + c] = v[410 + c];
			h[40 + c] = v[864 + c];
			h[48 + c] = v[402 + c];
			h[97 + c] = v[1123 + c];
			h[56 + c] = (short)chr_para_get( app ,c ,4 );
			h[65 + c] = -1;
			h[105 + c] = v[800 + c];
			h[113 + c] = v[792 + c];
		}
	}

	// Writes the game to record rec; false when it could not be written.
	private bool game_save_write( GameLib app ,int rec ){
		short[] h = new short[SAVE_HEAD_LEN];
		save_head_make( app ,h );
		int p = app.plyIdx;
		short[] pos = { (short)map_no ,(short)(app.gchr_x[p] / CEL) ,(short)(app.gchr_y[p] / CEL) ,app.gchr_muki[p] };
		using( MemoryStream ms = new MemoryStream() ){
			BinaryWriter w = new BinaryWriter( ms );
			foreach( short s in h ) w.Write( s );
			foreach( sbyte b in app.scr_flg ) w.Write( b );
			foreach( short s in app.scr_hensu ) w.Write( s );
			foreach( short s in pos ) w.Write( s );
			try{
				Directory.CreateDirectory( Application.persistentDataPath );
				File.WriteAllBytes( rec_path( rec ) ,ms.ToArray() );
			}catch( IOException ){
				return false;
			}catch( System.UnauthorizedAccessException ){
				return false;
			}
		}
		return true;
	}

	// Saves the game to slot (0-9) under the "saving" notice; save_err_flg tells whether it
	// worked once the notice's close has read the headers back (sys_menu_pha 27).
	private void game_save( GameLib app ,int slot ){
		requestNotifySaveNow_ScrSub( app ,true );
		save_err_flg = !game_save_write( app ,SAVE_SLOT_REC + slot );
		closeNotifySaveNow_ScrSub();
	}

	// The quick save the field makes when it is asked (q_save_flg) and saving is free, under the
	// "saving data" notice.
	private void quick_save_make( GameLib app ){
		app.q_save_flg = false;
		if( app.scr_hensu[261]!=0 ){
			return;
		}
		requestNotifySaveNow_ScrSub( app ,false );
		if( game_save_write( app ,QUICK_SAVE_REC ) ){
			game_q_save_data = 1;
		}
		closeNotifySaveNow_ScrSub();
	}

	// Puts the quick save (mode 3) or the slot under the list cursor (menu_csr) back and goes on
	// to load its map.
	private void game_load( GameLib app ,int mode ){
		int rec = mode==3 ? QUICK_SAVE_REC : SAVE_SLOT_REC + app.menu_csr;
		using( BinaryReader r = new BinaryReader( File.OpenRead( rec_path( rec ) ) ) ){
			short[] h = new short[SAVE_HEAD_LEN];
			for( int i=0; i<h.Length; i++ ) h[i] = r.ReadInt16();
			for( int i=0; i<app.scr_flg.Length; i++ ) app.scr_flg[i] = r.ReadSByte();
			for( int i=0; i<app.scr_hensu.Length; i++ ) app.scr_hensu[i] = r.ReadInt16();
			map_next_no = r.ReadInt16();
			map_next_x = r.ReadInt16();
			map_next_y = r.ReadInt16();
			map_next_muki = r.ReadInt16();
			save_clear_mark = h[1];
			app.suspendTime = ((h[3] & 0xFFFF) | (h[4] << 16)) * 1000;
		}
		app.startGameTime = currentTimeMillis();
		app.player_max = (sbyte)player_num_get( app );
		app.continue_flg = 1;
		app.game_load_flg = 1;
		app.battle_flg = false;
		app.title_jump = 0;
		app.gamPha = 11;
	}

	private bool isThereSaveData(){
		for( int slot=0; slot<10; slot++ ){
			if( gameLibWork.sav_tmp_dat[slot][0]!=0 ){
				return true;
			}
		}
		return false;
	}

	private int quick_save_chk( GameLib app ){
		return File.Exists( rec_path( QUICK_SAVE_REC ) ) ? 1 : 0;
	}

	// The game just cleared: the save made next carries the clear mark.
	private void clear_save_make( GameLib app ){
		save_clear_mark = 1;
	}

	// The bytes free where the records go; 0 when they cannot be kept there.
	private long file_free_size( GameLib app ){
		try{
			Directory.CreateDirectory( Application.persistentDataPath );
			string probe = Path.Combine( Application.persistentDataPath ,"probe.tmp" );
			File.WriteAllBytes( probe ,new byte[1] );
			File.Delete( probe );
			return new DriveInfo( Path.GetFullPath( Application.persistentDataPath ) ).AvailableFreeSpace;
		}catch( IOException ){
			return 0;
		}catch( System.UnauthorizedAccessException ){
			return 0;
		}
	}

	// Non-zero when at least size bytes are free for the records.
	private int check_free_size( GameLib app ,int size ){
		return file_free_size( app ) >= size ? 1 : 0;
	}

	// Makes the record store ready: error 1 when the save folder cannot be used.
	private void _initRecordStore( GameLib app ){
		if( file_free_size( app )==0 ){
			shared_data.err_code = 1;
		}
	}
}
