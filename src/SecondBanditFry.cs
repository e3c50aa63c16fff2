/*
 * A small bandit that wanders along x within MoveRange of its start, stopping between walks for an
 * idle animation, until it is clicked. StartMoveToPoint picks a target, and FixedUpdate moves
 * toward it until within 0.1. RandomState then picks an idle, and that setter plays it and calls
 * RandomCharacter after 2.8 to 3.3 s; its setter starts the next walk. A click ends the cycle
 * through isClick, raises the fry count and runs the seize sequence. Footstep sounds play on the
 * Spine "step" event only while the object is visible.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;

public class SecondBanditFry : Bandit {
    /// <summary>
    /// Offsets from the start x: with a start x of 5 and the default (-18, 18), targets fall in
    /// [-13, 23].
    /// </summary>
    public Vector2 MoveRange = new Vector2(-18, 18);

    enum Character {
        Run,
        Walk
    }

    enum DinosaurState {
        Blink,
        LookAround,
        Howl
    }

    Character m_Character;
    /// <summary>
    /// The setter sets the animation name and speed and then starts a move at once, so assigning
    /// it, even with the current value, always begins walking.
    /// </summary>
    Character _Character {
        get {
            return m_Character;
        }
        set {
            switch (value) {
                case Character.Run:
                    runName = "pao";
                    runSpeed = 3.6f;
                    break;
                case Character.Walk:
                    runName = "zou";
                    runSpeed = 1.6f;
                    break;
                default:
                    break;
            }
            StartMoveToPoint();
            m_Character = value;
        }
    }

    DinosaurState m_DinosaurState;
    DinosaurState _DinosaurState {
        get {
            return m_DinosaurState;
        }
        set {
            // Asking for the current state rerolls through RandomState instead, so the same idle
            // never plays twice in a row; it stops once a different index comes up.
            if (value == m_DinosaurState) {
                RandomState();
                return;
            }
            switch (value) {
                case DinosaurState.Blink:
                    childSkeleton.state.SetAnimation(0, "huxizhayan", false);
                    break;
                case DinosaurState.LookAround:
                    childSkeleton.state.SetAnimation(0, "huxizhayanzichukan", false);
                    break;
                case DinosaurState.Howl:
                    childSkeleton.state.SetAnimation(0, "jiaoshengqi2", false);
                    break;
                default:
                    break;
            }
            // After the one-shot idle animation, the breathing loop is queued so the skeleton
            // keeps animating until the next walk.
            childSkeleton.state.AddAnimation(0, "huxi", true, 0);
            // This delayed call is not cancelled by a click; StartMoveToPoint returns early once
            // isClick is set.
            App.MgrTool.YieldMethod(Random.Range(2.8f, 3.3f), () => {
                RandomCharacter();
            });
            m_DinosaurState = value;
        }
    }

    public SkeletonAnimation childSkeleton;

    Rigidbody2D thisRigidbody;
    Vector2 pointRange;
    Vector2 nowPos;

    float pointPosX;
    string runName;
    float runSpeed;
    bool isClick;
    float distance;
    bool isMove;
    Vector2 moveSpeed;

    public FingerTipClick fingertip;

    bool isShow;

    void Start () {
        BanditStart();
        thisRigidbody = GetComponent<Rigidbody2D>();
        nowPos = transform.position;
        // The range is fixed from the start position, so later targets do not drift with the
        // bandit.
        pointRange = new Vector2(nowPos.x + MoveRange.x, nowPos.x + MoveRange.y);
        RandomCharacter();
        UIEventListener.Get(gameObject).onClick += delegate (GameObject go) {
            DinosaurPolice._instance.DinosaurHappy();
            // isClick blocks future moves, and clearing isMove stops the FixedUpdate translation
            // at once.
            isClick = true;
            isMove = false;
            GetComponent<Collider2D>().enabled = false;
            App.MgrTool.TweenShake(childObject, 0);
            childObject.GetComponent<Collider2D>().enabled = false;
            App.MgrData.fryNumber++;
            StartCoroutine(BeSeized());
            if (fingertip) {
                fingertip.FingerTipDisapperar();
            }
        };

        VisibleEvent.Get(gameObject).Event_BecameVisible += () => {
            isShow = true;
        };
        VisibleEvent.Get(gameObject).Event_BecameInvisible += () => {
            isShow = false;
        };
        childSkeleton.state.Event += delegate (Spine.TrackEntry trackEntry, Spine.Event e) {
            if (e.Data.Name == "step" && isShow) {
                App.MgrAudio.MultPlay("footstep_" + Random.Range(1, 6));
            }
        };
    }
	
    void StartMoveToPoint () {
        if (isClick) { return; }
        pointPosX = Random.Range(pointRange.x, pointRange.y);
        // The target is pushed 1 unit further in the direction of travel, and the facing is
        // flipped through localScale x. Example: at x 0 a target of 4.2 becomes 5.2 with speed
        // +3.6.
        if (pointPosX >= transform.position.x) {
            transform.localScale = new Vector2(1, 1);
            pointPosX += 1;
            moveSpeed = new Vector2(runSpeed, 0);
        } else {
            transform.localScale = new Vector2(-1, 1);
            pointPosX -= 1;
            moveSpeed = new Vector2(-runSpeed, 0);
        }
        childSkeleton.state.SetAnimation(0, runName, true);
        isMove = true;
    }

    void FixedUpdate () {
        if (isMove) {
            // Only the x gap counts, because the target uses the current y; each step moves
            // runSpeed times fixedDeltaTime.
            distance = Vector2.Distance(transform.position, new Vector2(pointPosX, transform.position.y));
            if (distance <= 0.1f) {
                isMove = false;
                RandomState();
            } else {
                transform.Translate(moveSpeed * Time.fixedDeltaTime);
            }
        }
    }

    void RandomCharacter() {
        _Character = Character.Run;
    }

    void RandomState() {
        // The integer Random.Range excludes its max, so this gives 0, 1 or 2, one per idle state.
        int stateIndex = Random.Range(0, 3);
        if (stateIndex == 0) {
            _DinosaurState = DinosaurState.Blink;
        } else if (stateIndex == 1) {
            _DinosaurState = DinosaurState.LookAround;
        } else if (stateIndex == 2) {
            _DinosaurState = DinosaurState.Howl;
        }
    }

    IEnumerator BeSeized() {
        // A static body keeps physics from moving it while the tween runs.
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        transform.SetParent(null);
        TweenPosition.Begin(gameObject, 0.2f, transform.localPosition + new Vector3(0, 1, 0));
        childSkeleton.state.SetAnimation(0, "zhuangfei", true);
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(HandcuffsShow());
        // The integer range gives clip suffix 1 or 2, as the footsteps use 1 to 5.
        App.MgrAudio.MultPlay("dino3_" + Random.Range(1, 3));
        yield return new WaitForSeconds(0.6f);
        StartCoroutine(CollectionMove(8000));
    }
}
