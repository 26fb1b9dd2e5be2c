using System.IO;
using UnityEngine;

// Records: files in the save folder. Record 0 is the system save, 6 the purchase counters, 10 to
// 19 the game's ten save slots, each headed by its header (121 four-byte values).
public partial class gameSystem {
	private const int SAVE_SLOT_REC = 10;
	private const int SAVE_HEAD_LEN = 121;
	public bool isLockSaveData;
	// The "saving" notice: its control's name ("" while none shows), its timer and state.
	private ImgCtrl[] imgCtrl = new ImgCtrl[8];
	private string codeNotifySaveNow_ScrSub = string.Empty;
	private float timerNotifySaveNow_ScrSub;
	private bool isCloseNotifySaveNow_ScrSub;
	private bool isGameSaveNow_ScrSub;
	private bool isDrawBackNotifySaveNow_ScrSub;
	private bool isCheckErrorNotifySaveNow_ScrSub;

	private static string rec_path( int rec ){
		return Path.Combine( Application.persistentDataPath ,"rec" + rec + ".dat" );
	}

	// Reads len bytes of record rec into buf; what the record does not hold reads as 0.
	public void data_idx_load( GameLib app ,sbyte[] buf ,int rec ,int len ){
		byte[] data = File.Exists( rec_path( rec ) ) ? File.ReadAllBytes( rec_path( rec ) ) : new byte[0];
		for( int i=0; i<len; i++ ){
			buf[i] = i < data.Length ? (sbyte)data[i] : (sbyte)0;
		}
	}

	// Writes len bytes of data from start into record rec at the same place.
	public void data_idx_save( GameLib app ,sbyte[] data ,int rec ,int start ,int len ){
		Directory.CreateDirectory( Application.persistentDataPath );
		byte[] old = File.Exists( rec_path( rec ) ) ? File.ReadAllBytes( rec_path( rec ) ) : new byte[0];
		byte[] buf = new byte[System.Math.Max( old.Length ,start + len )];
		old.CopyTo( buf ,0 );
		for( int i=start; i<start + len; i++ ){
			buf[i] = (byte)data[i];
		}
		File.WriteAllBytes( rec_path( rec ) ,buf );
	}

	// The headers of the ten save slots, for the lists that show them; an empty slot's is all 0.
	public void save_item_make( GameLib app ){
		for( int slot=0; slot<10; slot++ ){
			string path = rec_path( SAVE_SLOT_REC + slot );
			byte[] data = File.Exists( path ) ? File.ReadAllBytes( path ) : new byte[0];
			for( int i=0; i<SAVE_HEAD_LEN; i++ ){
				app.sav_tmp_dat[slot][i] = i * 4 + 4 <= data.Length ? System.BitConverter.ToInt32( data ,i * 4 ) : 0;
			}
		}
	}

	// A band across the screen behind a notice.
	private void window_draw3( GameLib app ,int x ,int y ,int w ,int h ,int mode ){
		fillRectRGB( x ,y ,w ,h ,unchecked((int)0xB0000000) ,0 ,1 );
	}
}
