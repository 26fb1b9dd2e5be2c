// System services the game calls statically.
public static class GSYS {
	// Set to 1 to ask for unused assets to be unloaded; the game system's Update does it.
	public static int res_unload_req_flg;
	// Frames a second.
	public static int fps = 30;

	public static void Sleep( int ms ){
		System.Threading.Thread.Sleep( ms );
	}
}
