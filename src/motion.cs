/*
 * Plays a timed list of animation clips on the acting character recorded in game_system when this
 * component wakes. Awake captures that object, its index and default clip name, and delays every
 * entry by the effect delay. Update starts each entry once its wait is reached, stops the clip it
 * replaces after fade_time, then blanks the entry so it never fires again.
 */
using UnityEngine;

[System.Serializable]
public class MotionData
{
	public string mo_name;
	public float fade_time;
	public float wait;
	public float ply_spd = 1.0f;
}

[System.Serializable]
public class motion : MonoBehaviour
{
	public MotionData[] mo_dat;
	private GameObject kp_act_obj;
	private string kp_motion_name;
	private byte kp_act_obj_idx;
	private float act_time;
	private int tbl_len;
	private bool[] req_flg;
	private string del_motion_name;

	private void Awake()
	{
		kp_act_obj_idx = Glb.Wk.game_system.now_act_ply_obj_idx;
		kp_act_obj = Glb.Wk.game_system.now_act_ply_obj;
		kp_motion_name = Glb.Wk.game_system.now_ply_motion_name;
		del_motion_name = string.Empty;

		// 配列のデータはエフェクトの再生遅延分のフレーム数を加算して実行時間遅延フレームを修正する。
		tbl_len = mo_dat.Length;
		// Changes the serialized entries in place, so each wait is an absolute time on act_time.
		for(int i = 0; i < tbl_len; i++)
			mo_dat[i].wait += Glb.Wk.game_system.req_efe_delay;
	}

	private void Start()
	{
		act_time = 0.0f;
		// Relies on Awake having set tbl_len first.
		req_flg = new bool[tbl_len];
	}

	private void Update()
	{
		for(int i = 0; i < tbl_len; i++)
		{
			// With wait 1.0 and fade_time 0.5, the clip starts at act_time 1.0, and at 1.5 the
			// previous clip stops and this entry is cleared; with fade_time 0 both happen in one
			// frame, stop before play.
			if((mo_dat[i].mo_name != string.Empty) && (mo_dat[i].wait <= act_time))
			{
				// 前のモーションのフェードタイム分待機
				if( (act_time - mo_dat[i].wait) >= mo_dat[i].fade_time )
				{
					if(kp_act_obj != null)
					{
						// Stops the motion this entry replaces (the last named one whose fade has
						// ended, or the default one if there is none), and restores its speed to 1.
						if(del_motion_name == string.Empty)
						{
							kp_act_obj.GetComponent<Animation>()[kp_motion_name].speed = 1.0f;
							kp_act_obj.GetComponent<Animation>().Stop(kp_motion_name);
						}
						else
						{
							kp_act_obj.GetComponent<Animation>()[del_motion_name].speed = 1.0f;
							kp_act_obj.GetComponent<Animation>().Stop(del_motion_name);
						}
					}
				}

				if(!req_flg[i])
				{
					string mo_name;

					// "end" returns to the default clip captured in Awake.
					if(mo_dat[i].mo_name == "end")
						mo_name = kp_motion_name;
					else
					{
						mo_name = mo_dat[i].mo_name;
					}

					if(kp_act_obj != null)
					{
						// 指定されたオブジェクトがデフォルトと異なる場合動作速度補正用データを登録する。
						Glb.Wk.game_system.btl_animation_obj_chg_sub(kp_act_obj_idx, mo_name);

						if(mo_dat[i].fade_time == 0.0f)
							kp_act_obj.GetComponent<Animation>().Play(mo_name);
						else
						{
							// もうひとつのアニメーションをブレンド
							if (mo_dat[i].ply_spd < 0.0f)
								kp_act_obj.GetComponent<Animation>().Rewind(mo_name);
							else if(mo_name == kp_motion_name)
								kp_act_obj.GetComponent<Animation>().Blend(mo_name, 1.0f, mo_dat[i].fade_time);
							else
								kp_act_obj.GetComponent<Animation>().CrossFade(mo_name, mo_dat[i].fade_time);
						}

						// A negative ply_spd rewinds the clip and sets its absolute value as
						// speed; 0 leaves the speed unchanged.
						if (mo_dat[i].ply_spd != 0.0f)
						{
							if (mo_dat[i].ply_spd < 0.0f)
								kp_act_obj.GetComponent<Animation>()[mo_name].speed = mo_dat[i].ply_spd * -1.0f;
							else
								kp_act_obj.GetComponent<Animation>()[mo_name].speed = mo_dat[i].ply_spd;
						}
					}
					req_flg[i] = true;
				}

				// フェードタイム分動けば動作データを初期化する。
				if( (act_time - mo_dat[i].wait) >= mo_dat[i].fade_time )
				{
					if(mo_dat[i].mo_name != "end")
						del_motion_name = mo_dat[i].mo_name;
					mo_dat[i].mo_name = string.Empty;
				}
			}
		}
		// Advanced after the loop, so entries due at time 0 fire on the first frame.
		act_time += Time.deltaTime;
	}
}
