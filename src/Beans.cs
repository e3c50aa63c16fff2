/*
 * Two triggers the police drives through switch a bean particle effect and its looping sound:
 * trigger_1 starts them and arms trigger_2, and trigger_2 stops them and re-arms trigger_1. The
 * sound is muted while vr is off screen.
 */
using UnityEngine;

public class Beans : MonoBehaviour 
{
	//触发进入区域
	public GameObject trigger_1;
	//触发退出区域
	public GameObject trigger_2;
	//豆子粒子系统
	public ParticleSystem beansPS;
	//可见范围
	public GameObject vr;
	//豆子音效
	private AudioSource thisAS;

	void Start () 
	{
		Collider2DEvent.Get(trigger_1).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) 
		{
			if(other.tag == "Police")
			{
				trigger_1.SetActive(false);
				trigger_2.SetActive(true);
				beansPS.Play();
				thisAS = App.MgrAudio.Play("candies",true,0,1);
			}
		};

		Collider2DEvent.Get(trigger_2).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) 
		{
			if(other.tag == "Police")
			{
				trigger_1.SetActive(true);
				trigger_2.SetActive(false);
				beansPS.Stop();
				// thisAS is null until trigger_1 has fired once, so the stop call and the volume
				// callbacks check for it.
				if(thisAS != null)
				{
					thisAS.Stop();
				}
			}
		};

		VisibleEvent.Get(vr).Event_BecameVisible += delegate() 
		{
			if(thisAS != null)
			{
				thisAS.volume = 1;
			}
		};
		
		VisibleEvent.Get(vr).Event_BecameInvisible += delegate() 
		{
			if(thisAS != null)
			{
				thisAS.volume = 0;
			}
		};
	}
}
