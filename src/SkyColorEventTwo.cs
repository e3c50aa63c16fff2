/*
 * Two triggers toggle between sky sets: entering one disables it and enables the other, so
 * crossings alternate. Trigger_1 fades sky_1 in and sky_2 out over 1.6s and stops the particles;
 * Trigger_2 does the reverse and starts them.
 */
using UnityEngine;

public class SkyColorEventTwo : MonoBehaviour {

	public GameObject Trigger_1;
	public GameObject Trigger_2;

	//雷雨天和日
	public GameObject[] sky_1;
	public GameObject[] sky_2;

	public ParticleSystem m_Particle;

	float duration = 1.6f;

	void Start () 
	{
		Collider2DEvent.Get (Trigger_1).Event_TriggerEnter2D += (go, other) =>
		{
			if(other.tag == "Police")
			{
				// Only one trigger is active at a time, so driving back through the same one has
				// no effect until the other has fired.
				Trigger_1.SetActive(false);
				Trigger_2.SetActive(true);

				for(int i = 0; i < sky_1.Length; i++)
				{
					TweenAlpha.Begin (sky_1 [i], duration, 1f);
				}

				for(int j = 0; j < sky_2.Length; j++)
				{
					TweenAlpha.Begin (sky_2 [j], duration, 0f);
				}

				m_Particle.Stop ();
			}
		};

		Collider2DEvent.Get (Trigger_2).Event_TriggerEnter2D += (go, other) =>
		{
			if(other.tag == "Police")
			{
				Trigger_2.SetActive(false);
				Trigger_1.SetActive(true);

				for(int i = 0; i < sky_2.Length; i++)
				{
					TweenAlpha.Begin (sky_2 [i], duration, 1f);
				}

				for(int j = 0; j < sky_1.Length; j++)
				{
					TweenAlpha.Begin (sky_1 [j], duration, 0f);
				}

				m_Particle.Play ();
			}
		};
	}
}
