using UnityEngine;

// Tables the pieces read and leave empty, in their plainest working form. There is no art, so
// every pattern of a set is a plain 64x64 cell of its sheet, the character frames 60x60.
public partial class gameSystem {
	private const int CHR_FRM_PTN = 425;	// the 16 character frames: 4 facings of 4 frames
	private const int BTBG_PTN = 441;		// battle background patterns
	private const int CHR_IMG_MAX = 128;	// character images
	private const int CHR_IMG_SLOT = 57;	// the image slot of the character sheet

	private int[][] anime_link_tbl2;
	private int[][] mov_efe_tbl;
	private float[,] btl_mon_pos_dat;
	private int[][] bt_map_kousei_dat;
	private static readonly string[] saveMessageTable = { "セーブ中…", "データを保存中…" };
	private static readonly string[] saveMessageTableUS = { "Saving...", "Saving data..." };
	// The character sheet's frames, and the battle background's two layers.
	private short[] chr_frm_ptn;
	private short[] btbg_ptn = { 0, 0, 960, 400, 0, 400, 480, 120 };

	// Monsters: [0] model, [1] level, [2] attack, [3] defence, [4] speed, [5] habitat, [6] HP
	// (x100 for the first 30, see btl_mon_hp_get), [7] wisdom, [8] MP, [13] element (bit 2: casts no shadow), [14] EXP, [15] gold, [16]-[18]
	// drops (-1: none), [21] flags.
	private static readonly int[][] monster_tbl = {
		new int[] { 0 ,1 ,8 ,4 ,5 ,0 ,1 ,3 ,0 ,0 ,0 ,0 ,0 ,0 ,5 ,8 ,0 ,-1 ,-1 ,0 ,0 ,0 },
		new int[] { 1 ,2 ,11 ,5 ,9 ,0 ,2 ,4 ,6 ,0 ,0 ,0 ,0 ,1 ,8 ,12 ,1 ,0 ,-1 ,0 ,0 ,0 },
		new int[] { 2 ,4 ,16 ,9 ,6 ,1 ,3 ,6 ,10 ,0 ,0 ,0 ,0 ,2 ,20 ,30 ,2 ,1 ,-1 ,0 ,0 ,0 },
	};

	// The menu entries: name and a line of help, by entry id (the main grid's slots hold the
	// same ids: 1 strategy, 2 bestiary, 3 magic, 5 quest, 6 help, 7 system, 8 world map, 9 shop, 11 unison;
	// 16-20 the system menu's save, load, record, options and title).
	private static readonly string[] menu_name_tbl = { "" ,"作戦" ,"図鑑" ,"魔法" ,"" ,"クエスト" ,"ヘルプ" ,"システム" ,"地図" ,"ショップ" ,"" ,"連携技" ,"" ,"" ,"" ,"" ,"セーブ" ,"ロード" ,"レコード" ,"オプション" ,"タイトルへ" };
	private static readonly string[] e_menu_name_tbl = { "" ,"Strategy" ,"Bestiary" ,"Magic" ,"" ,"Quest" ,"Help" ,"System" ,"Map" ,"Shop" ,"" ,"Unison" ,"" ,"" ,"" ,"" ,"Save" ,"Load" ,"Record" ,"Options" ,"To title" };
	private static readonly string[] menu_help_line_tbl = { "" ,"隊列と作戦を決めます。" ,"出会ったモンスターを見ます。" ,"魔法を使います。" ,"" ,"クエストを確かめます。" ,"遊び方を見ます。" ,"セーブ・ロードと設定です。" ,"世界の地図を見ます。" ,"アイテムを買います。" ,"" ,"連携技を決めます。" ,"" ,"" ,"" ,"" ,"ゲームを記録します。" ,"記録から続けます。" ,"これまでの記録を見ます。" ,"設定を変えます。" ,"タイトルに戻ります。" };
	private static readonly string[] e_menu_help_line_tbl = { "" ,"Set the formation and tactics." ,"See the monsters met." ,"Use magic." ,"" ,"Check the quests." ,"How to play." ,"Save, load and settings." ,"See the world map." ,"Buy items." ,"" ,"Set the unison skills." ,"" ,"" ,"" ,"" ,"Save the game." ,"Go on from a save." ,"See the records so far." ,"Change the settings." ,"Back to the title." };

	// n patterns of w x h, in rows of 16.
	private static short[] ptn_tbl_make( int n ,int w ,int h ){
		short[] tbl = new short[n * 4];
		for( int i=0; i<n; i++ ){
			tbl[i*4] = (short)(i % 16 * w);
			tbl[i*4+1] = (short)(i / 16 * h);
			tbl[i*4+2] = (short)w;
			tbl[i*4+3] = (short)h;
		}
		return tbl;
	}

	private void data_tbl_init(){
		// Portraits: ten sets of 47 patterns from 733; row n of bup_num_tbl is portrait n+1 (its
		// body pattern, -, its character, an x offset), row 10 the full pictures.
		bup00_ptn = ptn_tbl_make( 47 ,64 ,64 );
		bup01_ptn = bup02_ptn = bup03_ptn = bup04_ptn = bup05_ptn = bup06_ptn = bup07_ptn = bup08_ptn = bup09_ptn = bup00_ptn;
		bup_pos_tbl = new int[] { 160 ,480 ,800 };
		bup_num_tbl = new short[11][];
		for( int i=0; i<10; i++ ){
			bup_num_tbl[i] = new short[] { (short)(733 + 47 * i) ,0 ,(short)i ,0 };
		}
		bup_num_tbl[10] = new short[] { 733 ,0 ,30 ,0 };
		menu_bup_ptn = ptn_tbl_make( 32 ,128 ,128 );
		// The system sheets: sets of patterns from 0, 387, 419 and the clouds from 421.
		sys00_ptn = ptn_tbl_make( 387 ,64 ,64 );
		sys01_ptn = ptn_tbl_make( 32 ,64 ,64 );
		sys02_ptn = ptn_tbl_make( 2 ,64 ,64 );
		kumo00_ptn = kumo01_ptn = kumo02_ptn = ptn_tbl_make( 3 ,64 ,64 );
		// A window's colours: the pair of its fill, then the pair of its band (mode 4), which
		// gameSystem_dram_draw's table leaves out: the band takes the fill's pair.
		for( int i=0; i<win_col_tbl.Length; i++ ){
			win_col_tbl[i] = new int[] { win_col_tbl[i][0] ,win_col_tbl[i][1] ,win_col_tbl[i][0] ,win_col_tbl[i][1] };
		}
		win_col_ptn_tbl = new int[11];
		for( int i=0; i<win_col_ptn_tbl.Length; i++ ){
			win_col_ptn_tbl[i] = 236;
		}
		top_obj_make_area_tbl = new short[][] { new short[] { 1 } };
		// The buttons of a choice window 944 wide: for 1-5 text buttons (rows 0-4) and portraits
		// (rows 5-9): first x, width, step.
		sel_btn_pos_tbl = new short[10,3];
		for( int n=1; n<=5; n++ ){
			sel_btn_pos_tbl[n - 1,0] = (short)((944 - (n * 220 - 20)) / 2);
			sel_btn_pos_tbl[n - 1,1] = 200;
			sel_btn_pos_tbl[n - 1,2] = 220;
			sel_btn_pos_tbl[n + 4,0] = (short)((944 - (n * 160 - 20)) / 2);
			sel_btn_pos_tbl[n + 4,1] = 140;
			sel_btn_pos_tbl[n + 4,2] = 160;
		}
		// The main menu's sixteen slots hold the entries of the same number that exist.
		menu_narabi_tbl = new int[16];
		for( int i=0; i<menu_narabi_tbl.Length; i++ ){
			menu_narabi_tbl[i] = menu_name_tbl[i]!="" ? i : -1;
		}
		fld_menu_idx_tbl = new short[21];
		menu_setumei_tbl = new string[21 * 3];
		e_menu_setumei_tbl = new string[21 * 3];
		for( int i=0; i<21; i++ ){
			fld_menu_idx_tbl[i] = (short)(340 + i);
			menu_setumei_tbl[i * 3] = menu_name_tbl[i];
			e_menu_setumei_tbl[i * 3] = e_menu_name_tbl[i];
			menu_setumei_tbl[i * 3 + 1] = menu_help_line_tbl[i];
			e_menu_setumei_tbl[i * 3 + 1] = e_menu_help_line_tbl[i];
			menu_setumei_tbl[i * 3 + 2] = e_menu_setumei_tbl[i * 3 + 2] = "";
		}
		// The questions of the choice windows and their answers ("%P": the party's portraits).
		menu_sel_str_tbl = new string[34][];
		e_menu_sel_str_tbl = new string[34][];
		menu_sel_ans_str_tbl = new string[34][];
		e_menu_sel_ans_str_tbl = new string[34][];
		for( int i=0; i<34; i++ ){
			menu_sel_str_tbl[i] = e_menu_sel_str_tbl[i] = new string[0];
			menu_sel_ans_str_tbl[i] = e_menu_sel_ans_str_tbl[i] = new string[] { "%P" };
		}
		menu_sel_ans_str_tbl[29] = new string[] { "ストーリー" ,"クエスト" };
		e_menu_sel_ans_str_tbl[29] = new string[] { "Story" ,"Quest" };
		menu_sel_str_tbl[3] = new string[] { "誰の魔法を使いますか？" };
		e_menu_sel_str_tbl[3] = new string[] { "Whose magic?" };
		// The system menu's "To title": answer 1 goes.
		menu_sel_str_tbl[4] = new string[] { "タイトルに戻りますか？" };
		e_menu_sel_str_tbl[4] = new string[] { "Return to the title?" };
		menu_sel_ans_str_tbl[4] = new string[] { "いいえ" ,"はい" };
		e_menu_sel_ans_str_tbl[4] = new string[] { "No" ,"Yes" };
		menu_sel_str_tbl[25] = new string[] { "誰の連携技を決めますか？" };
		e_menu_sel_str_tbl[25] = new string[] { "Whose unison skills?" };
		// Quests in the order shown: the main ones first (96 places), then the others.
		quest_narabi_tbl = new short[100];
		for( int i=0; i<quest_narabi_tbl.Length; i++ ){
			quest_narabi_tbl[i] = (short)i;
		}

		// Field characters: every image uses the frames of the one character sheet; image_ptn
		// starts each on its own row of chr_ptn_tbl.
		chr_frm_ptn = ptn_tbl_make( 16 ,60 ,60 );
		chr_ptn_tbl = new short[CHR_IMG_MAX][];
		chr_ptn_idx_tbl = new short[CHR_IMG_MAX][];
		for( int i=0; i<CHR_IMG_MAX; i++ ){
			chr_ptn_tbl[i] = new short[16];
			for( int f=0; f<16; f++ ){
				chr_ptn_tbl[i][f] = (short)(CHR_FRM_PTN + f);
			}
			chr_ptn_idx_tbl[i] = new short[] { (short)i ,CHR_IMG_SLOT };
		}
		// Damage and recovery figures by attribute (attribute 1 flickers between two), centred.
		dam_ptn_tbl = new short[] { 390 ,391 ,393 ,394 ,395 ,396 };
		dam_cen_tbl = new short[6][];
		for( int i=0; i<6; i++ ){
			dam_cen_tbl[i] = new short[] { 32 ,32 };
		}

		// Battle: one background (a still sky behind, clouds crossing in front twice side by
		// side); effect links from 510 (effect, wait) to -1, the second kind after two heads;
		// effects placed by character; the monster places of the areas 4 on.
		bt_map_kousei_dat = new int[][] {
			new int[] { 2 ,-1 ,BTBG_PTN ,0 ,0 ,0 ,0 ,1 ,0 ,0 ,60 ,BTBG_PTN + 1 ,0 ,300 ,-480 ,300 ,2 ,1 ,0 },
		};
		anime_link_tbl = new int[][] {
			new int[] { 10 ,0 ,11 ,20 ,-1 },
			new int[] { -12 ,5 ,13 ,10 ,-1 },
		};
		anime_link_tbl2 = new int[][] {
			new int[] { 0 ,0 ,10 ,0 ,11 ,20 ,-1 },
		};
		mov_efe_tbl = new int[][] {
			new int[] { 11 ,0 },
			new int[] { 13 ,1 },
		};
		btl_mon_pos_dat = new float[9,3];
		for( int i=0; i<9; i++ ){
			btl_mon_pos_dat[i,0] = -2.0f - i / 3 * 1.5f;
			btl_mon_pos_dat[i,1] = 0;
			btl_mon_pos_dat[i,2] = 1.0f + i % 3 * 2.0f;
		}
	}
}
