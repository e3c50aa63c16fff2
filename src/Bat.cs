/*
 * A bat drifts around its spawn point in random legs, starts its Spine animation after delay
 * seconds, and squeaks at random intervals while it is visible.
 */
using UnityEngine;
using System.Collections;

public class Bat : MonoBehaviour 
{
	public Spine.Unity.SkeletonAnimation _sa;		//动画播放组件
	public float delay;								//延迟开启动画播放

	private Vector2 startPoint;						//飞行起点
	private Vector2 targetPoint;					//飞行终点
	private float dis;								//飞行距离
	private float duration;							//飞行耗时

	void Start () 
	{
		startPoint = transform.position;
		StartCoroutine(BatMove());
		App.MgrTool.YieldMethod(delay,delegate() 
        {
           _sa.enabled = true;
        });
	}

	IEnumerator BatMove ()
	{
		yield return new WaitForSeconds(Random.Range(0.5f,1.5f));
		
		// Targets are taken around the starting point, not the current position, so the bat stays
		// within 3 units of where it spawned.
		targetPoint = startPoint + new Vector2(Random.Range(-3f,3f),Random.Range(-3f,3f));
		dis = Vector2.Distance(transform.position,targetPoint);
		// The flight runs at 1 unit per second, e.g. a 2.5 unit leg takes 2.5 s.
		duration = dis/1f;
		
		MyTween.PositionPlay(gameObject,duration,targetPoint,UITweener.Method.EaseInOut,UITweener.Style.Once,0);
		
		yield return new WaitForSeconds(duration);
		
		// Starts a fresh coroutine for the next leg after a random 0.5 to 1.5 s pause, looping for
		// the bat's whole life.
		StartCoroutine(BatMove());
	}

	private void OnBecameVisible()
	{
		// The repeat interval is drawn once each time the bat becomes visible, between 2 and 3.5
		// seconds.
		InvokeRepeating("AudioPlay",0,Random.Range(2,3.5f));
	}
	
	private void AudioPlay()
	{
		App.MgrAudio.MultPlay("bat_"+Random.Range(1,4),1,1);
	}
	
	private void OnBecameInvisible()
	{
		CancelInvoke("AudioPlay");
	}
}
