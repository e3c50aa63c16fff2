/*
 * Runs the opening of the second scene and its scripted hand-offs between cutscene and player.
 * Start resets the scene counters, caches the camera follower and police car, and launches three
 * timed coroutines: a camera pan that ends by setting the car to system-controlled right movement,
 * the prison break with robbers and sweeping lights, and a sequence of NPC car sounds. The
 * handlers registered in TriggerEvent then switch the car between player, system and lost control
 * as it reaches each trigger, and the last one loads the score scene. canPlay is shared between
 * the intro coroutine and the visibility handler.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class SecondSceneManage : MonoBehaviour {

	public SkeletonAnimation prisonAnim;
	public SkeletonAnimation[] robberAnim;

	public GameObject[] prisonLight;
	public GameObject prisonLight_1, prisonLight_2, prisonLight_3, prisonLight_4;

	public GameObject m_Camera;
	Camera2DFollow camera2DFollow;                  
	Vector3 cameraPos;

	public GameObject m_policeCar;
	PoliceCar _policeCar;

	public GuideButton guideButton; 
	public GameObject startFollowTrigger;
	public GameObject systemMoveTrigger;
	public GameObject endFollowTrigger;
	public GameObject limitCollider;

    public MS_EXP mS_EXP;

	public GameObject vr;
	bool canPlay;

	void Awake()
	{
		// Screen point (0, 0) at a depth equal to the camera's distance from z = 0 gives the world
		// position of the view's bottom-left corner. The limit collider is therefore placed 4
		// units left of the visible left edge whatever the screen aspect, and its y is kept.
		Vector3 bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, -Camera.main.transform.position.z));
		limitCollider.transform.position = new Vector2(bottomLeft.x - 4f, limitCollider.transform.position.y);
	}

	// Use this for initialization
	void Start () 
	{
		App.MgrData.sceneNumber = 2;
		App.MgrData.bossNumber = 0;
		App.MgrData.fryNumber = 0;

		camera2DFollow = m_Camera.GetComponent<Camera2DFollow> ();
		cameraPos = m_Camera.transform.position;
		_policeCar = m_policeCar.GetComponent<PoliceCar> ();

		StartCoroutine (CameraReport ());
		StartCoroutine (BeginAnimationShow ());
		TriggerEvent ();

		StartCoroutine (BossCarAudioPlay ());
		App.MgrAudio.Play("alarm_bank", true, 1f, 1f);

        ShaderHandle();
	}

	//Camera movement
	IEnumerator CameraReport()
	{
		yield return new WaitForSeconds(0.5f);
		// Timeline: at 0.5s the camera eases 20 units right over 2s. At 4.5s it eases back to its
		// start x at the car's height plus the follow offset. At 5.5s the car starts driving right
		// under system control.
		TweenPosition.Begin(m_Camera, 2f, cameraPos + new Vector3(20f, 0f, 0f)).method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(4f);
		TweenPosition.Begin(m_Camera, 2f, new Vector3(cameraPos.x, m_policeCar.transform.position.y + camera2DFollow.offset.y, cameraPos.z)).method = UITweener.Method.EaseInOut;

		App.MgrAudio.Play("police_in_game", false, 1f, 1f);
		yield return new WaitForSeconds(1f);
		_policeCar._ControlState = PoliceCar.ControlState.SystemControl;
		_policeCar._DriveState = PoliceCar.DriveState.RightMove;
	}

	//动画开始,警灯亮起
	IEnumerator BeginAnimationShow()
	{
		//prison break
		App.MgrAudio.Play("heavy_bomb", false, 1f, 1f);
		prisonAnim.enabled = true;
		StartCoroutine(PrisonLightShow());
		for(int i = 0; i < robberAnim.Length; i++)
		{
			robberAnim[i].enabled = true;
			robberAnim[i].transform.localPosition = Vector2.zero;
			yield return new WaitForSeconds (0.04f);
		}
		yield return new WaitForSeconds (0.8f);
		// Set 0.8s after the last robber appears; until then the visibility handler does not
		// restart the alarm.
		canPlay = true;
	}

	IEnumerator PrisonLightShow()
	{
		yield return new WaitForSeconds (0.5f);
		// The lights fade in over 0.6s, then turn to 70 or 110 degrees. From 1.7s after start they
		// sweep between the two angles in a ping-pong loop, with neighbouring lights moving in
		// opposite directions.
		for(int i = 0; i < prisonLight.Length; i++)
		{
			TweenAlpha.Begin (prisonLight[i], 0.6f, 1f);
		}
		yield return new WaitForSeconds (0.6f);
		TweenRotation.Begin (prisonLight_1, 0.6f, Quaternion.Euler (0f, 0f, 70f));
		TweenRotation.Begin (prisonLight_2, 0.6f, Quaternion.Euler (0f, 0f, 110f));
		TweenRotation.Begin (prisonLight_3, 0.6f, Quaternion.Euler (0f, 0f, 70f));
		TweenRotation.Begin (prisonLight_4, 0.6f, Quaternion.Euler (0f, 0f, 110f));
		yield return new WaitForSeconds (0.6f);
		MyTween.RotationPlay(prisonLight_1, 1.2f, Quaternion.Euler (0f, 0f, 110f), UITweener.Method.Linear, UITweener.Style.PingPong, 0f);
		MyTween.RotationPlay(prisonLight_2, 1.2f, Quaternion.Euler (0f, 0f, 70f), UITweener.Method.Linear, UITweener.Style.PingPong, 0f);
		MyTween.RotationPlay(prisonLight_3, 1.2f, Quaternion.Euler (0f, 0f, 110f), UITweener.Method.Linear, UITweener.Style.PingPong, 0f);
		MyTween.RotationPlay(prisonLight_4, 1.2f, Quaternion.Euler (0f, 0f, 70f), UITweener.Method.Linear, UITweener.Style.PingPong, 0f);
	}

	void TriggerEvent()
	{
		VisibleEvent.Get (vr).Event_BecameVisible += ()=> 
		{ 
			if(canPlay)
			{
				App.MgrAudio.Play("alarm_bank", true, 1f, 1f);
			}
		};

		VisibleEvent.Get (vr).Event_BecameInvisible += ()=> 
		{ 
			if(App.MgrAudio.IsPlaying ("alarm_bank"))
			{
				App.MgrAudio.Stop ("alarm_bank");
			}
		};

		// Each trigger below deactivates itself on the first Police contact, so its handler runs
		// once. Here the robbers are removed, the camera starts following, and the player takes
		// over the car from a braked state.
		Collider2DEvent.Get (startFollowTrigger).Event_TriggerEnter2D += (go, other) =>
		{
			if (other.tag == "Police") 
			{
				startFollowTrigger.SetActive (false);
				//Destroy robber
				for(int i = 0; i < robberAnim.Length; i++)
				{
					Destroy (robberAnim[i].gameObject);
				}

				camera2DFollow.isFollow = true;                     
				_policeCar._ControlState = PoliceCar.ControlState.PlayerControl;
				_policeCar._DriveState = PoliceCar.DriveState.Brake;
				mS_EXP.LockEvent ();
				guideButton.GuideButtonShow ();
				limitCollider.SetActive (true);
			}
		};

		Collider2DEvent.Get (systemMoveTrigger).Event_TriggerEnter2D += (go, other) =>
		{
			if (other.tag == "Police") 
			{
				systemMoveTrigger.SetActive (false);
				_policeCar._ControlState = PoliceCar.ControlState.SystemControl;
				_policeCar._DriveState = PoliceCar.DriveState.RightMove;
                App.MgrTool.YieldMethod(0.4f, () =>
                {
                    App.MgrAudio.Play("yeah", false, 1f, 1f);
                });
			}
		};

		Collider2DEvent.Get (endFollowTrigger).Event_TriggerEnter2D += (go, other) =>
		{
			if (other.tag == "Police") 
			{
				endFollowTrigger.SetActive (false);
				_policeCar._ControlState = PoliceCar.ControlState.LoseControl;
				_policeCar._DriveState = PoliceCar.DriveState.Brake;

                FireBaseAnalytic.LogEvent("End_E02");
                App.MgrLevel.Load("e_score", 2f, LoadType.StreamFadeAsync);
			}
		};
	}

	IEnumerator BossCarAudioPlay()
	{
		yield return new WaitForSeconds (0.9f);
		// Random.Range with int arguments excludes the max, so this picks variant 1 or 2. The
		// arrest sound and engine start follow at 3.8s, the idle loop at 4.8s and the power-up at
		// 5.8s. The high-speed loop replaces idle at 6.6s and stops at 7.6s.
		App.MgrAudio.MultPlay ("dino3_" + Random.Range (1, 3), 1f, 1f);
		yield return new WaitForSeconds (2.9f);
		App.MgrAudio.Play ("arrest", false, 1f, 1f);
		App.MgrAudio.Play ("npc_car_engine_start", false, 1f, 1f);
		yield return new WaitForSeconds (1f);
		App.MgrAudio.Play ("npc_car_engine_idle", true, 1f, 1f);
		yield return new WaitForSeconds (1f);
		App.MgrAudio.Play ("npc_car_engine_power_up", false, 1f, 1f);
		yield return new WaitForSeconds (0.8f);
		App.MgrAudio.Stop ("npc_car_engine_idle");
		App.MgrAudio.Play ("npc_car_engine_high_speed", true, 1f, 1f);
		yield return new WaitForSeconds (1f);
		App.MgrAudio.Stop ("npc_car_engine_high_speed");
	}

    public Material[] m_Materials;
    string[] m_Shaders;
    void ShaderHandle()
    {
        // Each material's shader name is recorded first, then Shader.Find looks it up again by
        // that name and assigns the result back to the same material.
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
}
