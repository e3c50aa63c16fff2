/*
 * Directs the third level. From Start, an intro camera pan, the prison and robber animations and a
 * timed audio sequence run as parallel coroutines. Three one-shot triggers then pass the police
 * car between scripted and player control, and the last one loads the score scene. The bossNumber
 * and fryNumber counters that the bandits increment are reset here, and the bank alarm follows
 * whether the vr object is on screen.
 */
using System;
using UnityEngine;
using System.Collections;
using Spine;

public class ThirdSceneManage : MonoBehaviour
{
    // SKA
    public Spine.Unity.SkeletonAnimation prisonAnim;
    public Spine.Unity.SkeletonAnimation[] robberAnim;
    public TweenAlpha[] prisonLight;

    // MainCameraFollow
    public GameObject m_Camera;
    private Camera2DFollow camera2DFollow;
    private Vector3 cameraPos;

    // PoliceSkiCar
    public GameObject m_policeSkiCar;
    private PoliceSkiCar _policeSkiCar;
    public GuideButton guideButton;
    public GameObject startFollowTrigger, systemMoveTrigger, endFollowTrigger;
    public GameObject limitCollider;

    public MS_EXP mS_EXP;
    public GameObject vr;

    private bool canPlay;

    void Awake()
    {
        // The z value is the camera's distance to the z = 0 plane, so bottomLeft is the visible
        // lower-left corner there, and the limit collider is placed 4 units left of the view.
        Vector3 bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, -Camera.main.transform.position.z));   
        limitCollider.transform.position = new Vector2(bottomLeft.x - 4, limitCollider.transform.position.y);
    }

    void Start()
    {
        App.MgrData.sceneNumber = 3;

        // 初始化数值变量
        App.MgrData.bossNumber = 0;
        App.MgrData.fryNumber = 0;

        // 初始化相机
        camera2DFollow = m_Camera.GetComponent<Camera2DFollow>();
        cameraPos = m_Camera.transform.position;

        // 初始化车
        _policeSkiCar = m_policeSkiCar.GetComponent<PoliceSkiCar>();

        // 相机报幕遍历
        StartCoroutine(CameraReport());

        // 动物动画遍历
        StartCoroutine(BeginAnimationShow());

        // 触发器响应
        TriggerEvent();

        ////罪犯警车遍历
        StartCoroutine(BossCarAudioPlay());

        // 播放背景音乐
        App.MgrAudio.Play("background_level_4", true, 1f, 1f);
        App.MgrAudio.Play("alarm_bank", true, 1f, 1f);

        ShaderHandle();
    }

    IEnumerator CameraReport()
    {
        yield return new WaitForSeconds(0.5f);  // 金银库场景
        // The camera pans 20 units right over 2 s and holds for 2 s. It then returns over 2 s to
        // its start x, at the car's height plus the follow offset. The car starts driving 1 s
        // after the return begins.
        TweenPosition.Begin(m_Camera, 2f, cameraPos + new Vector3(20, 0, 0)).method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(4f);    // 到达演出点
        TweenPosition.Begin(m_Camera, 2f, new Vector3(cameraPos.x, m_policeSkiCar.transform.position.y + camera2DFollow.offset.y, cameraPos.z)).method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.5f);  // 视角转到大盗逃跑场景
        App.MgrAudio.Play("police_in_game", false, 1f, 1f);
        yield return new WaitForSeconds(0.5f);
        // SystemControl with RightMove drives the car without input until startFollowTrigger gives
        // control to the player.
        _policeSkiCar._ControlState = PoliceSkiCar.ControlState.SystemControl;
        _policeSkiCar._DriveState = PoliceSkiCar.DriveState.RightMove;
    
    }

    IEnumerator BeginAnimationShow()
    {
        App.MgrAudio.Play("heavy_bomb", false, 1f, 1f);

        // 牢门动画遍历
        prisonAnim.enabled = true;
        StartCoroutine(PrisonLightShow());

        // 劫匪动画遍历
        for (int i = 0; i < robberAnim.Length; i++)
        {
            robberAnim[i].enabled = true;
            robberAnim[i].transform.localPosition = Vector2.zero;
            // Robbers start 0.04 s apart; with 10 robbers, canPlay turns true 0.4 + 0.8 = 1.2 s
            // after this coroutine starts.
            yield return new WaitForSeconds(0.04f);
        }

        yield return new WaitForSeconds(0.8f);

        canPlay = true;
    }

    IEnumerator PrisonLightShow()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < prisonLight.Length; i++)
        {
            prisonLight[i].enabled = true;
        }
    }

    private void TriggerEvent()
    {
        VisibleEvent.Get(vr).Event_BecameVisible += () =>
        {
            // Until canPlay is set, visibility does not restart the alarm; Start has already begun
            // it.
            if (canPlay)
            {
                App.MgrAudio.Play("alarm_bank", true, 1f, 1f);
            }
        };

        VisibleEvent.Get(vr).Event_BecameInvisible += () =>
        {
            if (App.MgrAudio.IsPlaying("alarm_bank"))
            {
                App.MgrAudio.Stop("alarm_bank");
            }
        };


        // 收到开始视角跟随trigger事件
        Collider2DEvent.Get(startFollowTrigger).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Police")
            {
                // Each trigger deactivates itself on the first police entry, so its handler runs
                // once.
                startFollowTrigger.SetActive(false);           
                for (int i = 0; i < robberAnim.Length; i++)
                {
                    // The robbers are destroyed here, so robberAnim holds destroyed objects from
                    // this point on.
                    Destroy(robberAnim[i].gameObject);
                }
                    


                camera2DFollow.isFollow = true;
                _policeSkiCar._ControlState = PoliceSkiCar.ControlState.PlayerControl;
                _policeSkiCar._DriveState = PoliceSkiCar.DriveState.Brake;
                
                mS_EXP.LockEvent();

                guideButton.GuideButtonShow();

                // limitCollider, placed in Awake just left of the starting view, is switched on
                // only once the player has control.
                limitCollider.SetActive(true);
            }
        };

        // 收到车辆接管的trigger
        Collider2DEvent.Get(systemMoveTrigger).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Police")
            {
                systemMoveTrigger.SetActive(false);
                _policeSkiCar._ControlState = PoliceSkiCar.ControlState.SystemControl;
                _policeSkiCar._DriveState = PoliceSkiCar.DriveState.RightMove;

                App.MgrTool.YieldMethod(0.4f, () =>
                {
                    App.MgrAudio.Play("yeah", false, 1f, 1f);
                });
            }
        };


        // 收到视角跟随结束的trigger
        Collider2DEvent.Get(endFollowTrigger).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Police")
            {
                endFollowTrigger.SetActive(false);
                // The car is left braking without player control while the e_score scene loads.
                _policeSkiCar._ControlState = PoliceSkiCar.ControlState.LoseControl;
                _policeSkiCar._DriveState = PoliceSkiCar.DriveState.Brake;
                FireBaseAnalytic.LogEvent("End_E03");
                App.MgrLevel.Load("e_score", 2, LoadType.StreamFadeAsync);   
            }
        };
    }

    public Material[] m_Materials;
    private string[] m_Shaders;
    /// <summary>
    /// Reads every material's shader name, then gives each material the shader that Shader.Find
    /// returns for that name; both loops walk m_Materials in the same order.
    /// </summary>
    private void ShaderHandle()
    {
        m_Shaders = new string[m_Materials.Length];
        for (int i = 0; i < m_Materials.Length; i++)
        {
            m_Shaders[i] = m_Materials[i].shader.name;
        }

        for (int i = 0; i < m_Materials.Length; i++)
        {
            m_Materials[i].shader = Shader.Find(m_Shaders[i]);
        }
    }

    private IEnumerator BossCarAudioPlay()
    {
        // Timeline from Start: a roar at 1 s, arrest and engine start at 3.8 s, power-up at 4.8 s,
        // and a looping high-speed engine from 5.6 s until it is stopped at 6.6 s.
        yield return new WaitForSeconds(1f);
        App.MgrAudio.MultPlay("dino4_" + UnityEngine.Random.Range(1, 3), 1f, 1f);
        yield return new WaitForSeconds(2.8f);
        App.MgrAudio.Play("arrest", false, 1f, 1f);
        App.MgrAudio.Play("npc_snowmobile_engine_start", false, 1f, 1f);
        yield return new WaitForSeconds(1f);
        App.MgrAudio.Play("npc_snowmobile_engine_power_up", false, 1f, 1f);
        yield return new WaitForSeconds(0.8f);
        App.MgrAudio.Play("npc_snowmobile_engine_high_speed", true, 1f, 1f);
        yield return new WaitForSeconds(1f);
        App.MgrAudio.Stop("npc_snowmobile_engine_high_speed");
    }
}
