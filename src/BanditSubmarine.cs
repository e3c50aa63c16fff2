/*
 * A bandit submarine that follows the same show-point chase as the ski car: a sensing circle
 * starts and stops it, a flee trigger ahead sends it to the next point, and a ram either makes it
 * flee or, at a later point, ends the chase. Start wires the trigger callbacks; FixedUpdate drives
 * the body at driveSpeed while isMove is true. BoatBeHit swaps the damage sprite and runs
 * CoinsAnimPlay alongside the speed sequence. At the final stage the police submarine is put under
 * system control with this transform as its target, and it is released once the boss gets out.
 */
using UnityEngine;
using System.Collections;

public class BanditSubmarine : MonoBehaviour
{
	public GameObject inductorTrigger;		//条件触发区域
	public GameObject bodyTrigger;			//碰撞触发区域
	public GameObject[] bodySprite;
	private Rigidbody2D boatBody;
	public Animator submarinePropellerAnim;
	private float driveSpeed;
	public ParticleSystem waterPS;
	public FifthBanditBoss banditBoss;
	private PoliceSubmarine _policeSubmarine;
	public Transform[] showPointPosition;
	public GameObject showPointTrigger;
	int count;
	private bool isFlee;
	private bool isMove;
	public GameObject[] coins;
	public ParticleSystem coinParticle;
	public ParticleSystem glassParticle;

	void Start () 
	{
		// The radius widens with the aspect ratio, e.g. 16:9 gives about 16.4 world units.
		inductorTrigger.GetComponent<CircleCollider2D>().radius = 4 + 7*Camera.main.aspect;
		boatBody = gameObject.GetComponent<Rigidbody2D>();
		// Sets count to 1 before any callback runs, so count stays one past the current point
		// index.
		CarShowPosition();

		Collider2DEvent.Get(inductorTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other)
		{
			if(other.tag == "Police")
			{
				// While fleeing or being hit, the coroutines own driveSpeed, so a trigger change
				// must not overwrite it.
				if(isFlee)
				{
					return;
				}
				
				isMove = true;
				submarinePropellerAnim.enabled = true;
				driveSpeed = 5;
				
				if(_policeSubmarine == null)
				{
					// _policeSubmarine is assigned only here, so the hit callback depends on this
					// trigger having fired first.
					_policeSubmarine = other.GetComponent<PoliceSubmarine>();
				}
				
				waterPS.Play();
				
				// From the third point on, the police is steered by the system toward this
				// submarine, and the flee trigger is turned off so this stage can only end with a
				// ram.
				if(count >= 3)
				{
					_policeSubmarine ._ControlState = PoliceSubmarine.ControlState.SystemControl;
					_policeSubmarine ._DriveState = PoliceSubmarine.DriveState.Move;
					_policeSubmarine.systemTarget = transform;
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
				
				// The drag of 5 lets the boat slow more gently than the ski car once it is no
				// longer driven.
				CarInertia();
			}
		};
		
		Collider2DEvent.Get(bodyTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other)
		{
			if(other.gameObject.tag == "Police")
			{
				// The body trigger is turned off at once, so one contact starts only one hit
				// sequence.
				bodyTrigger.SetActive(false);
				showPointTrigger.SetActive(false);
				isFlee = true;
				
				StartCoroutine(_policeSubmarine.HitBanditBoat());
				StartCoroutine(BoatBeHit());
			}
		};
		
		Collider2DEvent.Get(showPointTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other)
		{
			// Fires only when this submarine itself reaches the trigger 30 units ahead, which
			// means it has outrun the police.
			if(other.gameObject == gameObject)
			{
				bodyTrigger.SetActive(false);
				showPointTrigger.SetActive(false);
				isFlee = true;
				StartCoroutine(CarFlee());
			}
		};
	}

	private IEnumerator BoatBeHit()
	{
		// Shows the damage sprite at index count and hides all others; no sprite is shown if count
		// is past the array end.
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

		// Runs as a separate coroutine so the coins animate while the speed sequence below
		// continues.
		StartCoroutine(CoinsAnimPlay());

		if(count <= 2)
		{
			// Random.Range on ints excludes the upper bound, so crash sound 1, 2 or 3 is picked.
			App.MgrAudio.Play("crash_car_" + Random.Range(1,4),false,1,1);
			
			banditBoss.DinosaurBeHit();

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
			waterPS.Stop();
			yield return new WaitForSeconds(0.4f);
			driveSpeed = 4;
			yield return new WaitForSeconds(0.2f);
			driveSpeed = 0;
			submarinePropellerAnim.enabled = false;
			yield return new WaitForSeconds(0.5f);
			
			_policeSubmarine ._ControlState = PoliceSubmarine.ControlState.PlayerControl;
			_policeSubmarine ._DriveState = PoliceSubmarine.DriveState.Inertia;
			// Clearing systemTarget releases the police from following this submarine once control
			// is back with the player.
			_policeSubmarine.systemTarget = null;
		}
	}

	private IEnumerator CoinsAnimPlay()
	{
		coinParticle.Play();
		for(int i = 0; i < coins.Length; i++)
		{
			// Each coin rises 1 unit over 0.5 s with a full turn, and the start of the next coin
			// is delayed by a random 0 to 0.2 s.
			MyTween.PositionPlay(coins[i],0.5f,coins[i].transform.localPosition+new Vector3(0,1,0),UITweener.Method.EaseOut,UITweener.Style.Once,0);
			coins[i].transform.localRotation = Quaternion.Euler(0,0,0);
			MyTween.RotationPlay(coins[i],0.5f,Quaternion.Euler(0,0,359.9f),UITweener.Method.Linear,UITweener.Style.Once,0);
			yield return new WaitForSeconds(Random.Range(0.0f,0.2f));
		}

		// After a pause the second loop moves each coin 1 unit down from wherever it now is, with
		// the same stagger.
		yield return new WaitForSeconds(0.5f);
		
		for(int i = 0; i < coins.Length; i++)
		{
			MyTween.PositionPlay(coins[i],0.5f,coins[i].transform.localPosition-new Vector3(0,1,0),UITweener.Method.EaseIn,UITweener.Style.Once,0);
			coins[i].transform.localRotation = Quaternion.Euler(0,0,0);
			MyTween.RotationPlay(coins[i],0.5f,Quaternion.Euler(0,0,359.9f),UITweener.Method.Linear,UITweener.Style.Once,0);
			yield return new WaitForSeconds(Random.Range(0.0f,0.2f));
		}
	}
	
	private IEnumerator CarFlee()
	{
		banditBoss.DinosaurAnger();
		
		// Speeds 15, then 18, then 21 over five seconds, then resets at the next point.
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
		// The flee trigger is placed 30 units right of the new point, and count is then advanced
		// to the following index.
		showPointTrigger.transform.position = showPointPosition[count].position + new Vector3(30,0,0);
		showPointTrigger.SetActive(true);
		count += 1;

		CarInertia();
		
		bodyTrigger.SetActive(true);
		transform.localRotation = Quaternion.Euler(0,0,0);
		// The wake is stopped here and started again only when the police next enters the sensing
		// circle.
		waterPS.Stop();
	}

	void FixedUpdate () 
	{
		if(isMove)
		{
			CarSystemDynamic();
		}
	}

	void CarInertia()
	{
		boatBody.drag = 5;
		submarinePropellerAnim.enabled = false;
	}
	
	private void CarSystemDynamic()
	{
		// Only x is forced, so the boat's vertical motion is left to physics.
		boatBody.velocity = new Vector2(driveSpeed, boatBody.velocity.y);
		boatBody.drag = 0;
	}
}
