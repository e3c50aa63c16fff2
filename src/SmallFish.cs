/*
 * Swims a fish endlessly to random points within moveLimit of its start at a random speed,
 * flipping its sprite to face the direction of travel.
 */
using UnityEngine;
using System.Collections;

public class SmallFish : MonoBehaviour {

	public Vector2 moveLimit = new Vector2(5f, 1f);
	public Vector2 speedLimit = new Vector2(1.2f, 1.9f);

	Vector3 initialPosition;
	float initialScaleX;

	Vector3 targetPosition;
	float moveSpeed;
	float toTargetDistance;
	float moveTime;

	void Start () 
	{
		initialPosition = transform.localPosition;
		initialScaleX = transform.localScale.x;
		StartCoroutine (FishMove ());
	}

	IEnumerator FishMove()
	{
		//设置目标位置
		targetPosition = initialPosition + new Vector3 (Random.Range(-moveLimit.x, moveLimit.x), Random.Range(-moveLimit.y, moveLimit.y), 0f);
		//设置移动速度
		moveSpeed = Random.Range (speedLimit.x, speedLimit.y);
		//当前位置到目标位置的距离
		toTargetDistance = Vector2.Distance(transform.localPosition, targetPosition);
		//朝向目标位置穿梭的时间
		moveTime = toTargetDistance / moveSpeed;
		//设置朝向
		if(targetPosition.x >= transform.localPosition.x)
		{
			transform.localScale = new Vector2 (-initialScaleX, initialScaleX);
		}
		else
		{
			transform.localScale = new Vector2 (initialScaleX, initialScaleX);
		}
		// Duration is distance over speed: a target 3 units away at speed 1.5 takes 2s. The next
		// leg starts only after that wait, so legs never overlap.
		TweenPosition.Begin (gameObject, moveTime, targetPosition);
		yield return new WaitForSeconds (moveTime);
		StartCoroutine (FishMove ());
	}
}
