/*
 * Scrolls each cloud right at speed units per second and wraps it back to minX once it reaches
 * maxX.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
	//云组
	public Transform[] clouds;
	//左右距离
	public float minX,maxX;
	//移动速度
	public float speed = 0.3f;

	void Update ()
	{
		for(int i = 0; i < clouds.Length; i++)
		{
			// On the frame a cloud wraps it is only repositioned, not also moved.
			if(clouds[i].localPosition.x >= maxX)
			{
				clouds[i].localPosition = new Vector3(minX, clouds[i].localPosition.y, clouds[i].localPosition.z);
			}
			else
			{
				clouds[i].localPosition += new Vector3(Time.deltaTime * speed, 0, 0);
			}
		}
	}
}
