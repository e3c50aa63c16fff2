/*
 * A bandit snowmobile that waits at a series of show points and drives right while the police
 * vehicle is inside its sensing circle. Start wires the trigger callbacks, which set isMove and
 * driveSpeed; FixedUpdate turns driveSpeed into horizontal velocity while isMove is true. If the
 * car reaches the flee trigger, or is rammed at one of its first show points, CarFlee speeds it up
 * and then calls CarShowPosition, which teleports it to the next point and advances count. A ram
 * at a later point instead stops the car, lets the boss out and gives control back to the player.
 */
using UnityEngine;
using System.Collections;

public class BanditSkiCar : MonoBehaviour {

	//条件触发区域
	public GameObject inductorTrigger;
	//碰撞触发区域
	public GameObject bodyTrigger;
	//三辆动画车对象
	public GameObject[] bodySprite;
	private Rigidbody2D carBody;
	public Rigidbody2D wheelBody;
	private Animator wheelAnim;
	public GameObject frontWheel;
	public GameObject backWheel;
	public ParticleSystem snowPs;
	public Transform carCOM;
	private float driveSpeed;
	public ThirdBanditBoss banditBoss;
	private PoliceSkiCar _policeSkiCar;
	public Transform[] showPointPosition;
	public GameObject showPointTrigger;
	int count;
	private bool isFlee;
	private bool isMove;
	public Transform gemBag;
	public GameObject[] gems;
	public GameObject glass;
	public ParticleSystem glassParticle;
	public GameObject snowTrigger;
	private ParticleSystem.EmissionModule psem;
	private float nowVelocityX;
	private bool isSnow;
	public GameObject vr;
	private bool isBreak;

	void Start () {
		wheelAnim = wheelBody.GetComponent<Animator>();
		// The radius grows with screen width, e.g. aspect 1.78 gives 4 + 7 * 1.78 = 16.46 world
		// units, so wider screens wake the car from farther away.
		inductorTrigger.GetComponent<CircleCollider2D>().radius = 4 + 7*Camera.main.aspect;
		carBody = gameObject.GetComponent<Rigidbody2D>();
		carBody.centerOfMass = carCOM.transform.localPosition;
		// Places the car at showPointPosition[0] and raises count to 1 before any trigger can
		// fire, so count is always one past the index of the current point.
		CarShowPosition();

		Collider2DEvent.Get(inductorTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other)
		{
			if(other.tag == "Police")
			{
				// While fleeing or being hit, the coroutines own driveSpeed, so the police leaving
				// or entering the circle must not overwrite it.
				if(isFlee)
				{
					return;
				}
				
				isMove = true;
				wheelAnim.SetBool("isMove",true);
				driveSpeed = 6;

				if(_policeSkiCar == null)
				{
					// This is the only place _policeSkiCar is assigned, so the hit callback below
					// depends on this trigger having fired first.
					_policeSkiCar = other.GetComponent<PoliceSkiCar>();
				}

				// count >= 3 means the car sits at the third point or later: the police is driven
				// right by the system, and the flee trigger is turned off so this stage can only
				// end with a ram.
				if(count >= 3)
				{
					_policeSkiCar ._ControlState = PoliceSkiCar.ControlState.SystemControl;
					_policeSkiCar ._DriveState = PoliceSkiCar.DriveState.RightMove;
					showPointTrigger.SetActive(false);
				}
			}
		};

		Collider2DEvent.Get(inductorTrigger).Event_TriggerExit2D += delegate(GameObject go, Collider2D other)
		{
			if(other.tag == "Police")
			{
				if(isFlee)
				{
					return;
				}

				isMove = false;
				driveSpeed = 0;
				
				// FixedUpdate no longer sets velocity once isMove is false, so the high drag in
				// CarInertia is what brings the car to a stop.
				CarInertia();
			}
		};

		Collider2DEvent.Get(bodyTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other)
		{
			if(other.gameObject.tag == "Police")
			{
				// The body trigger is turned off at once, so one contact starts only one hit
				// sequence; CarShowPosition turns it back on at the next point.
				bodyTrigger.SetActive(false);
				showPointTrigger.SetActive(false);
				isFlee = true;

				StartCoroutine(_policeSkiCar.HitBanditCar());
				StartCoroutine(CarBeHit());
			}
		};

		Collider2DEvent.Get(showPointTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other)
		{
			// This trigger sits 30 units ahead of the show point and reacts only to this car, so
			// it fires when the bandit has outrun the police.
			if(other.gameObject == gameObject)
			{
				bodyTrigger.SetActive(false);
				showPointTrigger.SetActive(false);
				isFlee = true;
				StartCoroutine(CarFlee());
			}
		};

		psem = snowPs.emission;

		// isSnow records terrain contact and only gates the snow particle rate in FixedUpdate.
		Collider2DEvent.Get(snowTrigger).Event_TriggerStay2D += delegate(GameObject go, Collider2D other)
		{
			if(other.tag == "Terrain")
			{
				isSnow = true;
			}
		};

		Collider2DEvent.Get(snowTrigger).Event_TriggerExit2D += delegate(GameObject go, Collider2D other)
		{
			if(other.tag == "Terrain")
			{
				isSnow = false;
			}
		};
		AudioEvent();
	}

	private IEnumerator CarBeHit()
	{
		// Shows only the damage sprite at index count, e.g. the first ram (count 1) shows
		// bodySprite[1]; if count is past the array end, every sprite is hidden.
		for(int i = 0; i < bodySprite.Length; i++)
		{
			if(i == count)
			{
				bodySprite[i].SetActive(true);
			}
			else
			{
				bodySprite[i].SetActive(false);
			}
		}
		
		carBody.AddForce(new Vector2(1000,5000));

		// Each gem prefab is spawned once at the bag, flung up and to the right with a random
		// spin, faded out over one second and destroyed after two.
		for(int k = 0; k < gems.Length; k++)
		{
			GameObject go = Instantiate(gems[k], gemBag.position, Quaternion.identity);
			go.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(100,500), Random.Range(100,600)));
			go.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-2,4)*10);
			MyTween.AlphaPlay(go, 1, 0, 1);
			Destroy(go,2);
		}

		// count 1 or 2 means a ram at the first or second point; Random.Range(1,4) on ints picks
		// crash sound 1, 2 or 3.
		if(count <= 2)
		{
			App.MgrAudio.Play("crash_car_" + Random.Range(1,4),false,1,1);

			banditBoss.DinosaurBeHit();

			// The 15, 4, 12 speed sequence over one second gives a jolt before the car flees to
			// its next point.
			driveSpeed = 15;
			yield return new WaitForSeconds(0.4f);
			driveSpeed = 4;
			yield return new WaitForSeconds(0.2f);
			driveSpeed = 12;
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(CarFlee());
		}
		else
		{
			App.MgrAudio.Play("crash_car_hard",false,1,1);
			StartCoroutine(banditBoss.BossGetOut());

			driveSpeed = 15;
			glassParticle.Play();
			glass.SetActive(false);
			// isBreak stops the visibility callbacks in AudioEvent from restarting the engine loop
			// after it has been stopped here.
			isBreak = true;
			App.MgrAudio.Play("npc_snowmobile_engine_stop",false,1,1);
			App.MgrAudio.Stop("npc_snowmobile_engine_high_speed");
			yield return new WaitForSeconds(0.4f);
			driveSpeed = 4;
			yield return new WaitForSeconds(0.2f);
			driveSpeed = 0;
			wheelAnim.SetBool("isMove",false);
			yield return new WaitForSeconds(0.5f);
			
			_policeSkiCar ._ControlState = PoliceSkiCar.ControlState.PlayerControl;
			_policeSkiCar ._DriveState = PoliceSkiCar.DriveState.Inertia;
		}
	}

	private IEnumerator CarFlee()
	{
		banditBoss.DinosaurAnger();
		
		// Speeds up in steps (15, then 18, then 21) over five seconds, then resets at the next
		// show point.
		driveSpeed = 15;
		yield return new WaitForSeconds(1f);
		driveSpeed = 18;
		yield return new WaitForSeconds(1f);
		driveSpeed = 21;
		yield return new WaitForSeconds(3f);

		CarShowPosition();
	}

	private void CarShowPosition()
	{
		isFlee = false;
		isMove = false;
		driveSpeed = 0;
		
		transform.position = showPointPosition[count].position;
		transform.localRotation = Quaternion.Euler(0,0,0);
		// Moves the flee trigger 30 units right of the new point and turns it on, so the race
		// starts over.
		showPointTrigger.transform.position = showPointPosition[count].position + new Vector3(30,0,0);
		showPointTrigger.SetActive(true);
		// Each call uses the current index and then advances it, so the first call uses point 0,
		// the second point 1, and so on.
		count += 1;

		CarInertia();

		bodyTrigger.SetActive(true);
	}
	
	void FixedUpdate () 
	{
		if(isMove)
		{
			CarSystemDynamic();

			// Snow is emitted at five particles per second for each unit of horizontal speed, e.g.
			// 6 units/s gives 30, and none below 2 units/s or off terrain.
			if(isSnow)
			{
				nowVelocityX = Mathf.Abs(carBody.velocity.x);
				if(nowVelocityX > 2)
				{
					psem.rateOverTime = nowVelocityX * 5;
				}
				else
				{
					psem.rateOverTime = 0;
				}
			}
			else
			{
				psem.rateOverTime = 0;
			}
		}
	}

	void CarInertia()
	{
		// A drag of 100 on both bodies stops the car almost at once when it is no longer driven.
		wheelBody.drag = 100;
		carBody.drag = 100;
		wheelAnim.SetBool("isMove",false);
	}

	private void CarSystemDynamic()
	{
		// Only x is forced; keeping the current y velocity lets gravity and the terrain still act
		// on the car.
		carBody.velocity = new Vector2(driveSpeed, carBody.velocity.y);
		// Per physics step the front wheel turns twice as far as the back, e.g. speed 6 gives -9.6
		// and -4.8 degrees.
		frontWheel.transform.localEulerAngles += new Vector3(0,0,-driveSpeed*1.6f);
		backWheel.transform.localEulerAngles += new Vector3(0,0,-driveSpeed*0.8f);
		// Drag is cleared while driving so it does not work against the velocity set above.
		wheelBody.drag = 0;
		carBody.drag = 0;
	}

	private void AudioEvent()
	{
		// Ties the looping engine sound to whether vr is on screen, until isBreak is set.
		VisibleEvent.Get(vr).Event_BecameVisible += delegate()
		{
			if(isBreak)
			{
				return;
			}
			App.MgrAudio.Play("npc_snowmobile_engine_high_speed",true,1,1);
		};
		
		VisibleEvent.Get(vr).Event_BecameInvisible += delegate()
		{
			if(isBreak)
			{
				return;
			}
			App.MgrAudio.Stop("npc_snowmobile_engine_high_speed");
		};
	}
}
