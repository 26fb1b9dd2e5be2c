/*
 * Moves game_system.now_tag_obj through inspector-defined mv_dat steps. Each step starts wait
 * seconds after Start and interpolates toward its x, y, z over time seconds. A step with wait 0
 * starts from now_tag_pos, and later steps start from the object's position when they begin.
 */
using UnityEngine;


[System.Serializable]
public class TMoveData{
	public int mode;
	public float x;
	public float y;
	public float z;

	public float wait;
	public float time;

};

[System.Serializable]
public class tag_mov : MonoBehaviour {

	public TMoveData[] mv_dat;	//	インスペクター上で定義され,

    private GameObject kp_act_obj = null;
    private Vector3 kp_pos;
    private Vector3 now_pos;
    private float act_time;
    private int tbl_len;
    private bool[] fset_flg;
    private bool[] end_flg;

	// Use this for initialization
	void Awake()
	{
		kp_act_obj = Glb.Wk.game_system.now_tag_obj;
		kp_pos = Glb.Wk.game_system.now_tag_pos;
		
		tbl_len = mv_dat.Length;
		
		for(int i =0;i<tbl_len;i++){
			// Every step is shifted by the effect delay, so the move starts together with the
			// delayed effect.
			mv_dat[i].wait += Glb.Wk.game_system.req_efe_delay;
		}
	}
	
	void Start () {
		act_time = 0;
		
		fset_flg = new bool[tbl_len];
		end_flg = new bool[tbl_len];
			
	}
	
	// Update is called once per frame
	void Update () {
        //	ＴＡＧのうごき
		int i;
		float d_pos;
		float per=1;
		for(i=0;i<tbl_len;i++){
			if(mv_dat[i].wait <= act_time){
				if(!fset_flg[i]){
					if(mv_dat[i].wait == 0) now_pos = kp_pos;
					else now_pos = kp_act_obj.transform.position;
					fset_flg[i] = true;
				}
				
				d_pos = act_time - mv_dat[i].wait;
				
				if(!end_flg[i]){
					// per is elapsed/time. For example, with wait 1, time 2 and act_time 2, per is
					// 0.5, which is halfway. A time of 0 snaps to the target and ends the step at
					// once.
					if(mv_dat[i].time!=0) per = (act_time - mv_dat[i].wait)/mv_dat[i].time;
					if(per>=1 || mv_dat[i].time==0){
						per = 1;
						end_flg[i] = true;
					}
					 
					kp_act_obj.transform.position = Vector3.Lerp(now_pos,new Vector3(mv_dat[i].x ,mv_dat[i].y ,mv_dat[i].z),per);
				}
			}
		}
		act_time += Time.deltaTime;
		
	}
}
