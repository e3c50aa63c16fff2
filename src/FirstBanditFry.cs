/*
 * Drives one small running fry in the first scene. JumpRun and Run characters pace back and forth
 * along x near their spawn point, pausing at each stop for a random one-shot animation. Sleepy
 * characters only loop a waiting animation. The _DinosaurState setter and StartMoveToPoint call
 * each other through timers to keep the pacing going. A click sets isClick, which stops further
 * moves, counts the catch in App.MgrData.fryNumber and runs BeSeized, which hands off to
 * HandcuffsShow and CollectionMove in the Bandit base.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;

public class FirstBanditFry : Bandit
{
    public Character _Character;
    public enum Character
    {
        JumpRun, Run, Sleepy
    }
    private DinosaurState m_DinosaurState;
    private enum DinosaurState
    {
        Howl, Jump, LookAround
    }
    public SkeletonAnimation childSkeleton;

    /// <summary>
    /// Plays the chosen one-shot and queues the looping "huxi". After 2.5 to 3 s it starts the next
    /// run, so a stop always leads to another run unless the fry was clicked.
    /// </summary>
    private DinosaurState _DinosaurState
    {
        get { return m_DinosaurState; }
        set
        {
            // A repeated pick rolls again through PlayStateAnimation, so the stop animation never
            // repeats twice in a row; m_DinosaurState starts as Howl.
            if (value == m_DinosaurState)
            {
                PlayStateAnimation();
                return;
            }
            switch (value)
            {
                case DinosaurState.Howl:
                    childSkeleton.state.SetAnimation(0, "jiaofengnu", false);
                    break;
                case DinosaurState.Jump:
                    childSkeleton.state.SetAnimation(0, "tiaozhangzui", false);
                    break;
                case DinosaurState.LookAround:
                    childSkeleton.state.SetAnimation(0, "changshijiandaiji2", false);
                    break;
            }
            childSkeleton.state.AddAnimation(0, "huxi", true, 0);
            App.MgrTool.YieldMethod(UnityEngine.Random.Range(2.5f,3), () =>
            {
                StartMoveToPoint();
            });
            m_DinosaurState = value;
        }
    }

    private Rigidbody2D thisRigidbody;
    /// <summary>
    /// Offsets from the spawn x; with the default (-20, 20), targets fall between nowPos.x-20 and
    /// nowPos.x+20. y is never changed.
    /// </summary>
    public Vector2 MoveRange = new Vector2(-20, 20);
    private Vector2 pointRange;
    private Vector2 nowPos;
    private float pointPosX;

    private string runName;
    /// <summary>
    /// Horizontal speed in units per second: 4 for JumpRun and 2 for Run. Its sign is set per leg
    /// in moveSpeed.
    /// </summary>
    private float runSpeed;
    private bool isClick;
    private float distance;
    private bool isMove;
    private Vector2 moveSpeed;

    public FingerTipClick fingertip;
    private bool isShow;
    private void Start()
    {
        BanditStart();
        thisRigidbody = GetComponent<Rigidbody2D>();
        nowPos = transform.position;
        pointRange = new Vector2(nowPos.x + MoveRange.x, nowPos.x + MoveRange.y);
        switch (_Character)
        {
            case Character.JumpRun:
                {
                    runName = "pao2";
                    runSpeed = 4;
                    StartMoveToPoint();
                }
                break;
            case Character.Run:
                {
                    runName = "paozhangzui";
                    runSpeed = 2;
                    StartMoveToPoint();
                }
                break;
            // Sleepy never calls StartMoveToPoint, so it never runs, never moves and never enters
            // the state loop.
            case Character.Sleepy:
                childSkeleton.state.SetAnimation(0, "changshijiandengdai", true);
                break;
        }
        
        UIEventListener.Get(this.gameObject).onClick += (go) =>
        {
            DinosaurPolice._instance.DinosaurHappy();
            isClick = true;
            isMove = false;
            GetComponent<Collider2D>().enabled = false;
            App.MgrTool.TweenShake(childObject);
            // Unlike the fifth-scene fry, this also turns off the child object's collider.
            childObject.GetComponent<Collider2D>().enabled = false;
            App.MgrData.fryNumber++;
            StartCoroutine(BeSeized());
            if (fingertip)
            {
                fingertip.FingerTipDisapperar();
            }
        };

        VisibleEvent.Get(this.gameObject).Event_BecameVisible += () =>
        {
            isShow = true;
        }; VisibleEvent.Get(this.gameObject).Event_BecameInvisible += () =>
        {
            isShow = false;
        };

        // Footstep sounds come from the animation's "step" events and only play while on screen;
        // the clip suffix is 1 to 5, because the integer upper bound is excluded.
        childSkeleton.state.Event += delegate (TrackEntry trackEntry, Spine.Event e) {
            if (e.Data.Name == "step" && isShow)
            {
                App.MgrAudio.MultPlay("footstep_" + UnityEngine.Random.Range(1, 6));
            }
        };
    }

    void StartMoveToPoint()
    {
        if (isClick) return;
        pointPosX = UnityEngine.Random.Range(pointRange.x, pointRange.y);
        
        // A target within 2 units of the spawn x is rejected and the pick repeated, so each run
        // covers some distance.
        if (pointPosX <= nowPos.x+2 && pointPosX >= nowPos.x -2)
        {
            StartMoveToPoint();
            return;
        }
        // Faces the target, pushes it 1 unit further in the direction of travel, and sets the
        // signed velocity that FixedUpdate applies.
        if (pointPosX >= transform.position.x)
        {
            transform.localScale = new Vector2(1, 1);
            pointPosX += 1;
            moveSpeed = new Vector2(runSpeed, 0);
        }
        else
        {
            transform.localScale = new Vector2(-1, 1);
            pointPosX -= 1;
            moveSpeed = new Vector2(-runSpeed, 0);
        }
        childSkeleton.state.SetAnimation(0,runName,true);
        isMove = true;
    }
    private void FixedUpdate()
    {
        if(isMove)
        {
            // Only x is compared, since the target is built at the fry's own y. With a fixed step
            // of 0.02 s, JumpRun moves 0.08 and Run 0.04 per step, both less than the 0.2 wide
            // arrival window, so a run cannot step past it.
            distance = Vector2.Distance(transform.position, new Vector2(pointPosX, transform.position.y));
            if(distance <= 0.1f)
            {
                isMove = false;
                PlayStateAnimation();
            }
            else
            {
                transform.Translate(moveSpeed * Time.fixedDeltaTime);
            }
        }
    }
    /// <summary>
    /// Rolls 0 to 2 and sets the matching state. This method does not check isClick; the pending
    /// StartMoveToPoint it leads to does.
    /// </summary>
    void PlayStateAnimation()
    {
        int idx = UnityEngine.Random.Range(0, 3);
        if (idx == 0)
        {
            _DinosaurState = DinosaurState.Howl;
        }
        else if (idx == 1)
        {
            _DinosaurState = DinosaurState.Jump;
        }
        else if (idx == 2)
        {
            _DinosaurState = DinosaurState.LookAround;
        }
    }
    private IEnumerator BeSeized()
    {
        // A static body is not moved by physics, so only the tweens below move the fry.
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        transform.SetParent(null);
        TweenPosition.Begin(gameObject, 0.2f, transform.localPosition + new Vector3(0, 1, 0));
        childSkeleton.state.SetAnimation(0, "fei3", true);
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(HandcuffsShow());
        App.MgrAudio.MultPlay("dino1_"+UnityEngine.Random.Range(1,3));
        yield return new WaitForSeconds(0.6f);
        // "fei3" is chosen when the fry faces away from carPackage and "fei2" when it faces toward
        // it. For example, a fry facing right (scale x 1) at x 5, with the car at x 2, gets
        // "fei3"; a position equal to the car's x counts as right of it.
        if(transform.localScale.x > 0)
        {
            if(transform.position.x>= carPackage.position.x)
            {
                childSkeleton.state.SetAnimation(0, "fei3", true);
            }
            else
            {
                childSkeleton.state.SetAnimation(0, "fei2", true);
            }
        }
        else
        {
            if (transform.position.x >= carPackage.position.x)
            {
                childSkeleton.state.SetAnimation(0, "fei2", true);
            }
            else
            {
                childSkeleton.state.SetAnimation(0, "fei3", true);
            }
        }
        StartCoroutine(CollectionMove(8000));
    }
}
