/*
 * Breaks a stretch of road when the police car enters. The trigger plays the break sound, turns
 * itself off, angers the dinosaur and drops the stones one by one. Each stone is first rescaled to
 * afterSclae. After dropDelay it loses its collider, becomes dynamic, gets a random spin and fades
 * out over 2 s.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class DropStone : MonoBehaviour {

    //获取所有的石头
    public GameObject[] stones;
    public float dropDelay;
    public float afterSclae;

	// Use this for initialization
	void Start () {

        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Police")
            {

                App.MgrAudio.Play("break_road", false, 1f, 1f);
                gameObject.GetComponent<Collider2D>().enabled = false;
                StartCoroutine(StonesDropDisappear());
                DinosaurPolice._instance.DinosaurAnger();
            }
        };
	}

    IEnumerator StonesDropDisappear()
    {
        yield return new WaitForSeconds(dropDelay);
        for (int i = 0; i < stones.Length; i++)
        {
            // With dropDelay 0.5 and three stones, the stones rescale at 0.5, 1.0 and 1.5 s and
            // start falling 0.5 s after each rescale.
            stones[i].transform.localScale=Vector3.one*afterSclae;
            yield return new WaitForSeconds(dropDelay);
            // The collider goes off before the body turns dynamic, so the stone falls without
            // colliding.
            stones[i].GetComponent<Collider2D>().enabled = false;
            stones[i].GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            // The int range gives 2 to 5, so the torque is 20 to 50.
            stones[i].GetComponent<Rigidbody2D>().AddTorque(Random.Range(2, 6) * 10);
            TweenAlpha.Begin(stones[i], 2f, 0f);
        }

        // The 5 s count starts after the last stone has been released.
        Destroy(gameObject, 5);

    }
}
