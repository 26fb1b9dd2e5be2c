// The quest, memo and record screens' parts: the quest list and its search, the name placeholder
// of quest texts, and their tables (quests, kill counts, record labels, map items, colours).
public partial class gameSystem {
	private const int QUEST_MAX = 100;		// quest numbers, each once in quest_narabi_tbl
	private const int QUEST_MAIN_MAX = 96;	// the main quests: the first places of quest_narabi_tbl

	// The text colours.
	private const int color_w = 0xFFFFFF;
	private const int color_y = 0xFFFF00;
	private const int color_r = 0xFF0000;
	private const int color_g = 0x00FF00;
	private const int color_k = 0x000000;

	// Quests by number: a main quest's lines are its description; a subquest's are [0] client,
	// [1] place, [2]-[4] description, [5]-[6] reward. "%N" is the hero's name. The rest have a
	// name and no lines.
	private static readonly string[] quest_name_tbl = quest_name_make( "メインクエスト" ,"サブクエスト" ,true );
	private static readonly string[] e_quest_name_tbl = quest_name_make( "Main quest " ,"Subquest " ,false );
	private static readonly string[][] quest_setumei_tbl = quest_setumei_make( new string[][] {
		new string[] { "メインクエスト１の１行目。" ,"メインクエスト１の２行目：%N" },
		new string[] { "メインクエスト２の１行目。" },
	} ,new string[][] {
		new string[] { "依頼主１" ,"草原" ,"サブクエスト１の１行目。" ,"サブクエスト１の２行目。" ,"サブクエスト１の３行目。" ,"薬草" ,"" },
		new string[] { "依頼主２" ,"小屋" ,"サブクエスト２の１行目。" ,"" ,"" ,"上薬草" ,"" },
	} );
	private static readonly string[][] e_quest_setumei_tbl = quest_setumei_make( new string[][] {
		new string[] { "Main quest 1, line 1." ,"Main quest 1, line 2: %N." },
		new string[] { "Main quest 2, line 1." },
	} ,new string[][] {
		new string[] { "Client 1" ,"Meadow" ,"Subquest 1, line 1." ,"Subquest 1, line 2." ,"Subquest 1, line 3." ,"Herb" ,"" },
		new string[] { "Client 2" ,"Hut" ,"Subquest 2, line 1." ,"" ,"" ,"Fine Herb" ,"" },
	} );
	// Monsters to defeat for a quest: quest number, the scr_flg that must be positive for the
	// count to show, the number needed, the scr_flg that counts them (1500 and 1501 are free).
	private static readonly int[,] sub_quest_mon_cnt = {
		{ 96 ,1500 ,3 ,1501 },
	};

	// The record screen's rows (menu_rireki_draw's rt, in order); the last counts the items found
	// in the maps.
	private static readonly string[] rireki_str_tbl = {
		"記録１" ,"記録２" ,"記録３" ,"記録４" ,"記録５" ,"記録６" ,"記録７" ,"記録８" ,"記録９" ,"記録１０" ,"記録１１" ,"記録１２" ,"記録１３" ,"見つけたアイテム"
	};
	private static readonly string[] e_rireki_str_tbl = {
		"Record 1" ,"Record 2" ,"Record 3" ,"Record 4" ,"Record 5" ,"Record 6" ,"Record 7" ,"Record 8" ,"Record 9" ,"Record 10" ,"Record 11" ,"Record 12" ,"Record 13" ,"Items found"
	};
	// Items to find, per map (map00, map01): the meadow's treasure.
	private static readonly int[][] map_item_max_tbl = {
		new int[] { 1 },
		new int[] { 0 },
	};

	// "<main>N" for the main quests, "<sub>N" for the others, N from 1 (full width in Japanese).
	private static string[] quest_name_make( string main ,string sub ,bool zen ){
		string[] tbl = new string[QUEST_MAX];
		for( int i=0; i<QUEST_MAX; i++ ){
			int n = i < QUEST_MAIN_MAX ? i + 1 : i - QUEST_MAIN_MAX + 1;
			string s = n.ToString();
			if( zen ){
				string z = "";
				foreach( char c in s ){
					z += (char)('０' + (c - '0'));
				}
				s = z;
			}
			tbl[i] = (i < QUEST_MAIN_MAX ? main : sub) + s;
		}
		return tbl;
	}

	// The lines of the first main quests and of the first subquests; none for the rest.
	private static string[][] quest_setumei_make( string[][] main ,string[][] sub ){
		string[][] tbl = new string[QUEST_MAX][];
		for( int i=0; i<QUEST_MAX; i++ ){
			tbl[i] = new string[0];
		}
		main.CopyTo( tbl ,0 );
		sub.CopyTo( tbl ,QUEST_MAIN_MAX );
		return tbl;
	}

	// have_item_list: the quests of kind 0 (main: the first 96 places of quest_narabi_tbl) or 1
	// (the rest) that are shown (state not 0), in that order.
	private void set_quest_list( GameLib app ,int kind ){
		int sta = kind==0 ? 0 : QUEST_MAIN_MAX;
		int end = kind==0 ? QUEST_MAIN_MAX : quest_narabi_tbl.Length;
		app.have_item_list_max = 0;
		for( int i=sta; i<end; i++ ){
			if( app.scr_flg[400 + quest_narabi_tbl[i]]!=0 ){
				app.have_item_list[app.have_item_list_max] = quest_narabi_tbl[i];
				app.have_item_list_max++;
			}
		}
	}

	// The list place of the next quest after idx in state stat, round past the end to the start;
	// -1 when no other is. mode is not read.
	private int get_quest_no_end_num( GameLib app ,int mode ,int idx ,int stat ){
		for( int n=1; n<app.have_item_list_max; n++ ){
			int i = (idx + n) % app.have_item_list_max;
			if( app.scr_flg[400 + app.have_item_list[i]]==stat ){
				return i;
			}
		}
		return -1;
	}

	// A quest text with "%N" turned into the hero's name.
	private string get_pname_chg( GameLib app ,string str ){
		return str.Replace( "%N" ,get_chr_name( app ,0 ) );
	}

	// A quest's description line, with the hero's name put in.
	private string get_quest_setumei_chg( GameLib app ,string str ){
		return get_pname_chg( app ,str );
	}
}
