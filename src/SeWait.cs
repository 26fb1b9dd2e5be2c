using UnityEngine;

// Effect component: plays its object's sound once pro_wait seconds have passed, at set_vol.
public class SeWait : MonoBehaviour {
	public float set_vol;
	public float pro_wait;
	private float act_time;
	private bool play_flg;

	private void Update(){
		if( !play_flg && act_time >= pro_wait ){
			play_flg = true;
			AudioSource au = GetComponent<AudioSource>();
			if( au!=null ){
				au.volume = set_vol;
				au.Play();
			}
		}
		act_time += Time.deltaTime;
	}
}
