using UnityEngine;

// Effect component: once wait seconds have passed, moves its object from trigger to target over
// the life of the object's particle system (at once when it has none). ParticleScript2 places
// trigger and target by worldFlg, bothTagflg and drainFlg.
public class Move : MonoBehaviour {
	public Vector3 trigger;
	public Vector3 target;
	public float wait;
	public int worldFlg;
	public int bothTagflg;
	public int drainFlg;
	private float act_time;

	private void Update(){
		if( act_time >= wait ){
			transform.position = Vector3.Lerp( trigger ,target ,per_get( gameObject ,act_time - wait ) );
		}
		act_time += Time.deltaTime;
	}

	// How far along an effect move is after time seconds: the share of the object's particle
	// system duration, or all the way when it has none.
	public static float per_get( GameObject obj ,float time ){
		ParticleSystem ps = (ParticleSystem)obj.GetComponent( "ParticleSystem" );
		if( ps==null || ps.duration<=0 ){
			return 1;
		}
		return time / ps.duration;
	}
}
