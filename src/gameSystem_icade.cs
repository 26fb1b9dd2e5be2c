/*
 * Turns keyboard keys, Unity input-manager buttons, CSteamBridge controller buttons and analog bit
 * fields into a 12-slot set of virtual buttons, and drives menu cursor movement and pulsing cursor
 * and colour values from them. Each frame icade_key_event_chk walks icade_key_code_tbl and asks
 * the per-code down or up checker whether that row's event fired. It resolves the row to a slot,
 * directly or through sys_save, and calls icade_buttonDown or icade_buttonUp, which both funnel
 * into icade_setState. icade_button_type_now must be set before those calls, because
 * icade_setState uses it to tag or clear the slot's type bits. getAmplitude produces sine-pulsed
 * values from timeAmplitude, advanced by deltaAmplitude, or from Time.time.
 */
using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// Held state per virtual slot: 0 up, 1 right, 2 down, 3 left (as icade_setState maps them),
	/// and 4..11 for the other buttons. icade_init writes 12 entries, so the array must hold at
	/// least 12.
	/// </summary>
	private bool[] icade_button_selected;
	/// <summary>
	/// Per-slot bitmask of the source types holding the slot, where each bit is 1 &lt;&lt;
	/// icade_button_type_now. A press ORs in one bit; any release clears the whole mask.
	/// </summary>
	private short[] icade_button_type;
    public gameSystem.GameLib gameLibWork;
	/// <summary>
	/// Rows are read as: [0] event code for the key_code_event_* checkers, with -1 ending the
	/// table; [1] 0 = press, 1 = release; [2] slot, or a sys_save index when 0x1000 is set; [3] 0 =
	/// watch the down event, otherwise the up event; [4] type bit.
	/// </summary>
	private static short[][] icade_key_code_tbl;
    /// <summary>
    /// idx_cnt_tbl gives the option count per row, syssave_idx_tbl gives each row's sys_save index
    /// (0 ends it), and typ_tbl gives the row type, which may be null.
    /// </summary>
    private void icade_opt_chk(sbyte[] idx_cnt_tbl, sbyte[] syssave_idx_tbl, sbyte[] typ_tbl)
	{
		// icade_btn_num_trg is a one-shot trigger and is reset to -1 at the end, so each press is
		// handled once.
		if(icade_btn_num_trg != -1) {
			if(icade_btn_num_trg == 1) {
				if(check_dim_key_csr_x == 0) {
					// Wraps to the last option of the row. For a row with 3 options, x goes from 0
					// to 2.
					check_dim_key_csr_x = idx_cnt_tbl[check_dim_key_csr_y]-1;
				} else {
					icade_csr_move_num_set(check_dim_key_csr_x,check_dim_key_csr_y,0);
				}
			} else if(icade_btn_num_trg == 3) {
				// At the last option, x wraps back to 0; otherwise the cursor move is passed to
				// icade_csr_move_num_set.
				if(check_dim_key_csr_x == idx_cnt_tbl[check_dim_key_csr_y]-1) {
					check_dim_key_csr_x = 0;
				} else {
					icade_csr_move_num_set(check_dim_key_csr_x,check_dim_key_csr_y,0);
				}
			}
			// Triggers 0 and 2 put the cursor on the row's stored setting, or on 0 for type-1
			// rows, whose sys_save value is a button number rather than an option position.
			if(icade_btn_num_trg == 0 || icade_btn_num_trg == 2) {
				int typ = 0;
				if(typ_tbl != null) {
					typ = typ_tbl[check_dim_key_csr_y];
				}
			
				int idx = syssave_idx_tbl[check_dim_key_csr_y];
				if(typ == 1) {
					check_dim_key_csr_x = 0;
				} else {
					check_dim_key_csr_x = gameLibWork.sys_save[idx];
				}
				icade_csr_move_num_set(check_dim_key_csr_x,check_dim_key_csr_y,0);
			}
			icade_btn_num_trg = -1;
		}
        // Button reassignment. icade_opt_chg_num is a flat option number across all rows.
        if(icade_opt_chg_btn != -1 && typ_tbl != null) {
			int j = 0;
			int i,n;
			i = n = 0;
			// Finds the row holding the flat number by summing row counts. With counts {3,2,4} and
			// number 4: 4<3 fails, so i=3; then 4<5 holds, giving row 1. The counts must cover the
			// number or the walk runs off the table.
			while(true) {
				n = idx_cnt_tbl[j];
				if(icade_opt_chg_num < i+n) {
					break;
				}
				i += n;
				j++;
			}
			int idx = j;
			int save_idx = syssave_idx_tbl[idx];
			int save_dat = gameLibWork.sys_save[save_idx];
			// Assigning the button a row already has is a no-op. Otherwise another type-1 row that
			// owns the button gives it up through a swap, so no two such rows share a button.
			if(save_dat != icade_opt_chg_btn) {
				j = 0;
				while(syssave_idx_tbl[j] != 0) {
					if(idx != j) {
						if(typ_tbl[j] == 1) {
							int ii = syssave_idx_tbl[j];
							int dd = gameLibWork.sys_save[ii];
							if(dd == icade_opt_chg_btn) {
								// Swap: the other row takes this row's old button and this row
								// takes the new one; then a sound is played, sys_save is stored
								// and the joystick mapping is rebuilt.
								gameLibWork.sys_save[ii] = (sbyte)save_dat;
								gameLibWork.sys_save[save_idx] = (sbyte)icade_opt_chg_btn;
								snd_req_sub(gameLibWork,22,1);
								data_idx_save(gameLibWork,gameLibWork.sys_save,0,0,256);
								icade_joy_data_work_set();
							}
						}
					}
					j++;
				}
			}
		}
	}
	private void initAmplitude()
	{
		resetAmplitude();
	}


	private void deltaAmplitude()
	{
		this.timeAmplitude += Time.deltaTime;
	}


	private void resetAmplitude()
	{
		this.timeAmplitude = 0.0f;
	}

	/// <summary>
	/// Returns the midpoint plus half the range times sin(2π·phase), where the phase is the time
	/// wrapped into [0, ampTime) and divided by ampTime. Arguments given in reverse order are
	/// swapped. A zero range or a non-positive period returns sizeMax unchanged.
	/// </summary>
	private float getAmplitude(float sizeMin, float sizeMax, float ampTime, int mode = 0)
	{
		float sizeDif;
		float ampDif;
		float ampDPer;
		float ampSin;
		float limit;
		float ret;
		
		if(sizeMin > sizeMax) {
			float tmp = sizeMax;
			sizeMax = sizeMin;
			sizeMin = tmp;
		}
		
		sizeDif = (sizeMax-sizeMin)/2.0f;
		
		if(sizeDif == 0.0f || ampTime <= 0.0f) {
			return sizeMax;
		}
		
		// Mode 0 follows timeAmplitude, which only advances through deltaAmplitude and restarts at
		// resetAmplitude; any other mode follows Time.time.
		float time = (mode == 0) ? timeAmplitude : Time.time;

		ampDif = sizeMin+sizeDif;
		ampDPer = Mathf.Repeat(time, ampTime) / ampTime;
		
		// Sine values within 0.01 of ±1 snap to ±1, so the exact extremes are held for a short
		// stretch of each cycle.
		limit = 0.99f;
		ampSin = Mathf.Sin(2.0f* Mathf.PI*ampDPer);
		if (ampSin >= limit)
		{
			ampSin = 1.0f;
		}
		else if (ampSin < -limit)
		{
			ampSin = -1.0f;
		}
		
		// Example: 100..105 over 2 s gives a midpoint of 102.5 and a half range of 2.5. At t=0.5
		// the phase is 0.25, the sine is 1 and the result is 105.
		ret = ampDif+sizeDif*ampSin;
		
		return ret;
	}


	int icade_csr_zoom_get(int mode = 0)
	{
		// Truncating to int yields 100..105, with a period of 2 seconds.
		return (int)getAmplitude(100, 105, 2, mode);
	}

	int icade_col_par_get(int mode = 0)
	{
		return icade_col_par_get_sub(1,gameLibWork.sysTim, mode);
	}

	int icade_col_par_get_sub(int wait,int time,int mode = 0)
	{
		// Pulses 50..100 with a period of 1 second, computed by getAmplitude alone.
		return (int)getAmplitude(50, 100, 1, mode);
	}
	int icade_fnt_col_get(int mode = 0)
	{
		int a;
		// Pulses 128..255 once per second, and the same byte is copied into the low three bytes
		// under 0xff. For a=200 the bit pattern is 0xFFC8C8C8.
		a = (int)getAmplitude(128, 255, 1, mode);
		return (a&0xff)|((a&0xff)<<8)|((a&0xff)<<16)|(0xff<<24);
	}
	
	int b_icade_col_par_get(int mode = 0)
	{
		return b_icade_col_par_get_sub(2,gameLibWork.sysTim, mode);
	}

	int b_icade_col_par_get_sub(int wait,int time,int mode = 0)
	{
		// Same 50..100 pulse, but with a 2-second period.
		return (int)getAmplitude(50, 100, 2, mode);
	}

	bool icade_move_key_on()
	{
		bool ret = false;
		// True while any direction slot 0..3 is held.
		for(int i = 0;i <= 3;i++) {
			if(icade_button_selected[i] == true) {
				ret = true;
				break;
			}
		}
		return ret;
	}

    private void icade_key_csr_init()
	{
		// -1 marks the selection as unset, so the next icade_key_csr_get seeds it from its
		// argument.
		shared_data._selNum = -1;
	}
    private int icade_key_csr_get(int csr)
    {
        // The argument is used only when nothing is selected yet; after that the stored selection
        // wins until icade_key_csr_set or icade_key_csr_init.
        if (shared_data._selNum == -1)
        {
            icade_key_csr_set(csr);
        }
        return shared_data._selNum;
    }
    private void icade_key_csr_set(int csr)
    {
        shared_data._selNum = csr;
        check_dem_key_csr_pos_set(csr, -1);
    }


	private void icade_init()
	{
		// Reset the buttons
		
		for (int i = 0; i < 12; i++)
		{
			
			icade_button_selected[i] = false;
			icade_button_type[i] = 0;
		}
		
		dim_key_reset();
		code_escape_on = code_menu_on = false;
		
		// -1 stops icade_setState from changing type masks until a caller sets a type.
		icade_button_type_now = -1;
		
		icade_btn_on_cnt = 0;
		icade_joy_mem = 0;
	}
	
	
	/// <summary>
	/// button must be a single bit 1&lt;&lt;k for k 0..11, and it maps to slot k. Zero, combined
	/// bits or higher bits leave n at -1 and are ignored, as is all input while icade_active is
	/// false.
	/// </summary>
	private void icade_setState (bool state, int button)
	{
		int n = -1;
		
		switch (button)
		{
		case 1:
			n = 0;
			break;
		case 2:
			n = 1;
			break;
		case 4:
			n = 2;
			break;
		case 8:
			n = 3;
			break;
			
		case 16:
			n = 4;
			break;
		case 32:
			n = 5;
			break;
		case 64:
			n = 6;
			break;
		case 128:
			n = 7;
			break;
			
		case 256:
			n = 8;
			break;
		case 512:
			n = 9;
			break;
		case 1024:
			n = 10;
			break;
		case 2048:
			n = 11;
			break;
		}
		
		if (n >= 0 && icade_active == true)
		{
			if (icade_button_type_now != -1)
			{
				if (state == true)
					icade_button_type[n] |= (short)(1 << icade_button_type_now);
				else
					icade_button_type[n] = 0;
			}
			
			// Only an actual change of state acts, so a repeated press or release of a slot
			// already in that state does nothing.
			if (icade_button_selected[n] != state)
			{
				icade_button_selected[n] = state;
				
				// A new press is accepted only while sys_key_flg is 0. It starts a wait of
				// 8*(fps/30) frames: 16 at 60 fps, and 0 below 30 fps because of integer division.
				if (state == true && this.sys_key_flg == 0)
				{
					this.sys_key_flg = 1;
					this.sys_key_wait = (sbyte)(8 * (GSYS.fps / 30));
					this.icade_btn_num = n;

					if(n >= 4) {
						// An action slot equal to sys_save[102] counts as a click.
						if (n == gameLibWork.sys_save[102]) {// click_po
							this.sys_menu_csr_select = 1;	// click on
						}
					} else {
						switch (n) {
						case 0:
							this.sys_menu_csr_add_x = 0;
							this.sys_menu_csr_add_y = -1;
							break;
						case 2:
							this.sys_menu_csr_add_x = 0;
							this.sys_menu_csr_add_y = 1;
							break;
						case 3:
							this.sys_menu_csr_add_x = -1;
							this.sys_menu_csr_add_y = 0;
							break;
						case 1:
							this.sys_menu_csr_add_x = 1;
							this.sys_menu_csr_add_y = 0;
							break;
						}
					}
				}
				else
				{
					if (this.sys_key_flg != 0) {
						this.sys_key_flg = 3;
					}
					if(n >= 4) {
						if(this.sys_menu_csr_select == 2) {
							this.sys_menu_csr_select = -1;	// click off
						} else {
							this.sys_menu_csr_select = 0;	// click on move
						}
					}
				}
				
			}
		}
	}
	
	
	
	private void icade_buttonDown (int button)
	{
		icade_setState(true, button);
	}
	
	
	private void icade_buttonUp (int button)
	{
		icade_setState(false, button);
	}
	/// <summary>
	/// Linear search for the first row whose code matches; returns -1 if the terminator row is
	/// reached.
	/// </summary>
	private int icade_key_code_tbl_idx_get(int keyCode)
	{
		int i;
		int ret = -1;
		for(i = 0;icade_key_code_tbl[i][0] != -1;i++) {
			if(icade_key_code_tbl[i][0] == keyCode) {
				ret = i;
				break;		
			}
		}
		return ret;
	}
	
	private bool Input_GetKeyDown(KeyCode key)
	{
		// Returns false for every key.
		return false;
	}

	/// <summary>
	/// Edge check for the frame a control goes down. Codes 24..27 are up, right, down and left:
	/// analog trigger bits 1, 64, 8 and 128, then CSteamBridge buttons only while kakin_save_flg is
	/// 0, then arrow keys and WASD. Codes not listed return false.
	/// </summary>
	private bool key_code_event_down_chk(int code)
	{
		bool ret = false;
		switch(code) {
		case 24:
			if((this.chk_real_ana_key_trg & 1L) != 0) {
				ret = true;
			}
			if (gameLibWork.kakin_save_flg == 0) {
				if(CSteamBridge.IsButtonDown(CSteamBridge.EButton.Up)) {
					ret = true;
				}
			}
			if(!ret)
				ret = Input.GetKeyDown(KeyCode.UpArrow);
			if(!ret)
				ret = Input.GetKeyDown(KeyCode.W);
			break;
		case 25:
			if((this.chk_real_ana_key_trg & 64L) != 0) {
				ret = true;
			}
			if (gameLibWork.kakin_save_flg == 0) {
				if (CSteamBridge.IsButtonDown(CSteamBridge.EButton.Right))
				{
					ret = true;
				}
			}
			if(!ret)
				ret = Input.GetKeyDown(KeyCode.RightArrow);
			if(!ret)
				ret = Input.GetKeyDown(KeyCode.D);
			break;
		case 26:
			if((this.chk_real_ana_key_trg & 8L) != 0) {
				ret = true;
			}
			if (gameLibWork.kakin_save_flg == 0) {
				if (CSteamBridge.IsButtonDown(CSteamBridge.EButton.Down))
				{
					ret = true;
				}
			}
			if(!ret)
				ret = Input.GetKeyDown(KeyCode.DownArrow);
			if(!ret)
				ret = Input.GetKeyDown(KeyCode.S);
			break;
		case 27:
			if((this.chk_real_ana_key_trg & 128L) != 0) {
				ret = true;
			}
			if (gameLibWork.kakin_save_flg == 0) {
				if (CSteamBridge.IsButtonDown(CSteamBridge.EButton.Left))
				{
					ret = true;
				}
			}
			if(!ret)
				ret = Input.GetKeyDown(KeyCode.LeftArrow);
			if(!ret)
				ret = Input.GetKeyDown(KeyCode.A);
			break;
		case 28:
			if (gameLibWork.kakin_save_flg == 0)
			{
				if (CSteamBridge.IsButtonDown(CSteamBridge.EButton.A))
				{
					ret = true;
				}
			}
			if (ret == false)
			{
				ret = (Input.GetButtonDown("A"));
			}
			break;
		case 29:
        
			break;
		case 30:
			break;
		case 31:
			// B or Back counts only while kakin_save_flg and button_cancel_b are both 0; the
			// input-manager "B" button is always checked.
			if (gameLibWork.kakin_save_flg == 0 && button_cancel_b == 0) {
				if (CSteamBridge.IsButtonDown(CSteamBridge.EButton.B))
				{
					ret = true;
				}
				if(ret == false) {
					ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Back);
				}
			}
			if(ret == false) {
				ret = (Input.GetButtonDown("B"));
			}
			break;
		case 32:
			break;
		case 33:
			break;
		case 34:
			// 34 is confirm from Return, keypad Enter or Space; 35..40 are F1..F6.
			ret = Input.GetKeyDown(KeyCode.Return);
			if(!ret)
				ret = Input.GetKeyDown(KeyCode.KeypadEnter);
			if(!ret)
				ret = Input.GetKeyDown(KeyCode.Space);
			break;
		case 35:
			if(!ret)
				ret = Input.GetKeyDown(KeyCode.F1);
			break;
		case 36:
			if(!ret)
				ret = Input.GetKeyDown(KeyCode.F2);
			break;
		case 37:
			if(!ret)
				ret = Input.GetKeyDown(KeyCode.F3);
			break;
		case 38:
			ret = Input.GetKeyDown(KeyCode.F4);
			break;
		case 39:
			ret = Input.GetKeyDown(KeyCode.F5);
			break;
		case 40:
			ret = Input.GetKeyDown(KeyCode.F6);
			break;
		}

		return ret;
	}
	private bool Input_GetKeyUp(KeyCode key)
	{
		return false;
	}

	/// <summary>
	/// Edge check for the frame a control is released. Unlike the down and held checks, the
	/// CSteamBridge queries here are not gated by kakin_save_flg or button_cancel_b.
	/// </summary>
	private bool key_code_event_up_chk(int code)
	{
		bool ret = false;
		switch(code) {
		case 24:
			// An analog release is a bit set in the previous sample (chk_real_ana_key_old) and
			// clear in the current one.
			if((this.chk_real_ana_key_old & 1L) != 0) {
				if((this.chk_real_ana_key & 1L) == 0) {
					ret = true;
				}
			}
			if(CSteamBridge.IsButtonUp(CSteamBridge.EButton.Up)) {
				ret = true;
			}
			if(!ret)
				ret = Input.GetKeyUp(KeyCode.UpArrow);
			if(!ret)
				ret = Input.GetKeyUp(KeyCode.W);
			break;
		case 25:
			if((this.chk_real_ana_key_old & 64L) != 0) {
				if((this.chk_real_ana_key & 64L) == 0) {
					ret = true;
				}
			}
			if(CSteamBridge.IsButtonUp(CSteamBridge.EButton.Right)) {
				ret = true;
			}
			if(!ret)
				ret = Input.GetKeyUp (KeyCode.RightArrow);
			if(!ret)
				ret = Input.GetKeyUp (KeyCode.D);
			break;
		case 26:
			if((this.chk_real_ana_key_old & 8L) != 0) {
				if((this.chk_real_ana_key & 8L) == 0) {
					ret = true;
				}
			}
			if(CSteamBridge.IsButtonUp(CSteamBridge.EButton.Down)) {
				ret = true;
			}
			if(!ret)
				ret = Input.GetKeyUp (KeyCode.DownArrow);
			if(!ret)
				ret = Input.GetKeyUp (KeyCode.S);
			break;
		case 27:
			if((this.chk_real_ana_key_old & 128L) != 0) {
				if((this.chk_real_ana_key & 128L) == 0) {
					ret = true;
				}
			}
			if(CSteamBridge.IsButtonUp(CSteamBridge.EButton.Left)) {
				ret = true;
			}
			if(!ret)
				ret = Input.GetKeyUp (KeyCode.LeftArrow);
			if(!ret)
				ret = Input.GetKeyUp (KeyCode.A);
			break;
		case 28:
			ret = CSteamBridge.IsButtonUp(CSteamBridge.EButton.A);
			if(!ret)
				ret = (Input.GetButtonUp("A"));
			break;
		case 29:
			break;
		case 30:
			break;
		case 31:
			ret = CSteamBridge.IsButtonUp(CSteamBridge.EButton.B);
			if(ret == false) {
				ret = CSteamBridge.IsButtonUp(CSteamBridge.EButton.Back);
			}
			if(ret == false) {
				ret = (Input.GetButtonUp("B"));
			}
			break;
		case 32:
			break;
		case 33:
			break;
		case 34:
			ret = Input.GetKeyUp (KeyCode.Return);
			if(!ret)
				ret = Input.GetKeyUp (KeyCode.KeypadEnter);
			if(!ret)
				ret = Input.GetKeyUp (KeyCode.Space);
			break;
		case 35:
			if(!ret)
				ret = Input.GetKeyUp (KeyCode.F1);
			break;
		case 36:
			if(!ret)
				ret = Input.GetKeyUp (KeyCode.F2);
			break;
		case 37:
			if(!ret)
				ret = Input.GetKeyUp (KeyCode.F3);
			break;
		case 38:
			ret = Input.GetKeyUp (KeyCode.F4);
			break;
		case 39:
			ret = Input.GetKeyUp (KeyCode.F5);
			break;
		case 40:
			ret = Input.GetKeyUp (KeyCode.F6);
			break;
		}
			
		return ret;
	}
	private bool Input_GetKey(KeyCode key)
	{
		return false;
	}

    /// <summary>
    /// Level check: true on every frame the control is held. The sources and gating are the same as
    /// key_code_event_down_chk, but it reads chk_real_ana_key instead of the trigger bits.
    /// </summary>
    private bool key_code_event_now_chk(int code)
	{
		bool ret = false;
        switch (code)
        {
			case 24:
				if((this.chk_real_ana_key & 1L) != 0) {
					ret = true;
				}
				if (gameLibWork.kakin_save_flg == 0) {
					if (CSteamBridge.IsButton(CSteamBridge.EButton.Up))
					{
						ret = true;
					}
				}
				if(ret == false)
					ret = Input.GetKey(KeyCode.UpArrow);
				if(ret == false)
					ret = Input.GetKey(KeyCode.W);
				break;
			case 25:
				if((this.chk_real_ana_key & 64L) != 0) {
					ret = true;
				}
				if (gameLibWork.kakin_save_flg == 0) {
					if (CSteamBridge.IsButton(CSteamBridge.EButton.Right))
					{
						ret = true;
					}
				}
				if(ret == false)
					ret = Input.GetKey (KeyCode.RightArrow);
				if(ret == false)
					ret = Input.GetKey (KeyCode.D);
				break;
			case 26:
				if((this.chk_real_ana_key & 8L) != 0) {
					ret = true;
				}
				if (gameLibWork.kakin_save_flg == 0) {
					if (CSteamBridge.IsButton(CSteamBridge.EButton.Down))
					{
						ret = true;
					}
				}
				if(ret == false)
					ret = Input.GetKey (KeyCode.DownArrow);
				if(ret == false)
					ret = Input.GetKey (KeyCode.S);
				break;
			case 27:
				if((this.chk_real_ana_key & 128L) != 0) {
					ret = true;
				}
				if (gameLibWork.kakin_save_flg == 0) {
					if (CSteamBridge.IsButton(CSteamBridge.EButton.Left))
					{
						ret = true;
					}
				}
				if(ret == false)
					ret = Input.GetKey (KeyCode.LeftArrow);
				if(ret == false)
					ret = Input.GetKey (KeyCode.A);
				break;
			case 28:
				if (gameLibWork.kakin_save_flg == 0)
				{
					if (CSteamBridge.IsButton(CSteamBridge.EButton.A))
					{
						ret = true;
					}
				}
				if (ret == false)
				{
					ret = (Input.GetButton("A"));
				}
				break;
			case 29:

				break;
			case 30:
				break;
			case 31:
				if (gameLibWork.kakin_save_flg == 0 && button_cancel_b == 0) {
					if (CSteamBridge.IsButton(CSteamBridge.EButton.B))
					{
							ret = true;
					}
					if(ret == false) {
						ret = CSteamBridge.IsButton(CSteamBridge.EButton.Back);
					}
				}

				if(ret == false) {
					ret = (Input.GetButton("B"));
				}
			break;
			case 32:
				break;
			case 33:
				break;
			case 34:
				ret = Input.GetKey (KeyCode.Return);
				if(ret == false)
					ret = Input.GetKey(KeyCode.KeypadEnter);
				if(ret == false)
					ret = Input.GetKey(KeyCode.Space);
				break;
			case 35:
				if(ret == false)
					ret = Input.GetKey(KeyCode.F1);
				break;
			case 36:
				if(ret == false)
					ret = Input.GetKey (KeyCode.F2);
				break;
			case 37:
				if(ret == false)
					ret = Input.GetKey (KeyCode.F3);
				break;
			case 38:
				ret = Input.GetKey (KeyCode.F4);
				break;
			case 39:
				ret = Input.GetKey (KeyCode.F5);
				break;
			case 40:
				ret = Input.GetKey (KeyCode.F6);
				break;
		}
			
		return ret;
	}
	
	/// <summary>
	/// Returns only the first row whose down or up event fired, or -1.
	/// </summary>
	private int icade_key_idx_get()
	{
		int i;
		int keyIdx = -1;
		
		// Look for a key that has changed, and use that one
		for (i = 0; icade_key_code_tbl[i][0] != -1; i++)
		{
			if(icade_key_code_tbl[i][3] == 0) {
				if(key_code_event_down_chk(icade_key_code_tbl[i][0])) {
					keyIdx = i;
					break;
				}
			} else {
				if(key_code_event_up_chk(icade_key_code_tbl[i][0])) {
					keyIdx = i;
					break;
				}
			}
		}
		return keyIdx;
	}
	/// <summary>
	/// With bit 0x1000 set, the low 12 bits are a sys_save index whose stored value is the slot.
	/// For example, 0x1005 returns sys_save[5].
	/// </summary>
	private int icade_key_code_idx_get(int id)
	{
		int ret = icade_key_code_tbl[id][2];
		
		if((ret & 0x1000) != 0) {
			ret &= 0x0fff;
			ret = gameLibWork.sys_save[ret];

		}
		return ret;
	}
	/// <summary>
	/// Catches slots left held after a missed up event. A release row whose slot is held with this
	/// row's type bit, and whose key is no longer down, marks the slot for release. Any such row
	/// whose key is still down pins the slot for the rest of the scan. Example: rows A and B both
	/// map slot 5, A is up and B is down; A sets bit 5 in f_ok, then B moves it to f_free, so slot
	/// 5 stays held.
	/// </summary>
	private void icade_key_err_release_chk()
	{
		int i,j;
		int f,f_ok,f_free;
		f_ok = f_free = 0;
		for (i = 0; icade_key_code_tbl[i][0] != -1; i++)
		{
			if(icade_key_code_tbl[i][1] == 1 && icade_key_code_tbl[i][3] == 1) {// up
				j = icade_key_code_idx_get(i);
				int type = icade_key_code_tbl[i][4];
				if(icade_button_selected[j] == true && (icade_button_type[j] & (1<<type)) != 0) {
					f = 1<<j;
					if((f_free & f) == 0 && !key_code_event_now_chk(icade_key_code_tbl[i][0])) {
                        // The type of the last qualifying row is left in icade_button_type_now,
                        // and any value other than -1 makes the release clear the slot's whole
                        // type mask.
                        icade_button_type_now = (short)type;
                        f_ok |= f;
					} else {
						f_free |= f;
                        f_ok &= (~f);
					}
				}
			}
		}
        // okのみにする
		if(f_ok != 0) {
			// Sends a release for each slot still in f_ok.
			for(i = 0;i < 12;i++) {
				if((f_ok & (1<<i)) != 0) {
					icade_buttonUp(1<<i);
				}
			}
		}
	}
	// A key has just been released or pressed
	public void icade_key_event_chk ()
	{
		// Unlike icade_key_idx_get, every row is checked, so several slots can change in one call,
		// each tagged with its row's type.
		bool ok = false;
		int i;
		for (i = 0; icade_key_code_tbl[i][0] != -1; i++)
		{
			int keyIdx = -1;
			// up or down
			if(icade_key_code_tbl[i][3] == 0) {
				if(key_code_event_down_chk(icade_key_code_tbl[i][0])) {
					keyIdx = i;
				}
			} else {
				if(key_code_event_up_chk(icade_key_code_tbl[i][0])) {
					keyIdx = i;
				}			
			}
			if(keyIdx != -1) {
				int buttonIdx = icade_key_code_idx_get(keyIdx);
				if(icade_key_code_tbl[keyIdx][1] == 0) {
					icade_button_type_now = icade_key_code_tbl[keyIdx][4];
					icade_buttonDown(1<<buttonIdx);
				} else {
					icade_button_type_now = icade_key_code_tbl[keyIdx][4];
					icade_buttonUp (1<<buttonIdx);
				}
				ok = true;
			}
		}
		
		// キーの解除エラー系
		if(!ok) {
			icade_key_err_release_chk();
		}
		// Input seen before icade_active becomes true is dropped by icade_setState, so it only
		// takes effect from the next call.
		if(!icade_active)
			icade_active = true;
	}


    public bool IsKeyDown(KeyCode code)
    {
        return Input.GetKeyDown(code);
    }
    public bool IsKey(KeyCode code)
    {
        return Input.GetKey(code);
    }

	public bool IsBackKey()
	{
		return CSteamBridge.IsBackKey();
	}
	/// <summary>
	/// Returns false when isCheck is false or the code is not listed. Each code maps to a
	/// CSteamBridge button edge and/or a keyboard key edge, and several codes share the same
	/// pairing.
	/// </summary>
	public bool IsButtonDownSoftKey(bool isCheck,int sftKeyCheck)
	{

		bool ret = false;
		
		if(isCheck == true) {
			
			
			switch(sftKeyCheck) {
			case 3://lea
				// Code 3 is B, Back or CSteamBridge.IsBackKey. Codes 104 and 16 reuse it by
				// calling this method again.
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.B) || CSteamBridge.IsButtonDown(CSteamBridge.EButton.Back) || IsBackKey();
				break;
			case 17://start|A|cancel
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Start) || IsKeyDown(KeyCode.Z) || CSteamBridge.IsButtonDown(CSteamBridge.EButton.Back) || IsBackKey();
				break;
			case 41://start|A
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Start) || IsKeyDown(KeyCode.Q);
				break;
			case 102://start|A|cancel||dash
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Start) || IsKeyDown(KeyCode.Q) || CSteamBridge.IsButtonDown(CSteamBridge.EButton.Back) || IsBackKey();
				break;
			case 2://str|斜め右系列
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Y) || IsKeyDown(KeyCode.F);
				break;
			case 5://str|斜め左系列
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.X) || IsKeyDown(KeyCode.R);
				break;
			case 104://lea|長押し
	
				ret = IsButtonDownSoftKey(true,3) ;
				break;
			case 20:// start|A|l
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Start) || IsKeyDown(KeyCode.E);
				break;
			case 105:// R|Ａ
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.R) || IsKeyDown(KeyCode.C);
				break;
			case 117:// L|Ａ
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.L) || IsKeyDown(KeyCode.Q);
				break;
			case 100:// R|Ａ+dash
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.R) || IsKeyDown(KeyCode.G);
				break;
			case 101:// R|L|キー(R2)
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.L) || IsKeyDown(KeyCode.Q);
				break;
			case 6:// R|斜め左系列
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Y) || IsKeyDown(KeyCode.X);
				break;
			case 16: //lea+dash
				ret = IsButtonDownSoftKey(true,3);
				break;
			case 103:// X|a
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.X) || IsKeyDown(KeyCode.C);
				break;
				
			// 斜め左
			case 118:// x
			case 120:// z
			case 121:// a
			case 122:
			case 114:
			case 112:
			case 110:
			case 21:// a
				// All of these codes share X or the C key.
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.X) || IsKeyDown(KeyCode.C);
				break;
				
				// 斜め右
			case 119:// y
			case 123:// c
			case 113:// q
			case 115:// s
			case 111:// o
			case 109:// i
			case 22:// a
				// All of these codes share Y or the X key.
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Y) || IsKeyDown(KeyCode.X);
				break;
			
			// シフト
			case 12:// start or x
			case 13:// start or x
				// Codes 12 and 13 both use R or the E key.
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.R) || IsKeyDown(KeyCode.E);
				break;

			case 106:// l or a
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.L) || Input.GetKeyDown(KeyCode.Q);
				break;

			case 107:// r or a
			case 108:
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.R) || Input.GetKeyDown(KeyCode.E);
				break;
				
			case 116:
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.L) || Input.GetKeyDown(KeyCode.Q);
				break;
			case 124:
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Y);
				break;
			case 125:
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.X);
				break;
			case 126:
				ret = CSteamBridge.IsButtonDown(CSteamBridge.EButton.Y);
				break;
			}
		}

		return ret;
	
	}
}
