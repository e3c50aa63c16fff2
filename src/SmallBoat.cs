/*
 * Moves a boat back and forth 80 units along x in a repeating cycle, reversing the position tween,
 * the oar spin and the water spray angle on each pass. While its marker is visible, it switches
 * between surface and underwater boat sounds.
 */
using UnityEngine;
using System.Collections;

public class SmallBoat : MonoBehaviour {

	int runCount = 0;
	Vector2 nowPos;
	Vector2 targetPos;

	TweenPosition boatTween;
	public TweenRotation oarTween;

	public ParticleSystem waterPS;

	public GameObject vr;
	public Transform player;

	void Start () 
	{
		boatTween = gameObject.GetComponent<TweenPosition> ();
		nowPos = transform.position;
		targetPos = nowPos + new Vector2 (80f, 0f);

		StartCoroutine (BoatMove ());

		AudioEvent ();
	}

	IEnumerator BoatMove()
	{
		runCount ++;
		// Odd runs go from the start to 80 units right with the spray at 120 degrees; even runs
		// return.
		if(runCount % 2 == 1)
		{
			boatTween.from = nowPos;
			boatTween.to = targetPos;
			oarTween.from = new Vector3 (0f, 0f, 360f);
			oarTween.to = new Vector3 (0f, 0f, 0f);
			waterPS.transform.localRotation = Quaternion.Euler (0f, 0f, 120f);
		}
		else
		{
			boatTween.from = targetPos;
			boatTween.to = nowPos;
			oarTween.from = new Vector3 (0f, 0f, 0f);
			oarTween.to = new Vector3 (0f, 0f, 360f);
			waterPS.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
		}
		boatTween.ResetToBeginning ();
		oarTween.ResetToBeginning ();

		// Each cycle: 2s idle, then the oar and spray start. The boat moves 1s later, the oar and
		// spray stop 99s after that, and the boat tween is disabled 1s later.
		yield return new WaitForSeconds (2f);
		oarTween.enabled = true;
		waterPS.Play ();
		yield return new WaitForSeconds (1f);
		boatTween.enabled = true;
		yield return new WaitForSeconds (99f);
		oarTween.enabled = false;
		waterPS.Stop ();
		yield return new WaitForSeconds (1f);
		boatTween.enabled = false;
		// A fresh coroutine starts each cycle. runCount keeps counting up and only its parity matters.
		StartCoroutine (BoatMove ());
	}

	void AudioEvent()
	{
		VisibleEvent.Get (vr).Event_BecameVisible += ()=>
		{
			InvokeRepeating ("AudioPlay", 0f, 1f);
		};
		VisibleEvent.Get (vr).Event_BecameInvisible += ()=>
		{
			CancelInvoke ("AudioPlay");
			App.MgrAudio.Stop ("small_boat");
			App.MgrAudio.Stop ("underwater_small_boat");
		};
	}

	void AudioPlay()
	{
		// Checked once a second. At y 9 or above the surface loop plays, below it the underwater
		// loop plays, and the other loop is stopped.
		if(player.transform.position.y >= 9f)
		{
			App.MgrAudio.Play("small_boat", true, 1f, 1f);
			App.MgrAudio.Stop ("underwater_small_boat");
		}
		else
		{
			App.MgrAudio.Play ("underwater_small_boat", true, 1f, 1f);
			App.MgrAudio.Stop ("small_boat");
		}
	}
}
