/*
 * Runs the opening of level 1 and switches the police car between scripted and player driving.
 * Start resets the shared counters in App.MgrData, caches the camera follower and PoliceCar, then
 * starts three timed coroutines and wires the trigger callbacks. The camera pan ends by putting
 * the car under system control moving right. Each trigger, when a Police-tagged collider enters
 * it, changes the car's control and drive state, the camera follow and the guide button. The end
 * trigger logs an analytics event and loads the score scene. A visibility watcher on vr stops the
 * looping bank alarm and starts it again.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections;

public class FirstSceneManage : MonoBehaviour
{
    public SkeletonAnimation bankAnim;
    public SkeletonAnimation[] robberAnim;

    public GameObject m_Camera;
    private Camera2DFollow camera2DFollow;
    private Vector3 cameraPos;

    public GameObject m_policeCar;
    private PoliceCar _policeCar;

    public GuideButton guideButton;

    public GameObject startFollowTrigger;
    public GameObject systemMoveTrigger;
    public GameObject endFollowTrigger;
    public GameObject limitCollider;

    public GameObject vr;
    private bool canPlay;

    public Material[] m_Materials;
    private string[] m_Shaders;

    void Awake(){
        // The depth passed is minus the camera's z, which maps the screen's bottom-left corner
        // onto z = 0 for a camera at negative z looking along +z; a camera at z -10 gives depth
        // 10. The limit collider is then placed 4 units further left and keeps its own y.
        Vector3 bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, -Camera.main.transform.position.z));
        limitCollider.transform.position = new Vector2(bottomLeft.x-4f, limitCollider.transform.position.y);
    }

    void Start()
    {
        // All three counters start at zero each time the level starts; the bandit scripts
        // increment bossNumber and fryNumber when a bandit is caught.
        App.MgrData.sceneNumber = 1;
        App.MgrData.bossNumber = 0;
        App.MgrData.fryNumber = 0;

        camera2DFollow = m_Camera.GetComponent<Camera2DFollow>();
        // The starting camera position is captured before CameraReport moves the camera, and both
        // of its tweens are computed from it.
        cameraPos = m_Camera.transform.position;
        _policeCar = m_policeCar.GetComponent<PoliceCar>();

        // The three coroutines run side by side from this frame, so their own waits set the
        // timeline rather than the order of these calls.
        StartCoroutine(CameraReport());
        StartCoroutine(BeginAnimationShow());
        TriggerEvent();
        StartCoroutine(BossCarAudioPlay());

        App.MgrAudio.Play("background_level_1", true);
        App.MgrAudio.Play("alarm_bank", true);
        ShaderHandle();
    }

    IEnumerator CameraReport()
    {
        // Timeline: pan right starts at 0.5 s and ends at 2.5 s, the view holds until 4.5 s, the
        // return pan runs until 6.5 s, and the car is released at 5.5 s.
        yield return new WaitForSeconds(0.5f);
        TweenPosition.Begin(m_Camera, 2f, cameraPos + new Vector3(12f, 0f, 0f)).method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(4f);
        // The return pan goes back to the starting x, but at the car's current y plus 2, so the
        // camera ends above the car and not at its original height.
        TweenPosition.Begin(m_Camera, 2f, new Vector3(cameraPos.x, m_policeCar.transform.position.y + 2f, cameraPos.z)).method = UITweener.Method.EaseInOut;
        App.MgrAudio.Play("police_in_game");
        yield return new WaitForSeconds(1f);

        // From 5.5 s the car drives itself to the right until startFollowTrigger hands it to the
        // player.
        _policeCar._ControlState = PoliceCar.ControlState.SystemControl;
        _policeCar._DriveState = PoliceCar.DriveState.RightMove;
    }

    IEnumerator BeginAnimationShow()
    {
        App.MgrAudio.Play("heavy_bomb");
        bankAnim.enabled = true;

        //建筑
        bankAnim.state.SetAnimation(0, "baozha", false);
        // The looping clip is queued with zero delay behind the one-shot clip, so track 0 plays
        // "baozha" once and then loops "dengxunhuan2".
        bankAnim.state.AddAnimation(0, "dengxunhuan2", true,0f);

        // Robbers are enabled one per 0.04 s and snapped to their parent's origin. With 5 robbers
        // the loop takes 0.2 s, and canPlay turns true 0.8 s later, at about 1.0 s.
        for (int i = 0; i < robberAnim.Length; i++)
        {
            robberAnim[i].enabled = true;
            robberAnim[i].transform.localPosition = Vector2.zero;

            yield return new WaitForSeconds(0.04f);
        }

        yield return new WaitForSeconds(0.8f);

        canPlay = true;
    }

    void TriggerEvent()
    {
        // Until canPlay is set, coming back into view does not restart the alarm. Leaving view
        // stops it only if it is playing.
        VisibleEvent.Get(vr).Event_BecameVisible += delegate ()
        {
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
            // Only Police-tagged colliders count. Each trigger deactivates its own object so its
            // handler runs once.
            if (other.tag == "Police")
            {
                startFollowTrigger.SetActive(false);

                for (int i = 0; i < robberAnim.Length; i++)
                {
                    // Once the chase begins, the intro robber objects are destroyed. The
                    // robberAnim entries then refer to destroyed objects.
                    Destroy(robberAnim[i].gameObject);
                }

                camera2DFollow.isFollow = true;
                // Control passes to the player with the car braking, and limitCollider is switched
                // on at the same moment.
                _policeCar._ControlState = PoliceCar.ControlState.PlayerControl;
                _policeCar._DriveState = PoliceCar.DriveState.Brake;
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
                // The car goes back to system control, driving right, until it reaches
                // endFollowTrigger.
                _policeCar._ControlState = PoliceCar.ControlState.SystemControl;
                _policeCar._DriveState = PoliceCar.DriveState.RightMove;
                App.MgrTool.YieldMethod(0.4f, delegate () {
                    App.MgrAudio.Play("yeah");
                });
            }
        };

        Collider2DEvent.Get(endFollowTrigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Police")
            {
                App.MgrAudio.Play("yeah");
                endFollowTrigger.SetActive(false);
                // LoseControl with Brake stops the car while the score scene loads over 2 s with a
                // fade.
                _policeCar._ControlState = PoliceCar.ControlState.LoseControl;
                _policeCar._DriveState = PoliceCar.DriveState.Brake;
                FireBaseAnalytic.LogEvent("End_E01");
                App.MgrLevel.Load("e_score", 2f, LoadType.StreamFadeAsync);
            }
        };
    }

    IEnumerator BossCarAudioPlay()
    {
        yield return new WaitForSeconds(0.5f);
        // The integer Random.Range excludes its upper bound, so this plays either "dino1_1" or
        // "dino1_2".
        App.MgrAudio.MultPlay("dino1_" + Random.Range(1, 3));

        yield return new WaitForSeconds(3f);
        App.MgrAudio.Play("arrest");

        App.MgrAudio.Play("npc_car_engine_start");
        yield return new WaitForSeconds(1f);
        App.MgrAudio.Play("npc_car_engine_idle", true);

        yield return new WaitForSeconds(1f);
        App.MgrAudio.Play("npc_car_engine_power_up");
        yield return new WaitForSeconds(0.8f);

        App.MgrAudio.Stop("npc_car_engine_idle");
        App.MgrAudio.Play("npc_car_engine_high_speed", true);
        yield return new WaitForSeconds(1f);
        App.MgrAudio.Stop("npc_car_engine_high_speed");
    }

    private void ShaderHandle()
    {
        // Every material's shader name is recorded before any material is changed.
        m_Shaders = new string[m_Materials.Length];

        for (int i = 0; i < m_Materials.Length; i++)
        {
            m_Shaders[i] = m_Materials[i].shader.name;
        }

        // Each material then gets the shader that Shader.Find returns for its own recorded name.
        for (int i = 0; i < m_Materials.Length; i++)
        {
            m_Materials[i].shader = Shader.Find(m_Shaders[i]);
        }
    }
}
