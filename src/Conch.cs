/*
 * A shell that opens when the police car enters and closes when it leaves. It shows or hides the
 * pearl held under clonePoint. A pearl is spawned at start. Once clonePoint has no children, each
 * later opening may spawn a new one.
 */
using UnityEngine;
using Spine.Unity;

public class Conch : MonoBehaviour {

    public SkeletonAnimation _sa;
    public GameObject pearl;//珍珠
    public Transform clonePoint;
    private Pearl _pearl;//珍珠

	
	void Start () {

        ClonePearl();

        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Police")
            {
                _sa.state.SetAnimation(0, "dakai", false);

                // The open sound is delayed 0.3 s after the opening animation starts.
                App.MgrTool.YieldMethod(0.3f, delegate {
                    App.MgrAudio.MultPlay("shell_open", 1f, 1f);
                });
                
                //是否复制新物体
                if (clonePoint.childCount <= 0)
                {
                    // Cleared first, so if no pearl is spawned the show step below is skipped.
                    _pearl = null;
                    // The int overload excludes its maximum, giving -1, 0 or 1. Two of the three
                    // pass the check, so a new pearl comes about two times in three.
                    int pearlProbability = Random.Range(-1, 2);//珍珠的概率
                    if (pearlProbability <= 0)
                    {
                        ClonePearl();
                    }
                }

                if (_pearl != null)
                {
                    _pearl.PearlShow();
                }
            }
        };


        Collider2DEvent.Get(gameObject).Event_TriggerExit2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Police")
            {
                _sa.state.SetAnimation(0, "bihe", false);
                App.MgrAudio.MultPlay("shell_close", 1f, 1f);

                //珍珠消失
                if (_pearl != null)
                {
                    _pearl.PearlDisapear();
                }
            }
        };
	}


    //复制对象，主要用于存在珍珠
    void ClonePearl()
    {
        GameObject childPearl = Instantiate(pearl, clonePoint.position, Quaternion.identity);
        // The pearl is parented to clonePoint, which is what the childCount check counts.
        childPearl.transform.SetParent(clonePoint);

        //珍珠的动态效果
        MyTween.ScalePlay(childPearl, 1f, new Vector2(1.1f, 1.1f), UITweener.Method.EaseInOut, UITweener.Style.PingPong, 0f);

        // _pearl always refers to the most recently spawned pearl.
        _pearl = childPearl.GetComponent<Pearl>();

    }
}
