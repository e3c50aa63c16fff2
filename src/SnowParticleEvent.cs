/*
 * Plays the snow particles while a Police object is inside this trigger and stops them when it
 * leaves.
 */
using UnityEngine;

public class SnowParticleEvent : MonoBehaviour {

	public ParticleSystem myPS;

	void Start () 
	{
		Collider2DEvent.Get (gameObject).Event_TriggerEnter2D += (go, other) =>
		{
			if(other.tag == "Police")
			{
				myPS.Play();
			}
		};

		Collider2DEvent.Get (gameObject).Event_TriggerExit2D += (go, other) =>
		{
			if(other.tag == "Police")
			{
				myPS.Stop();
			}
		};
	}
}
