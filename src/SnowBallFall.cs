/*
 * One-shot snowball drop. The first Police contact with m_Trigger disables it and, after delay
 * seconds, spawns cloneBall as a child of this object with a push to the right. The ball grows on
 * touching layer 8 and shatters on the Police, an IceTerrain object or WoodTrigger.
 */
using UnityEngine;

public class SnowBallFall : MonoBehaviour {
	public GameObject m_Trigger;
	public GameObject cloneBall;
	public float delay;
	GameObject snowBall;
	ParticleSystem snowPS;
    // Use this for initialization
    void Start () 
	{
		Collider2DEvent.Get (m_Trigger).Event_TriggerEnter2D += (go, other) =>
		{
			if(other.tag == "Police")
			{
				m_Trigger.SetActive(false);

                App.MgrTool.YieldMethod(delay, () =>
                {
                    snowBall = Instantiate(cloneBall, transform.position, Quaternion.identity, transform);
                    // Integer Random.Range(4, 9) gives 4 to 8, so the force is 4000 to 8000 along
                    // x.
                    snowBall.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(4, 9) * 1000, 0f));
                    BallEvent();
                });
            }
		};
	}

	void BallEvent()
	{
		Collider2DEvent.Get(snowBall).Event_ColliderEnter2D += (go, other) =>
		{
			if(other.gameObject.layer == 8)
			{
				TweenScale.Begin (snowBall, 5f, new Vector2 (1.5f, 1.5f));
			}
		};
		Collider2DEvent.Get(snowBall).Event_ColliderEnter2D += (go, other) =>
		{
			if(other.gameObject.tag == "Police" || other.gameObject.tag == "IceTerrain" || other.gameObject.name == "WoodTrigger")
			{
				App.MgrAudio.Play ("snow_slide", false, 1f, 1f);
				snowBall.GetComponent<Collider2D> ().enabled = false;
				snowBall.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Static;
				snowBall.GetComponent<SpriteRenderer>().enabled = false;
				snowPS = snowBall.transform.GetChild (0).GetComponent<ParticleSystem> ();
				snowPS.Play ();
				// Destroying this object after 1s also removes the ball, since it was spawned as a
				// child.
				Destroy (gameObject, 1f);
				if(other.gameObject.tag == "Police")
				{
					App.MgrAudio.MultPlay ("crash_snowball_metal_" + Random.Range (1, 3), 1f, 1f);
				}
				else
				{
					App.MgrAudio.MultPlay ("crash_snowball_floor_" + Random.Range (1, 3), 1f, 1f);
				}
			}
		};
	}
}
