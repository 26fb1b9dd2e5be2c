// The game's work areas: GameLib (the state every piece gets as app) and SHARED_DATA (the state
// shared with the host side), with the members the pieces use, sized as they index them.
public partial class gameSystem {
	/// <summary>
	/// Every array declared with this length, such as the gchr_ set, chr_ptn_lock and suberi_key,
	/// takes indexes 0 to 63. Changing the constant resizes all of them together. As a const, its
	/// value is copied into each use at compile time.
	/// </summary>
	public const int CHR_MAX = 64;		// field characters
	/// <summary>
	/// Battle arrays declared with this length take indexes 0 to 11. The jagged tables built with
	/// jag_int(BTL_CHR_MAX, 20) get one row per battle character, twelve rows in all.
	/// </summary>
	public const int BTL_CHR_MAX = 12;	// battle characters: the party, then the monsters
	public const int PTN_MAX = 1203;	// image patterns: the system sets from 0, the portraits up to 1156+47
	/// <summary>
	/// Sets the length of all_img in SHARED_DATA. The SHARED_DATA constructor's -1 loop runs to
	/// this same bound, so the array and the loop stay in step when the value changes.
	/// </summary>
	public const int IMG_MAX = 128;		// image slots
	/// <summary>
	/// Sets the length of have_item_list, menu_one_page_data and the three shop_ lists alike, so an
	/// index from 0 to 511 that is valid in one is valid in the others.
	/// </summary>
	public const int LIST_MAX = 512;	// entries of an item, skill or shop list

	/// <summary>
	/// Each new instance starts with numbers at zero, flags false and strings null. Every array
	/// field is already allocated by its initializer before the constructor sets the system-save
	/// defaults.
	/// </summary>
	public class GameLib {
		public int _up;
		/// <summary>
		/// With PTN_MAX entries, valid indexes run from 0 to 1202.
		/// </summary>
		public int[] all_idx = new int[PTN_MAX];
		/// <summary>
		/// Four ints per pattern slot: 1203 * 4 = 4812 entries, against 1203 in all_idx.
		/// </summary>
		public int[] all_ptn = new int[PTN_MAX * 4];
		public sbyte[] any_buff = new sbyte[256];
		public bool auto_moji_non_kasoku_flg;
		public bool battle_flg;
		public bool bcombo_ply_flg;
		public int bk_bgm;
		public int bk_gamPha;
		public float bk_layer_zoom;
		public int bk_sftKeyChg;
		public int bk_sftKeyChg2;
		/// <summary>
		/// One short per battle character, 0 to 11, like the other short battle tables below.
		/// </summary>
		public short[] brave_target_idx = new short[BTL_CHR_MAX];
		public int[] brk_chr_x = new int[10];
		public int[] brk_chr_y = new int[10];
		public int[] brk_hit_atr = new int[10];
		public int[] brk_hit_cnt = new int[10];
		public int[] btbg_act_koma = new int[8];
		public int btbg_kousei_tbl_idx;
		public short[] btl_act_que_tbl = new short[BTL_CHR_MAX];
		public bool btl_auto_flg;
		public bool btl_auto_flg_keep;
		public int[] btl_chr_add_agl = new int[BTL_CHR_MAX];
		public int[] btl_chr_add_def = new int[BTL_CHR_MAX];
		public int[] btl_chr_add_mnd = new int[BTL_CHR_MAX];
		public int[] btl_chr_add_str = new int[BTL_CHR_MAX];
		public int[] btl_chr_area = new int[BTL_CHR_MAX];
		public int[] btl_chr_bp_write = new int[BTL_CHR_MAX];
		public short[] btl_chr_brave_skl_pt = new short[BTL_CHR_MAX];
		public int[] btl_chr_cen_x = new int[BTL_CHR_MAX];
		public int[] btl_chr_cen_y = new int[BTL_CHR_MAX];
		public int[] btl_chr_down_x = new int[BTL_CHR_MAX];
		public int[] btl_chr_down_y = new int[BTL_CHR_MAX];
		public int[] btl_chr_flg = new int[BTL_CHR_MAX];
		public int[] btl_chr_flg2 = new int[BTL_CHR_MAX];
		public int[] btl_chr_flg3 = new int[BTL_CHR_MAX];
		public int[] btl_chr_hp = new int[BTL_CHR_MAX];
		public int[] btl_chr_hp_max = new int[BTL_CHR_MAX];
		public int[] btl_chr_hp_write = new int[BTL_CHR_MAX];
		public int[] btl_chr_img_no = new int[BTL_CHR_MAX];
		public int[] btl_chr_pos = new int[BTL_CHR_MAX];
		/// <summary>
		/// A rectangular array, not jagged like the tables built by jag_int. It holds three floats
		/// per battle character, read as btl_chr_pos_dat[c, k] with c from 0 to 11 and k from 0 to
		/// 2.
		/// </summary>
		public float[,] btl_chr_pos_dat = new float[BTL_CHR_MAX, 3];
		public int[] btl_chr_size = new int[BTL_CHR_MAX];
		public short[] btl_chr_skill = new short[BTL_CHR_MAX];
		public int[] btl_chr_sp_max = new int[BTL_CHR_MAX];
		public int[] btl_chr_sp_write = new int[BTL_CHR_MAX];
		public int[] btl_chr_stat = new int[BTL_CHR_MAX];
		/// <summary>
		/// jag_int gives twelve separate rows of twenty zeroed ints, so btl_chr_stat_counter[c][k]
		/// works at once for c from 0 to 11 and k from 0 to 19. btl_stat_chk_max_cnt below has the
		/// same shape.
		/// </summary>
		public int[][] btl_chr_stat_counter = jag_int( BTL_CHR_MAX ,20 );
		public int[] btl_chr_top_y = new int[BTL_CHR_MAX];
		public int btl_com_dat;
		public int btl_com_pha;
		public int[] btl_emy_no = new int[BTL_CHR_MAX];
		public bool btl_end_flg;
		public bool btl_esc_flg;
		public int btl_jinkei_type;
		public int btl_jump;
		public bool btl_menu_move_set_flg;
		public int btl_menu_move_time;
		public int btl_moji_flg;
		public int btl_msg_log_time;
		public int btl_msg_log_time2;
		public int btl_pha;
		public int btl_ply_max;
		public int[] btl_req_wait_time = new int[BTL_CHR_MAX];
		public int btl_shouhi_agp_num;
		public bool btl_start_mov;
		public int[][] btl_stat_chk_max_cnt = jag_int( BTL_CHR_MAX ,20 );
		public int btl_tut_flg;
		public int bup_active_num;
		public short bup_active_pos;
		public int bup_not_clr;
		/// <summary>
		/// The seven bup arrays have three entries each, so an index from 0 to 2 serves them all.
		/// bupImg and bupOldNum are sbytes, limited to -128 to 127.
		/// </summary>
		public int[] bupChr = new int[3];
		public int[] bupCnt = new int[3];
		public sbyte[] bupImg = new sbyte[3];
		public int[] bupNum = new int[3];
		public sbyte[] bupOldNum = new sbyte[3];
		public short[] bupPosX = new short[3];
		public short[] bupPosY = new short[3];
		public int chr_disp_off_x;
		public int chr_disp_off_y;
		public int chr_eve_fal_siz;
		public int chr_eve_num;
		public int chr_eve_num_sub;
		/// <summary>
		/// One 64-bit long per field character, unlike the int arrays around it.
		/// </summary>
		public long[] chr_ptn_lock = new long[CHR_MAX];
		public int[] chr_ptn_lock_wait = new int[CHR_MAX];
		public bool chrMakChk;
		public int clr_save_flg;
		public int cock_half_wait;
		public int con_mst_flg;
		public int continue_flg;
		public int cptDrw;
		public int credit_idx;
		public int credit_img_idx;
		public int credit_img_idx2;
		public int credit_timer;
		public int cur_col;
		public int curTim;
		public int curTim2;
		public bool cut_cen_data_flg;
		public int datIni;
		public int debComIdx;
		public int def_chr_obj_num;
		/// <summary>
		/// Both entries start null, as do those of menu_one_page_data, and so do diaSubStr and
		/// menu_title. Reading any of them before a write gives null, not an empty string.
		/// </summary>
		public string[] dia_sub_str = new string[2];
		public int dia_sub_str_col_num;
		public int dialog_disp_flg;
		public int dialogFlg;
		public string diaSubStr;
		public int diaTim;
		/// <summary>
		/// Ten rows of four ints, each row its own array from jag_int.
		/// </summary>
		public int[][] draw_2d_req_efe_tbl = jag_int( 10 ,4 );
		public int draw_chr_line;
		public int draw_chr_zoom;
		public int[] draw_chr_zoom_fall = new int[CHR_MAX];
		public int draw_chr_zoom_idx;
		public int draw_chr_zoom_idx_sub;
		public int draw_fall_line;
		public int[] draw_fall_line_fall = new int[CHR_MAX];
		public int draw_gage_len;
		public int efe_draw_flg;
		public short efe_end_next_pha;
		public bool efe_req_wait_chk;
		public int efe_wait_pha;
		public int efe_wait_worp_muki;
		public int efe_wait_worp_x;
		public int efe_wait_worp_y;
		public int endFlg;
		public int eveChrCnt;
		/// <summary>
		/// Three entries here, and three each in face_sub_type, mouth_type, mouth_sub_type and
		/// tere_type.
		/// </summary>
		public int[] face_sub_type = new int[3];
		public int[] face_type = new int[3];
		public int fade_cnt;
		public int fldNum;
		public int fonty;
		public int gage_disp_flg;
		public int game_end_flg;
		public int game_load_flg;
		public bool gamIniFlg;
		public bool gamIniFlg2;
		public int gamMod;
		public int gamPha;
		public int[] gchr_add_pru = new int[CHR_MAX];
		public int[] gchr_add_pru_cnt = new int[CHR_MAX];
		public int[] gchr_alpha = new int[CHR_MAX];
		public int[] gchr_atr_size_x = new int[CHR_MAX];
		public int[] gchr_atr_size_y = new int[CHR_MAX];
		public int[] gchr_change = new int[CHR_MAX];
		public int[] gchr_char_type = new int[CHR_MAX];
		public int[] gchr_dam_atb = new int[CHR_MAX];
		public int[] gchr_dam_cnt = new int[CHR_MAX];
		public int[] gchr_dmg = new int[CHR_MAX];
		public int[] gchr_flg = new int[CHR_MAX];
		public int[] gchr_flg2 = new int[CHR_MAX];
		public int[] gchr_image_num = new int[CHR_MAX];
		public int[] gchr_make_muki = new int[CHR_MAX];
		public int[] gchr_make_x = new int[CHR_MAX];
		public int[] gchr_make_y = new int[CHR_MAX];
		public int[] gchr_move_muki = new int[CHR_MAX];
		public int[] gchr_move_type = new int[CHR_MAX];
		public int[] gchr_mtk_cnt = new int[CHR_MAX];
		public sbyte[] gchr_muki = new sbyte[CHR_MAX];
		public short[] gchr_object_x = new short[CHR_MAX];
		public short[] gchr_object_y = new short[CHR_MAX];
		public int[] gchr_ptn_cnt = new int[CHR_MAX];
		public int[] gchr_spc = new int[CHR_MAX];
		public short[] gchr_spd = new short[CHR_MAX];
		public int[] gchr_stat_idx = new int[CHR_MAX];
		public int[] gchr_talk_flg = new int[CHR_MAX];
		/// <summary>
		/// Each of the seven gchr_up_disp_ arrays has eight short slots, so an index from 0 to 7
		/// that is valid here is valid in the other six.
		/// </summary>
		public short[] gchr_up_disp_alp = new short[8];
		public int gchr_up_disp_cnt;
		public short[] gchr_up_disp_img = new short[8];
		public short[] gchr_up_disp_pat = new short[8];
		public short[] gchr_up_disp_pri = new short[8];
		public short[] gchr_up_disp_x = new short[8];
		public short[] gchr_up_disp_y = new short[8];
		public short[] gchr_up_disp_zom = new short[8];
		public int[] gchr_x = new int[CHR_MAX];
		public int[] gchr_y = new int[CHR_MAX];
		public int[] gchr_z = new int[CHR_MAX];
		public int genCnt;
		public int genFlg;
		public int get_res_mode;
		public int get_res_mode_idx;
		/// <summary>
		/// The list holds up to LIST_MAX shorts, and the count field below is a short too; 512 fits
		/// well inside a short's 32767.
		/// </summary>
		public short[] have_item_list = new short[LIST_MAX];
		public short have_item_list_max;
		public int heal_auto_pha;
		public sbyte help_idx;
		public int help_idx_ana_spd;
		public int help_idx_ana_y;
		public int help_idx_sta;
		public sbyte help_sub_idx;
		public short[] image_ptn = new short[CHR_IMG_MAX];
		public int init_flg;
		public int item_show_mode;
		public int item_use_mode;
		public int[] itemDspCnt = new int[8];
		public int[] itemDspEfe = new int[8];
		public int[] itemDspPosX = new int[8];
		public int[] itemDspPosY = new int[8];
		public int itemIdx;
		public int itemIdxKeep;
		public int itemIdxSta;
		public int itemIdxStaKeep;
		public int jidou_muki;
		public long joy;
		public int joy_wait;
		public long joyCnt;
		public long joyTrg;
		public bool jskl_set_flg;
		public bool kaiwa_flg;
		public int kakin_gatya_flg;
		public short[] kakin_hensu = new short[16];
		public int kakin_jump_flg;
		public int kakin_save_flg;
		public int kakin_shop_flg;
		public int keep_data_chk_start;
		public int key_pad_chg_draw;
		public bool[] kibako_open_chr_flg = new bool[BTL_CHR_MAX];
		public int leader_kouka;
		public int list_camera_cancel;
		public bool llboss_death_flg;
		public int logo_cnt;
		public int logo_idx;
		public int magSelFlg;
		public int makParCnt;
		public int[] makParDat = new int[3];
		public short map_cel_line_x;
		public int map_cel_size;
		public int map_name_cancel;
		public int map_name_idx;
		public int map_name_pha;
		public bool map_op_del_flg;
		public short map_put_size_x;
		public short map_put_size_y;
		public int map_rewrite_flg;
		public int menu_act_time;
		public short menu_csr;
		public short menu_flick_jump_csr;
		public int menu_flick_jump_idx;
		public int[] menu_move_time = new int[7];
		public string[] menu_one_page_data = new string[LIST_MAX];
		public int menu_pos_add_x;
		public int menu_pos_spd_x;
		public string menu_title;
		public int mini_map_pos;
		public int mini_map_wait;
		public int mnuFlg;
		public int moji_time;
		/// <summary>
		/// Six rows of 22 ints; now_monster_group_tbl below also has six entries.
		/// </summary>
		public int[][] monster_dat_tbl = jag_int( 6 ,22 );
		public int[] mouth_sub_type = new int[3];
		public int[] mouth_type = new int[3];
		public bool mov_next_flg;
		public short[] mov_yuka_chk_chr = new short[2];
		public short[] mov_yuka_x = new short[2];
		public short[] mov_yuka_y = new short[2];
		public int msgFlg;
		public int niku_reset_cancel_flg;
		public int not_flip_cnt;
		public int now_loading_type;
		public int[] now_monster_group_tbl = new int[6];
		public int pad_chg_wait;
		public int plaNum;
		public sbyte player_max;
		public int ply_act_flg;
		public int ply_act_num;
		public int ply_efe_cnt;
		public int ply_efe_num;
		public int ply_fbx_load_idx;
		public int[] ply_fmov_muki = new int[CHR_MAX];
		public int ply_next_pos_x;
		public int ply_next_pos_y;
		public int ply_npc_muki;
		public int ply_plt_cnt;
		public int ply_stat_draw_flg;
		public int ply_sub_num;
		public int plyIdx;
		public int pro_fill_ht;
		public int pro_str_idx;
		public int proPha;
		public int q_active;
		public int q_active2;
		public bool q_save_flg;
		public sbyte q_selAsk;
		public bool result_start_flg;
		public int[] ret_btl_pha = new int[8];
		public int ret_btl_pha_idx;
		public int review_flg;
		public int rireki_disp_flg;
		/// <summary>
		/// Ten separate rows of 121 shorts, each zeroed and none null.
		/// </summary>
		public short[][] sav_tmp_dat = jag_short( 10 ,121 );
		public int save_item_chr_idx;
		/// <summary>
		/// 2000 sbytes here and 4000 shorts in scr_hensu below, all zero at the start.
		/// </summary>
		public sbyte[] scr_flg = new sbyte[2000];
		public short[] scr_hensu = new short[4000];
		public int scr_max_x;
		public int scr_max_y;
		public int scr_min_x;
		public int scr_min_y;
		public int scr_msg_wait;
		public int scr_ofs_x;
		public int scr_ofs_y;
		public int scr_put_dot_size_x;
		public int scr_put_dot_size_y;
		public int scr_x;
		public int scr_y;
		public int scut_kakin_flg;
		public int selAsk;
		public int selBtl;
		public int selBtlBk;
		public short selCurPos;
		public int selCurSubPos;
		public int selEqu;
		public int selGrp;
		public int selItm;
		public int selMax;
		public int selMnu;
		public int selNum;
		public int selOdr;
		public int selOpt;
		public int selOptSta;
		public short selPos;
		public int selSubMnu;
		public short selSubPos;
		public int selSys;
		public int selUse;
		public string semi_auto_msg;
		public int sftKeyChg;
		public int sftKeyChg2;
		public int sftKeyNum;
		public int sftKeyNum2;
		public bool shadow_use_flg;
		public int shop_all_price;
		/// <summary>
		/// The three shop_ lists share the LIST_MAX length. shop_price_list is short, so a value
		/// stored there is limited to -32768 to 32767, while the other two lists hold ints.
		/// </summary>
		public int[] shop_buy_num_list = new int[LIST_MAX];
		public int[] shop_item_list = new int[LIST_MAX];
		public int shop_mode;
		public short[] shop_price_list = new short[LIST_MAX];
		public int shop_sel_flg;
		public int shop_sell_type;
		public sbyte show_chr;
		public int show_chr_sel;
		public sbyte show_quest;
		public short[] skill_gousei = new short[2];
		public int skillIdxSta;
		public int soft_key_ret_hide;
		public int[] srnd_w = new int[2];
		public int[] srnd_x = new int[2];
		public int[] srnd_y = new int[2];
		public int[] srnd_z = new int[2];
		public int startGameTime;
		public int sub_cock_draw_cancel_flg;
		public int sub_menu_flg;
		public int[] suberi_key = new int[CHR_MAX];
		public int suspendTime;
		public int sync_time;
		public int sys_key_req_hosei_flg;
		public int sys_menu_pha;
		/// <summary>
		/// 256 sbytes, each from -128 to 127, so the 100 the constructor writes fits. Every entry
		/// the constructor does not set stays 0.
		/// </summary>
		public sbyte[] sys_save = new sbyte[256];
		public int sysTim;
		public bool tag_set_flg;
		public int taiken_save_flg;
		public int[] tama_size_x = new int[CHR_MAX];
		public int[] tama_size_y = new int[CHR_MAX];
		public int tefe_lock_cnt;
		public int[] tere_type = new int[3];
		public float time_f;
		public int title_bg_add;
		public int title_bg_add_hugo;
		public int title_bg_cnt;
		public int title_bg_cnt2;
		public int title_jump;
		public int title_menu_end_flg;
		/// <summary>
		/// 10 * 121 = 1210 ints: the same count as sav_tmp_dat's ten rows of 121, held in one flat
		/// int array instead of jagged shorts.
		/// </summary>
		public int[] tmp_hensu = new int[10 * 121];
		public int top_msg_tbl_cnt;
		public int ttlDsp;
		public int uin_cnt;
		public int uin_cnt_copy;
		public int use_item_chr;
		public int use_item_num;
		public int use_item_wait_cnt;
		public int use_zoku_max;
		public short[] use_zoku_tbl = new short[8];
		/// <summary>
		/// Four entries in each of the v2_ arrays, so indexes run from 0 to 3.
		/// </summary>
		public int[] v2_scr_put_dot_size_x = new int[4];
		public int[] v2_scr_put_dot_size_y = new int[4];
		public int[] v2_scr_x = new int[4];
		public int[] v2_scr_y = new int[4];
		public int view_x;
		public int worpFlg;
		public int worpWalk;
		/// <summary>
		/// A byte, 0 to 255, unlike the int flags elsewhere.
		/// </summary>
		public byte zukan_jump_flg;

		/// <summary>
		/// Runs after every field initializer, so sys_save is already a zeroed 256-entry array when
		/// these writes happen.
		/// </summary>
		public GameLib(){
			// A fresh system save starts with the BGM, SE and voice volumes (0-100) full, and the
			// pad opaque (its transparency 10-100).
			sys_save[2] = 100;
			sys_save[26] = 100;
			sys_save[27] = 100;
			sys_save[44] = 100;
		}
	}

	/// <summary>
	/// Field initializers run before the constructor body, wherever they sit in the class. So the
	/// arrays declared after the constructor already exist when its loops fill them.
	/// </summary>
	public class SHARED_DATA {
		// The sprite queue (spr_req_cnt long) and the frame's draw requests.
		public System.Collections.Generic.List<SPR_REQ> spr_req = new System.Collections.Generic.List<SPR_REQ>();
		public System.Collections.Generic.List<string> draw_req = new System.Collections.Generic.List<string>();
		// The soft keys' labels, left and right.
		public string[] soft_label = { "" ,"" };

		public SHARED_DATA(){
			// -1: no image in the slot, no effect in the buffer slot, no once-only effect.
			for( int i=0; i<IMG_MAX; i++ ){
				all_img[i] = -1;
			}
			// The literal 100 must match the length of efe_buff_data_efe_no. The loop below reads
			// one_draw_efe_idx.Length instead, so it follows that array's size. Only efe_no gets
			// -1; the other efe_buff_data_ arrays stay 0.
			for( int i=0; i<100; i++ ){
				efe_buff_data_efe_no[i] = -1;
			}
			for( int i=0; i<one_draw_efe_idx.Length; i++ ){
				one_draw_efe_idx[i] = -1;
			}
		}
		public int _selNum = -1;	// the key cursor; -1 unset
		public int[] all_img = new int[IMG_MAX];
		public int[] analog_gage_x_w = new int[4];
		public int[] analog_gage_y_w = new int[4];
		public int bgm_no;
		public int btl_scr_ofs_spd;
		public int btl_scr_ofs_x;
		public int btl_scr_ofs_x_sub;
		public int crack_flg;
		public int cut_cen_idx;
		public int draw_counter;
		public short[] efe_buff_data_efe_no = new short[100];
		public int[] efe_buff_data_flg = new int[100];
		public short[] efe_buff_data_x = new short[100];
		public short[] efe_buff_data_y = new short[100];
		public short[] efe_buff_data_z = new short[100];
		public int efe_chr_draw_flg;
		public short efe_req_idx_start;
		public int effect_data_num;
		public int effect_req_cnt;
		public int enable_vol;
		public int err_code;
		public int key_deg;
		/// <summary>
		/// A one-element array whose only entry is created here, so key_disp_ofs[0] is non-null
		/// from the start, with ofsX and ofsY both 0.
		/// </summary>
		public KEY_DISP_OFS[] key_disp_ofs = { new KEY_DISP_OFS() };
		public int key_spr_not_draw;
		public int now_effect_draw_flg;
		public short[] one_draw_efe_idx = new short[10];
		public int spr_req_cnt;
		public int[] sys_tex_font = new int[3];
		public int sys_window_flg;
	}

	// The on-screen pad's offset from its place.
	public class KEY_DISP_OFS {
		public int ofsX;
		public int ofsY;
	}

	/// <summary>
	/// Allocates the outer array, then gives each of the n rows its own zeroed m-element array, so
	/// rows never share storage and none is null. new short[n][] alone would leave every row null.
	/// jag_short(10, 121) yields ten rows of 121. An n of 0 returns an empty array. A negative n,
	/// or a negative m with n above 0, throws OverflowException.
	/// </summary>
	private static short[][] jag_short( int n ,int m ){
		short[][] a = new short[n][];
		for( int i=0; i<n; i++ ){
			a[i] = new short[m];
		}
		return a;
	}

	/// <summary>
	/// Builds an int table the same way jag_short builds a short one. Both helpers are static
	/// because an instance field initializer may not call an instance method, and GameLib's table
	/// fields are built by them in their initializers.
	/// </summary>
	private static int[][] jag_int( int n ,int m ){
		int[][] a = new int[n][];
		for( int i=0; i<n; i++ ){
			a[i] = new int[m];
		}
		return a;
	}
}
