/*
 * Runs the opening of level 4 around a police boat. It has the same structure as the level 1
 * manager: counter reset, a camera pan, the intro animation, bandit audio and three Police-tagged
 * triggers. The differences are a longer pan, water particle splashes timed to the intro, rain
 * that starts following when the chase begins, and a call to mS_EXP.LockEvent at that moment. The
 * pan ends by handing the boat to system control, and the end trigger loads the score scene.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections;
using System;

public class FourthSceneManage : MonoBehaviour
{
    public SkeletonAnimation bankAnim;
    public SkeletonAnimation[] robberAnim;
    public ParticleSystem[] animWaterParticles;

    public GameObject m_Camera;
    private Camera2DFollow camera2DFollow;
    private Vector3 cameraPos;

    public RainParticle _rainParticle;

    public GameObject m_policeBoat;
    private PoliceBoat _policeBoat;

    public GuideButton guideButton;

    public GameObject startFollowTrigger;
    public GameObject systemMoveTrigger;
    public GameObject endFollowTrigger;
    public GameObject limitCollider;

    public MS_EXP mS_EXP;
    public GameObject vr;
    private bool canPlay;

    public Material[] m_Materials;
    private string[] m_Shaders;

    void Awake()
    {
        // The depth is minus the camera's z, so the screen's left edge is found on the z = 0
        // plane. The collider sits 4 units left of it.
        Vector3 bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, -Camera.main.transform.position.z));
        limitCollider.transform.position = new Vector2(bottomLeft.x - 4f, limitCollider.transform.position.y);
    }

    void Start()
    {
        // The level identifier is 4, and the catch counters are cleared when the level starts.
        App.MgrData.sceneNumber = 4;
        App.MgrData.bossNumber = 0;
        App.MgrData.fryNumber = 0;

        camera2DFollow = m_Camera.GetComponent<Camera2DFollow>();
        cameraPos = m_Camera.transform.position;
        _policeBoat = m_policeBoat.GetComponent<PoliceBoat>();

        StartCoroutine(CameraReport());
        StartCoroutine(BeginAnimationShow());
        TriggerEvent();
        StartCoroutine(BossCarAudioPlay());

        App.MgrAudio.Play("background_level_2_up", true);
        App.MgrAudio.Play("alarm_bank", true);
        ShaderHandle();
    }

    /// <summary>
    /// Timeline: pan right 20 units from 0.5 s to 2.5 s, hold until 7.5 s, then return until 9.5 s.
    /// The boat is released at 8.5 s.
    /// </summary>
    IEnumerator CameraReport()
    {
        yield return new WaitForSeconds(0.5f);
        TweenPosition.Begin(m_Camera, 2f, cameraPos + new Vector3(20f, 0f, 0f)).method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(7f);
        // The return height is the boat's y plus the follow camera's own y offset, so the camera
        // arrives where following will keep it.
        TweenPosition.Begin(m_Camera, 2f, new Vector3(cameraPos.x, m_policeBoat.transform.position.y + camera2DFollow.offset.y, cameraPos.z)).method = UITweener.Method.EaseInOut;
        App.MgrAudio.Play("police_in_game");
        yield return new WaitForSeconds(1f);

        _policeBoat._ControlState = PoliceBoat.ControlState.SystemControl;
        _policeBoat._DriveState = PoliceBoat.DriveState.RightMove;
    }

    IEnumerator BeginAnimationShow()
    {
        App.MgrAudio.Play("heavy_bomb");
        bankAnim.enabled = true;
        // The particle coroutine runs on its own, so its 6.3 s wait does not delay the robbers or
        // canPlay.
        StartCoroutine(AnimWaterParticleShow());

        // Robbers are enabled 0.04 s apart. Unlike level 1, their positions are left as they are.
        for (int i = 0; i < robberAnim.Length; i++)
        {
            robberAnim[i].enabled = true;

            yield return new WaitForSeconds(0.04f);
        }

        yield return new WaitForSeconds(0.8f);

        canPlay = true;
    }

    IEnumerator AnimWaterParticleShow()
    {
        // Splashes fire at 6.3, 6.8, 7.3 and 8.1 s. The array needs at least four entries.
        yield return new WaitForSeconds(6.3f);
        animWaterParticles[0].Play();
        App.MgrAudio.MultPlay("drop_water_soft");
        yield return new WaitForSeconds(0.5f);
        animWaterParticles[1].Play();
        App.MgrAudio.MultPlay("drop_water_soft");
        yield return new WaitForSeconds(0.5f);
        animWaterParticles[2].Play();
        App.MgrAudio.MultPlay("drop_water_soft");
        yield return new WaitForSeconds(0.8f);
        animWaterParticles[3].Play();
        App.MgrAudio.MultPlay("drop_water_soft");
    }

    void TriggerEvent()
    {
        VisibleEvent.Get(vr).Event_BecameVisible += delegate ()
        {
            // While canPlay is still false, coming back into view does not restart the alarm.
            if (canPlay)
            {
                App.MgrAudio.Play("alarm_bank", true);
            }
        };
        VisibleEvent.Get(vr).Event_BecameInvisible += delegate ()
        {
            if (App.MgrAudio.IsPlaying("alarm_bank"))
            {
                App.MgrAudio.Stop("alarm_bank");
            }
        };

        //开始镜头跟随
        Collider2DEvent.Get(startFollowTrigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
        {
            // Each trigger reacts only to Police-tagged colliders and deactivates its own object,
            // so it acts once.
            if (other.tag == "Police")
            {
                startFollowTrigger.SetActive(false);

                for (int i = 0; i < robberAnim.Length; i++)
                {
                    Destroy(robberAnim[i].gameObject);
                }
                
                camera2DFollow.isFollow = true;
                // Rain follows from the moment the player takes control, together with the camera.
                _rainParticle.isFollow = true;
                _policeBoat._ControlState = PoliceBoat.ControlState.PlayerControl;
                _policeBoat._DriveState = PoliceBoat.DriveState.Brake;
                // LockEvent is called exactly when the player gets the boat, alongside the guide
                // button and the limit collider.
                mS_EXP.LockEvent();
                guideButton.GuideButtonShow();
                limitCollider.SetActive(true);
            }
        };

        //系统自动驾驶
        Collider2DEvent.Get(systemMoveTrigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Police")
            {
                systemMoveTrigger.SetActive(false);
                _policeBoat._ControlState = PoliceBoat.ControlState.SystemControl;
                _policeBoat._DriveState = PoliceBoat.DriveState.RightMove;
                // The boat drives itself right again, and the cheer plays 0.4 s later.
                App.MgrTool.YieldMethod(0.4f, delegate () {
                    App.MgrAudio.Play("yeah");
                });
            }
        };

        Collider2DEvent.Get(endFollowTrigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Police")
            {
                endFollowTrigger.SetActive(false);
                // The boat stops under LoseControl while the score scene fades in over 2 s.
                _policeBoat._ControlState = PoliceBoat.ControlState.LoseControl;
                _policeBoat._DriveState = PoliceBoat.DriveState.Brake;
                FireBaseAnalytic.LogEvent("End_E04");
                App.MgrLevel.Load("e_score", 2f, LoadType.StreamFadeAsync);
            }
        };
    }

    IEnumerator BossCarAudioPlay()
    {
        yield return new WaitForSeconds(0.6f);
        // Random.Range(1, 3) picks 1 or 2. Later sounds follow at 5.6, 6.0 and 6.6 s.
        App.MgrAudio.MultPlay("dino5_"+ UnityEngine.Random.Range(1,3));

        yield return new WaitForSeconds(5f);
        App.MgrAudio.Play("arrest");

        yield return new WaitForSeconds(0.4f);
        App.MgrAudio.Play("npc_boat_engine_start");
        yield return new WaitForSeconds(0.6f);
        App.MgrAudio.Play("npc_boat_engine_power_up");
    }

    private void ShaderHandle()
    {
        // All shader names are collected before any material is changed.
        m_Shaders = new string[m_Materials.Length];

        for (int i = 0; i < m_Materials.Length; i++)
        {
            m_Shaders[i] = m_Materials[i].shader.name;
        }

        // Each material gets the shader found by its own recorded name.
        for (int i = 0; i < m_Materials.Length; i++)
        {
            m_Materials[i].shader = Shader.Find(m_Shaders[i]);
        }
    }
}
