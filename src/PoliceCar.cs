using UnityEngine;
using System.Collections;

/// <summary>
/// The police car of levels 1 and 2. Touches on either side of the car drive it that way, and the
/// level scripts and the bandit car switch it between player and system control.
/// </summary>
public class PoliceCar : MonoBehaviour
{
    public enum ControlState //控制状态
    {
        PlayerControl, //玩家控制
        SystemControl, //系统控制
        LoseControl, //失控
    }
    /// <summary>
    /// Starts as LoseControl, so touches are ignored until something sets PlayerControl.
    /// </summary>
    private ControlState m_ControlState = ControlState.LoseControl;
    public ControlState _ControlState
    {
        get { return m_ControlState; }
        set
        {
            if (value == this.m_ControlState) return;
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
    private DriveState m_DriveState;
    public DriveState _DriveState
    {
        get { return m_DriveState; }
        set
        {
            // Returning on an unchanged value keeps repeated touches from replaying sounds.
            if (value == this.m_DriveState) return;
            switch (value)//值改变时调用
            {
                case DriveState.Inertia: //惯性前进
                    {
                        CarStateInertia();
                        break;
                    }
                case DriveState.LeftMove: //左侧加速运动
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
    public float driveSpeed = 8;
    public GameObject frontWheel;
    public GameObject backWheel;
    public Transform carCOM;

    private void CarStateInertia() //惯性状态
    {
        wheelBody.drag = 0;
        DinosaurPolice._instance.DinosaurWait();
        App.MgrAudio.Play("player_car_engine_power_down");
        App.MgrAudio.Stop("player_car_engine_power_up");
        CancelInvoke("EngineAudioHighPlay");
        Invoke("EngineAudioLowPlay", 1);
    }
    /// <summary>
    /// The high-speed engine loop starts after 2.5 s of uninterrupted acceleration.
    /// </summary>
    private void CarStateMove() //加速状态
    {
        wheelBody.drag = 0;
        DinosaurPolice._instance.DinosaurDrive();
        App.MgrAudio.Play("player_car_engine_power_up");
        App.MgrAudio.Stop("player_car_engine_power_down");
        CancelInvoke("EngineAudioLowPlay");
        Invoke("EngineAudioHighPlay", 2.5f);
    }
    private void CarStateBrake() //刹车状态
    {
        // Reuses the coasting setup and then raises its drag, which stays until a new touch
        // changes the state.
        CarStateInertia();
        wheelBody.drag = 10;
    }
    private void Start()
    {
        carBody = gameObject.GetComponent<Rigidbody2D>();
        carBody.centerOfMass = carCOM.transform.localPosition;
    }
    private void FixedUpdate()
    {
        CarControlState();
        RotationLimit();
    }

    //控制状态
    private void CarControlState()
    {
        switch (_ControlState)
        {
            case ControlState.PlayerControl:  //玩家控制
                {
                    if (_DriveState == DriveState.RightMove)
                        CarDynamic(1000, driveSpeed);
                    else if (_DriveState == DriveState.LeftMove)
                        CarDynamic(-1000, driveSpeed);
                    break;
                }
            case ControlState.SystemControl: //系统控制
                {
                    // The system speed cap is fixed at 12 and does not follow driveSpeed.
                    if (_DriveState == DriveState.RightMove)
                        CarDynamic(1200, 12);
                    else if (_DriveState == DriveState.LeftMove)
                        CarDynamic(-1200, 12);
                    break;
                }
            case ControlState.LoseControl: //失控
                {
                    break;
                }
        }
    }

    //小车运动本体方法
    private void CarDynamic(float power, float maxSpeed)
    {
        if (Mathf.Abs(wheelBody.velocity.x) <= maxSpeed)
            wheelBody.AddRelativeForce(Vector2.right * power);
        frontWheel.transform.localEulerAngles += new Vector3(0, 0, -power * 0.012f);
        backWheel.transform.localEulerAngles += new Vector3(0, 0, -power * 0.012f);
    }
    private void OnFingerDown(FingerEvent fingerEvent) //当按下触摸
    {
        // Taps on objects tagged UI or ClickObject never steer.
        if (UICamera.currentObject.CompareTag("UI") || UICamera.currentObject.CompareTag("ClickObject") || _ControlState != ControlState.PlayerControl) return;
        Vector2 screenPos = Camera.main.WorldToScreenPoint(transform.position);
        // Pressing the side opposite to the motion brakes first when speed is 3 or more.
        if (fingerEvent.Position.x >= screenPos.x)//如果是在车右边
        {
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
        // Lifting the finger only turns a move into coasting. Brake is left as it is.
        if (_DriveState == DriveState.LeftMove || _DriveState == DriveState.RightMove)
        {
            _DriveState = DriveState.Inertia;
        }
    }

    private void RotationLimit() //控制翻滚
    {
        // euler z is in 0..360 and is mapped to -180..180.
        float cAngle = gameObject.transform.rotation.eulerAngles.z;
        if (cAngle > 180)
            cAngle = cAngle - 360;

        if (cAngle > 70 || cAngle < -70)
        {
            carBody.AddTorque(-cAngle * carBody.mass);
        }
        if (cAngle > 35 || cAngle < -35)
        {
            transform.Rotate(0, 0, -cAngle * Time.fixedDeltaTime * 0.8f, Space.Self);
        }
    }

    /// <summary>
    /// Must be started with StartCoroutine. The car is knocked back and capped at 5 for one second,
    /// then the cap is 10.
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

    private void EngineAudioHighPlay()
    {
        App.MgrAudio.Play("player_car_engine_high_speed", true);
    }

    private void EngineAudioLowPlay()
    {
        App.MgrAudio.Stop("player_car_engine_high_speed");
    }
}
