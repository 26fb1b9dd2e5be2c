// The game's work areas: GameLib (the state every piece gets as app) and SHARED_DATA (the state
// shared with the host side).
public partial class gameSystem {
	public gameSystem.GameLib gameLibWork;
	private gameSystem.SHARED_DATA shared_data;

	public class GameLib {
		public sbyte[] sys_save = new sbyte[SYS_KEY_BUTTON_ON];
		// The battle area each battle character stands in.
		public int[] btl_chr_area = new int[KEY_DIR_SC_UP];

		public GameLib(){
			// A fresh system save starts with the BGM, SE and voice volumes (0-100) full.
			sys_save[2] = 100;
			sys_save[26] = 100;
			sys_save[27] = 100;
		}
	}

	public class SHARED_DATA {
		public int bgm_no = -1;
	}
}
