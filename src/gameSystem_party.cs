// The party, its parameters, equipment, items and skills, as they sit in scr_hensu and scr_flg;
// and the new game's starting data.
public partial class gameSystem {
	private const int PLY_CHR_MAX = 8;		// characters: the per-character blocks of scr_hensu are 8 long
	private const int WEP_HAVE_MAX = 150;	// weapon stock 1700+: the portable shop numbers the worn weapons from 150
	private const int WEP_EQU_IDX = 150;	// a weapon number from here is the weapon worn by character n-150

	// The character in party slot idx, -1 for an empty or no slot.
	private int party_chr_get( GameLib app ,int idx ){
		if( idx < 0 || idx >= 6 ){
			return -1;
		}
		return app.scr_hensu[269 + idx];
	}

	// The party slot of character chr, -1 when not in the party.
	private int get_party_idx( GameLib app ,int chr ){
		for( int i=0; i<6; i++ ){
			if( app.scr_hensu[269 + i]==chr ){
				return i;
			}
		}
		return -1;
	}

	// The battle place of character chr: the battle sets the party in slot order.
	private int btl_narabi_idx_get( GameLib app ,int chr ){
		return get_party_idx( app ,chr );
	}

	private string get_chr_name( GameLib app ,int chr ){
		return japan ? chr_name_tbl[chr] : e_chr_name_tbl[chr];
	}

	// A parameter of character chr: 0 STR, 1 VIT, 2 INT, 3 SPD (their stored parts added), 4 max
	// MP, 5 max BP, 6 HP, 7 MP, 8 max HP.
	private int chr_para_get( GameLib app ,int chr ,int para ){
		short[] h = app.scr_hensu;
		switch( para ){
		case 0:	return h[474 + chr] + h[562 + chr] + h[936 + chr];
		case 1:	return h[490 + chr] + h[570 + chr] + h[944 + chr] + h[976 + chr];
		case 2:	return h[498 + chr] + h[586 + chr] + h[960 + chr];
		case 3:	return h[506 + chr] + h[578 + chr] + h[952 + chr];
		case 4:	return h[418 + chr] + h[554 + chr] + h[730 + chr];
		case 5:	return h[792 + chr];
		case 6:	return sint_get2( app ,h ,394 + chr ,1115 + chr );
		case 7:	return h[410 + chr];
		case 8:	return sint_get2( app ,h ,402 + chr ,1123 + chr );
		}
		return 0;
	}

	// Raises parameter stat (0-5 as chr_para_get) of character idx by add: mode 0 in its base
	// part, 1 in its bonus part (max BP has one part).
	private void stat_add_set( GameLib app ,int idx ,int stat ,int add ,int mode ){
		int[] base_tbl = { 474 ,490 ,498 ,506 ,418 ,792 };
		int[] bonus_tbl = { 562 ,570 ,586 ,578 ,554 ,792 };
		int i = (mode==0 ? base_tbl[stat] : bonus_tbl[stat]) + idx;
		app.scr_hensu[i] = (short)(app.scr_hensu[i] + add);
	}

	// The equipment parts of character chr's STR, VIT, INT and SPD: the sums of what its four
	// slots give (item_dat_tbl[item][4..7]).
	private void soubi_para_set( GameLib app ,int chr ){
		int[] part_tbl = { 936 ,944 ,960 ,952 };
		for( int k=0; k<4; k++ ){
			int sum = 0;
			for( int s=0; s<4; s++ ){
				int item = app.scr_hensu[soubi_idx_tbl[s] + chr];
				if( item >= 0 && item < 300 ){
					sum += item_dat_tbl[item][4 + k];
				}
			}
			app.scr_hensu[part_tbl[k] + chr] = (short)sum;
		}
	}

	// ---- weapons: the stock word is option<<8 | item-60, -1 when empty ----

	private int get_now_wep_have_max( GameLib app ){
		return WEP_HAVE_MAX;
	}

	// The weapon of stock index idx, or worn by character idx-150: option<<16 | item; -1 none.
	private int wep_dat_get( GameLib app ,int idx ){
		if( idx >= WEP_EQU_IDX ){
			int chr = idx - WEP_EQU_IDX;
			if( app.scr_hensu[514 + chr] < 0 ){
				return -1;
			}
			return (app.scr_hensu[1694 + chr] & 255) << 16 | (app.scr_hensu[514 + chr] & 65535);
		}
		int w = app.scr_hensu[1700 + idx];
		if( w==-1 ){
			return -1;
		}
		return ((w >> 8) & 255) << 16 | ((w & 255) + 60);
	}

	// The value of a weapon option: idx 0, its ATK bonus, is the option's number.
	private int get_wep_param( GameLib app ,int option ,int idx ){
		if( idx==0 ){
			return option;
		}
		return 0;
	}

	// ATK of the weapon at stock index idx (or worn, idx 150+chr): mode 2 its option's bonus
	// alone, else the weapon's ATK with that bonus.
	private int get_have_wep_atk( GameLib app ,int idx ,int mode ){
		int w = wep_dat_get( app ,idx );
		if( w < 0 ){
			return 0;
		}
		int bonus = get_wep_param( app ,(w >> 16) & 255 ,0 );
		if( mode==2 ){
			return bonus;
		}
		return wep_str_tbl[(w & 65535) - 60] + bonus;
	}

	// ATK of the weapon character chr wears with its option's bonus: mode 3 that alone (to
	// compare weapons), else with the character's STR added.
	private int get_equ_wep_atk( GameLib app ,int chr ,int mode ){
		int atk = get_have_wep_atk( app ,WEP_EQU_IDX + chr ,3 );
		if( mode!=3 ){
			atk += chr_para_get( app ,chr ,0 );
		}
		return atk;
	}

	// Weapons in the stock.
	private int get_have_wep_num( GameLib app ){
		int cnt = 0;
		for( int i=0; i<get_now_wep_have_max( app ); i++ ){
			if( app.scr_hensu[1700 + i]!=-1 ){
				cnt++;
			}
		}
		return cnt;
	}

	// How many of weapon item are held: in the stock, and with flg 0 those the party wears too.
	private int get_have_wep_num( GameLib app ,int item ,int flg ){
		int cnt = 0;
		for( int i=0; i<get_now_wep_have_max( app ); i++ ){
			if( app.scr_hensu[1700 + i]!=-1 && (app.scr_hensu[1700 + i] & 255) + 60==item ){
				cnt++;
			}
		}
		if( flg==0 ){
			for( int i=0; i<6; i++ ){
				int chr = app.scr_hensu[269 + i];
				if( chr >= 0 && app.scr_hensu[514 + chr]==item ){
					cnt++;
				}
			}
		}
		return cnt;
	}

	// Sorts the stock indices list[start..max) by weapon number, then option.
	private void wep_sort_list( GameLib app ,short[] list ,int start ,int max ){
		for( int i=start + 1; i<max; i++ ){
			short v = list[i];
			int key = wep_sort_key( app ,v );
			int j = i - 1;
			while( j >= start && wep_sort_key( app ,list[j] ) > key ){
				list[j + 1] = list[j];
				j--;
			}
			list[j + 1] = v;
		}
	}

	private int wep_sort_key( GameLib app ,int idx ){
		int w = app.scr_hensu[1700 + idx];
		return (w & 255) << 8 | ((w >> 8) & 255);
	}

	// The stock index holding word (option<<8 | item-60; 0xFFFF: an empty one), -1 when none does.
	private int wep_stock_find( GameLib app ,int word ){
		for( int i=0; i<get_now_wep_have_max( app ); i++ ){
			if( (app.scr_hensu[1700 + i] & 0xFFFF)==word ){
				return i;
			}
		}
		return -1;
	}

	// ---- equipment: slot 0 weapon (514, option 1694), 1 armour (522), 2 and 3 accessories (530, 466) ----

	// Equips item in slot of character chr (9999: takes it off); a weapon comes as option<<16 |
	// item. With stay 0 the new item leaves the stock (index stock, or found when -1) or its
	// count, and the old one goes back (a weapon into a free stock place, if there is one); with
	// stay 1 (a trial) both stay as they are. calc recomputes the equipment parts of the stats.
	private void item_soubi_sub( GameLib app ,int slot ,int item ,int chr ,int stock ,int stay ,int calc ){
		int idx = soubi_idx_tbl[slot] + chr;
		int old = app.scr_hensu[idx];
		if( stay==0 ){
			if( slot==0 ){
				if( item!=9999 ){
					if( stock < 0 ){
						stock = wep_stock_find( app ,((item >> 16) & 255) << 8 | ((item & 65535) - 60) );
					}
					if( stock >= 0 ){
						app.scr_hensu[1700 + stock] = -1;
					}
				}
				int free = wep_stock_find( app ,0xFFFF );
				if( old >= 0 && free >= 0 ){
					app.scr_hensu[1700 + free] = (short)((app.scr_hensu[1694 + chr] & 255) << 8 | (old - 60));
				}
			}else{
				if( item!=9999 ){
					app.scr_flg[660 + item]--;
				}
				if( old >= 0 ){
					app.scr_flg[660 + old]++;
				}
			}
		}
		if( item==9999 ){
			app.scr_hensu[idx] = -1;
			if( slot==0 ){
				app.scr_hensu[1694 + chr] = 0;
			}
		}else{
			app.scr_hensu[idx] = (short)(item & 65535);
			if( slot==0 ){
				app.scr_hensu[1694 + chr] = (short)((item >> 16) & 255);
			}
		}
		if( calc!=0 ){
			soubi_para_set( app ,chr );
		}
	}

	// Equips item in slot (soubi_type_tbl2 gives the slot) of character chr for good.
	private void item_soubi( GameLib app ,int slot ,int item ,int chr ,int stock ,int stay ){
		item_soubi_sub( app ,slot ,item ,chr ,stock ,stay ,1 );
	}

	// Nonzero when the member in party slot idx wears item.
	private int chr_soubi_chk( GameLib app ,int idx ,int item ){
		int chr = party_chr_get( app ,idx );
		if( chr < 0 ){
			return 0;
		}
		for( int s=0; s<4; s++ ){
			if( app.scr_hensu[soubi_idx_tbl[s] + chr]==item ){
				return 1;
			}
		}
		return 0;
	}

	// How many party members wear item.
	private int all_chr_soubi_chk( GameLib app ,int item ,int mode ){
		int cnt = 0;
		for( int i=0; i<6; i++ ){
			cnt += chr_soubi_chk( app ,i ,item );
		}
		return cnt;
	}

	// 0 when the member in party slot idx may not wear ring item in ring slot ring (0: 530, 1:
	// 466): it is not for that character, or it is already in the other ring slot.
	private int ring_soubi_ok_chk( GameLib app ,int idx ,int ring ,int item ){
		int chr = party_chr_get( app ,idx );
		if( chr < 0 || (item_dat_tbl[item][3] & 1 << chr)==0 ){
			return 0;
		}
		if( app.scr_hensu[soubi_idx_tbl[3 - ring] + chr]==item ){
			return 0;
		}
		return 1;
	}

	// Comparison value of armour (its DEF) or another item (what it adds to the stats); 0 for none.
	private int get_soubi_dat( GameLib app ,int item ){
		if( item < 0 || item >= 300 ){
			return 0;
		}
		if( item >= 180 && item < 240 ){
			return amr_def_tbl[item - 180];
		}
		return item_dat_tbl[item][4] + item_dat_tbl[item][5] + item_dat_tbl[item][6] + item_dat_tbl[item][7];
	}

	// ---- items: counts at scr_flg 660+item (0-299) and 600+item-300 (300 on) ----

	// have_item_list of the held items of group grp: 0 items (0-59), 1 weapons (the stock: item
	// numbers, with their stock indices in shop_item_list), 2 armour (180-239), 3 accessories
	// (240-299), 4 the others (300 on).
	private void item_list_make( GameLib app ,int grp ){
		int[,] range_tbl = { { 0 ,60 } ,{ 60 ,180 } ,{ 180 ,240 } ,{ 240 ,300 } ,{ 300 ,360 } };
		app.have_item_list_max = 0;
		if( grp==1 ){
			for( int i=0; i<get_now_wep_have_max( app ); i++ ){
				if( app.scr_hensu[1700 + i]!=-1 ){
					app.shop_item_list[app.have_item_list_max] = i;
					app.have_item_list[app.have_item_list_max++] = (short)((app.scr_hensu[1700 + i] & 255) + 60);
				}
			}
			return;
		}
		for( int i=range_tbl[grp ,0]; i<range_tbl[grp ,1]; i++ ){
			if( get_have_item_num( app ,i ,1 ) > 0 ){
				app.have_item_list[app.have_item_list_max++] = (short)i;
			}
		}
	}

	// Held count of item with add more (weapons: in the stock and worn).
	private int getHaveItemCnt( int item ,int add ){
		GameLib app = gameLibWork;
		if( (item_dat_tbl[item][0] & 1)!=0 ){
			return get_have_wep_num( app ,item ,0 ) + add;
		}
		return get_have_item_num( app ,item ,0 ) + add;
	}

	// The most of an item one may hold.
	private int getHaveItemMax( int item ){
		return 99;
	}

	// The most of an item the premium shop lets one hold; every stock group of kakin_item_para
	// allows the item's own most.
	private int getZokuHaveItemMax( int item ,int num ,int grp ){
		return getHaveItemMax( item );
	}

	// The icon pattern of an item by its range; -1 for none.
	private static int get_item_icon( int item ){
		if( item < 0 ){
			return -1;
		}
		if( item < 60 ){
			return ITEM_ICON_PTN;
		}
		if( item < 180 ){
			return ITEM_ICON_PTN + 1;
		}
		if( item < 240 ){
			return ITEM_ICON_PTN + 2;
		}
		if( item < 300 ){
			return ITEM_ICON_PTN + 3;
		}
		return ITEM_ICON_PTN + 4;
	}

	// ---- skills: 0-29 magic (10 to an element), 30-149 skills (30 to a character, from
	// character 0), 150-153 combo, 154-213 unison; learned: bit skill+1 at 602+chr*15 ----

	private void skill_learn_set( GameLib app ,int chr ,int skill ){
		int i = 602 + chr * 15 + (skill + 1) / 16;
		app.scr_hensu[i] = (short)((app.scr_hensu[i] & 0xFFFF) | 1 << ((skill + 1) % 16));
	}

	// The element of magic skill, -1 for the others.
	private int skill_zoku_get( int skill ){
		if( skill < 30 ){
			return skill / 10;
		}
		return -1;
	}

	// Nonzero when character chr can use skill: magic needs its element among chr's three
	// (872+3chr), or item 134 or 248 worn (all elements, as use_zoku_set); other skills need none.
	private int chr_zoku_chk( GameLib app ,int chr ,int skill ){
		int zoku = skill_zoku_get( skill );
		if( zoku < 0 ){
			return 1;
		}
		for( int i=0; i<3; i++ ){
			if( app.scr_hensu[872 + chr * 3 + i]==zoku ){
				return 1;
			}
		}
		int idx = get_party_idx( app ,chr );
		if( chr_soubi_chk( app ,idx ,134 )!=0 || chr_soubi_chk( app ,idx ,248 )!=0 ){
			return 1;
		}
		return 0;
	}

	// The MP or BP skill costs the member in party slot idx: its base cost.
	private int ace_shouhi_sp_get( GameLib app ,int idx ,int cost ,int skill ){
		return cost;
	}

	// 0 when character chr can use skill with sp MP or BP; mode 0 (the field) also needs a skill
	// for allies (target type 10 on) or the warp (effect 117).
	private int skill_use_chk( GameLib app ,int chr ,int skill ,int sp ,int mode ){
		if( sp < ace_shouhi_sp_get( app ,get_party_idx( app ,chr ) ,skill_data_tbl[skill][0] ,skill ) ){
			return 1;
		}
		if( mode==0 && skill_data_tbl[skill][2] < 10 && skill_data_tbl[skill][8]!=117 && skill_data_tbl[skill][9]!=117 ){
			return 1;
		}
		return 0;
	}

	// 0 when unison entry (partner<<12 | skill+1) can be used in battle: the partner fights,
	// lives and can act, and the acting member has the MP (or BP) for it.
	private int brave_skill_use_chk( GameLib app ,int entry ,int mode ){
		int skill = (entry & 4095) - 1;
		if( skill < 0 ){
			return 1;
		}
		int pos = btl_narabi_idx_get( app ,(entry >> 12) & 15 );
		if( pos < 0 || pos >= app.btl_ply_max || app.btl_chr_hp[pos] <= 0 || (app.btl_chr_stat[pos] & 0x040400)!=0 ){
			return 1;
		}
		int act = app.btl_act_que_tbl[0];
		int sp = app.btl_chr_sp_write[act];
		if( (skill_data_tbl[skill][1] & 7)!=0 ){
			sp = app.btl_chr_bp_write[act];
		}
		if( sp < ace_shouhi_sp_get( app ,act ,skill_data_tbl[skill][0] ,skill ) ){
			return 1;
		}
		return 0;
	}

	// Living battle characters: mode 0 the party, else the monsters.
	private int living_chr_get( GameLib app ,int mode ){
		int sta = 0;
		int end = app.btl_ply_max;
		if( mode!=0 ){
			sta = app.btl_ply_max;
			end = BTL_CHR_MAX;
		}
		int cnt = 0;
		for( int i=sta; i<end; i++ ){
			if( app.btl_chr_hp[i] > 0 ){
				cnt++;
			}
		}
		return cnt;
	}

	// have_item_list of character chr's skills. Modes 0 (field), 1 (battle) and 3 (tactics):
	// learned magic of the elements in zoku_mask (bit per element); 5: learned skills 30-149;
	// 7: the 6 unison slots (3074+chr*6, pair of the two skills, initiator's high), each as
	// partner<<12 | result+1, 0 when unset; the partner is the first other character who learned
	// the second skill.
	private void use_skill_list_set( GameLib app ,int zoku_mask ,int chr ,int mode ){
		app.have_item_list_max = 0;
		if( mode==7 ){
			for( int k=0; k<6; k++ ){
				app.have_item_list[app.have_item_list_max++] = (short)brave_entry_get( app ,chr ,app.scr_hensu[3074 + chr * 6 + k] );
			}
			return;
		}
		if( mode==5 ){
			all_skill_list_set( app ,chr ,1 );
			return;
		}
		for( int i=0; i<30; i++ ){
			if( (zoku_mask & 1 << skill_zoku_get( i ))!=0 && sint_bit_get( app ,app.scr_hensu ,602 + chr * 15 ,15 ,i + 1 )!=0 ){
				app.have_item_list[app.have_item_list_max++] = (short)i;
			}
		}
	}

	// The unison list entry of character chr's pair word (see use_skill_list_set).
	private int brave_entry_get( GameLib app ,int chr ,int pair ){
		if( pair==0 ){
			return 0;
		}
		int a = (pair >> 8) & 255;
		int b = pair & 255;
		int ret;
		if( a < 30 ){
			ret = magic_gousei_tbl[a ,b];
		}else{
			ret = skill_gousei_tbl[a - 30 ,b - 30];
		}
		if( ret < 0 ){
			return 0;
		}
		for( int c=0; c<PLY_CHR_MAX; c++ ){
			if( c!=chr && sint_bit_get( app ,app.scr_hensu ,602 + c * 15 ,15 ,b + 1 )!=0 ){
				return (c & 15) << 12 | (ret + 1);
			}
		}
		return 0;
	}

	// ---- a new game ----

	// The new game's data: character 0 alone in the party, with a weapon, armour, three magic
	// and skills, a few items, a weapon in the stock and 500 gold.
	private void game_data_init( GameLib app ){
		save_clear_mark = 0;
		System.Array.Clear( app.scr_hensu ,0 ,app.scr_hensu.Length );
		System.Array.Clear( app.scr_flg ,0 ,app.scr_flg.Length );
		// The party slots, and nothing worn, no element and an empty weapon stock for anyone.
		app.scr_hensu[269] = 0;
		app.scr_hensu[270] = -1;
		app.scr_hensu[271] = -1;
		app.scr_hensu[272] = -1;
		app.scr_hensu[273] = -1;
		app.scr_hensu[274] = -1;
		for( int c=0; c<PLY_CHR_MAX; c++ ){
			app.scr_hensu[514 + c] = -1;
			app.scr_hensu[522 + c] = -1;
			app.scr_hensu[530 + c] = -1;
			app.scr_hensu[466 + c] = -1;
			app.scr_hensu[872 + c * 3] = -1;
			app.scr_hensu[873 + c * 3] = -1;
			app.scr_hensu[874 + c * 3] = -1;
		}
		for( int i=0; i<WEP_HAVE_MAX; i++ ){
			app.scr_hensu[1700 + i] = -1;
		}
		// Character 0: HP, MP and BP full, its stats, element 0, its magic and skill.
		app.scr_hensu[394] = 60;
		app.scr_hensu[1115] = 0;
		app.scr_hensu[402] = 60;
		app.scr_hensu[1123] = 0;
		app.scr_hensu[410] = 12;
		app.scr_hensu[418] = 12;
		app.scr_hensu[800] = 3;
		app.scr_hensu[792] = 3;
		app.scr_hensu[474] = 8;
		app.scr_hensu[490] = 6;
		app.scr_hensu[498] = 5;
		app.scr_hensu[506] = 7;
		app.scr_hensu[538] = 0;
		app.scr_hensu[872] = 0;
		skill_learn_set( app ,0 ,0 );
		skill_learn_set( app ,0 ,10 );
		skill_learn_set( app ,0 ,30 );
		// Its equipment: the Broadsword (option 0) and the Leather Armor.
		app.scr_hensu[514] = 60;
		app.scr_hensu[1694] = 0;
		app.scr_hensu[522] = 180;
		soubi_para_set( app ,0 );
		// The stock: a Long Sword. Items: 5 Herbs, 2 Magic Water, a Revival Feather. 500 gold.
		app.scr_hensu[1700] = 61 - 60;
		app.scr_flg[660 + 0] = 5;
		app.scr_flg[660 + 2] = 2;
		app.scr_flg[660 + 3] = 1;
		app.scr_hensu[308] = 500;
		app.scr_hensu[309] = 0;
		app.player_max = (sbyte)player_num_get( app );
		// The game starts on map 0, where its file says.
		int[] st = warp_start_get( 0 );
		map_next_no = 0;
		map_next_x = st[0];
		map_next_y = st[1];
		map_next_muki = st[2];
	}
}
