/*
 * Runs a bandit boat chase in rounds counted by count. CarShowPosition parks the boat at
 * showPointPosition[count], places showPointTrigger 30 units to its right and increments count.
 * While a "Police" collider is inside the inductor, FixedUpdate drives the boat at driveSpeed. A
 * hit on bodyTrigger starts BoatBeHit, and the boat reaching showPointTrigger starts CarFlee;
 * either path ends in CarFlee calling CarShowPosition for the next round. A hit with count above 2
 * breaks the boat, the boss gets out and the police boat goes back to the player.
 */
using UnityEngine;
using System.Collections;

public class BanditBoat : MonoBehaviour 
{
	public GameObject inductorTrigger;									//感应的检测器
	public GameObject bodyTrigger;										//是否碰撞车身的检测器
	public GameObject[] bodySprite;										//不同状态的车体sprite
	Rigidbody2D boatBody;												//赛车刚体

	public Animator boatPropellerAnim;

	float driveSpeed = 0;												//控制赛车速度
	public ParticleSystem bodyWaterPS;
	public ParticleSystem bodyCloudPS;

	public FourthBanditBoss banditBoss;

	PoliceBoat _policeBoat;

	public Transform[] showPointPosition;								//展示赛车摆放的位置
	public GameObject showPointTrigger;	

	int count = 0;
	bool isFlee = false;
	bool isMove = false;

	public GameObject[] coins;
	public ParticleSystem coinParticle;

	public ParticleSystem glassParticle;
	public GameObject vr;
	bool isBreak;

	void Start () 
	{
		// The radius grows with screen aspect: at 16:9 (about 1.78) it is 4 + 7 × 1.78 ≈ 16.4.
		inductorTrigger.GetComponent<CircleCollider2D>().radius = 4 + 7 * Camera.main.aspect;
		boatBody = gameObject.GetComponent<Rigidbody2D>();
		// Called here first, so count is already 1 when any trigger fires.
		CarShowPosition();

		Collider2DEvent.Get(inductorTrigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
		{
			if (other.tag == "Police")
			{
				if (isFlee)
				{
					return;
				}

				isMove = true;

				boatPropellerAnim.enabled = true;
				driveSpeed = 6;
				if (_policeBoat == null)
				{
					_policeBoat = other.GetComponent<PoliceBoat>();
				}

				if (count == 1)
				{
					bodyWaterPS.Play();
				}
				else if (count == 2)
				{
					bodyCloudPS.Play();
				}

				// From count 3 the police boat is taken over and driven right, and
				// showPointTrigger is switched off, so this round can only end in a hit.
				if (count >= 3)
				{
					bodyWaterPS.Play();
					_policeBoat._ControlState = PoliceBoat.ControlState.SystemControl;
					_policeBoat._DriveState = PoliceBoat.DriveState.RightMove;
					showPointTrigger.SetActive(false);

				}

			}
		};

		Collider2DEvent.Get(inductorTrigger).Event_TriggerExit2D += delegate (GameObject go, Collider2D other)
		{
			if (other.tag == "Police")
			{
				// Ignored while fleeing, so isMove stays true and FixedUpdate keeps applying
				// CarFlee's speeds after the police boat falls behind.
				if (isFlee)
				{
					return;
				}

				isMove = false;
				driveSpeed = 0;

				CarInertia();
				
			}
		};

		Collider2DEvent.Get(bodyTrigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
		{
			if (other.gameObject.tag == "Police")
			{
				bodyTrigger.SetActive(false);
				showPointTrigger.SetActive(false);
				isFlee = true;
				

				StartCoroutine(_policeBoat.HitBanditBoat());
				StartCoroutine(BoatBeHit());
				

			}
		};

		Collider2DEvent.Get(showPointTrigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
		{
			// This counts only when the boat itself reaches the marker without having been hit.
			if (other.gameObject == gameObject)
			{
				bodyTrigger.SetActive(false);
				showPointTrigger.SetActive(false);
				isFlee = true;
				StartCoroutine(CarFlee());
			}
		};

		AudioEvent();
	}

	IEnumerator BoatBeHit()
	{
		// Shows only bodySprite[count]; count is 1 after Start, so the first hit shows element 1.
		for (int a = 0; a < bodySprite.Length; a++)
		{
			if (a == count)
			{
				bodySprite[a].SetActive(true);
			}
			else
			{
				bodySprite[a].SetActive(false);
			}
		}
		boatBody.AddForce(new Vector2(1000, 4000));

		StartCoroutine(CoinsAnimPlay());
		// Counts 1 and 2 are survivable hits: speed goes 15, then 4, then 12, and the boat then
		// flees to the next show point.
		if (count <= 2)
		{
			App.MgrAudio.Play("crash_car_" + Random.Range(1, 4), false, 1, 1);

			banditBoss.DinosaurBeHit();
			driveSpeed = 15f;
			yield return new WaitForSeconds(0.4f);
			driveSpeed = 4;

			yield return new WaitForSeconds(0.2f);
			driveSpeed = 12;

			yield return new WaitForSeconds(0.4f);
			StartCoroutine(CarFlee());
			
		}
		else
		{
			App.MgrAudio.Play("crash_car_hard", false, 1, 1);
			StartCoroutine(banditBoss.BossGetOut());
			driveSpeed = 15;
			
			glassParticle.Play();
			bodyWaterPS.Stop();


			isBreak = true;
			App.MgrAudio.Play("npc_boat_engine_power_down", false, 1, 1);
			App.MgrAudio.Stop("npc_boat_engine_idle");

			yield return new WaitForSeconds(0.4f);
			driveSpeed = 4;

			yield return new WaitForSeconds(0.2f);
			driveSpeed = 0;
			boatPropellerAnim.enabled = false;
			yield return new WaitForSeconds(0.5f);
			// After 1.1 seconds in total the player gets the police boat back, coasting.
			_policeBoat._ControlState = PoliceBoat.ControlState.PlayerControl;
			_policeBoat._DriveState = PoliceBoat.DriveState.Inertia;
		}
	}

	IEnumerator CoinsAnimPlay()
	{
		coinParticle.Play();
		// Each coin rises 1 unit while turning a full circle in 0.5 seconds, with a random 0 to
		// 0.2 second gap before the next coin; after 0.5 seconds the coins come back down the same
		// way.
		for (int a = 0; a < coins.Length; a++)
		{
			MyTween.PositionPlay(coins[a], 0.5f, coins[a].transform.localPosition + new Vector3(0, 1, 0), UITweener.Method.EaseOut, UITweener.Style.Once, 0);
			coins[a].transform.localRotation = Quaternion.Euler(0, 0, 0);
			MyTween.RotationPlay(coins[a], 0.5f, Quaternion.Euler(0, 0, 359.9f), UITweener.Method.Linear, UITweener.Style.Once, 0);
			yield return new WaitForSeconds(Random.Range(0f, 0.2f));
		}
		yield return new WaitForSeconds(0.5f);
		for (int a = 0; a < coins.Length; a++)
		{
			MyTween.PositionPlay(coins[a], 0.5f, coins[a].transform.localPosition - new Vector3(0, 1, 0), UITweener.Method.EaseIn, UITweener.Style.Once, 0);
			coins[a].transform.localRotation = Quaternion.Euler(0, 0, 0);
			MyTween.RotationPlay(coins[a], 0.5f, Quaternion.Euler(0, 0, 359.9f), UITweener.Method.Linear, UITweener.Style.Once, 0);
			yield return new WaitForSeconds(Random.Range(0f, 0.2f));
		}
	}

	IEnumerator CarFlee()
	{
		banditBoss.DinosaurAnger();
		
		// Speed steps through 15, 18 and 21 at one-second intervals, and after 3 more seconds the
		// boat is moved to the next show point.
		driveSpeed = 15;

		yield return new WaitForSeconds(1f);

		driveSpeed = 18;

		yield return new WaitForSeconds(1f);

		driveSpeed = 21;

		yield return new WaitForSeconds(3f);

		CarShowPosition();
	}

	void CarShowPosition()
	{
		isFlee = false;
		isMove = false;
		driveSpeed = 0;

		transform.position = showPointPosition[count].position;
		transform.localRotation = Quaternion.Euler(0, 0, 0);


		showPointTrigger.transform.position = showPointPosition[count].position + new Vector3(30, 0, 0);
		showPointTrigger.SetActive(true);

		count++;
		CarInertia();
		bodyTrigger.SetActive(true);

		// Rotation is free only while count is 2, which is the round after the first hit or flee.
		if ( count == 2 )
		{
			boatBody.freezeRotation = false;
		}
		else
		{
			boatBody.freezeRotation = true;
		}

		transform.localRotation = Quaternion.Euler(0, 0, 0);
		bodyWaterPS.Stop();
		bodyCloudPS.Stop();
	}


	
	void FixedUpdate () 
	{
		if (isMove)
		{
			CarSystemDynamic();
		}
	}

	void CarInertia()
	{
		boatBody.drag = 5;

		boatPropellerAnim.enabled = false;
	}

	void CarSystemDynamic()
	{
		// Only x velocity is set, so other forces still act on y; drag is zeroed so it does not
		// eat into the set speed.
		boatBody.velocity = new Vector2(driveSpeed, boatBody.velocity.y);
		boatBody.drag = 0;
	}



	void AudioEvent()
	{
		VisibleEvent.Get(vr).Event_BecameVisible += delegate ()
		{
			// After the boat breaks, visibility no longer starts or stops the idle engine loop.
			if(isBreak)
			{
				return;
			}
			App.MgrAudio.Play("npc_boat_engine_idle", true, 1, 1);

		};

		VisibleEvent.Get(vr).Event_BecameInvisible += delegate ()
		{
			if (isBreak)
			{
				return;
			}
			App.MgrAudio.Stop("npc_boat_engine_idle");

		};
	}


}
