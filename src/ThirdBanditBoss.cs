/*
 * Drives the boss of the third scene. It idles on a looping Spine animation, falls into place
 * through BossGetOut, and only then accepts the click that starts the arrest. DinosaurAnger and
 * DinosaurBeHit play a one-shot reaction and schedule DinosaurDrive to restore the loop.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class ThirdBanditBoss : Bandit
{
    public Spine.Unity.SkeletonAnimation childSkeleton_1;
    public Spine.Unity.SkeletonAnimation childSkeleton_2;

    private bool canClick;

    public Transform fallPosition;

    void Start()
    {
        BanditStart();

        DinosaurDrive();

        UIEventListener.Get(gameObject).onClick += (go) =>
        {
            // canClick stays false until BossGetOut finishes; clearing it here and disabling the
            // collider lets the arrest start only once.
            if (canClick)
            {
                DinosaurPolice._instance.DinosaurHappy();
                canClick = false;
                GetComponent<Collider2D>().enabled = false;
                App.MgrTool.TweenShake(childObject, 0f);
                App.MgrData.bossNumber++;

                StartCoroutine(BeSeized());
            }
        }; 
    }

    #region 恐龙类方法
    public void DinosaurDrive()
    {
        childSkeleton_1.state.SetAnimation(0, "kaiche", true);

    }

    public void DinosaurAnger() 
    {
        childSkeleton_1.state.SetAnimation(0, "kaicheshengqi", false);

        Invoke("DinosaurDrive", 2f);
    }

    public void DinosaurBeHit() 
    {             
        childSkeleton_1.state.SetAnimation(0, "beizhuang", false);
        Invoke("DinosaurDrive",0.96f);
    }

    #endregion


    // BOSS进场顺序
    public IEnumerator BossGetOut()
    {
        childSkeleton_1.gameObject.SetActive(false);
        childSkeleton_2.gameObject.SetActive(true);
        // The boss becomes a child of fallPosition and its local position tweens to zero over 0.8
        // s, so it lands on that point, while childObject hops 1 unit up in 0.4 s and back down in
        // 0.3 s.
        transform.SetParent(fallPosition);


        childSkeleton_2.state.SetAnimation(0, "zhuangfei", fallPosition!=null);

        iTween.MoveBy(childObject, iTween.Hash("y", 1f, "time", 0.4f, "easeType", iTween.EaseType.easeOutQuad));     
        MyTween.PositionPlay(gameObject, 0.8f, Vector3.zero, UITweener.Method.EaseIn, UITweener.Style.Once, 0f);        

        yield return new WaitForSeconds(0.4f);
        childSkeleton_2.state.SetAnimation(0, "yun2", true);

        iTween.MoveBy(childObject, iTween.Hash("y", -1f, "time", 0.3f, "easeType", iTween.EaseType.easeInCubic));        
     
        yield return new WaitForSeconds(0.3f);
        MyTween.PositionPlay(childObject, 0.1f, Vector3.zero, UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);
        // At 0.7 s childObject snaps to its local origin and is drawn at sorting order 128; clicks
        // open at 0.8 s, when the fall tween ends.
        childSkeleton_2.GetComponent<MeshRenderer>().sortingOrder = 128;

        yield return new WaitForSeconds(0.1f);
        canClick = true;

    }

    // 被抓动画顺序
    IEnumerator BeSeized()
    {
        // 滑出火车，定义为抓捕位置
        transform.SetParent(null);     
        // With no parent, localPosition equals the world position, so the target is 1 unit
        // straight above where the boss stood.
        TweenPosition.Begin(gameObject, 0.2f, transform.localPosition + new Vector3(0, 1f, 0)); // 跳起来            
        childSkeleton_2.state.SetAnimation(0, "yun1", true);
        yield return new WaitForSeconds(0.2f);
        // BOSS头顶上出现一副手铐
        StartCoroutine(HandcuffsShow());
        // 等待BOSS到达最高处
        yield return new WaitForSeconds(0.6f);
        childSkeleton_2.state.SetAnimation(0, "zhuangfei", true);
        StartCoroutine(CollectionMove(8000));
    }
}
