/*
 * Each physics step moves the camera after a target, then clamps it to an optional border, applies
 * any shake and draws debug guides. In smooth mode the camera leads the target by its velocity,
 * backs off along z with horizontal speed, and is snapped so the target never leaves a targetLimit
 * box around the camera. Shake is switched on one second after the target touches an object named
 * ShakeTrigger.
 */
using UnityEngine;

public class Camera2DFollow : MonoBehaviour 
{
	public Transform trackingTarget;	//跟踪目标
	public bool isFollow = true;		//是否跟随
	public Vector3 offset = new Vector3(0, 0, -10f);	//摄像机偏移

	public bool isSmooth;				//是否平滑
	public float smoothTime = 0.5f;		//平滑的时间
	public Vector3 ratio = new Vector3(0.8f,0.2f,0.2f);						//预知速度
	private Vector3 velocity = Vector3.zero;
	public Vector2 targetLimit = new Vector2(10f,5f);	//物体行动范围
	private Rigidbody2D targetRigidbody;					//跟随目标的物体
	private Vector3 targetPosition;						//跟随目标的位置
	private Vector3 smoothTargetPosition;				//平滑后摄像机的位置
	
	public bool borderLimit;			//是否设置边界
	public Vector2 maxRange;			//边界范围
	public Vector2 minRange;			//边界范围
	
	public bool isShake;				//是否摄像机抖动
	public float shakeDuration = 2f;	//抖动时长
	public float shakeAmount = 0.5f;	//抖动大小

	void Start()
	{
		// Without a target nothing is hooked up, and FixedUpdate returns early every step.
		if(trackingTarget == null)
		{
			Debug.Log("Error:Camera missing tracking target!");
			return;
		}

		targetRigidbody = trackingTarget.GetComponent<Rigidbody2D>();

		Collider2DEvent.Get(trackingTarget.gameObject).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other)
		{
			if(other.name == "ShakeTrigger")
			{
				// The trigger is turned off so each ShakeTrigger starts only one shake.
				other.gameObject.SetActive(false);
				App.MgrTool.YieldMethod(1f,delegate() 
				{
					isShake = true;
				});
			}
		};
	}

	void FixedUpdate () 
	{
		if(trackingTarget == null)
		{
			return;
		}

		// The order matters: the border clamp runs after following so it overrides it, and shake
		// runs after the clamp so the jitter may step past the border.
		FollowTarget();
		BorderLimit();
		Shake();
		DrawLine();
	}

	private void FollowTarget()
	{
		if(!isFollow)
		{
			return;
		}
		
		//跟踪对象的X轴和Y轴对摄像机进行偏移 摄像机的Z轴不偏移
		targetPosition = new Vector3(trackingTarget.position.x + offset.x, trackingTarget.position.y + offset.y, offset.z);

		if(isSmooth)
		{
			Vector3 vec = targetRigidbody.velocity;
			// Velocity lead, e.g. x velocity 10 with ratio.x 0.8 aims 8 units ahead, and z becomes
			// -10 - 10 * 0.2 = -12, moving the camera back as speed rises.
			float x = targetPosition.x + vec.x * ratio.x;
			float y = targetPosition.y + vec.y * ratio.y;
			float z = targetPosition.z - Mathf.Abs(vec.x) * ratio.z;
			// 通过插值运算使得摄像机运动平滑
			transform.position = Vector3.SmoothDamp(transform.position, new Vector3(x,y,z), ref velocity, smoothTime);
			
			Vector3 nowCameraPos = transform.position;
			// Each check snaps one axis so the target is at most targetLimit from the camera
			// centre, e.g. limit y 5 and target 6 above sets camera y to target y minus 5.
			if(trackingTarget.position.y > nowCameraPos.y+targetLimit.y)
			{
				transform.position = new Vector3(nowCameraPos.x, trackingTarget.position.y-targetLimit.y, nowCameraPos.z);
			}
			if(trackingTarget.position.y < nowCameraPos.y-targetLimit.y)
			{
				transform.position = new Vector3(nowCameraPos.x, trackingTarget.position.y+targetLimit.y, nowCameraPos.z);
			}
			if(trackingTarget.position.x > nowCameraPos.x+targetLimit.x)
			{
				transform.position = new Vector3(trackingTarget.position.x-targetLimit.x, transform.position.y, nowCameraPos.z);
			}
			if(trackingTarget.position.x < nowCameraPos.x-targetLimit.x)
			{
				transform.position = new Vector3(trackingTarget.position.x+targetLimit.x, transform.position.y, nowCameraPos.z);
			}
		}
		else
		{
			transform.position = targetPosition;
		}
	}

	private void BorderLimit()
	{
		if(!borderLimit)
		{
			return;
		}

		// Clamps x and y separately to the min/max range; z is left unchanged.
		if(transform.position.x <= minRange.x)
		{
			transform.position = new Vector3(minRange.x,transform.position.y,transform.position.z);
		}
		else if(transform.position.x >= maxRange.x)
		{
			transform.position = new Vector3(maxRange.x,transform.position.y,transform.position.z);
		}
		
		if(transform.position.y <= minRange.y)
		{
			transform.position = new Vector3(transform.position.x,minRange.y,transform.position.z);
		}
		else if(transform.position.y >= maxRange.y)
		{
			transform.position = new Vector3(transform.position.x,maxRange.y,transform.position.z);
		}
	}

	private void Shake()
	{
		if(!isShake)
		{
			return;
		}

		if(shakeDuration > 0)
		{
			if(isSmooth)
			{
				// While shaking, the smooth target drops the x velocity lead, so horizontal motion
				// follows the target directly plus the jitter.
				Vector3 vec = targetRigidbody.velocity;
				float x = targetPosition.x;
				float y = targetPosition.y + vec.y*ratio.y;
				float z = targetPosition.z - Mathf.Abs(vec.x)*ratio.z;
				// 通过插值运算使得摄像机运动平滑
				transform.position = Vector3.SmoothDamp(transform.position, new Vector3(x,y,z), ref velocity, smoothTime) + Random.insideUnitSphere * shakeAmount;
			}
			else
			{
				transform.position += Random.insideUnitSphere * shakeAmount;
			}

			// Counts down in physics steps; when time runs out, shaking stops and the duration
			// resets to a fixed 2 seconds, not to the inspector value.
			shakeDuration -= Time.fixedDeltaTime;
		}
		else
		{
			isShake = false;
			shakeDuration = 2f;
		}
	}

	//四角与物体跟随方框辅助线
	private void DrawLine()
	{
		//感应四角屏幕世界坐标
		Vector2 screen_tl = Camera.main.ScreenToWorldPoint(new Vector3(0,0,10));
		// Debug.DrawLine lines appear only in the editor Scene view; they outline the screen edges
		// at a depth of 10 and the green targetLimit box.
		Vector2 screen_tr = Camera.main.ScreenToWorldPoint(new Vector3(0,Screen.height,10));
		Vector2 screen_bl = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,10));
		Vector2 screen_br = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,10));
		Debug.DrawLine(screen_tl,screen_tr);
		Debug.DrawLine(screen_tl,screen_bl);
		Debug.DrawLine(screen_tr,screen_br);
		Debug.DrawLine(screen_bl,screen_br);
		
		//绿(物体跟随范围)
		Vector2 target_tl = new Vector2(transform.position.x-targetLimit.x, transform.position.y-targetLimit.y);
		Vector2 target_tr = new Vector2(transform.position.x-targetLimit.x, transform.position.y+targetLimit.y);
		Vector2 target_bl = new Vector2(transform.position.x+targetLimit.x, transform.position.y-targetLimit.y);
		Vector2 target_br = new Vector2(transform.position.x+targetLimit.x, transform.position.y+targetLimit.y);
		Debug.DrawLine(target_tl,target_tr,Color.green);
		Debug.DrawLine(target_tl,target_bl,Color.green);
		Debug.DrawLine(target_tr,target_br,Color.green);
		Debug.DrawLine(target_bl,target_br,Color.green);
	}
}
