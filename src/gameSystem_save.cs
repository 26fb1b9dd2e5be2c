using System.IO;
using UnityEngine;

// Records: files in the save folder. Record 0 is the system save, 6 the purchase counters, 10 to
// 19 the game's ten save slots, each headed by its header (121 two-byte values).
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

	// Record rec as 16-bit values: len bytes in, or len values out from start.
	public void data_idx_load_short( GameLib app ,short[] buf ,int rec ,int len ){
		sbyte[] b = new sbyte[len];
		data_idx_load( app ,b ,rec ,len );
		for( int i=0; i*2+1 < len; i++ ){
			buf[i] = (short)bdat_get( app ,b ,i * 2 ,2 );
		}
	}

	public void data_idx_save_short( GameLib app ,short[] data ,int rec ,int start ,int len ){
		sbyte[] b = new sbyte[(start + len) * 2];
		for( int i=start; i<start + len; i++ ){
			bdat_set( app ,b ,i * 2 ,data[i] ,2 );
		}
		data_idx_save( app ,b ,rec ,start * 2 ,len * 2 );
	}

	// An n-byte little-endian value in buf at off.
	public int bdat_get( GameLib app ,sbyte[] buf ,int off ,int n ){
		int v = 0;
		for( int i=0; i<n; i++ ){
			v |= (buf[off + i] & 0xFF) << (8 * i);
		}
		return v;
	}

	public void bdat_set( GameLib app ,sbyte[] buf ,int off ,int v ,int n ){
		for( int i=0; i<n; i++ ){
			buf[off + i] = (sbyte)(v >> (8 * i));
		}
	}

	// A 32-bit value kept in two 16-bit words, low first: at idx and idx+1, or at lo and hi.
	public int sint_get( GameLib app ,short[] buf ,int idx ){
		return sint_get2( app ,buf ,idx ,idx + 1 );
	}

	public int sint_get2( GameLib app ,short[] buf ,int lo ,int hi ){
		return (buf[lo] & 0xFFFF) | (buf[hi] << 16);
	}

	// A 48-bit value kept in three 16-bit words, low first.
	public long sint_get2( GameLib app ,short[] buf ,int lo ,int mid ,int hi ){
		return (buf[lo] & 0xFFFFL) | (buf[mid] & 0xFFFFL) << 16 | (long)buf[hi] << 32;
	}

	public void sint_add( GameLib app ,short[] buf ,int idx ,int add ){
		int v = sint_get( app ,buf ,idx ) + add;
		buf[idx] = (short)v;
		buf[idx + 1] = (short)(v >> 16);
	}

	// Negative, 0 or positive as the value is below, at or above v.
	public int sint_cmp( GameLib app ,short[] buf ,int idx ,int v ){
		return sint_get( app ,buf ,idx ).CompareTo( v );
	}

	// Bit n of the len words from base, 16 to a word, low bit first.
	public int sint_bit_get( GameLib app ,short[] buf ,int base_idx ,int len ,int n ){
		return (buf[base_idx + n / 16] >> (n % 16)) & 1;
	}

	// The xorshift state of random series slot: from one seed, or as it was saved.
	public void set_seed( GameLib app ,int slot ,int seed ){
		long x = seed;
		long y = (1812433253L * (x ^ (x >> 30)) + 1) & 0xFFFFFFFFL;
		long z = (1812433253L * (y ^ (y >> 30)) + 2) & 0xFFFFFFFFL;
		long w = (1812433253L * (z ^ (z >> 30)) + 3) & 0xFFFFFFFFL;
		set_seed( app ,slot ,x ,y ,z ,w );
	}

	public void set_seed( GameLib app ,int slot ,long x ,long y ,long z ,long w ){
		app.srnd_x[slot] = (int)x;
		app.srnd_y[slot] = (int)y;
		app.srnd_z[slot] = (int)z;
		app.srnd_w[slot] = (int)w;
	}

	// The headers of the ten save slots, for the lists that show them; an empty slot's is all 0.
	public void save_item_make( GameLib app ){
		for( int slot=0; slot<10; slot++ ){
			string path = rec_path( SAVE_SLOT_REC + slot );
			byte[] data = File.Exists( path ) ? File.ReadAllBytes( path ) : new byte[0];
			for( int i=0; i<SAVE_HEAD_LEN; i++ ){
				app.sav_tmp_dat[slot][i] = i * 2 + 2 <= data.Length ? (short)(data[i * 2] | data[i * 2 + 1] << 8) : (short)0;
			}
		}
	}

	// A band across the screen behind a notice; with mode bit 16384 (the chosen one) it is blue
	// and pulses, as window_draw's alpha does.
	private void window_draw3( GameLib app ,int x ,int y ,int w ,int h ,int mode ){
		int col = (mode & 16384)!=0 ? (icade_col_par_get( 0 ) * 0xB0 / 100)<<24 | 0x3060C0 : unchecked((int)0xB0000000);
		fillRectRGB( x ,y ,w ,h ,col ,0 ,1 );
	}
}
