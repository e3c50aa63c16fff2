/*
 * Drives one small swimming fry in the underwater scene: it either idles in place, cycling random
 * one-shot animations, or swims between random points near where it started. The choice is made
 * once in Start from _Character. A click ends either loop by setting isClick, which both loops
 * check before going on. The click then counts the catch in App.MgrData.fryNumber and runs
 * BeSeized, which hands off to the Bandit base routines HandcuffsShow and CollectionMove. isShow
 * follows camera visibility so that only a fry on screen plays swim sounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;

public class FifthBanditFry : Bandit
{
    /// <summary>
    /// Read once in Start: Stand runs the RandomState loop and never moves, while Swimming runs the
    /// StartMoveToPoint/FixedUpdate loop and never calls RandomState.
    /// </summary>
    public Character _Character;
    public enum Character
    {
        Stand, Swimming
    }
    /// <summary>
    /// Half-extents of the wander box around nowPos; with the default (-18, 18) the x bounds passed
    /// to Random.Range are nowPos.x+18 and nowPos.x-18, and the y bounds are nowPos.y-18 and
    /// nowPos.y+18.
    /// </summary>
    public Vector2 moveRange = new Vector2(-18, 18);
    private float moveSpeed = 1;

    private DinosaurState m_DinosaurState;
    private enum DinosaurState
    {
        Blink, LookAround, Howl
    }
    public SkeletonAnimation childSkeleton;
    /// <summary>
    /// Setting a state plays its one-shot animation, queues the looping "huxi" behind it, and after
    /// 2.8 to 3.3 s asks RandomState for the next state, so RandomState and this setter keep each
    /// other going.
    /// </summary>
    private DinosaurState _DinosaurState
    {
        get { return m_DinosaurState; }
        set
        {
            // A repeated pick plays nothing and rolls again, so consecutive states always differ;
            // m_DinosaurState starts as Blink, so a first roll of Blink is also rolled again.
            if (value == m_DinosaurState)
            {
                RandomState();
                return;
            }
            switch (value)
            {
                case DinosaurState.Blink:
                    childSkeleton.state.SetAnimation(0, "huxizhayan", false);
                    break;
                case DinosaurState.LookAround:
                    childSkeleton.state.SetAnimation(0, "huxizhayanzichukan", false);
                    break;
                case DinosaurState.Howl:
                    childSkeleton.state.SetAnimation(0, "jiaoshengqi2", false);
                    break;
            }
            childSkeleton.state.AddAnimation(0, "huxi", true, 0);
            App.MgrTool.YieldMethod(UnityEngine.Random.Range(2.8f, 3.3f), () =>
            {
                RandomState();
            });
            // Stored only after the timer is set, so the comparison above always sees the state
            // that was playing before.
            m_DinosaurState = value;
        }
    }

    private Rigidbody2D thisRigidbody;
    private Vector2 nowPos;
    private Vector2 pointPos;

    private bool isClick;
    private float distance;
    private bool isMove;

    public FingerTipClick fingertip;
    private bool isShow;
    private void Start()
    {
        BanditStart();
        thisRigidbody = GetComponent<Rigidbody2D>();
        // The wander box is fixed around the spawn point, not the current position, so the fry
        // stays near home however long it swims.
        nowPos = transform.position;

        switch (_Character)
        {
            case Character.Stand:
                {
                    childSkeleton.state.AddAnimation(0, "huxi", true, 0);
                    TweenPosition.Begin(childObject, 0.2f, new Vector3(0, 0, 0));
                    RandomState();
                }
                break;
            case Character.Swimming:
                StartMoveToPoint();
                break;
        }
        // Each step here stops or locks something: isClick makes pending RandomState and
        // StartMoveToPoint callbacks return early, isMove=false stops FixedUpdate steering, and
        // disabling the collider blocks a second click and a second count.
        UIEventListener.Get(this.gameObject).onClick += (go) =>
        {
            DinosaurPolice._instance.DinosaurHappy();
            isClick = true;
            isMove = false;
            GetComponent<Collider2D>().enabled = false;
            App.MgrTool.TweenShake(childObject);
            App.MgrData.fryNumber++;
            StartCoroutine(BeSeized());
            if (fingertip)
            {
                fingertip.FingerTipDisapperar();
            }
        };

        // isShow gates the "swim" event sound below, so fry that are off screen stay silent.
        VisibleEvent.Get(this.gameObject).Event_BecameVisible += () =>
        {
            isShow = true;
        };VisibleEvent.Get(this.gameObject).Event_BecameInvisible += () =>
        {
            isShow = false;
        };

        childSkeleton.state.Event += delegate (TrackEntry trackEntry, Spine.Event e) {
            if (e.Data.Name == "swim" && isShow)
            {
                // Integer Random.Range excludes the upper bound, so this picks a clip suffix from
                // 1 to 6.
                App.MgrAudio.MultPlay("underwater_dinosaur_swimming_" + UnityEngine.Random.Range(1, 7));
            }
        };
    }
    void StartMoveToPoint()
    {
        if (isClick) return;
        // Same pick as StartMoveToPoint in FirstBanditFry, but in two dimensions.
        pointPos = new Vector2(UnityEngine.Random.Range(nowPos.x - moveRange.x, nowPos.x + moveRange.x), UnityEngine.Random.Range(nowPos.y - moveRange.y, nowPos.y + moveRange.y));
        
        // A target whose x is within 2 units of home is rejected and the pick is repeated; this
        // keeps each leg from being a tiny hop near the start point.
        if (pointPos.x <= nowPos.x + 2 && pointPos.x >= nowPos.x - 2)
        {
            StartMoveToPoint();
            return;
        }
        // Faces the fry toward the target by flipping localScale.x and pushes the target 1 more
        // unit in the direction of travel.
        if (pointPos.x >= transform.position.x)
        {
            transform.localScale = new Vector2(1, 1);
            pointPos.x += 1;
        }
        else
        {
            transform.localScale = new Vector2(-1, 1);
            pointPos.x -= 1;
        }
        childSkeleton.state.SetAnimation(0, "youyong", true);
        isMove = true;
    }
    private void FixedUpdate()
    {
        if (isMove)
        {
            distance = Vector2.Distance(transform.position, pointPos);
            // Arrival: plays the looping "fudaiji" animation, waits 2 to 3 s, then picks a new
            // point; StartMoveToPoint returns early if the fry was clicked in the meantime.
            if (distance <= 0.1f)
            {
                isMove = false;
                childSkeleton.state.SetAnimation(0, "fudaiji", true);
                App.MgrTool.YieldMethod(UnityEngine.Random.Range(2f, 3f), () =>
                {
                    StartMoveToPoint();
                });
            }
            else
            {
                // At moveSpeed 1 and a fixed step of 0.02 s this moves 0.02 units per step, well
                // inside the 0.1 arrival radius, so the fry cannot step past its target.
                transform.position = Vector2.MoveTowards(transform.position, pointPos, moveSpeed * Time.fixedDeltaTime);
            }
        }
    }

    private void RandomState()
    {
        if (isClick) return;
        // Integer range 0 to 2 inclusive, so each of the three branches can be chosen.
        int idx = UnityEngine.Random.Range(0, 3);
        if (idx == 0)
        {
            _DinosaurState = DinosaurState.Blink;
        }
        else if (idx == 1)
        {
            _DinosaurState = DinosaurState.LookAround;
        }
        else if (idx == 2)
        {
            _DinosaurState = DinosaurState.Howl;
        }
    }

    private IEnumerator BeSeized()
    {
        // Detaches from any parent, recenters the child object and lifts the fry 1 unit over 0.2
        // s. Then it shows the handcuffs, plays one of two sounds (suffix 1 or 2), and after
        // another 0.6 s calls CollectionMove with 1000.
        transform.SetParent(null);
        TweenPosition.Begin(childObject, 0.2f, new Vector3(0, 0, 0));
        TweenPosition.Begin(gameObject, 0.2f, transform.localPosition + new Vector3(0, 1, 0));
        childSkeleton.state.SetAnimation(0, "zhuangfei2", true);
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(HandcuffsShow());
        App.MgrAudio.MultPlay("dino2_" + UnityEngine.Random.Range(1, 3));
        yield return new WaitForSeconds(0.6f);
        childSkeleton.state.SetAnimation(0, "zhuangfei2", true);
        StartCoroutine(CollectionMove(1000));
    }
}
