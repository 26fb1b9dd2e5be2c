// The tables of items, equipment, skills and the party: a few plain entries each, the rest filled
// plainly, as long as the code indexes them. Text in Japanese and English (japan picks).
public partial class gameSystem {
	private const int ITEM_ICON_PTN = 160;	// item icons: 0-59, weapons, armour, accessories, 300 on

	// Items 0-359: [0] type bits (1 weapon, 2 armour, 4 accessory, 256 slot 466 only, 16 usable
	// in the menu, 128 in battle), [1] kind (weapons and armour of one kind swap), [2] use kind
	// (1 heal HP, 2 heal MP, 3 damage, 4 escape, 27 revive, 33-36 STR/VIT/INT/SPD up), [3] who
	// may equip it (bit per character), [4]-[7] what it adds to STR, VIT, INT, SPD when worn.
	// item_dat_tbl is declared in gameSystem_status_list.cs.
	private short[] wep_str_tbl;		// ATK of weapons 60-179, by item-60
	// amr_def_tbl (gameSystem_soubi_menu_yuka.cs): DEF of armour 180-239, by item-180.
	private int[] skl_next_exp_tbl;		// EXP to the next level of skill group (skill-30)/3
	private int[,] kakin_item_para;		// premium shop rows: item, price, -, set size, stock group
	// Skills 0-213 (skill_data_tbl): [0] cost (MP; BP when [1]&7), [1] skill kind (1-4 for
	// 30-149), [2] target (0 one enemy, 1 all enemies, 10 one ally, 11 one fallen ally, 12 all
	// allies), [3] target kind (0 one, 1 all, 4 front only), [7] 0 lets effect 117 warp in the
	// field, [8] and [9] effects (1 damage, 2 heal, 3 weapon damage, 22 revive, 117 warp or
	// escape). magic_gousei_tbl and skill_gousei_tbl: the unison skill of magic a (initiator) and
	// b, or of skills a-30 and b-30, -1 none. skill_setumei_tbl: two lines a skill. 
	// jinkei_setumei_tbl: the leader's ability, by leader character.
	private static readonly string[] chr_name_tbl = { "キャラ１" ,"キャラ２" ,"キャラ３" ,"キャラ４" ,"キャラ５" ,"キャラ６" ,"キャラ７" ,"キャラ８" };
	private static readonly string[] e_chr_name_tbl = { "Chara 1" ,"Chara 2" ,"Chara 3" ,"Chara 4" ,"Chara 5" ,"Chara 6" ,"Chara 7" ,"Chara 8" };

	// The named items: number, Japanese, English.
	private static readonly object[][] item_name_dat = {
		new object[] { 0 ,"薬草" ,"Herb" },
		new object[] { 1 ,"上薬草" ,"Fine Herb" },
		new object[] { 2 ,"魔法の水" ,"Magic Water" },
		new object[] { 3 ,"復活の羽" ,"Revival Feather" },
		new object[] { 4 ,"爆弾" ,"Bomb" },
		new object[] { 5 ,"煙玉" ,"Smoke Ball" },
		new object[] { 6 ,"力の実" ,"Strength Fruit" },
		new object[] { 7 ,"守りの実" ,"Vitality Fruit" },
		new object[] { 8 ,"知恵の実" ,"Wisdom Fruit" },
		new object[] { 9 ,"速さの実" ,"Speed Fruit" },
		new object[] { 60 ,"ブロードソード" ,"Broadsword" },
		new object[] { 61 ,"ロングソード" ,"Long Sword" },
		new object[] { 62 ,"バスタードソード" ,"Bastard Sword" },
		new object[] { 90 ,"ショートボウ" ,"Short Bow" },
		new object[] { 120 ,"ウッドロッド" ,"Wooden Rod" },
		new object[] { 134 ,"虹のロッド" ,"Rainbow Rod" },
		new object[] { 150 ,"ハンドアクス" ,"Hand Axe" },
		new object[] { 180 ,"レザーアーマー" ,"Leather Armor" },
		new object[] { 181 ,"チェインメイル" ,"Chain Mail" },
		new object[] { 200 ,"布の服" ,"Cloth" },
		new object[] { 220 ,"ローブ" ,"Robe" },
		new object[] { 240 ,"炎の指輪" ,"Fire Ring" },
		new object[] { 241 ,"水の指輪" ,"Water Ring" },
		new object[] { 242 ,"風の指輪" ,"Wind Ring" },
		new object[] { 248 ,"虹の指輪" ,"Rainbow Ring" },
		new object[] { 250 ,"力の腕輪" ,"Power Bracelet" },
		new object[] { 251 ,"守りの腕輪" ,"Guard Bracelet" },
		new object[] { 261 ,"浮遊の靴" ,"Float Boots" },
		new object[] { 300 ,"古い鍵" ,"Old Key" },
	};

	// The named skills: number, Japanese name, English name, two description lines each.
	private static readonly string[][] skill_name_dat = {
		new string[] { "0" ,"フレイム" ,"Flame" ,"炎で敵１体を攻撃する" ,"" ,"Fire damage to one enemy." ,"" },
		new string[] { "1" ,"フレイムストーム" ,"Flame Storm" ,"炎で敵全体を攻撃する" ,"" ,"Fire damage to all enemies." ,"" },
		new string[] { "10" ,"ヒール" ,"Heal" ,"味方１人のＨＰを回復する" ,"" ,"Restores one ally's HP." ,"" },
		new string[] { "11" ,"リヴァイブ" ,"Revive" ,"戦闘不能の味方１人を" ,"復活させる" ,"Revives one fallen ally." ,"" },
		new string[] { "12" ,"ヒールオール" ,"Heal All" ,"味方全員のＨＰを回復する" ,"" ,"Restores all allies' HP." ,"" },
		new string[] { "20" ,"ウィンド" ,"Wind" ,"風で敵１体を攻撃する" ,"" ,"Wind damage to one enemy." ,"" },
		new string[] { "21" ,"テレポート" ,"Teleport" ,"フィールドでは移動、" ,"戦闘では逃走する" ,"Moves you in the field," ,"escapes from battle." },
		new string[] { "30" ,"パワースラッシュ" ,"Power Slash" ,"前列の敵１体に強く斬りつける" ,"" ,"A strong cut at one" ,"front enemy." },
		new string[] { "31" ,"ワイドスラッシュ" ,"Wide Slash" ,"敵全体を斬りつける" ,"" ,"Cuts all enemies." ,"" },
		new string[] { "60" ,"ダブルショット" ,"Double Shot" ,"敵１体に２回射る" ,"" ,"Two shots at one enemy." ,"" },
		new string[] { "90" ,"マジックバースト" ,"Magic Burst" ,"敵１体を魔力で攻撃する" ,"" ,"Magic damage to one enemy." ,"" },
		new string[] { "120" ,"アクスクラッシュ" ,"Axe Crush" ,"前列の敵１体を叩き割る" ,"" ,"Crushes one front enemy." ,"" },
		new string[] { "154" ,"ツインフレイム" ,"Twin Flame" ,"２人の炎と風で" ,"敵全体を攻撃する" ,"Fire and wind of two" ,"strike all enemies." },
		new string[] { "155" ,"クロススラッシュ" ,"Cross Slash" ,"２人で前列の敵１体を" ,"斬りつける" ,"Two cut at one" ,"front enemy." },
		new string[] { "156" ,"ヒールウィンド" ,"Healing Wind" ,"２人の力で味方全員の" ,"ＨＰを回復する" ,"Two restore all" ,"allies' HP." },
	};

	// The static tables: skill and item names and texts, leader abilities.
	static gameSystem(){
		// The frames the main menu takes to open and close.
		MENU_OPEN_TIME = 3;
		// The command captions sit on the lower half of their icons, in the middle.
		BtlCmdNameOfX = 34;
		BtlCmdNameOfY = 40;
		skill_name_tbl = new string[214];
		e_skill_name_tbl = new string[214];
		skill_setumei_tbl = new string[214 * 2];
		e_skill_setumei_tbl = new string[214 * 2];
		for( int i=0; i<214; i++ ){
			skill_name_tbl[i] = "スキル" + i;
			e_skill_name_tbl[i] = "Skill " + i;
			skill_setumei_tbl[i * 2] = "";
			skill_setumei_tbl[i * 2 + 1] = "";
			e_skill_setumei_tbl[i * 2] = "";
			e_skill_setumei_tbl[i * 2 + 1] = "";
		}
		foreach( string[] s in skill_name_dat ){
			int i = int.Parse( s[0] );
			skill_name_tbl[i] = s[1];
			e_skill_name_tbl[i] = s[2];
			skill_setumei_tbl[i * 2] = s[3];
			skill_setumei_tbl[i * 2 + 1] = s[4];
			e_skill_setumei_tbl[i * 2] = s[5];
			e_skill_setumei_tbl[i * 2 + 1] = s[6];
		}

		item_nam_tbl = new string[360];
		e_item_nam_tbl = new string[360];
		for( int i=0; i<360; i++ ){
			item_nam_tbl[i] = "アイテム" + i;
			e_item_nam_tbl[i] = "Item " + i;
		}
		foreach( object[] s in item_name_dat ){
			item_nam_tbl[(int)s[0]] = (string)s[1];
			e_item_nam_tbl[(int)s[0]] = (string)s[2];
		}

		jinkei_setumei_tbl = new string[8];
		e_jinkei_setumei_tbl = new string[8];
		for( int i=0; i<8; i++ ){
			jinkei_setumei_tbl[i] = "特になし";
			e_jinkei_setumei_tbl[i] = "None";
		}
		zukan_static_init( out monster_name_tbl ,out e_monster_name_tbl );
	}

	// The instance tables.
	private void item_tbl_init(){
		// Equipment slots 0-3: their scr_hensu base, their item_type_tbl row, the item bits they
		// take, and the slot item_soubi takes for them.
		soubi_idx_tbl = new int[] { 514 ,522 ,530 ,466 };
		soubi_type_tbl = new int[] { 0 ,1 ,2 ,3 };
		item_type_tbl = new int[] { 1 ,2 ,4 ,4 | 256 };
		soubi_type_tbl2 = new int[] { 0 ,1 ,2 ,3 };

		// Status bits: changes of AGL, STR, DEF, MND up and down with their icons; the conditions
		// drawn as icons.
		stat_up_flg_list = new int[] { 0x00100000 ,0x00200000 ,0x00400000 ,0x00800000 };
		stat_down_flg_list = new int[] { 0x01000000 ,0x02000000 ,0x04000000 ,0x08000000 };
		stat_icon_list = new int[] { 284 ,285 ,286 ,287 };
		stat_darw_list = new int[] { 0x0100 ,0x0200 ,0x0400 ,0x0800 ,0x1000 ,0x8000 ,0x040000 };
		stat_darw_icon_tbl = new short[] { 288 ,289 ,290 ,291 ,292 ,293 ,294 };

		// Items: by range first, then the named ones.
		item_dat_tbl = new int[360][];
		for( int i=0; i<360; i++ ){
			int[] d = new int[8];
			if( i < 60 ){
				d[0] = 16;
			}else if( i < 180 ){
				d[0] = 1;
				d[1] = (i - 60) / 30 + 1;
				d[3] = 1 << ((i - 60) / 30);
			}else if( i < 240 ){
				d[0] = 2;
				d[1] = (i - 180) / 20 + 1;
				d[3] = 0xFF;
			}else if( i < 300 ){
				d[0] = 4;
				d[3] = 0xFF;
			}
			item_dat_tbl[i] = d;
		}
		item_dat_tbl[0] = new int[] { 16 | 128 ,0 ,1 ,0 ,0 ,0 ,0 ,0 };
		item_dat_tbl[1] = new int[] { 16 | 128 ,0 ,1 ,0 ,0 ,0 ,0 ,0 };
		item_dat_tbl[2] = new int[] { 16 | 128 ,0 ,2 ,0 ,0 ,0 ,0 ,0 };
		item_dat_tbl[3] = new int[] { 16 | 128 ,0 ,27 ,0 ,0 ,0 ,0 ,0 };
		item_dat_tbl[4] = new int[] { 128 ,0 ,3 ,0 ,0 ,0 ,0 ,0 };
		item_dat_tbl[5] = new int[] { 128 ,0 ,4 ,0 ,0 ,0 ,0 ,0 };
		item_dat_tbl[6] = new int[] { 16 ,0 ,33 ,0 ,0 ,0 ,0 ,0 };
		item_dat_tbl[7] = new int[] { 16 ,0 ,34 ,0 ,0 ,0 ,0 ,0 };
		item_dat_tbl[8] = new int[] { 16 ,0 ,35 ,0 ,0 ,0 ,0 ,0 };
		item_dat_tbl[9] = new int[] { 16 ,0 ,36 ,0 ,0 ,0 ,0 ,0 };
		item_dat_tbl[240] = new int[] { 4 ,0 ,0 ,0xFF ,0 ,0 ,2 ,0 };
		item_dat_tbl[241] = new int[] { 4 ,0 ,0 ,0xFF ,0 ,0 ,2 ,0 };
		item_dat_tbl[242] = new int[] { 4 ,0 ,0 ,0xFF ,0 ,0 ,2 ,0 };
		item_dat_tbl[248] = new int[] { 4 ,0 ,0 ,0xFF ,0 ,0 ,4 ,0 };
		item_dat_tbl[250] = new int[] { 4 ,0 ,0 ,0xFF ,5 ,0 ,0 ,0 };
		item_dat_tbl[251] = new int[] { 4 ,0 ,0 ,0xFF ,0 ,5 ,0 ,0 };
		item_dat_tbl[261] = new int[] { 256 ,0 ,0 ,0xFF ,0 ,0 ,0 ,2 };
		item_effect_no_tbl = new int[60][];
		for( int i=0; i<60; i++ ){
			item_effect_no_tbl[i] = new int[3];
		}
		item_effect_no_tbl[0] = new int[] { 2 ,0 ,0 };
		item_effect_no_tbl[1] = new int[] { 2 ,0 ,0 };
		item_effect_no_tbl[2] = new int[] { 2 ,0 ,0 };
		item_effect_no_tbl[3] = new int[] { 22 ,0 ,0 };
		item_effect_no_tbl[4] = new int[] { 1 ,1 ,0 };
		item_effect_no_tbl[5] = new int[] { 117 ,1 ,0x000800 };

		// Weapons and armour: the named ones, the rest rising plainly within each kind.
		wep_str_tbl = new short[120];
		for( int i=0; i<120; i++ ){
			wep_str_tbl[i] = (short)(5 + i % 30 * 3);
		}
		wep_str_tbl[60 - 60] = 10;
		wep_str_tbl[61 - 60] = 16;
		wep_str_tbl[62 - 60] = 24;
		wep_str_tbl[90 - 60] = 9;
		wep_str_tbl[120 - 60] = 6;
		wep_str_tbl[134 - 60] = 20;
		wep_str_tbl[150 - 60] = 12;
		amr_def_tbl = new short[60];
		for( int i=0; i<60; i++ ){
			amr_def_tbl[i] = (short)(2 + i % 20 * 2);
		}
		amr_def_tbl[180 - 180] = 5;
		amr_def_tbl[181 - 180] = 10;
		amr_def_tbl[200 - 180] = 3;
		amr_def_tbl[220 - 180] = 4;

		// Premium shop: 10 Herbs, 5 Magic Water, 3 Revival Feathers, for points.
		kakin_item_para = new int[,] {
			{ 0 ,100 ,0 ,10 ,0 },
			{ 2 ,200 ,0 ,5 ,0 },
			{ 3 ,300 ,0 ,3 ,0 },
		};

		// Skills: by range first (magic 5 MP, skills 3 BP, unison 10 MP), then the named ones.
		skill_data_tbl = new short[214][];
		for( int i=0; i<214; i++ ){
			short[] d = new short[10];
			if( i < 30 ){
				d[0] = 5;
			}else if( i < 150 ){
				d[0] = 3;
				d[1] = (short)((i - 30) / 30 + 1);
			}else if( i >= 154 ){
				d[0] = 10;
			}
			skill_data_tbl[i] = d;
		}
		skill_data_tbl[0] = new short[] { 4 ,0 ,0 ,0 ,0 ,0 ,0 ,0 ,1 ,0 };
		skill_data_tbl[1] = new short[] { 10 ,0 ,1 ,1 ,0 ,0 ,0 ,0 ,1 ,0 };
		skill_data_tbl[10] = new short[] { 3 ,0 ,10 ,0 ,0 ,0 ,0 ,0 ,2 ,0 };
		skill_data_tbl[11] = new short[] { 12 ,0 ,11 ,0 ,0 ,0 ,0 ,0 ,22 ,0 };
		skill_data_tbl[12] = new short[] { 9 ,0 ,12 ,1 ,0 ,0 ,0 ,0 ,2 ,0 };
		skill_data_tbl[20] = new short[] { 5 ,0 ,0 ,0 ,0 ,0 ,0 ,0 ,1 ,0 };
		skill_data_tbl[21] = new short[] { 8 ,0 ,12 ,1 ,0 ,0 ,0 ,0 ,117 ,0 };
		skill_data_tbl[30] = new short[] { 2 ,1 ,0 ,4 ,0 ,0 ,0 ,0 ,3 ,0 };
		skill_data_tbl[31] = new short[] { 4 ,1 ,1 ,1 ,0 ,0 ,0 ,0 ,3 ,0 };
		skill_data_tbl[60] = new short[] { 2 ,2 ,0 ,0 ,0 ,0 ,0 ,0 ,3 ,0 };
		skill_data_tbl[90] = new short[] { 2 ,3 ,0 ,0 ,0 ,0 ,0 ,0 ,1 ,0 };
		skill_data_tbl[120] = new short[] { 2 ,4 ,0 ,4 ,0 ,0 ,0 ,0 ,3 ,0 };
		skill_data_tbl[154] = new short[] { 12 ,0 ,1 ,1 ,0 ,0 ,0 ,0 ,1 ,0 };
		skill_data_tbl[155] = new short[] { 8 ,0 ,0 ,4 ,0 ,0 ,0 ,0 ,3 ,0 };
		skill_data_tbl[156] = new short[] { 14 ,0 ,12 ,1 ,0 ,0 ,0 ,0 ,2 ,0 };
		skl_next_exp_tbl = new int[40];
		for( int i=0; i<40; i++ ){
			skl_next_exp_tbl[i] = 20 + i % 10 * 10;
		}

		// Unison skills: Flame with Wind, Heal with Wind, Power Slash with Double Shot, either way
		// round.
		magic_gousei_tbl = new short[30 ,30];
		for( int a=0; a<30; a++ ){
			for( int b=0; b<30; b++ ){
				magic_gousei_tbl[a ,b] = -1;
			}
		}
		magic_gousei_tbl[0 ,20] = 154;
		magic_gousei_tbl[20 ,0] = 154;
		magic_gousei_tbl[10 ,20] = 156;
		magic_gousei_tbl[20 ,10] = 156;
		skill_gousei_tbl = new short[120 ,120];
		for( int a=0; a<120; a++ ){
			for( int b=0; b<120; b++ ){
				skill_gousei_tbl[a ,b] = -1;
			}
		}
		skill_gousei_tbl[30 - 30 ,60 - 30] = 155;
		skill_gousei_tbl[60 - 30 ,30 - 30] = 155;
	}
}
