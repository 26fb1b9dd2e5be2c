/*
 * Draws the layered battle background, runs a save notice built on ImgCtrl fades, supplies
 * fixed-point angle and distance math, and queues effects in a 100-slot buffer. An effect request
 * goes through effect_request_sub, either straight to efe_req or through ani_link_req or
 * ani_link_req2, which expand one link-table row into several efe_req calls. Later,
 * draw_req_effect counts down each slot's wait and hands due slots to efe_particle_set_sub, and
 * efe_control clears all occupied slots once req_efe_idx is zero or below. The save notice runs in
 * three steps: requestNotifySaveNow_ScrSub, then repeated ctrlNotifySaveNow_ScrSub calls, then
 * closeNotifySaveNow_ScrSub to start the fade-out and reset. State is shared through shared_data,
 * gameLibWork and the imgCtrl array.
 */
using System;
using UnityEngine;

public partial class gameSystem
{
	/*==========================================================================
	 * btl_map_draw - バトル背景を描画する
	 * 戻値 なし
	 *==========================================================================*/
	private void btl_map_draw(GameLib app, int ofs_x, int ab_col, int mode)
	{
		// Each layer record in bt_map_kousei_dat[btbg_kousei_tbl_idx] spans 9 ints after the layer
		// count at index 0, starting at 1 + j * 9. Field +0 is a signed frame count: its sign
		// picks the pass (mode 0 takes non-negative, mode 1 negative) and its absolute value is
		// koma_max. Then come +1 base pattern, +2/+3 start x/y, +4/+5 end x/y, +6 repeat count, +7
		// pattern cycle length and +8 frames per pattern.
		int i,j,koma_max;
		int pos_y;
		int ptn_idx;
		int k;
		float ax_fl;
		float ay_fl;

		//--------------------------------------------------
		//  カメラ揺れ
		//--------------------------------------------------
		if (cam_shake_flg)
		{
			// Division binds tighter than &, so this is (cam_shake_time / 2) & 3, cycling 0..3
			// every 8 ticks. Times 0-1 shift right by 5, 2-3 add no shift, 4-5 shift left by 5 and
			// 6-7 add no shift.
			int cam_shake_cnt = cam_shake_time / 2 & 3;
			
			if (cam_shake_cnt == 0)
			{
				ofs_x += 5;
			}
			else if (cam_shake_cnt == 2)
			{
				ofs_x -= 5;
			}
		}
		
		// x stays 0 in this method, so subtracting it in the draw position leaves that position
		// unchanged.
		int x;

		x = 0;
		// 画像の構成からループを行う
		for(j=0; j<bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][0]; j++){
			
			// 構成からアニメーションの速度を求めます
			koma_max = abs(app,
					bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9]);

			// 前面の処理判定
			if((0 == mode && 0 <= bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9]) ||
				(1 == mode && 0 >  bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9])){
				
				// A layer whose counter has reached koma_max - 1 is pinned at its end position.
				// With a frame count of 0, koma_max is 0 and the test becomes counter >= -1, which
				// holds, so the else branch never divides by zero.
				if (app.btbg_act_koma[j] >= (koma_max - 1))
				{
					// 終点座標
					i = bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9 + 4];
					pos_y = bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9 + 5];
				}
				else
				{
					// アニメーションの座標の割り出し
					ax_fl = ((float)(bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9 + 4] -
						bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9 + 2])) / (float)koma_max;

					ay_fl = ((float)(bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9 + 5] -
						bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9 + 3])) / (float)koma_max;

					// The int conversion happens after the multiply. Start 0, end 100, koma_max 10
					// and counter 4 give ax_fl 10.0 and i = 0 + 40 = 40.
					i = bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9 + 2] +
						(int)(ax_fl * app.btbg_act_koma[j]);

					pos_y = bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9 + 3] +
						(int)(ay_fl * app.btbg_act_koma[j]);
				}

				// 絵の種類を求める処理
				if (bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9 + 8] == 0)
				{
					// When field +8 is 0 the layer shows one fixed pattern.
					ptn_idx = bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9 + 1];
				}
				else
				{
					// Otherwise the pattern advances every +8 frames and loops over +7 patterns. /
					// and % are evaluated left to right before +, so base 20, +8 = 3, +7 = 4 and
					// counter 7 give 20 + (7 / 3) % 4 = 22.
					ptn_idx = bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9 + 1] +
						app.btbg_act_koma[j] / bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9 + 8] %
						bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9 + 7];
				}
				
				// 複数表示の確認
				for (k = 0; k < bt_map_kousei_dat[(int)app.btbg_kousei_tbl_idx][1 + j * 9 + 6]; k++)
				{
					// all_ptn holds 4 ints per pattern, all passed to SprReqSub. Copy k is shifted
					// right by k times all_ptn[ptn_idx * 4 + 2], so the +6 copies tile
					// horizontally. x adds ofs_x (shake included) and shared_data.btl_scr_ofs_x,
					// and y is shifted by -screen_ofy.
					SprReqSub(	shared_data.all_img[(int)app.all_idx[ptn_idx]],
								i + ofs_x + shared_data.btl_scr_ofs_x - x + k * app.all_ptn[ptn_idx * 4 + 2],
								(pos_y-screen_ofy),
								app.all_ptn[ptn_idx * 4	  ],
								app.all_ptn[ptn_idx * 4 + 1],
								app.all_ptn[ptn_idx * 4 + 2],
								app.all_ptn[ptn_idx * 4 + 3],
								0,0,100,100,0,-1,0,100,ab_col);
				}
			}
		
			// 背景アニメーション値の受け渡し
			if(1 == mode){
				// Only the mode 1 call advances the counters, so drawing with mode 0 alone leaves
				// every layer frozen. Each layer's counter advances whether or not that layer was
				// drawn in this pass.
				app.btbg_act_koma[j]++;
				if (app.btbg_act_koma[j] >= koma_max)
				{
					// Wrapping to 0 at koma_max restarts movement from the start coordinates, so a
					// moving layer loops.
					app.btbg_act_koma[j] = 0;
				}
			}
		}
	}
	
	/// <summary> ScriptSubの各値の初期化
	/// </summary>
	private void initScrSub(GameLib app)
	{
	}
	
	/// <summary>
	/// 文字列パース変換
	/// </summary>
	private int int_Parse(string numStr)
	{
		// Any string int.Parse rejects (null, non-numeric or out of int range) yields 0, so a bad
		// string cannot be told apart from "0".
		int ret = 0;
		try
		{
			ret = int.Parse(numStr);
		}
		catch (Exception)
		{
			ret = 0;
		}
		return ret;
	}

	// 指定コードまでのスクリプトインデックス取得
	private int getIdxScrCode(GameLib app, int scrIdx, int code)
	{
		while (true)
		{
			// Because of the post-increment, a match returns the index just after the code: with
			// the code at index 10 the result is 11. The match test comes before the halt test, so
			// asking for script_halt itself returns the index after it rather than -1.
			int	c = get_byte_code(app, scrIdx++);
			if(c==code) break;					// コードのアドレスを取得
			if(c==(int)CODE.script_halt){		// 終端
				scrIdx = -1;
				break;
			}
		}
		return scrIdx;
	}


	// タイマー設定
	private void setTimer(ref float tim, float sec)
	{
		// A negative duration is clamped to 0, so the timer starts already completed.
		if(sec<0) sec = 0;
		tim = sec;
	}

	// タイマー：カウントダウン
	private void countdownTimer(ref float tim)
	{
		if(tim>0){
			// Time.deltaTime is Unity's frame time in seconds, so timers count real seconds. The
			// value is clamped at 0, and a timer already at 0 is left alone.
			tim-= Time.deltaTime;
			if(tim<0) tim=0;
		}
	}

	// タイマー：カウントダウン、と、終了検査
	private bool isCompletedCountdownTimer(ref float tim)
	{
		// Counting down before the test lets a timer that expires in this call report true in the
		// same call.
		countdownTimer (ref tim);
		return isCompletedTimer (ref tim);
	}

	// タイマー：終了検査
	private bool isCompletedTimer(ref float tim)
	{
		return (tim <= 0);
	}
	

	// 位置情報構造体の配列要素をセットアップ
	private void getPosision(ref Pos2Int[] pos, Pos2Int[] ptbl)
	{
		// Copies only up to the shorter length, and extra slots in pos keep their old values.
		// Pos2Int accepts null as a parameter default, so it is a reference type and the elements
		// are shared with ptbl, not cloned.
		for(int i=0; i<pos.Length && i<ptbl.Length; i++) pos[i] = ptbl[i];
	}
	
	// 矩形情報構造体の配列要素をセットアップ
	private void getRect(ref RectInt[] rect, RectInt[] rtbl)
	{
		for(int i=0; i<rect.Length && i<rtbl.Length; i++) rect[i] = rtbl[i];
	}


	// イメージ制御を初期化
	private void initImgCtrl()
	{
		for(int i=0; i<imgCtrl.Length; i++){
			// Exit is called on any existing controller before it is replaced, the same tear-down
			// offImgCtrl does for a single slot.
			if(imgCtrl[i] != null) imgCtrl[i].Exit();
			imgCtrl[i] = new ImgCtrl();
		}
	}
	
	// イメージ制御・クラスを取得するインデックス値を取得
	int getIdxImgCtrl(string name, int mode)
	{
		// Mode 0 finds a slot to write to: it notes the first inactive slot but keeps scanning,
		// and an active slot with a matching name takes priority. Any other mode returns only an
		// active named match. For slots [active "A", inactive, active "B"], mode 0 with "B"
		// returns 2 and with "C" returns 1, while mode 1 with "C" returns -1.
		var actCls = imgCtrl;
		ImgCtrl cls;
		var actIdx = actCls.Length;
		int actMinIdx = -1;

		for (int i=0; i<actIdx; i++)
		{
		    cls = actCls[i];

		    // 使用状況、非使用状況の場合に作業用として記録するクラスのインデックス値を取得
		    if ((mode == 0) && (actMinIdx == -1) && (!cls.act))
		    {
		        actMinIdx = i;
		    }
		    // 指定した名称を発見した場合にそのクラスのインデックス値を取得し検査終了
		    else if ((cls.act) && (cls.name.Equals(name)))
		    {
		        actMinIdx = i;
		        break;
		    }
		}

		return actMinIdx;
	}

	// イメージ制御・クラスを取得
	private ImgCtrl getClassImgCtrl(string name)
	{
	    // 名称に一致する既に作成されているクラスを取得
		ImgCtrl cls = null;
		int idxCls = getIdxImgCtrl(name, 1);

		if (idxCls != -1)
		{
		    cls = imgCtrl[idxCls];
		}

		return cls;
	}
	
	// イメージ制御
	private void reqImgCtrl(string name, Pos2Int pos, Pos2Int sca = null, int alp = 100, int rgb = 0xffffff, float time = 0f, string easeType = "easeOutExpo")
	{
		// Mode 0 prefers a live slot with the same name, so a second request for a name reaches
		// the slot the first one took. A request is dropped when no slot is free.
		int idxCls = getIdxImgCtrl(name, 0);
		if (idxCls != -1)
		{
			imgCtrl[idxCls].Req(name, pos, sca, alp, rgb, time, easeType);
		}
	}
	
	// イメージ制御
	private void offImgCtrl(string name)
	{
		int idxCls = getIdxImgCtrl(name, 1);

		if (idxCls != -1)
		{
		    // Exit followed by a fresh ImgCtrl, as in initImgCtrl, returns the slot to the pool
		    // that getIdxImgCtrl draws from.
		    imgCtrl[idxCls].Exit();
		    imgCtrl[idxCls] = new ImgCtrl();
		}

	}
	
	// イメージ制御クラスを動かす
	private void execImgCtrl()
	{
		ImgCtrl cls;
		var actMaxIdx = imgCtrl.Length;

		// Only active slots are advanced. calcImgCtrl(int) repeats the act test, so a direct call
		// with an inactive index also does nothing.
		for (int idxCls=0; idxCls<actMaxIdx; idxCls++)
		{
		    cls = imgCtrl[idxCls];

		    if (cls.act)
		    {
		        calcImgCtrl(idxCls);
		    }
		}

	}

	// イメージ制御クラスを動かす
	private void calcImgCtrl(string name)
	{
		// Looks the name up with mode 1, so an unknown or inactive name does nothing.
		int idxCls = getIdxImgCtrl(name, 1);

		if (idxCls != -1)
		{
			calcImgCtrl(idxCls);
		}

	}
	
	// イメージ制御クラスを動かす
	private void calcImgCtrl(int idx)
	{
		ImgCtrl cls = imgCtrl[idx];

		if (cls.act)
		{
			cls.MoveCalc();
		}
	}

	// RGB：乗
	private int getRGBColorCalc(int col, int rgb)
	{
		// Each 8-bit channel is scaled by rgb as a percentage, and alpha is forced to 0xff. For
		// col 0x808080 and rgb 50, each channel becomes 128 * 50 / 100 = 64, giving 0xff404040.
		// Above 100 a channel can exceed 255 and the mask keeps its low 8 bits: 200 at 200 gives
		// 400 & 0xff = 144.
		int	cr	= (((col >> 16) & 0xff) * rgb / 100);
		int	cg	= (((col >> 8) & 0xff) * rgb / 100);
		int	cb	= ((col & 0xff) * rgb / 100);

		return (cb & 0xff) | ((cg & 0xff) << 8) | ((cr & 0xff) << 16) | unchecked((int)0xff000000);
	}

	//--------------------------------------------------

	public void initNotifySaveNow_ScrSub(GameLib app)
	{
		// An empty code marks the notice as hidden. isDrawNotifySaveNow_ScrSub calls Equals on
		// this field, so it must be set, here or by a request, before that check runs.
		codeNotifySaveNow_ScrSub = string.Empty ;
		timerNotifySaveNow_ScrSub = 0 ;
		isCloseNotifySaveNow_ScrSub = false ;
		isGameSaveNow_ScrSub = false ;
		isDrawBackNotifySaveNow_ScrSub = false ;
		isCheckErrorNotifySaveNow_ScrSub = false ;
	}
	
	/// <summary>
	/// Starts the notice only when save data is not locked and no notice is already showing, so
	/// repeated requests while a notice is visible are ignored.
	/// </summary>
	public void requestNotifySaveNow_ScrSub(GameLib app, bool gsave, bool bdraw = true, bool checkError = true)
	{
		if (!this.isLockSaveData && !this.isDrawNotifySaveNow_ScrSub())
		{
			// 基本情報
			Pos2Int	wkPos	= new Pos2Int(0, 574);
			Pos2Int	wkSca	= new Pos2Int(100, 100);
			int	wkAlp		= 0;
			int	wkAlp2		= 100;
			int wkRGB		= 16777215 ;	// 0x00FFFFFF

			// アイコンアニメーション
			this.codeNotifySaveNow_ScrSub = "NotifySaveNow";

			// Both requests use the same name, so the second reaches the slot the first one took.
			// The first carries alpha 0 and time 0, the second alpha 100 and time 0.25.
			this.reqImgCtrl (this.codeNotifySaveNow_ScrSub, wkPos, wkSca, wkAlp, wkRGB, 0, "easeOutExpo");
			this.reqImgCtrl (this.codeNotifySaveNow_ScrSub, wkPos, wkSca, wkAlp2, wkRGB, 0.25f, "easeOutExpo");

			// 表示時間
			this.setTimer (ref this.timerNotifySaveNow_ScrSub, 0.5f);

			//--------------------------------------------------
			//  色塗り
			if (bdraw)
			{
				string codeFillRect = "FillRect" ;
				// The black fill uses the negated screen offsets as its origin and the screen size
				// as its extent. It gets the same two-step request, with alpha going from 0 to 50.
				wkPos = new Pos2Int(-this.screen_ofx, -this.screen_ofy) ;
				wkSca = new Pos2Int(screen_width, screen_height) ;
				wkAlp = 0 ;
				wkAlp2 = 50;
				wkRGB = 0 ;
				this.reqImgCtrl (codeFillRect, wkPos, wkSca, wkAlp, wkRGB, 0f, "easeOutExpo") ;
				this.reqImgCtrl (codeFillRect, wkPos, wkSca, wkAlp2, wkRGB, 0.25f, "easeOutExpo") ;
			}
			//--------------------------------------------------

			isGameSaveNow_ScrSub = gsave ;
			isDrawBackNotifySaveNow_ScrSub = bdraw ;
			isCheckErrorNotifySaveNow_ScrSub = checkError ;
			// isClose starts false, so ctrlNotifySaveNow_ScrSub does not count the 0.5-second
			// timer down until closeNotifySaveNow_ScrSub is called. The saved flags steer that
			// close.
			isCloseNotifySaveNow_ScrSub = false ;
		}
	}
	
	public void closeNotifySaveNow_ScrSub()
	{
		if (this.isDrawNotifySaveNow_ScrSub())
		{
			// Does nothing when no notice is showing.
			this.isCloseNotifySaveNow_ScrSub = true ;

			//--------------------------------------------------
			//  セーブ時の特殊処理（ゲームのセーブ）
			if (isCheckErrorNotifySaveNow_ScrSub)
			{
				if (isGameSaveNow_ScrSub)
				{
					GameLib app = gameLibWork ;
					// Only a notice requested with both gsave and checkError set runs the game
					// save here, setting sys_menu_pha to 27 before save_item_make.
					app.sys_menu_pha = 27 ;
					save_item_make(app) ;
				}
				// Clearing the flag means a second close call does not save again.
				isCheckErrorNotifySaveNow_ScrSub = false ;
			}
		}
	}

	public bool isDrawNotifySaveNow_ScrSub()
	{
		return (!this.codeNotifySaveNow_ScrSub.Equals(string.Empty)) ;
	}

	/// <summary>
	/// Once close has been called, the timer drops from whatever is left of 0.5 seconds. When it is
	/// at or below 0.25 and the icon's alpDst is still 100, the icon and fill are sent to alpha 0
	/// over the remaining time. For example, if the timer is at 0.24 on that frame, the fade lasts
	/// 0.24 seconds, and the reset below runs when the timer reaches 0.
	/// </summary>
	public void ctrlNotifySaveNow_ScrSub(GameLib app)
	{
		if (this.isDrawNotifySaveNow_ScrSub())
		{
			//--------------------------------------------------
			//  色塗り
			string codeFillRect = "FillRect" ;
			//--------------------------------------------------

			//------------------------------
			//  消去
			if (this.isCloseNotifySaveNow_ScrSub)
			{
				this.countdownTimer (ref this.timerNotifySaveNow_ScrSub) ;
			}

			//------------------------------
			//  表示
			ImgCtrl ictrl = this.getClassImgCtrl (this.codeNotifySaveNow_ScrSub) ;
			ImgCtrl bctrl = this.getClassImgCtrl (codeFillRect) ;
			if (ictrl != null)
			{
				//--------------------------------------------------
				//  色塗り
				if (bctrl != null)
				{
					// The fill is drawn before the notice window and its text.
					this.drawFillRect_ScrSub (bctrl) ;
				}
				//--------------------------------------------------

				//------------------------------
				//  表示させるだけ
				this.drawNotifySaveNow_ScrSub (app, ictrl) ;

				//------------------------------
				//  非表示へ移行始め
				if ((ictrl.alpDst == 100) && (this.timerNotifySaveNow_ScrSub <= 0.25f) && this.isCloseNotifySaveNow_ScrSub)
				{
					int wkAlp = 0 ;
					this.reqImgCtrl (this.codeNotifySaveNow_ScrSub, ictrl.pos, ictrl.sca, wkAlp, ictrl.rgb, this.timerNotifySaveNow_ScrSub, "easeOutExpo") ;
					//--------------------------------------------------
					//  色塗り
					if (bctrl != null)
					{
						this.reqImgCtrl (codeFillRect, bctrl.pos, bctrl.sca, wkAlp, bctrl.rgb, this.timerNotifySaveNow_ScrSub, "easeOutExpo") ;
					}
					//--------------------------------------------------
				}
			}

			//------------------------------
			//  リセット
			if ((ictrl == null) || (this.isCompletedTimer(ref this.timerNotifySaveNow_ScrSub) && this.isCloseNotifySaveNow_ScrSub))
			{
				// Reset also runs when the icon slot has gone, so the notice cannot stay marked as
				// showing without a controller. Both slots are freed and every notice field is
				// cleared.
				this.offImgCtrl (this.codeNotifySaveNow_ScrSub) ;

				//--------------------------------------------------
				//  色塗り
				this.offImgCtrl (codeFillRect) ;
				//--------------------------------------------------

				this.initNotifySaveNow_ScrSub (app) ;
			}
		}
	}
	
	//--------------------------------------------------

	private void drawNotifySaveNow_ScrSub(GameLib app, ImgCtrl ictrl)
	{
		if (ictrl != null)
		{
			//------------------------------
			//  作業用
			string str1 ;
			int s0, s1, s2, s3 ;

			//------------------------------
			//  基本情報
			int savFont = this.setFont (0, 999) ;		// フォント
			this.setFont (0, 24);				// フォント
			s2 = screen_width ;
			s3 = 108 ;
			s0 = -this.screen_ofx ;
			// Gives a 108-high band at y = (640 - 108) / 2 = 266, spanning screen_width from
			// -screen_ofx.
			s1 = (640-s3) / 2 ;
			this.window_draw3 (app, s0, s1, s2, s3, 32) ;
			this.__setColor (app, 0xffffff) ;
			this.setHutiColor (app, 0) ;
			if (this.isGameSaveNow_ScrSub)
			{
				// Message 0 is shown for a game save and message 1 otherwise, taken from the
				// Japanese or US table according to japan.
				str1 = japan ? saveMessageTable[0] : saveMessageTableUS[0];
			}
			else
			{
				str1 = japan ? saveMessageTable[1] : saveMessageTableUS[1];
			}
			// The text is centred horizontally at s0 + s2 / 2 and vertically at s1 + (108 -
			// font_size) / 2.
			drawString_sub (app, str1, s0 + s2 / 2, s1 + (s3-this.font_size)/2, 1 + 4) ;
			this.setFont (0, savFont) ;		// フォント
		}
	}
	
	private void drawFillRect_ScrSub(ImgCtrl bctrl)
	{
		// Uses the controller's current position, size and GetRGBA colour, so an ongoing fade
		// shows in the fill.
		this.fillRectRGB (bctrl.pos.x, bctrl.pos.y, bctrl.sca.x, bctrl.sca.y, bctrl.GetRGBA (), 0, 1) ;
	}
	
	//--------------------------------------------------

	public int fix_div(int x, int y)
	{
		// Widening to long before multiplying keeps x * BFIXED from overflowing int. A y of 0
		// throws DivideByZeroException.
		return (int)((long)x * BFIXED / y);
	}
	
	public int fix_mul(int x, int y)
	{
		// The product is formed in long before dividing by BFIXED, for the same reason.
		return (int)((long)x * (long)y / BFIXED);
	}

	public int _atan(int x)
	{
		//--------------------------------------------------
		//  初期化
		int	i ;
		// x is a fixed-point tangent with 4096 as one. Inputs beyond ±4096 are replaced by
		// fix_div(fixpi, x), with flag keeping the sign, so the loop only sees values within the
		// unit range. The return then takes the loop result from fix_div(pai, fixpi << 1) or from
		// its negative.
		int	flag ;
		int	y ;
		int	pai = 12867 ;
		int	fixpi = 4096 ;

		//--------------------------------------------------
		//  補正
		if( x>fixpi ){
			flag = 1 ;
			x = this.fix_div( fixpi, x ) ;
		}
		else if( x<-fixpi ){
			flag = -1 ;
			x = this.fix_div( fixpi, x ) ;
		}
		else{
			flag = 0;
		}

		//--------------------------------------------------
		//  atan( x / 4096 ) の近似
		//--------------------------------------------------
		y = 0 ;
		for( i=3 ; i>0 ; i-- )
		{
			// Runs for i = 3, 2, 1. Each pass forms a numerator from (i << 12) squared times x
			// twice, and a denominator of fix_mul(fixpi << 1, i << 12) + fixpi + the previous y.
			// Each level therefore nests the one before, evaluating a three-level continued
			// fraction from the innermost level out, and the final x / (fixpi + y) closes it.
			int	tmp	= this.fix_mul( i << 12, i << 12 ) ;
			int	tmx = this.fix_mul( tmp, x ) ;
			tmx = this.fix_mul( tmx, x ) ;
			tmp = (int)( this.fix_mul( fixpi <<1, i << 12 ) + fixpi + y ) ;
			y = this.fix_div( tmx, tmp ) ;
		}

		//--------------------------------------------------
		//  正しい値を返す
		if( flag > 0 ){
			return this.fix_div( pai, fixpi << 1 ) - this.fix_div( x, fixpi+y ) ;
		}
		if( flag < 0 ){
			return (-this.fix_div( pai, fixpi << 1 ) - this.fix_div( x, fixpi+y ));
		}
		return this.fix_div( x, fixpi+y ) ;
	}

	public int _atan2(int y, int x) 
	{
		// Axis cases are settled first, so x is never 0 in fix_div(y, x). x == 0 gives ±(pai >> 1)
		// by the sign of y, y == 0 with x < 0 gives pai, and y == 0 with x > 0 reaches the last
		// branch with slope 0 and returns 0. The other branches use the signs of y and x to pick
		// the quadrant offset by pai.
		int	atan = 0 ;
		int	pai = 12867 ;
		if( x==0 && y==0 ){
			atan = 0 ;
		}
		else if( x==0 ){
			if( y>0 )	atan = pai >> 1 ;
			else		atan = -(pai >> 1) ;
		}
		else if( y==0 && x<0 ){
			atan = pai ;
		}
		else{
			int	slope = this.fix_div( y, x ) ;
			if( y>0 && x>0 )	atan = this._atan( slope ) ;
			else if( y>0 && x<0 ) atan = this._atan( slope ) + pai ;
			else if( y<0 && x<0 ) atan = -(this._atan( -slope ) + pai) ;
			else				atan = -this._atan( -slope ) ;
		}
		return atan ;
	}

	public int search_deg4096(int x1,int y1,int x2,int y2)
	{
		int r, ang;

		int FIXMAX = 100 ;
		// Working in hundredths, fix_deg is search_fixpi * 100 / 2048, so r comes out near ang *
		// 2048 / search_fixpi. Adding half of fix_deg rounds it to the nearest step.
		int fix_deg = search_fixpi * FIXMAX / 128 / 16 ;
		ang = _atan2((y2-y1)*10,(x2-x1)*10) ;
		// Negative angles have search_fixpi * 2 added, so ang is non-negative before the step
		// conversion.
		if(ang < 0)
			ang = search_fixpi *2 + ang;
		r = (ang * FIXMAX + fix_deg / 2) / fix_deg ;
		// A result that rounds to 4096 or more is clamped to 4095 rather than wrapped to 0.
		if(r >= 4096)	r = 4095 ;
		return r ;
	}



	public int get_distance(int x1, int y1, int x2, int y2)
	{
		// For example, (0, 0) to (3, 4) gives 25, and get_sqrt returns 5.
		return this.get_sqrt( (long)((x1-x2) * (x1-x2) + (y1-y2) * (y1-y2)) ) ;
	}

	public int get_sqrt(long r)
	{
		// A Newton iteration for an integer square root that always divides the fixed value x = r
		// - 1 by the current guess, stopping at the first guess that does not fall. For 25, x is
		// 24 and the guesses run 25, 12, 7, 5, 4; then (24 / 4 + 4) / 2 = 5 is not below 4, so 5
		// is returned. For 10 it returns 3. Inputs of 0 or 1 skip the loop and are returned as
		// they are.
		long x = r - 1 ;
		if (x > 0)
		{
			long y2, x2;
			do
			{
				long y = r ;
				y2 = y ;
				x2 = (x /r + r) /2 ;
				r = x2 ;
			} while (y2 > x2);
		}
		return (int)r ;
	}

	//--------------------------------------------------

	/**************************************************************************
	 *	バトル用キャラクタ位置情報の初期化
	 ***************************************************************************/
	private void btl_chr_work_init()
	{
		// Clears the first 12 entries of each position array, so each array must hold at least 12.
		for(int pos = 0 ; pos < 12 ; pos ++){		/* キャラクタ情報リセット */
			gameLibWork.btl_chr_pos[pos]    = 0 ;
			gameLibWork.btl_chr_down_x[pos] = 0;
			gameLibWork.btl_chr_down_y[pos] = 0;
			gameLibWork.btl_chr_top_y[pos]  = 0;
			gameLibWork.btl_chr_cen_x[pos]  = 0;
			gameLibWork.btl_chr_cen_y[pos]  = 0;
		}
	}

	/***************************************************************************
	 *	画面消去
	 ***************************************************************************/
	private void i3d_flush()
	{
	}

	// エフェクトX軸位置补正
	private int pos_x_get(int idx, int x)
	{
		// Only a player-side index (below btl_ply_max) whose btl_chr_pos is 2 is shifted right by
		// 43; every other x passes through unchanged.
		if(idx < gameLibWork.btl_ply_max &&gameLibWork.btl_chr_pos[idx] == 2)
			x += 43;//座標位置
		return x;
	}

	// エフェクトY軸位置补正
	private int pos_y_get(int idx, int y)
	{
		return y;
	}
	
	/***************************************************************************
	 *	戦闘中のカメラ横ズレ
	 ***************************************************************************/
	private void camera_ofs_set(int ofs_x, int spd)
	{
		shared_data.btl_scr_ofs_x_sub = ofs_x;
		shared_data.btl_scr_ofs_spd = spd;
		// A speed of 0 is stored as 1; any other value, negatives included, is stored as given.
		if(shared_data.btl_scr_ofs_spd == 0)
			shared_data.btl_scr_ofs_spd = 1;
	}
	
	/***************************************************************************
	 *	エフェクト初期化
	 ***************************************************************************/
	private void efe_init(int buff_no)
	{
		// An efe_no of -1 marks a free slot for efe_req, and a file number of -1 makes
		// draw_req_effect skip the slot. mk_wait, the two positions and efe_buff_data_flg are not
		// reset here; efe_req sets them when it takes a slot.
		shared_data.efe_buff_data_efe_no [buff_no] = -1 ;
		shared_data.efe_buff_data_x [buff_no] = 0 ;
		shared_data.efe_buff_data_y [buff_no] = 0 ;
		shared_data.efe_buff_data_z [buff_no] = 0 ;
		this.efe_buff_data_mode [buff_no] = 0;
		this.efe_buff_data_act_mode [buff_no] = 0;
		this.efe_buff_data_efe_file_no [buff_no] = -1;
		this.efe_buff_data_size [buff_no] = 1.0f;
		return ;
	}
	
	/***************************************************************************
	 *	エフェクト全初期化
	 ***************************************************************************/
	private void efe_all_reset(int bmp_st, int cut_st)
	{
		for(int i = 0 ; i < 100 ; i ++){
			this.efe_init(i) ;
		}
		// Besides clearing all 100 slots, this zeroes the request count and the search start.
		shared_data.effect_req_cnt	= 0 ;
		shared_data.efe_req_idx_start = 0;
		return ;
	}

	// エフェクトリクエスト処理
	private int efe_req(int efe_file_no, int efe_no, int x,int y,int z,int mode,int wait,int pal,float size,Vector3 tag,Vector3 tag2) 
	{
		// The search starts at efe_req_idx_start, which is reset to 0 straight away so it applies
		// to this call only. Slots below the start are not searched, and -1 is returned when no
		// slot from the start to 99 is free. Values are narrowed to short or sbyte, so anything
		// outside those ranges wraps.
		int	i	= this.shared_data.efe_req_idx_start ;
		this.shared_data.efe_req_idx_start = 0 ;
		for(; i<100; i++){
			if(shared_data.efe_buff_data_efe_no[i] == -1){
				this.efe_init( i ) ;
				shared_data.efe_buff_data_efe_no [i] = (short)efe_no ;
				shared_data.efe_buff_data_x  [i] = (short)x ;
				shared_data.efe_buff_data_y  [i] = (short)y ;
				shared_data.efe_buff_data_z  [i] = (short)z ;
				this.efe_buff_data_mode  [i] = (sbyte)mode;
				this.efe_buff_data_efe_file_no  [i] = (short)efe_file_no;
				this.efe_buff_data_mk_wait  [i] = (short)wait;
				this.efe_buff_hatudou_pos[i] = tag;
				this.efe_buff_target_pos[i] = tag2;
				this.efe_buff_data_size  [i] = size;
				this.efe_buff_data_act_mode  [i] = (sbyte)pal;
				shared_data.efe_buff_data_flg  [i] = 0 ;
				shared_data.effect_req_cnt ++;
				// Only effect numbers below 500 raise req_efe_idx, and efe_control needs that
				// value above 0 to keep slots alive.
				if( efe_no < 500 )
					this.req_efe_idx++ ;
				return (i) ;
			}
		}
		return (-1) ;
	}

	//
	// エフェクトキル
	private void efe_kill( int buff_no) 
	{
		// -1 is ignored, so a failed efe_req result can be passed straight in; the request count
		// never goes below 0.
		if(buff_no != -1){
			efe_init( buff_no ) ;
			if( shared_data.effect_req_cnt > 0 ){
				shared_data.effect_req_cnt -- ;
			}
		}
	}

	//
	// エフェクト管理
	private void efe_control()
	{
		shared_data.now_effect_draw_flg = 0 ;
		shared_data.efe_chr_draw_flg = 0;
		for(int i = 0 ; i < 100 ; i ++){
			if(shared_data.efe_buff_data_efe_no [i] != -1){
				// When req_efe_idx is 0 or less, every occupied slot is cleared in this pass;
				// otherwise each occupied slot only raises now_effect_draw_flg. This method never
				// lowers req_efe_idx itself.
				if(this.req_efe_idx <= 0){
					this.efe_kill( i );
					this.req_efe_idx = 0;
				}
				else{
					shared_data.now_effect_draw_flg = 1 ;
				}
			}
		}
	}
	
	/**************************************************************************
	 *	座標を回転
	 ***************************************************************************/
	private void spr_rotate(int rt, int cx, int cy, int[] pos)
	{
		// The angle is normalised to 0 to 359 and then negated, so it turns the opposite way from
		// spr_rotate2. Sine and cosine are scaled by 65536.
		for(; rt >= 360 ; rt -= 360 ){}
		for(; rt < 0    ; rt += 360 ){}
		rt = -rt ;
		int sin = this.sin_get(rt) ;
		int cos = this.cos_get(rt) ;
		int ox = pos[0] -cx ;
		int oy = pos[1] -cy ;
		// Both lines use ox and oy taken before pos[0] is overwritten, so the y result is computed
		// from the unrotated x.
		pos[0] = (int)(ox * cos / 65536L - oy * sin / 65536L + cx);
		pos[1] = (int)(ox * sin / 65536L + oy * cos / 65536L + cy);
	}

	/**************************************************************************
	 *	座標を回転
	 ***************************************************************************/
	private void spr_rotate2(int rt, int cx, int cy, int[] pos)
	{
		// Unlike spr_rotate, rt goes to sin_get and cos_get unchanged, so any range handling is
		// theirs.
		int sin = this.sin_get(rt) ;
		int cos = this.cos_get(rt) ;
		int ox = pos[0] - cx;
		int oy = pos[1] - cy;
		pos[0] = (int)(ox * cos / 65536L - oy * sin / 65536L + cx);
		pos[1] = (int)(ox * sin / 65536L + oy * cos / 65536L + cy);
	}

	//--------------------------------------------------

	// エフェクトリクエスト
	private int effect_request(int efe_no
		,int x,int y,int z,int mode,int wait, float size, Vector3 tag, Vector3 tag2)
	{
		return this.effect_request_sub (efe_no, x, y, z, mode, wait, size, 0, tag, tag2);
	}
	private int effect_request_sub(int efe_no
		,int x,int y,int z,int mode,int wait, float size, int act_mode, Vector3 tag, Vector3 tag2)
	{
		// Every request resets the camera-effect fields and effect_data_num. Numbers from 510 up,
		// except 805, expand through a link table: anime_link_tbl2 when act_mode is non-zero,
		// otherwise anime_link_tbl. All other numbers take one buffer slot with file 0 and pal 0.
		// For example, 805 is queued directly, while 512 expands row 2 of the link table.
		efe_cam_idx = -1;
		efe_cam_time = 2;
		efe_cam_idx_off_flg = false;
		shared_data.effect_data_num = 0;
		if(efe_no >= 510 && efe_no != 805)
		{
			if (act_mode != 0)
			{
				return this.ani_link_req2(efe_no, x, y, z, mode, wait, size, tag, tag2);
			}
			else
			{
				return this.ani_link_req(efe_no, x, y, z, mode, wait, size, tag, tag2);
			}
		}
		else
		{
			shared_data.effect_data_num ++;
			return this.efe_req(0, efe_no, x, y, z, mode, wait, 0, size, tag, tag2);
		}
	}

	/*
	 *	エフェクト描画
	 */
	private void draw_req_effect(int mode, int z_mode)
	{
		// The acting-player fields are saved here because slots with a non-zero act_mode swap in
		// the "2" set for their particle call. These saved values are put back afterwards.
		var idxOwn = now_act_ply_obj_idx;
		var objOwn = now_act_ply_obj;
		var motOwn = now_ply_motion_name;
		var posOwn = now_act_ply_pos;

		gameLibWork.efe_req_wait_chk = false ;
		
		for(int i = 0 ; i < 100 ; i ++){
			if(shared_data.efe_buff_data_efe_no [i] != -1 &&efe_buff_data_efe_file_no [i] != -1){
				// A slot with a positive wait counts down by one per call and sets
				// efe_req_wait_chk. At 0 or below it fires, passing mk_wait / -100 as a delay, so
				// -120 becomes 1.2. Its file number is then set to -1, so it never fires again but
				// stays occupied until efe_kill.
				if(efe_buff_data_mk_wait [i] <= 0){
					if (efe_buff_data_act_mode [i] != 0)
					{
						now_act_ply_obj_idx = now_act_ply_obj_idx2;
						now_act_ply_obj		= now_act_ply_obj2;
						now_ply_motion_name	= now_ply_motion_name2;
						now_act_ply_pos		= now_act_ply_pos2;
					}

					// pati_num 行動エフェクトはキャラが居て居ないとダメ。それ以外はなんでもＯＫ
					var partFlg = true;
					// partFlg turns false when the slot is tied to a character (mode > 0) whose
					// btl_req_wait_time entry is non-zero.
					if ((efe_buff_data_mode [i] > 0) && (gameLibWork.btl_req_wait_time[efe_buff_data_mode[i] - 1] != 0))
					{
						partFlg = false;
					}


					// 補正
					if (efe_buff_data_mode [i] - 1 < gameLibWork.btl_ply_max)
					{
						// Mode values whose index (mode - 1) is below btl_ply_max use rotation 0
						// and direction 1; mode 0 gives -1 and so also takes this branch. All
						// others use 180 and -1. Positions stored in hundredths are divided back
						// by 100.
						efe_particle_set_sub(	shared_data.efe_buff_data_efe_no [i], shared_data.efe_buff_data_x [i] /100.0f, shared_data.efe_buff_data_y [i] /100.0f, shared_data.efe_buff_data_z [i] /100.0f, 0, 1, efe_buff_data_size [i], efe_buff_data_mk_wait [i]/(-100.0f), efe_buff_hatudou_pos[i] , efe_buff_target_pos[i] , "" , efe_buff_data_mode [i], partFlg);
					}
					else
					{
						efe_particle_set_sub(	shared_data.efe_buff_data_efe_no [i], shared_data.efe_buff_data_x [i] /100.0f, shared_data.efe_buff_data_y [i] /100.0f, shared_data.efe_buff_data_z [i] /100.0f, 180, -1, efe_buff_data_size [i], efe_buff_data_mk_wait [i]/(-100.0f), efe_buff_hatudou_pos[i] , efe_buff_target_pos[i] , "" , efe_buff_data_mode [i], partFlg);
					}
					
					if (efe_buff_data_act_mode [i] != 0)
					{
						now_act_ply_obj_idx	= idxOwn;
						now_act_ply_obj		= objOwn;
						now_ply_motion_name	= motOwn;
						now_act_ply_pos		= posOwn;
					}

					efe_buff_data_efe_file_no [i] = -1;
				}
				else{
					efe_buff_data_mk_wait [i] --;
					gameLibWork.efe_req_wait_chk = true;
				}
			}
		}

		shared_data.draw_counter = 0;
	}
	
	/**************************************************************************
	 *	エフェクト初期化
	 ***************************************************************************/
	private void effect_work_init()
	{
		this.efe_all_reset(0, 0) ;
		return ;
	}
	//
	private void one_draw_efe_no_set(int no ,int wait)
	{
		// one_draw_efe_idx holds 5 (number, wait) pairs. The new pair goes into the first entry
		// whose number is -1 and is dropped when all 5 are taken.
		for(int i = 0 ; i < 5 ; i ++){
			if(shared_data.one_draw_efe_idx[i * 2] == -1){
				shared_data.one_draw_efe_idx[i * 2] = (short)no ;
				shared_data.one_draw_efe_idx[i * 2 + 1] = (short)wait ;
				break;
			}
		}
	}
	//
	private int one_draw_efe_chk(int no ,int wait) 
	{
		// Returns 1 when this exact (number, wait) pair is already recorded, else 0. The
		// link-table requests use this to launch once-only entries a single time.
		var result = 0;

		for(int i = 0 ; i < 5 ; i ++){
			if(shared_data.one_draw_efe_idx[i * 2] == no && shared_data.one_draw_efe_idx[i * 2 + 1] == wait)
			{
				result = 1;
				break ;
			}
		}
		return result;
	}

	//
	private void pos_mov_efe_chk( int efe_idx, int tag, int[] epos )
	{
		// tag is the request's 1-based character mode; 0 leaves epos unchanged. The first
		// mov_efe_tbl row whose effect matches decides the move by its second column. 0 moves only
		// tags at or above btl_ply_max, to btl_mon_pos_dat row (fno - 4) / 3 * 3. 1 uses row (fno
		// - 4) % 3 there, or btl_chr_pos_dat for lower tags. 2 sets (0, 0, -90), and 3 sets z to
		// 230 or -220 by side. With fno 10, column 0 picks row 6 and column 1 picks row 0.
		if (tag > 0)
		{
			tag -= 1;//キャラクタ指定
			int st = 0;
			int max = mov_efe_tbl.Length;
			for (; st < max; st++) 
			{
				if (mov_efe_tbl[st][0] == efe_idx)//一致検査
				{
					if (mov_efe_tbl[st][1] == 0)//キャラクタ指定
					{
						if (tag >= gameLibWork.btl_ply_max) 
						{
							int fno = this.gameLibWork.btl_chr_area[tag];
							int fc  = (fno - 4)/3 * 3;
							// Positions are scaled by 100 to match the hundredths stored in the
							// effect buffer.
							epos[0] = (int)(btl_mon_pos_dat[fc , 0] * 100);
							epos[1] = (int)(btl_mon_pos_dat[fc , 1] * 100);
							epos[2] = (int)(btl_mon_pos_dat[fc , 2] * 100);
						}
					}
					else if (mov_efe_tbl[st][1] == 1)//キャラクタ自分
					{
						if (tag >= gameLibWork.btl_ply_max)
						{
							int fno = this.gameLibWork.btl_chr_area[tag];
							int fc  = (fno - 4) % 3;
							epos[0] = (int)(btl_mon_pos_dat[fc , 0] * 100);
							epos[1] = (int)(btl_mon_pos_dat[fc , 1] * 100);
							epos[2] = (int)(btl_mon_pos_dat[fc , 2] * 100);
						}
						else{
							epos[0] = (int)(gameLibWork.btl_chr_pos_dat[tag, 0] * 100);
							epos[1] = (int)(gameLibWork.btl_chr_pos_dat[tag, 1] * 100);
							epos[2] = (int)(gameLibWork.btl_chr_pos_dat[tag, 2] * 100);
						}
					}
					else if (mov_efe_tbl[st][1] == 2)
					{
						epos[0] = 0 ;
						epos[1] = 0 ;
						epos[2] = -90 ;
					}
					else if (mov_efe_tbl[st][1] == 3)
					{
						if (tag < gameLibWork.btl_ply_max) {
							epos[0] = 0 ;
							epos[1] = 0 ;
							epos[2] = 230 ;
						} else {
							epos[0] = 0 ;
							epos[1] = 0 ;
							epos[2] = -220 ;
						}
					}
					break;
				}
			}
		}
	}

	//
	private int ani_link_req(int ani_no, int x, int y, int z, int mode, int wait, float size, Vector3 tag, Vector3 tag2)
	{
		int i ;
		int new_efe_idx = -1;
		int fade_sts ;
		int dtg_idx;
		int[] ext_pos = {0,0,0};

		int tmp_mode = 0;
		int	abak;
		tmp_mode = mode ;
		abak = ani_no;
		// Shifting makes 510 row 0. When abak is 358 or the shifted value exceeds the table
		// length, the unshifted number is used as the row instead.
		ani_no -= 510;
		if (abak == 358 || anime_link_tbl.Length < ani_no) {
			ani_no = abak;
		}
		fade_sts = this.shared_data.efe_req_idx_start ;
		// Each row holds (effect, timing) pairs ended by an effect of -1. A negative effect is
		// launched once per pair through the one-draw list and clears the character's
		// btl_req_wait_time entry. An effect of 512 or more is lowered by 512 and skipped when the
		// target (mode - 1) equals the first entry of btl_act_que_tbl.
		for(i = 0 ; anime_link_tbl[ani_no][i*2] != -1 ;i++)
		{
			dtg_idx = +anime_link_tbl[ani_no][i*2 ];
			if(dtg_idx < 0)dtg_idx *= -1;//負の値補正
			if(one_draw_efe_chk(dtg_idx, anime_link_tbl[ani_no][i*2 +1]) == 0)
			{
				if(anime_link_tbl[ani_no][i*2 ] < 0)
				{
					one_draw_efe_no_set(dtg_idx, anime_link_tbl[ani_no][i*2 +1]);
					gameLibWork.btl_req_wait_time[mode - 1] = 0;
				}
				mode = tmp_mode ;
				ext_pos[0] = x;
				ext_pos[1] = y;
				ext_pos[2] = z;
				pos_mov_efe_chk(dtg_idx, mode, ext_pos) ;
				if(anime_link_tbl[ani_no][i*2 ] >= 512)
				{
					dtg_idx = (int)(anime_link_tbl[ani_no][i*2 ]) - 512;
					if(mode - 1 != this.gameLibWork.btl_act_que_tbl[0])
					{
						//アニメーション実行キャラクタと対象者キャラクタが違うならエフェクトさせる
						new_efe_idx = efe_req(0, dtg_idx , ext_pos[0], ext_pos[1], ext_pos[2], mode, (anime_link_tbl[ani_no][1 + i*2] + (wait * 100 / 30)) * -1, 0, size, tag, tag2);
					}
				}
				else if(anime_link_tbl[ani_no][1 + i*2] < 0)
				{
					// A negative timing t gives a positive wait of -t + wait, counted down frame
					// by frame in draw_req_effect. Otherwise the wait is made non-positive, so the
					// effect fires at once with a delay: timing 20 and wait 30 give (20 + 100) *
					// -1 = -120, a 1.2 delay.
					new_efe_idx = efe_req(0, dtg_idx, ext_pos[0], ext_pos[1], ext_pos[2], mode, (anime_link_tbl[ani_no][1 + i*2] * -1) + wait, 0, size, tag, tag2);
				}
				else
				{
					new_efe_idx = efe_req(0, dtg_idx, ext_pos[0], ext_pos[1], ext_pos[2], mode, (anime_link_tbl[ani_no][1 + i*2] + (wait * 100 / 30)) * -1, 0, size, tag, tag2);
				}
			}
			// efe_req resets the search start to 0, so it is restored after every pair. This makes
			// each efe_req in the row search from the same starting slot.
			this.shared_data.efe_req_idx_start = (short)fade_sts ;
			shared_data.effect_data_num ++;
		}
		this.shared_data.efe_req_idx_start = 0;
		// Returns the slot from the last efe_req call, or -1 when no call was made.
		// effect_data_num counts every pair, skipped ones included.
		return (new_efe_idx);
	}

	// アニメーションを対象になります。
	private int ani_link_req2(int ani_no, int x, int y, int z, int mode, int wait, float size, Vector3 tag, Vector3 tag2)
	{
		// Works like ani_link_req but on anime_link_tbl2, and passes pal 1 to efe_req. That value
		// is stored as act_mode, so draw_req_effect uses the "2" acting-player fields for these
		// effects. Unlike ani_link_req, it has no fallback row number.
		int i ;								// ループ変数
		int new_efe_idx = -1;
		int fade_sts ;						// 空き検索用簡略名
		int dtg_idx = -1;
		int[] ext_pos = {0,0,0};
		int	tmp_mode = mode ;

		// 配列添字調整
		ani_no -= 510;

		// 検査開始
		fade_sts = this.shared_data.efe_req_idx_start ;

		for(i = 0 ; -1 != anime_link_tbl2[ani_no][(i * 2) + 2] ;i++)	//-1にあたるまでがデータの終わり
		{
			// dtgを取得
			dtg_idx = anime_link_tbl2[ani_no][(i * 2) + 2];			// dtgを取得

			// 禁則処理
			if(dtg_idx < 0) dtg_idx *= -1;							// 負の値補正

			// 新規の場合検査
			if(one_draw_efe_chk(dtg_idx, anime_link_tbl2[ani_no][(i * 2) + 2 + 1]) == 0)
			{
				// 特殊v検査
				if(anime_link_tbl2[ani_no][(i * 2) +2] < 0)
				{
					this.one_draw_efe_no_set(dtg_idx, anime_link_tbl2[ani_no][(i * 2) + 2 + 1]) ;
					this.gameLibWork.btl_req_wait_time[mode - 1] = 0 ;
				}
				mode = tmp_mode ;	// モード復帰
				ext_pos[0] = x ;
				ext_pos[1] = y ;
				ext_pos[2] = z ;
				pos_mov_efe_chk(dtg_idx, mode, ext_pos) ;	// 移動する

				// Same layout as anime_link_tbl, but pairs start at offset 2. Entries at or above
				// 512 are skipped when the target is the acting character.
				if(anime_link_tbl2[ani_no][i * 2 +2] >= 512)
				{
					dtg_idx = (int)(anime_link_tbl2[ani_no][i * 2 +2]) - 512;
					if(mode - 1 != this.gameLibWork.btl_act_que_tbl[0])
					{
						new_efe_idx = this.efe_req(0, dtg_idx , ext_pos[0], ext_pos[1], ext_pos[2], mode, (anime_link_tbl2[ani_no][1 + i*2 +2] + (wait * 100 / 30)) * -1, 1, size, tag, tag2);
					}
				}
				else if(anime_link_tbl2[ani_no][1 + i*2 +2] < 0)
				{
					new_efe_idx = this.efe_req(0, dtg_idx, ext_pos[0], ext_pos[1], ext_pos[2], mode, (anime_link_tbl2[ani_no][1 + i*2 +2] * -1) + wait, 1, size, tag, tag2);
				}
				else
				{
					new_efe_idx = this.efe_req(0, dtg_idx, ext_pos[0], ext_pos[1], ext_pos[2], mode, (anime_link_tbl2[ani_no][1 + i*2 +2] + (wait * 100 / 30)) * -1, 1, size, tag, tag2);
				}
			}
			this.shared_data.efe_req_idx_start = (short)fade_sts ;
			this.shared_data.effect_data_num ++;
		}
		this.shared_data.efe_req_idx_start = 0 ;
		return (new_efe_idx) ;
	}

	//--------------------------------------------------
	//  パーティクルシステム
	//--------------------------------------------------

	// パーティクルエフェクトを表示します
	private void efe_particle_set(int no, float x, float y, float z, float rot_y, float z_vec, float size, float wait, Vector3 tag, Vector3 tag2, string par_name)
	{
		// Forwards with mode 0 and partFlg true, the same values draw_req_effect passes for a slot
		// that is not tied to a character.
		this.efe_particle_set_sub (no, x, y, z, rot_y, z_vec, size, wait, tag, tag2, par_name, 0, true);
	}
}
