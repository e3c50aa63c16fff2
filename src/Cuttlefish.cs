/*
 * A squid that wanders at 1.3 units a second to random points inside a box of ±moveLimit around
 * its start. When the police car touches it, it sprays ink, angers the dinosaur and, in RunAway,
 * swims off right and down while rotating. About 6 s later it calls FishMove again and re-enables
 * its collider. A looping swim sound plays while the vr object is visible and stops when it is
 * not.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class Cuttlefish : MonoBehaviour {

    public Vector2 moveLimit=new Vector2(5,1);//移动的范围

    private float moveSpeed=1.3f;//鱼游动的速度

    public SkeletonAnimation _SA;
    public ParticleSystem inkPS;//水墨特效

    private bool isFree=true;//是否是自由状态
    private Vector3 initialPosition;
    private float initialScaleX;//原始X轴缩放值
    private Vector3 targetPosition;//目标位置
    private float toTargetDistance;//距离目标的距离
    private float moveTime;//移动的时间

    private Vector3 runPos;//逃跑位置
    public GameObject vr;//视野区域
    private string audioName;//音效播放名称及停止名称

	// Use this for initialization
	void Start () {

        initialPosition = transform.localPosition;
        initialScaleX = transform.localScale.x;

        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Police")
            {
                App.MgrAudio.MultPlay("underwater_inkfish_gush", 1f, 1f);
                DinosaurPolice._instance.DinosaurAnger();
                //冲刺效果
                gameObject.GetComponent<Collider2D>().enabled = false;
                inkPS.Play();
                // FishMove checks this flag before chaining its next move, so chaining stops once
                // the squid has been touched.
                isFree = false;
                StartCoroutine(RunAway());
            }
        };

        StartCoroutine(FishMove());
        AudioEvent();
	}



    IEnumerator FishMove()
    {       
        //获取随机点的位置并计算移动几个时间
        targetPosition = initialPosition + new Vector3(Random.Range(-moveLimit.x, moveLimit.x), Random.Range(-moveLimit.y, moveLimit.y), 0);    
        toTargetDistance = Vector2.Distance(transform.localPosition, targetPosition);//两点间距离的计算
        // For example a 2.6 unit hop takes 2 s. The long trip home after fleeing takes much longer
        // at the same speed.
        moveTime = toTargetDistance / moveSpeed;//速度的计算=距离/时间============> 得出时间=距离/速度

        //判断方向,并走路移动
        TweenPosition.Begin(gameObject, moveTime, targetPosition).method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(moveTime);

        //进行下一次移动
        if (isFree)
        {
            StartCoroutine(FishMove());
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        // The wire box is 2 × moveLimit wide, centred on the current world position.
        Gizmos.DrawWireCube(transform.position, moveLimit * 2);
    }

    IEnumerator RunAway()
    {
        runPos = transform.localPosition;

        _SA.state.SetAnimation(0,"animation",true);

        // Over 2 s it moves to 13 right and 1 down of where it was hit, while turning to -110
        // degrees over 2.5 s.
        TweenPosition.Begin(gameObject, 2, runPos+new Vector3(13, -1, 0)).method = UITweener.Method.EaseInOut;
        TweenRotation.Begin(gameObject, 2.5f, Quaternion.Euler(0, 0, -110)).method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(2);
        // The second leg replaces the first and runs 3 s to (30, -20) from the hit point. The
        // waits after it add up to 4 s, so it completes before FishMove starts.
        TweenPosition.Begin(gameObject, 3, runPos + new Vector3(30, -20, 0)).method = UITweener.Method.Linear;
        yield return new WaitForSeconds(1f);
        inkPS.Stop();

        //再次循环
        yield return new WaitForSeconds(3f);
        isFree = true;
        StartCoroutine(FishMove());
        gameObject.GetComponent<Collider2D>().enabled = true;
        // The angle is reset to -1 degree, not 0.
        transform.localRotation = Quaternion.Euler(0f, 0f, -1);//还原角度
    }


    //声音事件
    void AudioEvent()
    {
        //播放声音
        VisibleEvent.Get(vr).Event_BecameVisible += delegate {
            // The int overload picks clip 1 to 5. The name is kept so the invisible handler stops
            // the same clip.
            audioName = "underwater_inkfish_swimming_" + Random.Range(1, 6);
            App.MgrAudio.Play(audioName, true, 1f, 1f);
        };
        //移除声音
        VisibleEvent.Get(vr).Event_BecameInvisible += delegate {
            App.MgrAudio.Stop(audioName);
        };
    }
}
