/*
 * While a Police object stays inside fallTrigger, one pooled snowball is dropped every 0.4s,
 * cycling through snowBalls in order.
 */
using UnityEngine;

public class SmallSnowBall : MonoBehaviour {

	public GameObject[] snowBalls;
	public GameObject fallTrigger;
	int ballNum = 0;

	// Use this for initialization
	void Start () 
	{
		Collider2DEvent.Get (fallTrigger).Event_TriggerEnter2D += (go, other) =>
		{
			if(other.tag == "Police")
			{
				InvokeRepeating("SnowBallsFall", 0f, 0.4f);
			}
		};

		Collider2DEvent.Get (fallTrigger).Event_TriggerExit2D += (go, other) =>
		{
			if(other.tag == "Police")
			{
				CancelInvoke("SnowBallsFall");
			}
		};
	}

	void SnowBallsFall()
	{
		snowBalls [ballNum].SetActive (true);
		snowBalls [ballNum].transform.localPosition = new Vector2 (Random.Range(10, -10), 0f);
		snowBalls [ballNum].GetComponent<Rigidbody2D> ().simulated = true;
		// The index wraps after the last ball: with three balls the order is 0, 1, 2, 0.
		if(ballNum < snowBalls.Length - 1)
		{
			ballNum ++;
		}
		else
		{
			ballNum = 0;
		}
	}
}
