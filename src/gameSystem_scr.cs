// Map event scripts: the byte code the field runs.
public partial class gameSystem {
	public enum CODE {
		script_halt = 0,
	}

	// The map's script, and where it runs; -1 while none does.
	private byte[] scr_code = { (byte)CODE.script_halt };
	private int scr_pc = -1;

	// True while a script owns the screen.
	private bool Scr_lock_chk( GameLib app ){
		return scr_pc >= 0;
	}

	private int get_byte_code( GameLib app ,int idx ){
		return scr_code[idx];
	}
}
