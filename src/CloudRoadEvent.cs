/*
 * Moves two cloud layers apart while the police car is inside this trigger, and back when it
 * leaves. On entry the front cloud (this object) sinks 0.6 and the back layer rises 0.2 over 1.5
 * s. On exit they return to their resting positions.
 */
using UnityEngine;

public class CloudRoadEvent : MonoBehaviour {


    private Transform cloudBack;//后云层

    private Vector2 frontCloudPos;
    private Vector2 backCloudPos;

	// Use this for initialization
	void Start () {

        // The back layer must be the first child. Being a child, its local offsets stay relative
        // to the moving front cloud.
        cloudBack = transform.GetChild(0);

        // Resting positions are stored once, and every tween target is built from them rather than
        // from the current position, so repeated passes don't add up.
        frontCloudPos = transform.localPosition;
        backCloudPos = cloudBack.localPosition;


        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Police")
            {
                MyTween.PositionPlay(gameObject, 1.5f, frontCloudPos - new Vector2(0f, 0.6f), UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);
                MyTween.PositionPlay(cloudBack.gameObject, 1.5f, backCloudPos + new Vector2(0f, 0.2f), UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);
            }
        };
        Collider2DEvent.Get(gameObject).Event_TriggerExit2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Police")
            {
                MyTween.PositionPlay(gameObject, 1.5f, frontCloudPos, UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);
                MyTween.PositionPlay(cloudBack.gameObject, 1.5f, backCloudPos, UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);
            }          
        };
	}
}
