// Field characters: which are alive, their shadows, facings and monster data.
public partial class gameSystem {
	private const int SHADOW_PTN = 397;	// the shadow, in the common image (slot 33)

	private bool gchr_chk_life( GameLib app ,int chr ){
		return chr >= 0 && chr < CHR_MAX && (app.gchr_flg[chr] & 1)!=0;
	}

	// The shadow under a character at map position (x,y), unless its monster has none; 1 when
	// drawn.
	private int gchr_shadow_disp( GameLib app ,int chr ,int x ,int y ){
		if( monster_shadow_disp_chk( app ,chr )==0 ){
			return 0;
		}
		draw_chr( app ,33 ,x - app.scr_x ,y - app.scr_y + 30 ,SHADOW_PTN ,y - app.scr_y - 1 );
		return 1;
	}

	// The player's special frame animation; -1: none runs.
	private int gchr_ptn_ctrl_idx_get( GameLib app ,int chr ){
		return -1;
	}

	private void gchr_ptn_ctrl_draw( GameLib app ,int idx ,int x ,int y ,int pri ,int alpha ,int zoom ){
		draw_chr_sub( app ,CHR_IMG_SLOT ,x ,y ,CHR_FRM_PTN + idx ,pri ,alpha ,zoom );
	}

	// An NPC taking the player's place: nothing in the game puts one there, so there is none.
	private int ply_npc_chk( GameLib app ){
		return 0;
	}

	private int ply_npc_get( GameLib app ){
		return -1;
	}

	private int ply_npc_act_chk( GameLib app ){
		return 0;
	}

	// Items and checkpoints of a boss fight on the field: no map of the game holds one, so there
	// is nothing to draw over the characters.
	private void bos_war_item_ckpt_draw( GameLib app ){
	}

	private int chk_ply_spc( GameLib app ,int chr ,int mode ){
		return app.gchr_spc[chr];
	}

	// The facing of direction key bits: 0 right, 1 up, 2 left, 3 down; -1 with none.
	private int key_vect_get( int key ){
		if( (key & 64)!=0 ) return 0;
		if( (key & 1)!=0 ) return 1;
		if( (key & 128)!=0 ) return 2;
		if( (key & 8)!=0 ) return 3;
		return -1;
	}

	private int monster_status_get( GameLib app ,int mon ,int field ){
		return monster_tbl[mon][field];
	}
}
