/*
 * Steers a 2D submarine by assigning its velocity every physics step. Under player control it
 * turns toward the first finger and accelerates; under system control it heads toward
 * systemTarget, or straight right when there is none. Touch handlers switch a drive state whose
 * setter changes propeller animation, particles, drag, driver animation and engine sounds once per
 * change. Trigger callbacks flag contact with the bottom and the surface, which blocks further
 * tilt into them, and they swap background and splash sounds when crossing the object named
 * WaterSurface. A repeating timer polls engine sound, and a self-restarting coroutine animates the
 * telescope.
 */
using UnityEngine;
using System.Collections;

public class PoliceSubmarine : MonoBehaviour
{
    public enum ControlState //控制状态
    {
        PlayerControl, //玩家控制
        SystemControl, //系统控制
        LoseControl, //失控
    }
    private ControlState m_ControlState = ControlState.LoseControl;
    public ControlState _ControlState
    {
        get { return m_ControlState; }
        set
        {
            if (value == this.m_ControlState) return;
            switch (value)//值改变时调用
            {
                case ControlState.PlayerControl://玩家控制时
                    break;
                case ControlState.SystemControl://系统控制
                    break;
                case ControlState.LoseControl://失控状态
                    break;
            }
            this.m_ControlState = value;
        }
    }

    public enum DriveState //行驶状态
    {
        Inertia, //惯性前进
        Move, //加速运动
        Brake, //刹车
    }
    /// <summary>
    /// Starts as Brake without CarStateBrake having run, because the setter only acts on changes.
    /// </summary>
    private DriveState m_DriveState = DriveState.Brake;
    public DriveState _DriveState
    {
        get { return m_DriveState; }
        set
        {
            if (value == this.m_DriveState) return;
            switch (value)//值改变时调用
            {
                case DriveState.Inertia: //惯性前进
                    {
                        CarStateInertia();
                        break;
                    }
                case DriveState.Move: //加速运动
                    {
                        CarStateMove();
                        break;
                    }
                case DriveState.Brake: //刹车
                    {
                        CarStateBrake();
                        break;
                    }
            }
            this.m_DriveState = value;
        }
    }

    public GameObject spiteObject;

    private Rigidbody2D submarineBody;
    public float driveSpeed = 8;
    public Transform boatCOM;
    public Animator propellerAnim;
    public ParticleSystem propellerPS;
    public GameObject telescope;
    public GameObject bottomTrigger;
    /// <summary>
    /// Set by the bottom trigger: isbottom while touching layer 8, istop while touching
    /// WaterSurface. Steering uses both to zero tilt toward them.
    /// </summary>
    private bool isbottom;
    private bool istop;
    /// <summary>
    /// Makes the first surface entry skip the water_out splash.
    /// </summary>
    private bool firstwater = true;
    private float nowVelocityX;

    private bool onPressDown;
    //水面计算
    public GameObject surfaceTrigger;
    /// <summary>
    /// When false, the surface sound handlers and the height clamp in FixedUpdate do nothing.
    /// </summary>
    [HideInInspector]
    public bool inWater = true;

    private Vector3 mypoint;
    private Vector3 fingerWorldPos;
    private Vector2 direction;
    private float _Angle;
    private float _Radian;
    private float tempAngle;
    /// <summary>
    /// Signed forward speed, built up 0.2 per step and negative when heading left. It sets velocity
    /// and drives the engine sound check.
    /// </summary>
    private float tempSpeed;
    private float rotationAngleZ;
    private float rotationRadian;

    public Transform systemTarget;

    private void CarStateInertia() //惯性状态
    {
        propellerAnim.speed = 0.5f;

        propellerPS.Stop();
        DinosaurPolice._instance.DinosaurWait();
        submarineBody.drag = 0.6f;
        // Engine sounds play only at or above y 9; lower down both are silenced.
        if (transform.position.y >= 9)
        {
            App.MgrAudio.Play("player_submarine_engine_speed_down");
            App.MgrAudio.Stop("player_submarine_engine_speed_up");
        }
        else
        {
            App.MgrAudio.Stop("player_submarine_engine_speed_up");
            App.MgrAudio.Stop("player_submarine_engine_speed_down");
        }
    }
    private void CarStateMove() //加速状态
    {
        propellerAnim.speed = 1.6f;

        propellerPS.Play();
        DinosaurPolice._instance.DinosaurDrive();
        submarineBody.drag = 0;
        if (transform.position.y >= 9)
        {
            App.MgrAudio.Play("player_submarine_engine_speed_up");
            App.MgrAudio.Stop("player_submarine_engine_speed_down");
        }
        else
        {
            App.MgrAudio.Stop("player_submarine_engine_speed_up");
            App.MgrAudio.Stop("player_submarine_engine_speed_down");
        }
    }
    private void CarStateBrake() //刹车状态
    {
        propellerAnim.speed = 0.5f;

        propellerPS.Stop();
        // Runs the coasting setup first, then replaces its drag of 0.6 with 3 for a stronger
        // slowdown.
        CarStateInertia();
        submarineBody.drag = 3;
        if (transform.position.y >= 9)
        {
            App.MgrAudio.Play("player_submarine_engine_speed_down");
            App.MgrAudio.Stop("player_submarine_engine_speed_up");
        }
        else
        {
            App.MgrAudio.Stop("player_submarine_engine_speed_up");
            App.MgrAudio.Stop("player_submarine_engine_speed_down");
        }
    }
    private void Start()
    {
        submarineBody = gameObject.GetComponent<Rigidbody2D>();
        submarineBody.centerOfMass = boatCOM.transform.localPosition;
        StartCoroutine(TelescopeAnim());
        BoatEvent();
        // EngineAudio is polled every 0.3 s, starting 2.5 s after Start.
        InvokeRepeating("EngineAudio", 2.5f, 0.3f);
    }

    private void BoatEvent()
    {
        // Stay keeps the flags set while overlapping, and Exit clears them on leaving any matching
        // collider.
        Collider2DEvent.Get(bottomTrigger).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            if (other.gameObject.layer == 8)
                isbottom = true;
            if (other.name == "WaterSurface")
                istop = true;
        };
        Collider2DEvent.Get(bottomTrigger).Event_TriggerExit2D += delegate (GameObject go, Collider2D other)
        {
            if (other.gameObject.layer == 8)
                isbottom = false;
            if (other.name == "WaterSurface")
                istop = false;
        };
        Collider2DEvent.Get(surfaceTrigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
        {
            if (other.name == "WaterSurface")
            {
                // With inWater false, crossing the surface changes no sounds.
                if (!inWater) return;
                App.MgrAudio.Play("background_level_2_up", true);
                App.MgrAudio.Stop("background_level_2_down");
                if (!firstwater)
                {
                    App.MgrAudio.Play("water_out");
                    App.MgrAudio.Stop("water_diving");
                }
                firstwater = false;
            }
        };
        Collider2DEvent.Get(surfaceTrigger).Event_TriggerExit2D += delegate (GameObject go, Collider2D other)
        {
            if (other.name == "WaterSurface")
            {
                if (!inWater) return;
                App.MgrAudio.Play("water_diving");
                App.MgrAudio.Stop("water_out");
                App.MgrAudio.Play("background_level_2_down", true);
                App.MgrAudio.Stop("background_level_2_up");
            }
        };
    }

    private IEnumerator TelescopeAnim()
    {
        // One random value serves as both tween duration and target y. Each cycle moves to x -2.06
        // and a height between 0.5 and 1.5, taking that many seconds.
        float time = Random.Range(0.5f, 1.5f);
        MyTween.PositionPlay(telescope, time, new Vector2(-2.06f, time), UITweener.Method.EaseInOut, UITweener.Style.Once, 0);
        // Waits the tween time plus 1 to 4 s, then starts a fresh coroutine for the next cycle and
        // lets this one end.
        yield return new WaitForSeconds(time + Random.Range(1f, 4f));
        StartCoroutine(TelescopeAnim());
    }

    private void FixedUpdate()
    {
        CarControlState();
        if (inWater)
        {
            // While inWater, height is capped at 11.5 and z is reset to 0.
            if (transform.position.y >= 11.5f)
            {
                transform.position = new Vector3(transform.position.x, 11.5f, 0);
            }
        }
    }

    //控制状态
    private void CarControlState()
    {
        switch (_ControlState)
        {
            case ControlState.PlayerControl: //玩家控制
                // A touch holding Move keeps steering; any other drive state eases speed and tilt
                // back toward zero.
                if (_DriveState == DriveState.Move)
                {
                    SubmarineDynamic();
                }
                else
                {
                    SubmarineStopGoing();
                }
                break;
            case ControlState.SystemControl: //系统控制
                // System control drives only in Move; otherwise tempSpeed and rotation are left as
                // they are.
                if (_DriveState == DriveState.Move)
                {
                    SubmarineSystemDynamic();
                }
                break;
            case ControlState.LoseControl: //失控
                break;
        }
    }

    private void SubmarineDynamic()
    {
        // Screen z is set to the camera's negated z, so ScreenToWorldPoint returns a point at that
        // distance in front of the camera. For a camera looking along +z, that point lies on the z
        // = 0 plane.
        mypoint = new Vector3(FingerGestures.GetFinger(0).Position.x, FingerGestures.GetFinger(0).Position.y, -Camera.main.transform.position.z);
        fingerWorldPos = Camera.main.ScreenToWorldPoint(mypoint);
        direction = fingerWorldPos - transform.position;
        direction.Normalize();
        _Radian = Mathf.Atan2(direction.y, direction.x);
        _Angle = _Radian * Mathf.Rad2Deg;
        // An aim within 5 degrees of straight up or down has no clear side. The hull only drifts
        // toward level, and speed and velocity stay unchanged this step.
        if ((_Angle >= 85f && _Angle <= 95f) || (_Angle >= -95 && _Angle <= -85))
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, 0), 0.1f * Time.fixedDeltaTime);
            return;
        }
        tempAngle = _Angle;
        // Tilt is clamped to ±25 degrees. Touching the surface removes upward tilt, and touching
        // the bottom removes downward tilt.
        if (tempAngle > 25f)
        {
            tempAngle = 25f;
        }
        if (tempAngle < -25f)
        {
            tempAngle = -25f;
        }
        if (istop && tempAngle > 0)
        {
            tempAngle = 0;
        }
        if (isbottom && tempAngle < 0)
        {
            tempAngle = 0;
        }
        // Facing left mirrors the angle. A finger up-left gives 160, which is clamped to 25 and
        // applied as -25; with negative tempSpeed the velocity then points left and up.
        if (fingerWorldPos.x >= transform.position.x)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, tempAngle), 1.5f * Time.fixedDeltaTime);
            if (tempSpeed < driveSpeed) tempSpeed += 0.2f;
            telescope.transform.localScale = new Vector2(1, 1);
        }
        else
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, -tempAngle), 1 * Time.fixedDeltaTime);
            if (tempSpeed > -driveSpeed) tempSpeed -= 0.2f;
            telescope.transform.localScale = new Vector2(-1, 1);
        }

        // localEulerAngles.z runs 0 to 360, but sine and cosine are periodic, so 335 gives the
        // same direction as -25.
        rotationAngleZ = transform.localEulerAngles.z;
        rotationRadian = rotationAngleZ * Mathf.Deg2Rad;
        // Velocity is assigned outright on each step rather than pushed by force.
        submarineBody.velocity = new Vector2(tempSpeed * Mathf.Cos(rotationRadian) * Mathf.Cos(rotationRadian), tempSpeed * Mathf.Sin(rotationRadian));

    }

    private void SubmarineStopGoing()
    {
        // Only rotation and tempSpeed change here; the body's velocity is left to the drag of the
        // current drive state. tempSpeed moves 0.1 per step toward zero and snaps to 0 within
        // ±0.2, for example 0.35 to 0.25 to 0.15 to 0.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, 0, 0), 1 * Time.fixedDeltaTime);
        if (tempSpeed < -0.2f)
        {
            tempSpeed += 0.1f;
        }
        else if (tempSpeed > 0.2f)
        {
            tempSpeed -= 0.1f;
        }
        else
        {
            tempSpeed = 0;
        }
    }
    private void SubmarineSystemDynamic()
    {
        // Without a target, the aim is one unit to the right, which gives angle 0 and level
        // travel.
        if (systemTarget == null)
            mypoint = transform.position + new Vector3(1, 0, 0);
        else
        {
            mypoint = systemTarget.position;
        }
        direction = mypoint - transform.position;
        direction.Normalize();
        _Radian = Mathf.Atan2(direction.y, direction.x);
        _Angle = _Radian * Mathf.Rad2Deg;
        tempAngle = _Angle;
        if (tempAngle > 25f)
        {
            tempAngle = 25f;
        }
        if (tempAngle < -25f)
        {
            tempAngle = -25f;
        }
        if (istop && tempAngle > 0)
        {
            tempAngle = 0;
        }
        if (isbottom && tempAngle < 0)
        {
            tempAngle = 0;
        }
        // The submarine always faces right here, so the angle is never mirrored and the telescope
        // never flipped.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, tempAngle), 1.5f * Time.fixedDeltaTime);
        if (tempSpeed < driveSpeed) tempSpeed += 0.2f;
        telescope.transform.localScale = new Vector2(1, 1);

        rotationAngleZ = transform.localEulerAngles.z;
        rotationRadian = rotationAngleZ * Mathf.Deg2Rad;
        submarineBody.velocity = new Vector2(tempSpeed * Mathf.Cos(rotationRadian), tempSpeed * Mathf.Sin(rotationRadian));

    }
    private void OnFingerDown(FingerEvent fingerEvent) //当按下触摸
    {
        onPressDown = true;
        CancelInvoke("CarInertia");
        // Touches on UI or ClickObject, or made outside player control, start no movement.
        if (UICamera.currentObject.CompareTag("UI") || UICamera.currentObject.CompareTag("ClickObject") || _ControlState != ControlState.PlayerControl) return;
        _DriveState = DriveState.Move;
    }
    private void OnFingerUp(FingerEvent fingerEvent) //当抬起触摸
    {
        onPressDown = false;
        if (_ControlState != ControlState.PlayerControl) return;
        // Only Move drops back to Inertia on release.
        if (_DriveState == DriveState.Move)
        {
            _DriveState = DriveState.Inertia;
        }
    }

    public void TweenRotationCorrect()
    {
        // eulerAngles.z runs 0 to 360. Tilts up to 180 tween to +0.1 degrees over 0.5 s, and tilts
        // above 180 tween to -0.1. Within 0.1 of level nothing happens; for example, 20 tweens
        // down to 0.1 and 340 up to -0.1.
        float angle = transform.eulerAngles.z;
        if (angle > 0.1f && angle <= 180)
        {
            MyTween.RotationPlay(gameObject, 0.5f, Quaternion.Euler(0, 0, 0.1f), UITweener.Method.EaseInOut, UITweener.Style.Once, 0);
        }
        else if (angle > 180 && angle < 359.9f)
        {
            MyTween.RotationPlay(gameObject, 0.5f, Quaternion.Euler(0, 0, -0.1f), UITweener.Method.EaseInOut, UITweener.Style.Once, 0);
        }
    }

    /// <summary>
    /// Must run via StartCoroutine. It sets horizontal velocity to +5 and drops driveSpeed to 5 for
    /// one second, after which it is 9 whatever it was before. tempSpeed is untouched, so steering
    /// resumes from its old value.
    /// </summary>
    public IEnumerator HitBanditBoat()
    {
        DinosaurPolice._instance.DinosaurBeHit();
        driveSpeed = 5f;
        submarineBody.velocity = new Vector2(5f, submarineBody.velocity.y);
        yield return new WaitForSeconds(1f);
        driveSpeed = 9;
    }

    public void LightningShow()
    {
        // Each call adds a new lightning component to the sprite object and removes it after 0.5
        // s.
        _2dxFX_Lightning m_componentLightning = spiteObject.AddComponent<_2dxFX_Lightning>();
        Destroy(m_componentLightning, 0.5f);
    }

    private void EngineAudio()
    {
        // At or above y 9, the high-speed loop runs while |tempSpeed| exceeds 8 and starts only if
        // not already playing; everywhere else it is stopped.
        if (transform.position.y >= 9f)
        {
            if (Mathf.Abs(tempSpeed) > 8)
            {
                if (App.MgrAudio.IsPlaying("player_submarine_engine_high_speed"))
                {

                }
                else
                {
                    App.MgrAudio.Play("player_submarine_engine_high_speed", true);
                }
            }
            else
            {
                App.MgrAudio.Stop("player_submarine_engine_high_speed");
            }
        }
        else
        {
            if (App.MgrAudio.IsPlaying("player_submarine_engine_high_speed"))
            {
                App.MgrAudio.Stop("player_submarine_engine_high_speed");
            }
        }
    }
}
