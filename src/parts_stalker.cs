/*
 * Each frame, moves this object to the first transform under the current acting object named
 * parts_name and copies its position into any Move's trigger; with no actor or match it stays put.
 */
using UnityEngine;

[System.Serializable]
public class parts_stalker : MonoBehaviour
{
	public string parts_name;
	private Move ms;

	private void Update()
	{
		if(Glb.Wk.game_system.now_act_ply_obj != null)
		{
			Transform[] trans = Glb.Wk.game_system.now_act_ply_obj.GetComponentsInChildren<Transform>();
			int leng = trans.Length;
		for(int i=0; i<leng; i++)
		{
				if(string.Compare(trans[i].gameObject.name, parts_name)==0)
				{
					transform.position = trans[i].gameObject.transform.position;
					break;
				}
			}
		}
			
		ms = (Move)gameObject.GetComponent("Move");
		if(ms != null)
			ms.trigger = transform.position;
	}
}
