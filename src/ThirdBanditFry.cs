/*
 * Moves a small bandit back and forth along x and arrests it when clicked. Setting _Character
 * picks an animation and speed, then calls StartMoveToPoint. FixedUpdate walks toward the chosen
 * x, and arriving there calls RandomState. Setting _DinosaurState plays an idle animation and
 * schedules RandomCharacter 2.8 to 3.3 s later, which starts the next move. A click sets isClick,
 * and the loop then stops at StartMoveToPoint.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class ThirdBanditFry : Bandit
{
    private enum Character
    {
        Run,
        Walk
    }

    private enum DinosaurState
    {
        Blink,
        LookAround,
        Howl
    }

    public Spine.Unity.SkeletonAnimation childSkeleton;
    private Rigidbody2D thisRigidbody;
    /// <summary>
    /// These offsets are added to the start x to give the absolute range that targets are drawn
    /// from; starting at x = 10 with the defaults gives -8 to 28.
    /// </summary>
    public Vector2 MoveRange = new Vector2(-18f, 18f);

    private Vector2 pointRange;
    private Vector2 nowPos;
    private float pointPosX;

    private string runName;
    private float runSpeed;

    private bool isClick;

    private Character m_Character;
    private Character _Character
    {
        get
        {
            return m_Character;
        }
        set
        {
            switch (value)
            {
                case Character.Run:
                    runName = "pao";
                    runSpeed = 3.6f;
                    break;
                case Character.Walk:
                    runName = "zou";
                    runSpeed = 1.6f;
                    break;
            }

            // StartMoveToPoint runs before m_Character is stored, so it sees the new runName and
            // runSpeed but the previous _Character.
            StartMoveToPoint();

            m_Character = value;
        }
    }


    private DinosaurState m_DinosaurState;
    private DinosaurState _DinosaurState
    {
        get
        {
            return m_DinosaurState;
        }
        set
        {
            // Rolling the current state again triggers a reroll instead, so two idle animations in
            // a row always differ; the field starts as Blink, so a first roll of Blink is rerolled
            // too.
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
                    childSkeleton.state.SetAnimation(0, "huxizhayanzichukan1", false);
                    break;
                case DinosaurState.Howl:
                    childSkeleton.state.SetAnimation(0, "jiaoshengqi2", false);
                    break;
            }

            // The looping huxi animation is queued behind the one-shot, so the bandit keeps
            // animating during the wait.
            childSkeleton.state.AddAnimation(0, "huxi", true, 0);

            App.MgrTool.YieldMethod(Random.Range(2.8f, 3.3f), () => 
            {
                RandomCharacter();
            });

            m_DinosaurState = value;
        }
    }

    public FingerTipClick fingertip;

    void Start()
    {
        BanditStart();

        thisRigidbody = GetComponent<Rigidbody2D>();

        // nowPos is read once here and never updated, so the ±2 exclusion in StartMoveToPoint
        // stays centred on the start position.
        nowPos = transform.position;
        pointRange = new Vector2(nowPos.x + MoveRange.x, nowPos.x + MoveRange.y);

        RandomCharacter();

        UIEventListener.Get(gameObject).onClick += (go) =>
        {
            DinosaurPolice._instance.DinosaurHappy();

            isClick = true;
            isMove = false;
            GetComponent<Collider2D>().enabled = false;
            App.MgrTool.TweenShake(childObject, 0f);

            childObject.GetComponent<Collider2D>().enabled = false;

            App.MgrData.fryNumber++;

            StartCoroutine(BeSeized());

            if (fingertip)
            {
                fingertip.FingerTipDisapperar();
            }
        };

        VisibleEvent.Get(gameObject).Event_BecameVisible += () =>
        {
            isShow = true;
        };

        VisibleEvent.Get(gameObject).Event_BecameInvisible += () =>
        {
            isShow = false;
        };

        childSkeleton.state.Event += (trackEntry, e) => 
        {
            if (e.Data.Name == "step")
            {
                if (isShow)
                {
                    // The integer Random.Range excludes its upper bound, giving footstep_1 to
                    // footstep_5; isShow keeps off-screen bandits silent.
                    App.MgrAudio.MultPlay("footstep_" + Random.Range(1, 6), 1f, 1f);
                }
            }
        };
    }

    void StartMoveToPoint()
    {
        if (isClick)
            return;

        pointPosX = Random.Range(pointRange.x, pointRange.y);

        // 若随机数在当前坐标上下2个单位的区间，重新生成随机数
        if (pointPosX <= nowPos.x + 2f && pointPosX >= nowPos.x - 2f)
        {
            // Targets within 2 units of nowPos are rerolled by recursion, so the range must reach
            // more than 2 units past the start on at least one side; starting at 10, a roll of
            // 11.5 is rejected.
            StartMoveToPoint();
            return;
        }

        // 速度方向矢量
        if (pointPosX >= transform.position.x)
        {
            transform.localScale = new Vector2(1f, 1f);
            // The target is pushed 1 unit further in the travel direction; from x = 10, a roll of
            // 20 gives target 21 and speed +3.6.
            pointPosX = pointPosX + 1;
            moveSpeed = new Vector2(runSpeed, 0);
        }
        else
        {
            transform.localScale = new Vector2(-1f, 1f);
            pointPosX = pointPosX - 1;
            moveSpeed = new Vector2(-runSpeed, 0);
        }

        childSkeleton.state.SetAnimation(0, runName, true);
        isMove = true;

    }

    private float distance;
    private bool isMove;
    private Vector2 moveSpeed;

    void FixedUpdate()
    {
        if (isMove)
        {
            distance = Vector2.Distance(transform.position, new Vector2(pointPosX, transform.position.y));
            // The distance ignores y, so arrival means within 0.1 of the target x; at a 0.02 s
            // fixed step a speed of 3.6 moves 0.072 per step, less than the 0.2-unit window.
            if (distance <= 0.1f)
            {
                isMove = false;
                RandomState();
            }
            else
            {
                transform.Translate(moveSpeed * Time.fixedDeltaTime);
            }
        }
    }

    private bool isShow;

    #region 恐龙类方法
    void RandomCharacter()
    {
        _Character = Character.Run;
    }

    void RandomState() 
    {
        int index = Random.Range(0, 3);
        if (index == 0)
        {
            _DinosaurState = DinosaurState.Blink;
        }
        else if (index == 1)
        {
            _DinosaurState = DinosaurState.LookAround;
        }
        else if (index == 2)
        {
            _DinosaurState = DinosaurState.Howl;
        }
    }
    #endregion

    // 被抓动画顺序
    IEnumerator BeSeized()
    {
        // A static body is not moved by physics, so the tween alone positions the bandit during
        // the arrest.
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        // 滑出恐龙，定义为抓捕位置
        transform.SetParent(null);
        TweenPosition.Begin(gameObject, 0.2f, transform.localPosition + new Vector3(0, 1f, 0)); // 跳起来 
        childSkeleton.state.SetAnimation(0, "fei", true);
        yield return new WaitForSeconds(0.2f);
        // BOSS头顶上出现一副手铐
        StartCoroutine(HandcuffsShow());

        App.MgrAudio.MultPlay("dino4_" + Random.Range(1, 3), 1f, 1f);
        // 等待BOSS到达最高处
        yield return new WaitForSeconds(0.6f);

        // 移动至集合罐
        StartCoroutine(CollectionMove(8000));

        yield return new WaitForSeconds(0.6f);
    }
}
