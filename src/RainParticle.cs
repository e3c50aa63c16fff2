/*
 * Moves a rain particle system with a tracked object. When a Police-tagged collider enters one
 * trigger, rain starts and FixedUpdate keeps it above m_Boat at height 13. Entering a second
 * trigger stops it.
 */
using UnityEngine;

public class RainParticle : MonoBehaviour 
{
    public Transform rainTransform;
    public Transform m_Boat;
    public bool isFollow;
    public GameObject followTrigger;
    public GameObject stopFollowTrigger;
    private ParticleSystem rainPS;
	private ParticleSystem.EmissionModule rainPSEM;
	
    private void Start()
    {
        rainPS = rainTransform.GetComponent<ParticleSystem>();

		rainPSEM = rainPS.emission;
        Collider2DEvent.Get(followTrigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Police")
            {
                // The two triggers swap activity, so only the one that ends the current phase can
                // fire next.
                followTrigger.SetActive(false);
                stopFollowTrigger.SetActive(true);
                isFollow = true;
				rainPS.Play();
            }
        };
        Collider2DEvent.Get(stopFollowTrigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Police")
            {
                followTrigger.SetActive(true);
                stopFollowTrigger.SetActive(false);
                isFollow = false;
                rainPS.Stop();
            }
        };
    }

    private void FixedUpdate()
    {
        if (isFollow)
            rainTransform.transform.position = new Vector3(m_Boat.position.x, 13f, 0);
    }

}
