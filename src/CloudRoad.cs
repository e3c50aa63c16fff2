/*
 * Makes the road float by moving it up and down on a sine wave below its starting height.
 */
using UnityEngine;

public class CloudRoad : MonoBehaviour {

    public GameObject m_Road;

    private float roadY;//本身初始

    private float speed = 0.6f;//浮沉速度（一秒震动次数
    private float range = 0.3f;//浮动范围

	// Use this for initialization
	void Start () {
        roadY=m_Road.transform.localPosition.y;
	    
	}
	
	// Update is called once per frame
	void Update () {
        // Sin+1 runs from 0 to 2, so y swings between roadY and roadY - 0.3, at 0.6 cycles a
        // second (about 1.67 s per cycle).
        m_Road.transform.localPosition = new Vector3(0f, roadY - range * 0.5f * (Mathf.Sin(2 * Mathf.PI * speed * Time.fixedTime) + 1),0f);
	}
}
