/*
 * Drives a two-body 2D snowmobile from touch input. Touches set a drive state, and its setter
 * switches wheel drag, wheel animation, driver animation and engine sounds once per change.
 * FixedUpdate reads the control and drive states every physics step to push the wheel body. It
 * also limits roll unless the car is weightless, and scales snow particle emission with horizontal
 * speed while the snow trigger touches Terrain. Nothing is driven until other code sets
 * _ControlState, which starts as LoseControl.
 */
using UnityEngine;
using System.Collections;

public class PoliceSkiCar : MonoBehaviour
{
    public enum ControlState //控制状态
    {
        PlayerControl, //玩家控制
        SystemControl, //系统控制
        LoseControl, //失控
    }
    /// <summary>
    /// Starting as LoseControl means CarControlState applies no force and OnFingerDown returns
    /// early until a control mode is assigned.
    /// </summary>
    private ControlState m_ControlState = ControlState.LoseControl;
    public ControlState _ControlState
    {
        get { return m_ControlState; }
        set
        {
            if (value == this.m_ControlState) return;
            switch (value)//值改变时调用
            {
                case ControlState.PlayerControl: //玩家控制时
                    {
                        break;
                    }
                case ControlState.SystemControl: //系统控制
                    {
                        break;
                    }
                case ControlState.LoseControl: //失控状态
                    {
                        break;
                    }
            }
            this.m_ControlState = value;
        }
    }//状态


    public enum DriveState //行驶状态
    {
        Inertia, //惯性前进
        LeftMove, //左侧加速运动
        RightMove, //右侧加速运动
        Brake, //刹车
    }
    /// <summary>
    /// Defaults to Inertia, the first enum value, without CarStateInertia ever having run.
    /// </summary>
    private DriveState m_DriveState;
    public DriveState _DriveState
    {
        get { return m_DriveState; }
        set
        {
            // Side effects run only on a real change, so repeated touches in one direction do not
            // restart sounds or timers. Switching straight from LeftMove to RightMove still reruns
            // CarStateMove because the values differ.
            if (value == this.m_DriveState) return;
            switch (value)//值改变时调用
            {
                case DriveState.Inertia: //惯性前进
                    {
                        CarStateInertia();
                        break;
                    }
                case DriveState.LeftMove: //左侧加速运动
                    {
                        CarStateMove();
                        break;
                    }
                case DriveState.RightMove: //右侧加速运动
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
    }//状态



    private Rigidbody2D carBody;
    public Rigidbody2D wheelBody;
    private Animator wheelAnim;
    public float driveSpeed = 8;
    public GameObject frontWheel;
    public GameObject backWheel;

    public ParticleSystem snowPs;
    public Transform carCOM;
    public GameObject snowTrigger;
    private bool isSnow;
    private float nowVelocityX;
    private ParticleSystem.EmissionModule psem;

    private bool isWeightless;

    /// <summary>
    /// Coasting turns drag off and plays the power-down sound. It cancels a pending high-speed loop
    /// and lets EngineAudioLowPlay stop any running one after 1 s.
    /// </summary>
    private void CarStateInertia() //惯性状态
    {
        wheelBody.drag = 0;
        wheelAnim.SetBool("isMove", false);
        DinosaurPolice._instance.DinosaurWait();
        App.MgrAudio.Play("player_snowmobile_engine_power_down");
        App.MgrAudio.Stop("player_snowmobile_engine_power_up");
        CancelInvoke("EngineAudioHighPlay");
        Invoke("EngineAudioLowPlay", 1);
    }
    private void CarStateMove() //加速状态
    {
        wheelBody.drag = 0;
        wheelAnim.SetBool("isMove", true);
        DinosaurPolice._instance.DinosaurDrive();
        App.MgrAudio.Play("player_snowmobile_engine_power_up");
        App.MgrAudio.Stop("player_snowmobile_engine_power_down");
        // Cancelling the pending stop keeps a quick release-and-press from silencing the loop that
        // is started 2.5 s later.
        CancelInvoke("EngineAudioLowPlay");
        Invoke("EngineAudioHighPlay", 2.5f);
    }
    private void CarStateBrake() //刹车状态
    {
        // Drag 10 slows the wheel body and stays in place until another drive state resets it to
        // 0.
        wheelBody.drag = 10;
        wheelAnim.SetBool("isMove", false);
        DinosaurPolice._instance.DinosaurWait();
        App.MgrAudio.Play("player_snowmobile_engine_power_down");
        App.MgrAudio.Stop("player_snowmobile_engine_power_up");
        CancelInvoke("EngineAudioHighPlay");
        Invoke("EngineAudioLowPlay", 1);
    }
    private void Start()
    {
        carBody = gameObject.GetComponent<Rigidbody2D>();
        // Moves the body's center of mass to the carCOM marker's local position, which changes how
        // easily the car tips.
        carBody.centerOfMass = carCOM.transform.localPosition;
        wheelAnim = wheelBody.GetComponent<Animator>();
        psem = snowPs.emission;
        // Stay rather than Enter keeps isSnow true while a Terrain collider overlaps. After an
        // Exit, the next Stay from any other Terrain collider sets it again.
        Collider2DEvent.Get(snowTrigger).Event_TriggerStay2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Terrain")
                isSnow = true;
        };
        Collider2DEvent.Get(snowTrigger).Event_TriggerExit2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Terrain")
                isSnow = false;
        };

    }
    private void FixedUpdate()
    {
        // Forces are applied here rather than in the touch handlers, so a held touch keeps pushing
        // on every physics step.
        CarControlState();
        if (isWeightless)
        {
            // With gravity off, a constant 200-unit push along the wheel's local down replaces it,
            // and roll limiting is skipped.
            wheelBody.AddRelativeForce(Vector2.down * 200);
        }
        else
        {
            RotationLimit();
        }
        if (isSnow)
        {
            // Emission grows with speed above 2. At |vx| = 6 the rate is 30 per second, and at 2
            // or below there is none.
            nowVelocityX = Mathf.Abs(wheelBody.velocity.x);
            if (nowVelocityX > 2f)
                psem.rateOverTime = nowVelocityX * 5;
            else
                psem.rateOverTime = 0;
        }
        else
        {
            psem.rateOverTime = 0;
        }

    }

    //控制状态
    private void CarControlState()
    {
        // Only RightMove and LeftMove push; Inertia and Brake add no force and leave drag and
        // gravity to act.
        switch (_ControlState)
        {
            case ControlState.PlayerControl:  //玩家控制
                {
                    if (_DriveState == DriveState.RightMove)
                        CarDynamic(1000);
                    else if (_DriveState == DriveState.LeftMove)
                        CarDynamic(-1000);
                    break;
                }
            case ControlState.SystemControl: //系统控制
                {
                    if (_DriveState == DriveState.RightMove)
                        CarSystemDynamic(1200);
                    else if (_DriveState == DriveState.LeftMove)
                        CarSystemDynamic(-1200);
                    break;
                }
            case ControlState.LoseControl: //失控
                {
                    break;
                }
        }
    }

    //小车运动本体方法 由玩家控制
    private void CarDynamic(float power)
    {
        // Force is added only while horizontal speed is at or below driveSpeed, so the car can
        // exceed it downhill but gets no further push.
        if (Mathf.Abs(wheelBody.velocity.x) <= driveSpeed)
            wheelBody.AddRelativeForce(Vector2.right * power);
        // Wheel sprites spin every step regardless of the speed cap. At power 1000 the front turns
        // -12 degrees per step and the back -6, with the sign following direction.
        frontWheel.transform.localEulerAngles += new Vector3(0, 0, -power * 0.012f);
        backWheel.transform.localEulerAngles += new Vector3(0, 0, -power * 0.006f);
    }
    //小车运动本体方法 系统控制的
    private void CarSystemDynamic(float power)
    {
        // A fixed cap of 12 replaces driveSpeed for scripted driving.
        if (Mathf.Abs(wheelBody.velocity.x) <= 12)
            wheelBody.AddRelativeForce(Vector2.right * power);
        frontWheel.transform.localEulerAngles += new Vector3(0, 0, -power * 0.012f);
        backWheel.transform.localEulerAngles += new Vector3(0, 0, -power * 0.006f);
    }
    private void OnFingerDown(FingerEvent fingerEvent) //当按下触摸
    {
        CancelInvoke("CarInertia");
        // Touches on objects tagged UI or ClickObject, or made outside player control, are
        // ignored.
        if (UICamera.currentObject.CompareTag("UI") || UICamera.currentObject.CompareTag("ClickObject") || _ControlState != ControlState.PlayerControl) return;
        // Left and right are judged against the car's own screen position, not the screen centre.
        Vector2 screenPos = Camera.main.WorldToScreenPoint(transform.position);
        if (fingerEvent.Position.x >= screenPos.x)//如果是在车右边
        {
            // Touching ahead while moving the other way at speed 3 or more brakes first. At vx =
            // -4 a right-side touch gives Brake, and at vx = -2 it gives RightMove.
            if (wheelBody.velocity.x <= -3)
                _DriveState = DriveState.Brake;
            else
                _DriveState = DriveState.RightMove;
        }
        else
        {
            if (wheelBody.velocity.x >= 3)
                _DriveState = DriveState.Brake;
            else
                _DriveState = DriveState.LeftMove;
        }
    }
    private void OnFingerUp(FingerEvent fingerEvent) //当抬起触摸
    {
        if (_ControlState != ControlState.PlayerControl) return;
        // Only a movement state falls back to Inertia, so Brake and its drag of 10 persist until
        // the next touch.
        if (_DriveState == DriveState.LeftMove || _DriveState == DriveState.RightMove)
        {
            _DriveState = DriveState.Inertia;
        }
    }

    private void RotationLimit() //控制翻滚
    {
        // eulerAngles.z lies in [0, 360), and subtracting 360 above 180 gives a signed tilt; for
        // example, 300 becomes -60.
        float cAngle = gameObject.transform.rotation.eulerAngles.z;
        if (cAngle > 180)
            cAngle = cAngle - 360;

        // Beyond 70 degrees a restoring torque proportional to tilt and mass is added.
        if (cAngle > 70 || cAngle < -70)
        {
            carBody.AddTorque(-cAngle * carBody.mass);
        }
        // Beyond 35 degrees the transform is also turned straight back. At 50 degrees with a 0.02
        // s step, that is 0.8 degrees per step.
        if (cAngle > 35 || cAngle < -35)
        {
            transform.Rotate(0, 0, -cAngle * Time.fixedDeltaTime * 0.8f, Space.Self);
        }
    }

    /// <summary>
    /// Must run via StartCoroutine. It knocks the car back and up, caps pushing at speed 5 and
    /// damps wheel spin for one second. Afterwards driveSpeed is 10 whatever it was before.
    /// </summary>
    public IEnumerator HitBanditCar()
    {
        DinosaurPolice._instance.DinosaurBeHit();
        driveSpeed = 5;
        carBody.AddForce(new Vector2(-10000, 3000));
        wheelBody.angularDrag = 10;
        yield return new WaitForSeconds(1);
        driveSpeed = 10;
        wheelBody.angularDrag = 0;
    }

    /// <summary>
    /// Gravity goes to zero on both bodies. FixedUpdate then applies the downward wheel force
    /// instead and skips roll limiting.
    /// </summary>
    public void CarLostWeight()
    {
        isWeightless = true;
        carBody.gravityScale = 0;
        wheelBody.gravityScale = 0;
    }

    public void CarHaveWeight()
    {
        isWeightless = false;
        carBody.gravityScale = 1;
        // The wheel gets twice the body's gravity scale.
        wheelBody.gravityScale = 2;
    }

    private void EngineAudioHighPlay()
    {
        App.MgrAudio.Play("player_snowmobile_engine_high_speed", true);
    }

    private void EngineAudioLowPlay()
    {
        App.MgrAudio.Stop("player_snowmobile_engine_high_speed");
    }
}
