// Key ids, touch-key masks and the other constants the pieces use: key id n is the joy bit
// 1L<<n, touch key n is id 14+n (KEY_DIR_n), and _KEY_DIR_x is the mask of key id KEY_DIR_x.
public partial class gameSystem {
	public const int KEY_DIR_1 = 15;
	public const int KEY_DIR_2 = 16;
	public const int KEY_DIR_3 = 17;
	public const int KEY_DIR_5 = 19;
	public const int KEY_DIR_6 = 20;
	public const int KEY_DIR_20 = 34;
	public const int KEY_DIR_22 = 36;
	public const int KEY_DIR_SC_UP = 12;
	public const int KEY_DIR_SC_DN = 13;
	public const int KEY_DIR_ANA_ALL = 50;
	public const int DEF_KEY_MOVE = 201;
	public const int FNT_SIZ_MC = 8;
	public const int ANCHOR_HCENTER = 1;
	public const int BFIXED = 4096;
	public const long _KEY_DIR_0 = 1L << 14;
	public const long _KEY_DIR_1 = 1L << KEY_DIR_1;
	public const long _KEY_DIR_2 = 1L << KEY_DIR_2;
	public const long _KEY_DIR_3 = 1L << KEY_DIR_3;
	public const long _KEY_DIR_SC_UP = 1L << KEY_DIR_SC_UP;
	public const long _KEY_DIR_SC_DN = 1L << KEY_DIR_SC_DN;
	public const long _KEY_DIR_SELECT = 1L << 10;
	public const long _KEY_DIR_SOFT1 = 1L << 8;
}
