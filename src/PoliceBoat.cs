using UnityEngine;
using System.Collections;

/// <summary>
/// The police boat of level 4. It is steered like the police car, and the rainbow section carries
/// it off the water and back through the drive modes.
/// </summary>
public class PoliceBoat : MonoBehaviour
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
            if (value == this.m_DriveState) return;
            switch (value)//值改变时调用
            {
                case DriveState.Inertia: //惯性前进
                    {
                        BoatStateInertia();
                        break;
                    }
                case DriveState.LeftMove: //左侧加速运动
                case DriveState.RightMove: //右侧加速运动
                    {
                        BoatStateMove();
                        break;
                    }
                case DriveState.Brake: //刹车
                    {
                        // Reuses the coasting setup and then raises its drag.
                        BoatStateInertia();
                        boatBody.drag = 3;
                        break;
                    }
            }
            this.m_DriveState = value;
        }
    }//状态

    public enum DriveMode //行驶模式
    {
        OnWater, //水面
        OnRainbow, //彩虹
        OnCloud, //云上
    }
    /// <summary>
    /// On water the body does not turn. On the rainbow it turns freely to follow the road, and it
    /// stays free on the clouds until TweenRotationCorrect levels it again.
    /// </summary>
    private DriveMode m_DriveMode = DriveMode.OnWater;
    public DriveMode _DriveMode
    {
        get { return m_DriveMode; }
        set
        {
            if (value == this.m_DriveMode) return;
            if (value == DriveMode.OnRainbow)
                boatBody.freezeRotation = false;
            this.m_DriveMode = value;
        }
    }//模式

    private Rigidbody2D boatBody;
    public float driveSpeed = 8;
    public Transform boatCOM;
    public Animator propellerAnim;

    private void BoatStateInertia() //惯性状态
    {
        boatBody.drag = 0.6f;
        propellerAnim.enabled = false;
        DinosaurPolice._instance.DinosaurWait();
        App.MgrAudio.Play("player_boat_engine_power_down");
        App.MgrAudio.Stop("player_boat_engine_power_up");
        CancelInvoke("EngineAudioHighPlay");
        Invoke("EngineAudioLowPlay", 1);
    }
    /// <summary>
    /// The high-speed engine loop starts after 2.5 s of uninterrupted acceleration.
    /// </summary>
    private void BoatStateMove() //加速状态
    {
        boatBody.drag = 0;
        propellerAnim.enabled = true;
        DinosaurPolice._instance.DinosaurDrive();
        App.MgrAudio.Play("player_boat_engine_power_up");
        App.MgrAudio.Stop("player_boat_engine_power_down");
        CancelInvoke("EngineAudioLowPlay");
        Invoke("EngineAudioHighPlay", 2.5f);
    }
    private void Start()
    {
        boatBody = gameObject.GetComponent<Rigidbody2D>();
        boatBody.centerOfMass = boatCOM.transform.localPosition;
        boatBody.freezeRotation = true;
    }
    private void FixedUpdate()
    {
        switch (_ControlState)
        {
            case ControlState.PlayerControl: //玩家控制
                {
                    if (_DriveState == DriveState.RightMove)
                        BoatDynamic(1000, driveSpeed);
                    else if (_DriveState == DriveState.LeftMove)
                        BoatDynamic(-1000, driveSpeed);
                    break;
                }
            case ControlState.SystemControl: //系统控制
                {
                    // The system speed cap is fixed at 12 and does not follow driveSpeed.
                    if (_DriveState == DriveState.RightMove)
                        BoatDynamic(1200, 12);
                    else if (_DriveState == DriveState.LeftMove)
                        BoatDynamic(-1200, 12);
                    break;
                }
            case ControlState.LoseControl: //失控
                {
                    break;
                }
        }
    }

    //船运动本体方法 力沿船身方向，在彩虹上随路面爬升
    private void BoatDynamic(float power, float maxSpeed)
    {
        if (Mathf.Abs(boatBody.velocity.x) <= maxSpeed)
            boatBody.AddRelativeForce(Vector2.right * power);
    }
    private void OnFingerDown(FingerEvent fingerEvent) //当按下触摸
    {
        // Taps on objects tagged UI or ClickObject never steer.
        if (UICamera.currentObject.CompareTag("UI") || UICamera.currentObject.CompareTag("ClickObject") || _ControlState != ControlState.PlayerControl) return;
        Vector2 screenPos = Camera.main.WorldToScreenPoint(transform.position);
        // Pressing the side opposite to the motion brakes first when speed is 3 or more.
        if (fingerEvent.Position.x >= screenPos.x)//如果是在船右边
        {
            if (boatBody.velocity.x <= -3)
                _DriveState = DriveState.Brake;
            else
                _DriveState = DriveState.RightMove;
        }
        else
        {
            if (boatBody.velocity.x >= 3)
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

    /// <summary>
    /// Levels the boat over half a second, as PoliceSubmarine does. isFreeze stops the body turning
    /// from here on, as it should on water.
    /// </summary>
    public void TweenRotationCorrect(bool isFreeze)
    {
        boatBody.freezeRotation = isFreeze;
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
    /// Must be started with StartCoroutine. The boat is knocked back and capped at 5 for one
    /// second, then the cap is 10.
    /// </summary>
    public IEnumerator HitBanditBoat()
    {
        DinosaurPolice._instance.DinosaurBeHit();
        driveSpeed = 5;
        boatBody.AddForce(new Vector2(-10000, 3000));
        yield return new WaitForSeconds(1);
        driveSpeed = 10;
    }

    private void EngineAudioHighPlay()
    {
        App.MgrAudio.Play("player_boat_engine_high_speed", true);
    }

    private void EngineAudioLowPlay()
    {
        App.MgrAudio.Stop("player_boat_engine_high_speed");
    }
}
