/*
 * A pooled snowball that bursts on hitting a Police object or a layer 8 object. It hides, stops
 * physics and plays snow particles. After 0.5s it deactivates and restores its components, so
 * SnowBallsFall can drop it again.
 */
using UnityEngine;

public class SmallSnowBallItem : MonoBehaviour {

	public ParticleSystem snowPS;

	Rigidbody2D thisBody;
	SpriteRenderer thisSprite;
	Collider2D thisCollider;
	void Start () 
	{
		thisBody = GetComponent<Rigidbody2D> ();
		thisSprite = GetComponent<SpriteRenderer> ();
		thisCollider = GetComponent<Collider2D> ();

		Collider2DEvent.Get (gameObject).Event_ColliderEnter2D += (go, other) =>
		{
			if(other.gameObject.tag == "Police" || other.gameObject.layer == 8)
			{
				thisBody.simulated = false;
				thisSprite.enabled = false;
				thisCollider.enabled = false;
				snowPS.Play ();
				App.MgrTool.YieldMethod (0.5f, () =>
					{
						gameObject.SetActive (false);
						thisBody.simulated = true;
						thisSprite.enabled = true;
						thisCollider.enabled = true;
					});

				if(other.gameObject.tag == "Police")
				{
					// Random.Range(1, 3) picks variant 1 or 2.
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
