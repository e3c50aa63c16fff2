/*
 * When the police enters m_Trigger, the wall is destroyed, an ice sound plays half a second later,
 * and the dinosaur police is made angry.
 */
using UnityEngine;

public class CarryWall : MonoBehaviour 
{
	public GameObject m_Trigger;

	void Start () 
	{
		Collider2DEvent.Get(m_Trigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) 
		{
			if(other.tag == "Police")
			{
				Destroy(gameObject);

				App.MgrTool.YieldMethod(0.5f,delegate() 
				{
					App.MgrAudio.Play("ice_floor_water_hard",false,1,1);
				});

				DinosaurPolice._instance.DinosaurAnger();
			}
		};
	}
}
