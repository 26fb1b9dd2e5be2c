/*
 * Instantiates an effect prefab from Resources, either synchronously in make_particle2 or through
 * the LoadParticleSync coroutine, then positions, scales and layers it. Both paths walk the new
 * object's transforms and pass the offsets tag and tag2 and the shared effect delay to attached
 * Move, LookAt, SeWait, chr_mov and camera components through the private *_set helpers. Each
 * helper reads the component held in a field, so that field must be assigned just before the
 * helper is called. When mo_flg is false the effect is silenced and its motion components are
 * disabled.
 */
using UnityEngine;
using System.Collections;

public class ParticleScript2 : MonoBehaviour
{
	private Move jsScript;
	private SeWait jsScript3;
	private chr_mov jsScript2;
	private LookAt js_LookAt;
	private motion m_cmp;
	private chr_rot r_cmp;
	private cam_set c_cmp;
	private cam_set2 c_cmp2;
	private ObjStalker obj_sta;

	/// <summary>
	/// One slot per entry of loadEfeTbl_JP, 22 in all, the same count as loadEfeTbl_EN; a static
	/// field declared below can be read here because static initializers run first.
	/// </summary>
	private Object[] loadEfeBuf = new Object[loadEfeTbl_JP.Length];

	private static readonly int[] loadEfeTbl_JP =
	{
		355, 338, 339, 343, 344, 345, 152, 340, 346, 347, 348, 153, 341, 349, 350, 351, 154, 342, 352, 353, 354, 155
	};

	private static readonly int[] loadEfeTbl_EN =
	{
		681, 682, 683, 687, 691, 695, 803, 684, 688, 692, 696, 800, 685, 689, 693, 697, 801, 686, 690, 694, 698, 802
	};

	private void Start(){}
	
	/// <summary>
	/// Adjusts each mv_dat entry of jsScript2 by the entry's own mode: 0 adds tag2, 3 adds tag, 1
	/// and 2 add a row of ary, and other modes are left alone. The parameter mode is a 1-based slot
	/// into btl_chr_area; mode 0 or less, or an area value under 4, skips the table offsets. Values
	/// are added in place, so a second call shifts them again.
	/// </summary>
	private void obj_mov_set(Vector3 tag, Vector3 tag2, int mode)
	{
		int i, leng;
		int row;
		// Rows of x, y, z offsets in blocks of three; only the rows picked by the two formulas
		// below are read.
		float[,] ary = new float[,]{
			{-5.2f, 0.4f, 1.0f}, {-4.9f, -1.3f, 5.0f}, {-4.9f, -1.3f, 0.7f},
			{-3.7f, 0.4f, 0.65f}, {-3.4f, -1.3f, 4.65f}, {-3.4f, -1.3f, 0.35f},
			{-2.2f, 0.4f, 0.3f}, {-1.9f, -1.3f, 4.3f}, {-1.9f, -1.3f, 0f},
			
			{-5.2f, 0f, 1.0f}, {-5.1f, -1.5f, 5.0f}, {-5.1f, -1.3f, 0.7f},
			{3.55f, 0f, 0.65f}, {-3.3f, -1.5f, 4.65f}, {-3.3f, -1.3f, 0.35f},
			{-1.9f, 0f, 0.3f}, {-1.5f, -1.5f, 4.3f}, {-1.5f, -1.3f, 0f},
			
			{4.37f, 0f, 1.0f}, {4.27f, -1.3f, 5.0f}, {4.27f, -1.3f, 0.7f},
			{2.72f, 0f, 0.65f}, {2.12f, -1.3f, 4.65f}, {2.12f, -1.3f, 0.35f},
			{2.72f, 0f, 0.3f}, {2.12f, -1.3f, 4.3f}, {2.12f, -1.3f, 0.0f},
			
			{-3.5f, -1.3f, 1.0f}, {-3.5f, -1.3f, 5.0f}, {-3.5f, -1.3f, 0.7f},
			{-3.5f, -1.3f, 0.65f}, {-3.5f, -1.3f, 4.65f}, {-3.5f, -1.3f, 0.35f},
			{-3.5f, -1.3f, 0.3f}, {-3.5f, -1.3f, 4.3f}, {-3.5f, -1.3f, 0.0f},
			
			{-3.36f, -0.37f, 1.0f}, {-4.9f, -1.0f, 5.0f}, {-4.9f, -1.0f, 0.7f},
			{-3.7f, 0f, 0.65f}, {-3.4f, -1.3f, 4.65f}, {-3.4f, -1.3f, 0.35f},
			{-2.2f, 1.0f, 0.3f}, {-1.6f, -0.5f, 4.3f}, {-1.6f, -1.0f, 0.0f}
		};

		leng = jsScript2.mv_dat.Length;
		for(i=0; i<leng; i++)
		{
			if(jsScript2.mv_dat[i].mode==0)
			{
				jsScript2.mv_dat[i].x += tag2.x;
				jsScript2.mv_dat[i].y += tag2.y;
				jsScript2.mv_dat[i].z += tag2.z;
			}
			else if(jsScript2.mv_dat[i].mode==1)
			{
				if((mode > 0) && (Glb.Wk.game_system.gameLibWork.btl_chr_area[mode-1] >= 4))
				{
					// Takes the first row of the area's block: area 4..6 gives row 0, 7..9 row 3,
					// 10..12 row 6; area 8 adds (-3.7, 0.4, 0.65).
					row = ((Glb.Wk.game_system.gameLibWork.btl_chr_area[mode-1]-4) / 3) * 3;
					jsScript2.mv_dat[i].x += ary[row, 0];
					jsScript2.mv_dat[i].y += ary[row, 1];
					jsScript2.mv_dat[i].z += ary[row, 2];
				}
			}
			else if(jsScript2.mv_dat[i].mode==2)
			{
				if((mode > 0) && (Glb.Wk.game_system.gameLibWork.btl_chr_area[mode-1] >= 4))
				{
					// Takes the position inside the block instead, always row 0, 1 or 2: area 8
					// gives (8-4) % 3 = 1, adding (-4.9, -1.3, 5.0).
					row = (Glb.Wk.game_system.gameLibWork.btl_chr_area[mode-1]-4) % 3;
					jsScript2.mv_dat[i].x += ary[row, 0];
					jsScript2.mv_dat[i].y += ary[row, 1];
					jsScript2.mv_dat[i].z += ary[row, 2];
				}
			}
			else if(jsScript2.mv_dat[i].mode==3)
			{
				jsScript2.mv_dat[i].x += tag.x;
				jsScript2.mv_dat[i].y += tag.y;
				jsScript2.mv_dat[i].z += tag.z;
			}
		}
	}
	
	/// <summary>
	/// Overwrites, rather than adds to, the SeWait wait with the effect delay, and passes the
	/// volume already zeroed when mo_flg is false.
	/// </summary>
	private void se_wait_set(float vol)
	{
		jsScript3.set_vol = vol;
		jsScript3.pro_wait = Glb.Wk.game_system.req_efe_delay;
	}

	/// <summary>
	/// With bothTagflg set, trigger and target move together by tag2, or by tag when drainFlg is
	/// nonzero; otherwise trigger takes tag and target takes tag2.
	/// </summary>
	private void mov_set(Vector3 tag, Vector3 tag2)
	{
		if(jsScript.bothTagflg != 0)
		{
			if(jsScript.drainFlg == 0)
			{
				jsScript.trigger += tag2;
				jsScript.target += tag2;
			}
			else
			{
				jsScript.trigger += tag;
				jsScript.target += tag;
			}
		}
		else
		{
			jsScript.trigger += tag;
			jsScript.target += tag2;
		}
		jsScript.wait += Glb.Wk.game_system.req_efe_delay;
	}

	private void look_at_set(Vector3 tag2)
	{
		js_LookAt.trigger += tag2;
	}
	
	/// <summary>
	/// Offsets both cam_set vectors and points it at gcam_kp; obj_cam_set2 does the same for
	/// cam_set2.
	/// </summary>
	private void obj_cam_set(Vector3 tag, Vector3 tag2)
	{
		c_cmp.act_ver += tag;
		c_cmp.tag_ver += tag2;
		c_cmp.now_cam_obj = Glb.Wk.game_system.gcam_kp;
	}

	private void obj_cam_set2(Vector3 tag, Vector3 tag2)
	{
		c_cmp2.act_ver += tag;
		c_cmp2.tag_ver += tag2;
		c_cmp2.now_cam_obj = Glb.Wk.game_system.gcam_kp;
	}
	
	/// <summary>
	/// Coroutine form of make_particle2: it does nothing until iterated, for example by
	/// StartCoroutine, takes the layer as cam_layer and applies no ef028 shift.
	/// </summary>
	private IEnumerator  LoadParticleSync(string fname, float x, float y, float z, float sx, float sy, float sz, float rot_y, float z_vec, Vector3 tag, Vector3 tag2, float vol, string par_name, int mode, bool mo_flg, int cam_layer)
	{
		ResourceRequest request = Resources.LoadAsync(fname);
		yield return request;

		GameObject particle = request.asset != null ? Instantiate(request.asset) as GameObject : null;

		// Zeroing vol here makes every volume assigned below, through SeWait or directly, 0.
		if(!mo_flg)
			vol = 0;

		// A missing asset skips all setup and decrements req_efe_idx instead.
		if(particle != null)
		{
			// The prefab's own z is scaled by z_vec before the world offset is added: z_vec -1,
			// prefab z 2 and z 3 give -2 + 3 = 1.
			particle.transform.position = new Vector3(particle.transform.position.x, particle.transform.position.y, (particle.transform.position.z * z_vec));
			particle.transform.Rotate(new Vector3(0, rot_y, 0), Space.World);
			particle.transform.Translate(new Vector3(x, y, z), Space.World);
			particle.transform.localScale = new Vector3(particle.transform.localScale.x * sx, particle.transform.localScale.y * sy, particle.transform.localScale.z * sz);
			particle.layer = cam_layer;
			if(par_name != "2D")
			{
				// Non-2D effects go 5 units deeper, capped at 11: z 1 becomes 6, z 8 becomes 11.
				float pos_z = particle.transform.position.z + 5.0f;
				if(pos_z > 11.0f)
					pos_z = 11.0f;
				particle.transform.position = new Vector3(particle.transform.position.x, particle.transform.position.y, pos_z);
				if(par_name != string.Empty)
					particle.name = par_name;
			}
			
			// Only the root is checked; when it has SeWait, no AudioSource volume below is
			// changed.
			jsScript3 = (SeWait)particle.GetComponent("SeWait");
			if(jsScript3 != null)
			{	// SeWaitスクリプトがあれば実行
				se_wait_set(vol);
			}

			AudioSource au_se = particle.GetComponent<AudioSource>();
			if(au_se != null)
			{	// SeWaitスクリプトがなければ自muteとバランス加算
			if(jsScript3 == null)
			{
				// A clip accepted by isOkSeVol gets vol and is registered with requestSeVol; a
				// refused clip on the root is muted.
				if(Glb.Wk.game_system.isOkSeVol(au_se.clip.name))
				{
						au_se.volume = vol;
						Glb.Wk.game_system.requestSeVol(au_se.clip.name);
				}
				else
				{
						au_se.volume = 0.0f;
					}
				}
			}

			// GetComponentsInChildren includes the root itself, so its layer and AudioSource are
			// visited again; in this loop a refused clip keeps its current volume.
			Transform[] trans = particle.GetComponentsInChildren<Transform>();
			int leng = trans.Length;
			for(int i=0; i<leng; i++)
			{
				trans[i].gameObject.layer = cam_layer;
				au_se = trans[i].gameObject.GetComponent<AudioSource>();
				if(au_se != null)
				{	// SeWaitスクリプトがなければ自muteとバランス加算
				if(jsScript3 == null)
				{
					if(Glb.Wk.game_system.isOkSeVol(au_se.clip.name))
					{
							au_se.volume = vol;
							Glb.Wk.game_system.requestSeVol(au_se.clip.name);
					}
					}
				}

				jsScript = (Move)trans[i].gameObject.GetComponent("Move");
				if(jsScript != null)
				{
					if(jsScript.worldFlg == 0)
					{
						mov_set(tag, tag2);
					}
					else
					{
						// World-space Moves get one axis of the spawn offset: if either x is
						// nonzero, y is added; else if either y is nonzero, x is added; both zero
						// leaves it as is.
						if((jsScript.trigger.x != 0.0f) || (jsScript.target.x != 0.0f))
						{
							jsScript.trigger.y += y;
							jsScript.target.y += y;
						}
						else if((jsScript.trigger.y != 0.0f) || (jsScript.target.y != 0.0f))
						{
							jsScript.trigger.x += x;
							jsScript.target.x += x;
						}
					}
				}
				
				js_LookAt = (LookAt)trans[i].gameObject.GetComponent("LookAt");
				if(js_LookAt != null)
				{
					look_at_set(tag2);
				}
			}
			
			jsScript2 = (chr_mov)particle.GetComponent("chr_mov");
			c_cmp = (cam_set)particle.GetComponent("cam_set");
			c_cmp2 = (cam_set2)particle.GetComponent("cam_set2");
			obj_sta = (ObjStalker)particle.GetComponent("ObjStalker");
			
			// 登録する動作がない場合はコンポーネントをオフにして二重に動作しないようにする。
			if(!mo_flg)
			{
				// Only these four components are disabled; cam_set2 and ObjStalker stay active.
				if(jsScript2 != null)
					jsScript2.enabled = false;
				
				m_cmp = (motion)particle.GetComponent("motion");
				if(m_cmp != null)
					m_cmp.enabled = false;
				
				r_cmp = (chr_rot)particle.GetComponent("chr_rot");
				if(r_cmp != null)
					r_cmp.enabled = false;
				
				if(c_cmp != null)
					c_cmp.enabled = false;
			}
			else
			{
				if(jsScript2 != null)
					obj_mov_set(tag, tag2, mode);
				
				if(c_cmp != null)
					obj_cam_set(tag, tag2);
				
				if(c_cmp2 != null)
					obj_cam_set2(tag, tag2);
				
				// ターゲットキャラオブジェクトを親にする。
				if(obj_sta != null)
					obj_sta.tag_obj = Glb.Wk.game_system.now_act_ply_obj;
			}
		}
		else
			Glb.Wk.game_system.req_efe_idx --;
	}
	
	/// <summary>
	/// Synchronous twin of LoadParticleSync, except that it uses game_system.cam_layer and shifts x
	/// by 0.65 for any path containing ef028, which also feeds the world-space Move offsets.
	/// </summary>
	public void make_particle2(string fname, float x, float y, float z, float sx, float sy, float sz, float rot_y, float z_vec, Vector3 tag, Vector3 tag2, float vol, string par_name, int mode, bool mo_flg)
	{
		if(fname.IndexOf("ef028") >= 0)
			x += 0.65f;

		Object res = Resources.Load(fname);
		GameObject particle = res != null ? (GameObject)Instantiate(res) : null;

		if(!mo_flg)
			vol = 0f;

		if(particle != null)
		{
			particle.transform.position = new Vector3(particle.transform.position.x, particle.transform.position.y, (particle.transform.position.z * z_vec));
			particle.transform.Rotate(new Vector3(0, rot_y, 0), Space.World);
			particle.transform.Translate(new Vector3(x, y, z), Space.World);
			particle.transform.localScale = new Vector3(particle.transform.localScale.x * sx, particle.transform.localScale.y * sy, particle.transform.localScale.z * sz);
			particle.layer = Glb.Wk.game_system.cam_layer;
			if(par_name != "2D")
			{
				float pos_z = particle.transform.position.z + 5.0f;
				if(pos_z > 11.0f)
					pos_z = 11.0f;
				particle.transform.position = new Vector3(particle.transform.position.x, particle.transform.position.y, pos_z);
				if(par_name != string.Empty)
					particle.name = par_name;
			}
		
		jsScript3 = (SeWait)particle.GetComponent("SeWait");
			if(jsScript3 != null)
			{	// SeWaitスクリプトがあれば実行
			se_wait_set(vol);
			}

			AudioSource au_se = particle.GetComponent<AudioSource>();
			if(au_se != null)
			{	// SeWaitスクリプトがなければ自muteとバランス加算
			if(jsScript3 == null)
				{
					if(Glb.Wk.game_system.isOkSeVol(au_se.clip.name))
					{
						au_se.volume = vol;
					Glb.Wk.game_system.requestSeVol(au_se.clip.name);
					}
					else
					{
						au_se.volume = 0.0f;
				}
				}
			}
		
			Transform[] trans = particle.GetComponentsInChildren<Transform>();
			int leng = trans.Length;
			for(int i=0; i<leng; i++)
			{
				trans[i].gameObject.layer = Glb.Wk.game_system.cam_layer;
				au_se = trans[i].gameObject.GetComponent<AudioSource>();
				if(au_se != null)
				{	// SeWaitスクリプトがなければ自muteとバランス加算
				if(jsScript3 == null)
				{
					if(Glb.Wk.game_system.isOkSeVol(au_se.clip.name))
					{
							au_se.volume = vol;
						Glb.Wk.game_system.requestSeVol(au_se.clip.name);
					}
				}
				}
				
				jsScript = (Move)trans[i].gameObject.GetComponent("Move");
				if(jsScript != null)
				{
					if(jsScript.worldFlg == 0)
					{
						mov_set(tag, tag2);
					}
					else
					{
						if(jsScript.trigger.x != 0f || jsScript.target.x != 0f)
						{
							jsScript.trigger.y += y;
							jsScript.target.y += y;
						}
						else if(jsScript.trigger.y != 0f || jsScript.target.y != 0f)
						{
							jsScript.trigger.x += x;
							jsScript.target.x += x;
						}
					}
				}
				
				js_LookAt = (LookAt)trans[i].gameObject.GetComponent("LookAt");
				if(js_LookAt != null)
				{
					look_at_set(tag2);
				}
			}
			
			jsScript2 = (chr_mov)particle.GetComponent("chr_mov");
			c_cmp = (cam_set)particle.GetComponent("cam_set");
			c_cmp2 = (cam_set2)particle.GetComponent("cam_set2");
			obj_sta = (ObjStalker)particle.GetComponent("ObjStalker");
			
			// 登録する動作がない場合はコンポーネントをオフにして二重に動作しないようにする。
			if(!mo_flg)
			{
				if(jsScript2 != null)
					jsScript2.enabled = false;
				
				m_cmp = (motion)particle.GetComponent("motion");
				if(m_cmp != null)
					m_cmp.enabled = false;
				
				r_cmp = (chr_rot)particle.GetComponent("chr_rot");
				if(r_cmp != null)
					r_cmp.enabled = false;
				
				if(c_cmp != null)
					c_cmp.enabled = false;
			}
			else
			{
				if(jsScript2 != null)
					obj_mov_set(tag, tag2, mode);
				
				if(c_cmp != null)
					obj_cam_set(tag, tag2);
				
				if(c_cmp2 != null)
					obj_cam_set2(tag, tag2);

				// ターゲットキャラオブジェクトを親にする。
				if(obj_sta != null)
					obj_sta.tag_obj = Glb.Wk.game_system.now_act_ply_obj;
			}
		}
		else
			Glb.Wk.game_system.req_efe_idx --;
	}

	private void Update(){}

	public void load_static_particle(bool isJapan)
	{
	}

	public void free_static_particle()
	{
	 }

	/// <summary>
	/// Returns null whatever name is given.
	/// </summary>
	public Object get_static_particle(string name)
	{
		return null;
	}
}
