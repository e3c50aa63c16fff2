/*
 * On the first Police contact the collider is disabled, the star is shown, and the object is
 * destroyed 4s later; the trail draws at sorting order 13.
 */
using UnityEngine;

public class ShootingStar : MonoBehaviour {

	public GameObject star;
	public TrailRenderer starTrailRenderer;

	void Start () 
	{
		starTrailRenderer.sortingOrder = 13;
		Collider2DEvent.Get (gameObject).Event_TriggerEnter2D += (go, other) =>
		{
			if(other.tag == "Police")
			{
				GetComponent<Collider2D>().enabled = false;
				star.SetActive(true);
				Destroy(gameObject, 4f);
			}
		};
	}
}
