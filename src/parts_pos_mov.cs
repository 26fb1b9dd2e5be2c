/*
 * On start, moves this object to the first transform under the current acting object, that object
 * included, whose name equals parts_name, then copies the position into any Move's trigger.
 */
using UnityEngine;

[System.Serializable]
public class parts_pos_mov : MonoBehaviour
{
	public string parts_name;
	private Move ms;

	private void Start()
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
