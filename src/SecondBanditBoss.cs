/*
 * A boss Bandit with two Spine skeletons. childSkeleton_1 plays the driving, anger and hit
 * animations, and childSkeleton_2 plays the fall and stun animations once BossGetOut swaps the
 * two. A click counts only after BossGetOut has finished and set canClick. The click raises the
 * boss count, turns off the collider and runs the seize sequence ending in CollectionMove.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;

public class SecondBanditBoss : Bandit {
    public SkeletonAnimation childSkeleton_1;
    public SkeletonAnimation childSkeleton_2;

    /// <summary>
    /// Stays false until BossGetOut finishes; a click clears it again, so the boss can be seized
    /// once.
    /// </summary>
    bool canClick;

    public Transform fallPosition;

    void Start () {
        BanditStart();
        DinosaurDrive();
        UIEventListener.Get(gameObject).onClick += delegate (GameObject go) {
            if (canClick) {
                DinosaurPolice._instance.DinosaurHappy();
                canClick = false;
                GetComponent<Collider2D>().enabled = false;
                App.MgrTool.TweenShake(childObject, 0);
                App.MgrData.bossNumber++;
                StartCoroutine(BeSeized());
            }
        };
    }

    public void DinosaurDrive() {
        childSkeleton_1.state.SetAnimation(0, "kaiche", true);
    }

    /// <summary>
    /// The anger and hit animations play once, then Invoke returns to the driving loop after 2 s or
    /// 0.96 s.
    /// </summary>
    public void DinosaurAnger() {
        childSkeleton_1.state.SetAnimation(0, "kaicheshengqi", false);
        Invoke("DinosaurDrive", 2f);
    }

    public void DinosaurBeHit() {
        childSkeleton_1.state.SetAnimation(0, "beizhuang", false);
        Invoke("DinosaurDrive", 0.96f);
    }

    /// <summary>
    /// The boss is reparented under fallPosition and tweened to zero over 0.8 s. Meanwhile
    /// childObject rises 1 unit in 0.4 s, drops 1 unit in 0.3 s and settles in 0.1 s, so clicks
    /// open after that same 0.8 s.
    /// </summary>
    public IEnumerator BossGetOut() {
        childSkeleton_1.gameObject.SetActive(false);
        childSkeleton_2.gameObject.SetActive(true);
        transform.SetParent(fallPosition);
        childSkeleton_2.state.SetAnimation(0, "zhuangfei", fallPosition);
        iTween.MoveBy(childObject, iTween.Hash("y", 1f, "time", 0.4f, "easeType", iTween.EaseType.easeOutQuad));
        MyTween.PositionPlay(gameObject, 0.8f, Vector3.zero, UITweener.Method.EaseIn, UITweener.Style.Once, 0);
        yield return new WaitForSeconds(0.4f);
        childSkeleton_2.state.SetAnimation(0, "yun2", true);
        iTween.MoveBy(childObject, iTween.Hash("y", -1f, "time", 0.3f, "easeType", iTween.EaseType.easeInCubic));
        yield return new WaitForSeconds(0.3f);
        MyTween.PositionPlay(childObject, 0.1f, Vector3.zero, UITweener.Method.EaseInOut, UITweener.Style.Once, 0);
        childSkeleton_2.GetComponent<MeshRenderer>().sortingOrder = 150;
        yield return new WaitForSeconds(0.1f);
        canClick = true;
    }

    IEnumerator BeSeized() {
        // Detaching from fallPosition lets the upward tween of one unit over 0.2 s run in world
        // space before the handcuffs and CollectionMove.
        transform.SetParent(null);
        TweenPosition.Begin(gameObject, 0.2f, transform.localPosition + new Vector3(0, 1, 0));
        childSkeleton_2.state.SetAnimation(0, "yun1", true);
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(HandcuffsShow());
        yield return new WaitForSeconds(0.6f);
        childSkeleton_2.state.SetAnimation(0, "zhuangfei", true);
        StartCoroutine(CollectionMove(8000));
    }
}
