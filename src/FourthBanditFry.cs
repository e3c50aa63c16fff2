/*
 * Animates a small bandit that either idles or swims and can be caught with one click. Idle
 * bandits pick random one-shot clips through _DinosaurState. Swimmers pick random target x
 * positions within MoveRange of where they started, and FixedUpdate moves them there; when a move
 * ends a random clip plays, and its scheduled callback starts the next move. A click sets isClick,
 * which makes RandomState and StartMoveToPoint return early, and then runs the inherited handcuff
 * and collection routines. Spine "swim" events play a splash sound while the bandit is on screen.
 */
using UnityEngine;
using Spine.Unity;
using System;
using System.Collections;

public class FourthBanditFry : Bandit
{

    public Character _Character;
    public SkeletonAnimation childSkeleton;
    Rigidbody2D thisRigidbody;
    public Vector2 MoveRange = new Vector2(-18f, 18f);
    private Vector2 pointRange;
    private Vector2 nowPos;
    private float pointPosX;
    bool isClick;

    float distance;
    bool isMove;
    /// <summary>
    /// Swim clip name and horizontal speed in units per second used by every move.
    /// </summary>
    private string runName = "youyong";
    private float runSpeed = 3.5f;
    private Vector2 moveSpeed;

    public FingerTipClick fingertip;

    int eventNum;
    bool isShow;
    void Start()
    {
        BanditStart();
        thisRigidbody = GetComponent<Rigidbody2D>();
        nowPos = transform.position;
        // The target range is absolute x, fixed at start. With a start x of 10 and the default
        // MoveRange it is -8 to 28.
        pointRange = new Vector2(nowPos.x + MoveRange.x, nowPos.x + MoveRange.y);

        UIEventListener.Get(gameObject).onClick += delegate (GameObject go)
        {
            DinosaurPolice._instance.DinosaurHappy();
            isClick = true;
            isMove = false;
            // Turning off the collider stops further clicks; isClick turns off pending
            // random-state and move callbacks.
            GetComponent<Collider2D>().enabled = false;
            App.MgrTool.TweenShake(childObject);
            App.MgrData.fryNumber++;
            StartCoroutine(BeSeized());
            if (fingertip)
            {
                fingertip.FingerTipDisapperar();
            }
        };

        if (_Character == Character.Idle)
        {
            // The breathing loop is queued first, and the child is reset to its origin before the
            // first random clip plays.
            childSkeleton.state.AddAnimation(0, "huxi", true, 0f);
            TweenPosition.Begin(childObject, 0.2f, new Vector3(0f, 0f, 0f));
            RandomState();
        }
        else
        {
            StartMoveToPoint();
        }

        VisibleEvent.Get(gameObject).Event_BecameVisible += delegate ()
        {
            isShow = true;
        };
        VisibleEvent.Get(gameObject).Event_BecameInvisible += delegate ()
        {
            isShow = false;
        };

        childSkeleton.state.Event += delegate (Spine.TrackEntry trackEntry, Spine.Event e)
        {
            if (e.Data.Name == "swim" && isShow)
            {
                // The counter rises only while the bandit is visible, and a sound plays on every
                // second swim event. Random.Range(1, 7) picks from 1 to 6.
                eventNum++;
                if(eventNum%2 == 0)
                {
                    App.MgrAudio.MultPlay("dinosaur_swimming_" + UnityEngine.Random.Range(1, 7));
                }
            }
        };
    }

    private DinosaurState _DinosaurState
    {
        get
        {
            return m_DinosaurState;
        }
        set
        {
            // If the new value matches the current state, nothing plays and a new roll is made.
            // The backing field starts as Blink, so rolling Blink first simply rolls again.
            if (value == m_DinosaurState)
            {
                RandomState();
            }
            else
            {
                switch (value)
                {
                    case DinosaurState.Blink:
                        childSkeleton.state.SetAnimation(0, "huxizhayan", false);
                        break;
                    case DinosaurState.LookAround:
                        childSkeleton.state.SetAnimation(0, "huxizhayanyanzhuan", false);
                        break;
                    case DinosaurState.Howl:
                        childSkeleton.state.SetAnimation(0, "jiaofengnu", false);
                        break;
                }

                // After the one-shot clip, breathing loops. Between 2.8 and 3.3 s later the next
                // step runs, chosen by character type.
                childSkeleton.state.AddAnimation(0, "huxi", true, 0f);

                App.MgrTool.YieldMethod(UnityEngine.Random.Range(2.8f, 3.3f),delegate () {
                    if (_Character == Character.Idle)
                    {
                        RandomState();
                    }
                    else {
                        StartMoveToPoint();
                    }
                });
                m_DinosaurState = value;
            }
        }
    }

    private enum DinosaurState
    {
        Blink,
        LookAround,
        Howl,
    }

    public enum Character
    {
        Idle,
        Swimming,
    }

    
    private DinosaurState m_DinosaurState;


    void StartMoveToPoint()
    {
        if (isClick)
        {
            return;
        }
        pointPosX = UnityEngine.Random.Range(pointRange.x, pointRange.y);
        //解决如果目标点过于接近时的异常情况
        if (pointPosX <= nowPos.x + 2f && pointPosX >= nowPos.x - 2f)
        {
            StartMoveToPoint();
        }
        else
        {
            // The direction comes from the current x. The target is pushed 1 unit further along
            // the direction of travel and the sprite is flipped. From x = 10, a pick of 20 faces
            // right, aims at 21 and moves at +3.5.
            if (pointPosX >= transform.position.x)
            {
                transform.localScale = new Vector2(1f, 1f);
                pointPosX = pointPosX + 1f;
                moveSpeed = new Vector2(+runSpeed, 0f);
            }
            else
            {
                transform.localScale = new Vector2(-1f, 1f);
                pointPosX = pointPosX - 1f;
                moveSpeed = new Vector2(-runSpeed, 0f);
            }
            
            childSkeleton.state.SetAnimation(0, runName, true);
            isMove = true;
        }
    }

    void FixedUpdate()
    {
        if (isMove)
        {
            // Only x counts. At a 0.02 s step the bandit moves 0.07 units, which is less than the
            // 0.2-wide stopping window, so it cannot step past the target.
            distance = Vector2.Distance(transform.position, new Vector2(pointPosX, transform.position.y));
            if (distance <=0.1f)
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

    void RandomState()
    {
        if (isClick)
        {
            return;
        }

        // The integer Random.Range excludes 3, so one of the three states is picked with equal
        // odds.
        int randomInteger = UnityEngine.Random.Range(0, 3);
        switch (randomInteger)
        {
            case 0:
                _DinosaurState = DinosaurState.Blink;
                break;
            case 1:
                _DinosaurState = DinosaurState.LookAround;
                break;
            case 2:
                _DinosaurState = DinosaurState.Howl;
                break;
        }
    }


    IEnumerator BeSeized()
    {
        transform.SetParent(null);
        // The bandit is detached, its child is re-centred, and it is lifted 1 unit over 0.2 s.
        TweenPosition.Begin(childObject, 0.2f, new Vector3(0f, 0f, 0f));
        TweenPosition.Begin(gameObject, 0.2f, transform.localPosition + new Vector3(0f, 1f, 0f));
        childSkeleton.state.SetAnimation(0, "fei", true);
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(HandcuffsShow());
        App.MgrAudio.MultPlay("dino5_" + UnityEngine.Random.Range(1, 3));
        yield return new WaitForSeconds(0.6f);
        //1同向2反向
        if (transform.localScale.x > 0)
        {
            if (transform.position.x >= carPackage.position.x)
            {
                childSkeleton.state.SetAnimation(0, "fei", true);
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
                childSkeleton.state.SetAnimation(0, "fei", true);
            }
        }
        StartCoroutine(CollectionMove(3000));
    }
}
