/*
 * Makes the rope's first child segment kinematic and drives it with a horizontal velocity of
 * 2·sin(elapsed seconds), swinging it from side to side.
 */
using UnityEngine;

public class RopeSlefMovementControl : MonoBehaviour {


	public Rope rope;
	private Transform firstSegment;

	private float elapsedTime;
	
	private void Start()
	{
		if(!rope)
		{
			rope = GetComponent<Rope>();
		}
		if(rope)
		{
			firstSegment = rope.transform.GetChild ( 0);
			firstSegment.GetComponent<Rigidbody2D>().isKinematic = true;
		}
	}
	
	private void Update () 
	{
		elapsedTime += Time.deltaTime;

		if(rope)
		{
			firstSegment.GetComponent<Rigidbody2D>().velocity = new Vector2(2*( Mathf.Sin ( elapsedTime) ),0);
		
		}
	}
}
