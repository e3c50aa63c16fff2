/*
 * Opens the eye animation while a Police object is inside this trigger and closes it on exit,
 * through the Animator bool isOpen.
 */
using UnityEngine;

public class SmallEye : MonoBehaviour {

	Animator eyeAnim;
	
	// Use this for initialization
	void Start () 
	{
		eyeAnim = GetComponent<Animator>();

		Collider2DEvent.Get (gameObject).Event_TriggerEnter2D += (go, other) =>
		{
			if(other.tag == "Police")
			{
				eyeAnim.SetBool("isOpen", true);
			}
		};

		Collider2DEvent.Get (gameObject).Event_TriggerExit2D += (go, other) =>
		{
			if(other.tag == "Police")
			{
				eyeAnim.SetBool("isOpen", false);
			}
		};
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
