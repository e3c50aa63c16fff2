/*
 * Car version of the same round-based chase. CarShowPosition places the car and advances count,
 * the inductor trigger drives it at driveSpeed, a body hit runs CarBeHit and reaching
 * showPointTrigger runs CarFlee, and each flee ends at the next show point. It also sets the
 * body's centre of mass and locks or frees the wheels instead of changing drag. It throws the
 * money bag on every hit and works with whichever of the two boss references is assigned.
 */
using UnityEngine;
using System.Collections;

public class BanditCar : MonoBehaviour 
{
	public GameObject inductorTrigger;									//感应的检测器
	public GameObject bodyTrigger;										//是否碰撞车身的检测器
	public GameObject[] bodySprite;										//不同状态的车体sprite
	Rigidbody2D carBody;												//赛车刚体
	public Rigidbody2D frontWheel;										//前轮
	public Rigidbody2D backWheel;										//后轮
	public Transform carCOM;											//车的重心
	public FirstBanditBoss banditBoss_1;
	public SecondBanditBoss banditBoss_2;
	PoliceCar _policeCar;

	float driveSpeed = 5;												//控制赛车速度
	public Transform[] showPointPosition;								//展示赛车摆放的位置
	public GameObject showPointTrigger;	

	int count = 0;
	bool isFlee = false;
	bool isMove = false;



	public Rigidbody2D moneyBagBody;
	public ParticleSystem moneyParticle;

	public ParticleSystem glassParticle;

	public GameObject vr;
	bool isBreak;
	void Start () 
	{
		inductorTrigger.GetComponent<CircleCollider2D>().radius = 4 + 7 * Camera.main.aspect;
		carBody = gameObject.GetComponent<Rigidbody2D>();
		// The centre of mass is taken from carCOM's local position.
		carBody.centerOfMass = carCOM.transform.localPosition;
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
				driveSpeed = 6;
				if (_policeCar == null)
				{
					_policeCar = other.GetComponent<PoliceCar>();
				}

				// At count 3 and above the police car is taken from the player and driven right,
				// and the flee marker is removed.
				if (count >= 3)
				{
					showPointTrigger.SetActive(false);
					_policeCar._ControlState = PoliceCar.ControlState.SystemControl;
					_policeCar._DriveState = PoliceCar.DriveState.RightMove;

				}

			}
		};

		Collider2DEvent.Get(inductorTrigger).Event_TriggerExit2D += delegate (GameObject go, Collider2D other)
		{
			if (other.tag == "Police")
			{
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

				StartCoroutine(_policeCar.HitBanditCar());
				StartCoroutine(CarBeHit());
				

			}
		};

		Collider2DEvent.Get(showPointTrigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
		{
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

	IEnumerator CarBeHit()
	{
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
		// Every hit throws the car forward and up and knocks the money bag back, whatever the
		// round.
		carBody.AddForce(new Vector2(9000, 5000));

		moneyBagBody.AddForce(new Vector2(-10, 10));
		moneyParticle.Play();
		App.MgrAudio.Play("paper_crash_fly", false, 1, 1);
		if (count <= 2)
		{
			App.MgrAudio.Play("crash_car_" + Random.Range(1, 4), false, 1, 1);

			// Either boss reference may be unassigned; Unity's object-to-bool check skips null or
			// destroyed ones.
			if(banditBoss_1)
				banditBoss_1.DinosaurBeHit();
			if(banditBoss_2)
				banditBoss_2.DinosaurBeHit();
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
			// From count 3 the hit is final: the car stops over 0.6 seconds, and after 1.1 seconds
			// the police car returns to player control in the Inertia state.
			App.MgrAudio.Play("crash_car_hard", false, 1, 1);
			if(banditBoss_1)
				StartCoroutine(banditBoss_1.BossGetOut());
			if (banditBoss_2)
				StartCoroutine(banditBoss_2.BossGetOut());
			driveSpeed = 15;
			glassParticle.Play();


			// Set before the engine sound stops so that AudioEvent's handlers do not restart it.
			isBreak = true;
			App.MgrAudio.Play("npc_car_engine_stop", false, 1, 1);
			App.MgrAudio.Stop("npc_car_engine_high_speed");
			
			yield return new WaitForSeconds(0.4f);
			driveSpeed = 4;

			yield return new WaitForSeconds(0.2f);
			driveSpeed = 0;

			yield return new WaitForSeconds(0.5f);
			_policeCar._ControlState = PoliceCar.ControlState.PlayerControl;
			_policeCar._DriveState = PoliceCar.DriveState.Inertia;
		}
	}

	IEnumerator CarFlee()
	{
		if(banditBoss_1)
			banditBoss_1.DinosaurAnger();
		if (banditBoss_2)
			banditBoss_2.DinosaurAnger();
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


		// The flee marker sits 30 units ahead of the show point, and reaching it unhit starts
		// CarFlee.
		showPointTrigger.transform.position = showPointPosition[count].position + new Vector3(30, 0, 0);
		showPointTrigger.SetActive(true);

		count++;
		CarInertia();
		bodyTrigger.SetActive(true);
	}


	
	/// <summary>
	/// Speed is applied only while isMove is set; the inductor sets and clears it, and it stays set
	/// during a flee.
	/// </summary>
	void FixedUpdate () 
	{
		if (isMove)
		{
			CarSystemDynamic();
		}
	}

	/// <summary>
	/// Coasting locks both wheels with angular drag 8; CarSystemDynamic undoes this on each physics
	/// step while the car is moving.
	/// </summary>
	void CarInertia()
	{
		frontWheel.angularDrag = 8;
		frontWheel.freezeRotation = true;
		backWheel.angularDrag = 8;
		backWheel.freezeRotation = true;
	}

	void CarSystemDynamic()
	{
		// As with the boat, only x is driven, and y keeps whatever the physics gives it.
		carBody.velocity = new Vector2(driveSpeed, carBody.velocity.y);
		frontWheel.angularDrag = 0;
		frontWheel.freezeRotation = false;
		backWheel.angularDrag = 0;
		backWheel.freezeRotation = false;
	}




	void AudioEvent()
	{
		VisibleEvent.Get(vr).Event_BecameVisible += delegate ()
		{
			if (isBreak)
			{
				return;
			}
			App.MgrAudio.Play("npc_car_engine_high_speed", true, 1, 1);

		};

		VisibleEvent.Get(vr).Event_BecameInvisible += delegate ()
		{
			if (isBreak)
			{
				return;
			}
			App.MgrAudio.Stop("npc_car_engine_high_speed");

		};
	}

}
