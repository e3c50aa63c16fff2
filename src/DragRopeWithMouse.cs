/*
 * Makes the rope's first child segment kinematic and moves it each frame to the mouse's world
 * position, so that end of the rope follows the cursor.
 */
using UnityEngine;

public class DragRopeWithMouse : MonoBehaviour
{
	public Rope rope;
	
	private Transform firstSegment;
	
	
	private void Start()
	{
		if(!rope)
		{
			rope = GetComponent<Rope>(); 
		}
		if(rope)
		{
			firstSegment = rope.transform.GetChild(0);
			firstSegment.GetComponent<Rigidbody2D>().isKinematic = true;
		}
	}
	
	private void Update () 
	{
		if(rope)
		{
			Vector2 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
			firstSegment.GetComponent<Rigidbody2D>().MovePosition(pos);
		}
	}
}
