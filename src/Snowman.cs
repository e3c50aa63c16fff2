/*
 * Makes the snowman jump while an object tagged Police is inside its trigger: the Spine animation
 * restarts every 1.3 s until that object leaves, and each jump event plays a sound.
 */
using UnityEngine;
using Spine;

public class Snowman : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation _SA;

    private int jumpNum = 0; 

    private void Start() 
    {
        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Police")
            {
                _SA.enabled = true;

                InvokeRepeating("AnimationPlay",0,1.3f);

                DinosaurPolice._instance.DinosaurAnger();
            }
        };

        Collider2DEvent.Get(gameObject).Event_TriggerExit2D += (go, other) =>
        {
            if (other.tag == "Police")
            {
                CancelInvoke("AnimationPlay");
            }
        };

        _SA.state.Event += (trackEntry, e) =>
        {
            if (e.Data.Name == "jump")
            {
                jumpNum += 1;
                // Sounds alternate with the jump count: the first jump gives 1 % 2 + 1 = 2, so
                // snowman_2, and the second gives snowman_1.
                App.MgrAudio.MultPlay("snowman_" + (jumpNum % 2 + 1), 1f, 1f);
            }
        };

    }

    private void AnimationPlay() 
    {
        _SA.state.SetAnimation(0, "animation", false);
    }
}
