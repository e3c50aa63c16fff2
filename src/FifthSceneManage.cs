/*
 * Scripts the fifth scene. Start resets the scene counters and launches three intro coroutines
 * that run side by side on their own timers. CameraReport pans the camera away and back, then
 * hands the PoliceSubmarine to system control. Three trigger colliders then switch the submarine
 * between system, player and lost control as the police pass through them, and the last one loads
 * the score scene. canPlay, set once the intro robbers have appeared, decides whether the bank
 * alarm may restart when vr comes back on screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class FifthSceneManage : MonoBehaviour
{
    public SkeletonAnimation bankAnim;
    public SkeletonAnimation[] robberAnim;
    public ParticleSystem[] animWaterParticles;
    /// <summary>
    /// Moved by tweens during the intro and by Camera2DFollow once isFollow is set in the
    /// start-follow trigger.
    /// </summary>
    public GameObject m_Camera;
    private Camera2DFollow camera2DFollow;
    /// <summary>
    /// Camera start position, captured in Start; CameraReport pans relative to it and returns to
    /// its x and z.
    /// </summary>
    private Vector3 cameraPos;
    public GameObject m_PoliceSubmarine;
    private PoliceSubmarine _policeSubmarine;
    public GuideButton guideButton;
    public GameObject startFollowTrigger;
    public GameObject systemMoveTrigger;
    public GameObject endFollowTrigger;
    public GameObject limitCollider;
    public Transform endPoint;
    public GameObject vr;
    public Material[] m_Materials;
    string[] m_Shaders;
    /// <summary>
    /// False until BeginAnimationShow has enabled every robber and waited 0.8 s; until then, the
    /// alarm is not restarted when vr becomes visible.
    /// </summary>
    private bool canPlay;

    private void Awake()
    {
        // Projects the bottom-left screen corner at a depth of -z of the camera (the z=0 plane for
        // a camera at negative z), then places limitCollider 4 units left of the visible edge,
        // keeping its own y.
        Vector3 bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, -Camera.main.transform.position.z));
        limitCollider.transform.position = new Vector2(bottomLeft.x - 4, limitCollider.transform.position.y);
    }
    private void Start()
    {
        // Resets the boss and fry counters that the Bandit subclasses increment on each catch, so
        // the counts start from zero for this scene.
        App.MgrData.sceneNumber = 5;
        App.MgrData.bossNumber = 0;
        App.MgrData.fryNumber = 0;
        camera2DFollow = m_Camera.GetComponent<Camera2DFollow>();
        cameraPos = m_Camera.transform.position;
        _policeSubmarine = m_PoliceSubmarine.GetComponent<PoliceSubmarine>();
        StartCoroutine(CameraReport());
        StartCoroutine(BeginAnimationShow());
        TriggerEvent();
        StartCoroutine(BossCarAudioPlay());
        App.MgrAudio.Play("alarm_bank", true);
        ShaderHandle();
    }
    /// <summary>
    /// Runs on a timeline from Start: at 0.5 s it starts a 2 s pan 20 units right; at 7.5 s it pans
    /// back to the start x, at the submarine's height plus the follow offset; at 8.5 s it sets the
    /// submarine moving under system control.
    /// </summary>
    private IEnumerator CameraReport()
    {
        yield return new WaitForSeconds(0.5f);
        TweenPosition.Begin(m_Camera, 2, cameraPos + new Vector3(20, 0, 0)).method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(7);
        TweenPosition.Begin(m_Camera, 2, new Vector3(cameraPos.x, m_PoliceSubmarine.transform.position.y + camera2DFollow.offset.y, cameraPos.z)).method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(1);
        App.MgrAudio.Play("police_in_game");
        _policeSubmarine._ControlState = PoliceSubmarine.ControlState.SystemControl;
        _policeSubmarine._DriveState = PoliceSubmarine.DriveState.Move;
    }
    private IEnumerator BeginAnimationShow()
    {
        App.MgrAudio.Play("heavy_bomb");
        bankAnim.enabled = true;
        StartCoroutine(AnimWaterParticleShow());
        for (int i = 0; i < robberAnim.Length; i++)
        {
            robberAnim[i].enabled = true;
            // Each robber animation is snapped to its parent's origin as it is enabled.
            robberAnim[i].transform.localPosition = Vector2.zero;
            yield return new WaitForSeconds(0.04f);
        }
        yield return new WaitForSeconds(0.8f);
        canPlay = true;
    }
    /// <summary>
    /// Plays five water particle systems with a sound at 3.9, 4.4, 4.9, 5.1 and 6.4 s after start,
    /// so animWaterParticles needs at least five entries.
    /// </summary>
    private IEnumerator AnimWaterParticleShow()
    {
        yield return new WaitForSeconds(3.9f);
        animWaterParticles[0].Play();
        App.MgrAudio.MultPlay("drop_water_soft");
        yield return new WaitForSeconds(0.5f);
        animWaterParticles[1].Play();
        App.MgrAudio.MultPlay("drop_water_soft");
        yield return new WaitForSeconds(0.5f);
        animWaterParticles[2].Play();
        App.MgrAudio.MultPlay("drop_water_soft");
        yield return new WaitForSeconds(0.2f);
        animWaterParticles[3].Play();
        App.MgrAudio.MultPlay("drop_water_soft");
        yield return new WaitForSeconds(1.3f);
        animWaterParticles[4].Play();
        App.MgrAudio.MultPlay("drop_water_soft");
    }

    private void TriggerEvent()
    {
        // The alarm started in Start loops; it is stopped whenever vr leaves the screen and
        // restarted on return only once the intro has finished.
        VisibleEvent.Get(vr).Event_BecameVisible += () =>
        {
            if (canPlay)
            {
                App.MgrAudio.Play("alarm_bank", true);
            }
        };
        VisibleEvent.Get(vr).Event_BecameInvisible += () =>
        {
            if (App.MgrAudio.IsPlaying("alarm_bank"))
            {
                App.MgrAudio.Stop("alarm_bank");
            }
        };
        // Each trigger acts only on a collider tagged "Police" and deactivates itself, so each
        // fires once and in course order: start-follow, then system-move, then end-follow.
        Collider2DEvent.Get(startFollowTrigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Police")
            {
                startFollowTrigger.SetActive(false);
                for (int i = 0; i < robberAnim.Length; i++)
                {
                    // The intro robbers are destroyed here, when the player takes over the
                    // submarine.
                    Destroy(robberAnim[i].gameObject);
                }
                camera2DFollow.isFollow = true;
                _policeSubmarine._ControlState = PoliceSubmarine.ControlState.PlayerControl;
                _policeSubmarine._DriveState = PoliceSubmarine.DriveState.Brake;
                guideButton.GuideButtonShow();
                limitCollider.SetActive(true);
            }
        };
        Collider2DEvent.Get(systemMoveTrigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Police")
            {
                systemMoveTrigger.SetActive(false);
                _policeSubmarine._ControlState = PoliceSubmarine.ControlState.SystemControl;
                _policeSubmarine._DriveState = PoliceSubmarine.DriveState.Move;
                // Sends the submarine toward endPoint under system control, which should carry it
                // into endFollowTrigger.
                _policeSubmarine.systemTarget = endPoint;
                App.MgrTool.YieldMethod(0.4f, () =>
                {
                    App.MgrAudio.Play("yeah");
                });
            }
        };
        Collider2DEvent.Get(endFollowTrigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Police")
            {
                endFollowTrigger.SetActive(false);
                _policeSubmarine._ControlState = PoliceSubmarine.ControlState.LoseControl;
                _policeSubmarine._DriveState = PoliceSubmarine.DriveState.Brake;
                _policeSubmarine.TweenRotationCorrect();
                FireBaseAnalytic.LogEvent("End_E05");
                // Stops the submarine, logs the end event and loads the "e_score" scene with the
                // arguments 2 and StreamFadeAsync.
                App.MgrLevel.Load("e_score",2,LoadType.StreamFadeAsync);
            }
        }; 
    }
    /// <summary>
    /// Timed sounds: a random dinosaur clip (suffix 1 or 2) at 0.9 s, then three sounds together at
    /// 6.3 s.
    /// </summary>
    private IEnumerator BossCarAudioPlay()
    {
        yield return new WaitForSeconds(0.9f);
        App.MgrAudio.MultPlay("dino2_" + UnityEngine.Random.Range(1, 3));
        yield return new WaitForSeconds(5.4f);
        App.MgrAudio.Play("arrest");
        App.MgrAudio.Play("npc_submarine_start");
        App.MgrAudio.Play("npc_diving");
    }
    /// <summary>
    /// Records each material's shader name, then assigns each material the shader that Shader.Find
    /// returns for that name.
    /// </summary>
    private void ShaderHandle()
    {
        m_Shaders = new string[m_Materials.Length];
        for (int i = 0; i < m_Materials.Length; i++)
        {
            m_Shaders[i] = m_Materials[i].shader.name;
        }

        for (int j = 0; j < m_Materials.Length; j++)
        {
            m_Materials[j].shader = Shader.Find(m_Shaders[j]);
        }
    }
}
