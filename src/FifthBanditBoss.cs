/*
 * The boss bandit, built on Bandit; BanditStart, childObject, HandcuffsShow and CollectionMove are
 * not defined here, so they are inherited. It drives with a first skeleton. BossGetOut swaps to a
 * second skeleton, drops the bag onto fallPosition, moves the boss up and starts a breathing bob,
 * and only then allows a tap. One tap makes the dinosaur happy, shakes the boss, counts it in
 * bossNumber and runs BeSeized.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class FifthBanditBoss : Bandit {

    public SkeletonAnimation childSkeleton_1;
    public SkeletonAnimation childSkeleton_2;
    /// <summary>
    /// Stays false until BossGetOut finishes, so earlier taps are ignored.
    /// </summary>
    private bool canClick;//主线完成过程中防止点击
    public Transform fallPosition;//掉落背包的位置

	void Start ()
    {

        BanditStart();

        DinosaurDrive();

        UIEventListener.Get(gameObject).onClick += delegate(GameObject go) {
            if (canClick)
            {
                DinosaurPolice._instance.DinosaurHappy();
                canClick = false;
                // Both the collider and canClick are turned off, so bossNumber rises only once per
                // boss.
                GetComponent<Collider2D>().enabled = false;
                App.MgrTool.TweenShake(childObject, 0f);
                App.MgrData.bossNumber++;
                StartCoroutine(BeSeized());
            }
        };
    }

    #region 随机开车动画

    public void DinosaurDrive()
    {
        childSkeleton_1.state.SetAnimation(0, "kaiche", true);
    }

    public void DinosaurAnger()
    {
        childSkeleton_1.state.SetAnimation(0, "kaicheshengqi", false);

        //时长
        Invoke("DinosaurDrive", 2f);

    }

    public void DinosaurBeHit()
    {
        childSkeleton_1.state.SetAnimation(0, "beizhuang", false);

        //时长
        Invoke("DinosaurDrive", 0.96f);

    }
    #endregion

    //老大发出背包动画下车
    public IEnumerator BossGetOut()
    {
        childSkeleton_1.gameObject.SetActive(false);
        childSkeleton_2.gameObject.SetActive(true);

        // SetParent keeps the world position, so the 0.8 s tween to local zero brings the boss
        // onto fallPosition.
        gameObject.transform.SetParent(fallPosition);
        childSkeleton_2.state.SetAnimation(0, "fudaiji", fallPosition);

        //背包落下
        iTween.MoveBy(childObject, iTween.Hash("y", 1f, "time", 0.4f, "easeType", iTween.EaseType.easeOutQuad));
        MyTween.PositionPlay(gameObject, 0.8f, Vector3.zero, UITweener.Method.EaseIn, UITweener.Style.Once, 0f);

        yield return new WaitForSeconds(0.4f);
        //背包状态切换动画
        childSkeleton_2.state.SetAnimation(0, "fudaiji", true);
        iTween.MoveBy(childObject, iTween.Hash("y", -1f, "time", 0.3f, "easeType", iTween.EaseType.easeInCubic));

        yield return new WaitForSeconds(0.3f);
        //背带显示，危机显示切换
        MyTween.PositionPlay(childObject, 0.1f, Vector3.zero, UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);
        // Sorting order 128 draws the second skeleton in front of the scene sprites.
        childSkeleton_2.GetComponent<MeshRenderer>().sortingOrder = 128;

        yield return new WaitForSeconds(0.1f);
        //移动到画面右侧
        MyTween.PositionPlay(gameObject, 2f, new Vector2(1, 8.1f), UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);

        yield return new WaitForSeconds(2f);
        //呼吸抖动
        MyTween.PositionPlay(gameObject, 1, new Vector2(1, 7.9f), UITweener.Method.EaseInOut, UITweener.Style.PingPong, 0f);

        canClick = true;
    }


    //执行捕获动作，调用时执行开心暗语
    IEnumerator BeSeized()
    {
        // Unparenting makes the local position a world position, so the next tween lifts the boss
        // 1 unit in world space.
        gameObject.transform.SetParent(null);
        TweenPosition.Begin(gameObject, 0.2f, transform.localPosition + new Vector3(0, 1f, 0));
        childSkeleton_2.state.SetAnimation(0, "fudaiji", true);
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(HandcuffsShow());
        // The collection starts 0.8 s after the capture began, 0.6 s after the handcuffs.
        yield return new WaitForSeconds(0.6f);
        childSkeleton_2.state.SetAnimation(0, "fudaiji", true); 
        StartCoroutine(CollectionMove(1000));

    }
}
