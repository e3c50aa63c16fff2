/*
 * A crab that rises from the sand when the police car enters its show zone and sinks 3.5 down when
 * the car leaves. While the car is inside the look zone, Update compares the car's x with the
 * crab's every tenth frame and picks a looking animation. A new animation starts, with a random
 * crab sound, only when the choice changes.
 */
using UnityEngine;
using Spine.Unity;


public class Crab : MonoBehaviour {

    public GameObject m_Crab;
    public SkeletonAnimation crabAnim;
    public GameObject showTrigger;//海蟹显示区域
    public GameObject lookTrigger;//海蟹看向恐龙区域
    private Transform policeT;
    private bool isLook = false;//是否足够的观察恐龙


	// Use this for initialization
	void Start () {

        Collider2DEvent.Get(showTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Police")
            {
                App.MgrAudio.Play("underwater_crab_1", false, 1f, 1f);

                if (policeT == null)
                {
                    // The car's transform is cached on the first show entry. Update reads it
                    // whenever isLook is true, so the car has to pass the show trigger before the
                    // look trigger.
                    policeT = other.transform;
                }

                //海蟹出土animtion
                MyTween.PositionPlay(m_Crab, 1f, new Vector2(0f, 0.2f), UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);
                crabAnim.enabled = true;
                crabAnim.state.SetAnimation(0, "daiji", true);
            }
        };

        Collider2DEvent.Get(showTrigger).Event_TriggerExit2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Police")
            {
                App.MgrAudio.Play("underwater_crab_5", false, 1f, 1f);

                //海蟹消失animtion
                MyTween.PositionPlay(m_Crab, 1, new Vector2(0f, -3.5f), UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);
            }
        };


        Collider2DEvent.Get(lookTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Police")
            {
                isLook = true;
            }
        };

        //是否观察恐龙
        Collider2DEvent.Get(lookTrigger).Event_TriggerExit2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Police")
            {
                isLook = false;
                // Leaving the look zone puts the crab back to the plain idle loop.
                crabAnim.state.SetAnimation(0, "daiji", true);
            }
        };

	}
	
	// Update is called once per frame
	void Update () {

        //恐龙靠近海蟹动画
        if (isLook && Time.frameCount%10==0)
        {
            // The dead zone is 4 units each side. With the crab at x = 10, a car below 6 plays
            // youkan2, a car above 14 plays zuokan2, and anything between plays daiji2.
            if (policeT.position.x < this.transform.position.x-4)
            {
                CrabAnimationPlay("youkan2");
            }
            else if (policeT.position.x > this.transform.position.x + 4)
            {
                CrabAnimationPlay("zuokan2");
            }
            else
            {
                CrabAnimationPlay("daiji2");
            }

        }
	}

    //加载动画
    void CrabAnimationPlay(string animName)
    {
        //和上一个动作相同直接返回
        if (crabAnim.AnimationName == animName)
        {
            // Without this check the looping animation would restart, and a sound play, every
            // tenth frame.
            return;
        }

        crabAnim.state.SetAnimation(0, animName, true);
        // Random.Range(2, 5) gives 2, 3 or 4. Sounds 1 and 5 are the show and hide sounds.
        App.MgrAudio.MultPlay("underwater_crab_" + Random.Range(2, 5), 1f, 1f);

    }




}
