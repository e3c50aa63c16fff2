/*
 * Drives a boss bandit through three stages: driving, thrown out and clickable, then captured.
 * Clicks are ignored until BossGetOut, started by some other component as a coroutine, lands the
 * boss at fallPosition and sets canClick. One click then increments the boss count and sends the
 * boss through the inherited handcuff and collection routines. DinosaurAnger and DinosaurBeHit
 * play a one-shot clip and return to the driving loop through Invoke by name.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections;

public class FourthBanditBoss : Bandit
{
    public SkeletonAnimation childSkeleton;
    private bool canClick;

    public Transform fallPosition;

    void Start()
    {
        BanditStart();
        DinosaurDrive();

        UIEventListener.Get(gameObject).onClick += delegate (GameObject go)
        {
            // Clearing canClick and disabling the collider both stop a second click from counting
            // the boss twice.
            if (canClick)
            {
                DinosaurPolice._instance.DinosaurHappy();
                canClick = false;
                GetComponent<Collider2D>().enabled = false;
                App.MgrTool.TweenShake(childObject);
                App.MgrData.bossNumber++;
                StartCoroutine(BeSeized());
            }
        };
    }

    public void DinosaurDrive()
    {
        childSkeleton.state.SetAnimation(0, "kaiche", true);
    }

    public void DinosaurAnger()
    {
        childSkeleton.state.SetAnimation(0, "kaicheshengqi", false);
        // After 2 s the driving loop is restarted by method name, so renaming DinosaurDrive would
        // silently break this.
        this.Invoke("DinosaurDrive",2f);
    }

    public void DinosaurBeHit()
    {
        childSkeleton.state.SetAnimation(0, "beizhuang", false);
        this.Invoke("DinosaurDrive", 0.96f);
    }

    public IEnumerator BossGetOut()
    {
        transform.SetParent(fallPosition);
        childSkeleton.state.SetAnimation(0, "fei2", fallPosition);
        iTween.MoveBy(childObject, iTween.Hash("y", 1f, "time", 0.4f, "easeType", iTween.EaseType.easeOutQuad));
        // The boss is reparented to fallPosition and eased to local zero over 0.8 s. The child
        // hops up 1 and back down 1 in 0.7 s, a net of 0, and is then snapped to its own origin.
        MyTween.PositionPlay(gameObject, 0.8f, Vector3.zero, UITweener.Method.EaseIn, UITweener.Style.Once, 0f);
        yield return new WaitForSeconds(0.4f);
        childSkeleton.state.SetAnimation(0, "yun", true);
        iTween.MoveBy(childObject, iTween.Hash("y", -1f, "time", 0.3f, "easeType", iTween.EaseType.easeInCubic));
        yield return new WaitForSeconds(0.3f);
        MyTween.PositionPlay(childObject, 0.1f, Vector3.zero, UITweener.Method.EaseInOut, UITweener.Style.Once,0f);
        childSkeleton.GetComponent<MeshRenderer>().sortingOrder = 150;
        yield return new WaitForSeconds(0.1f);
        canClick = true;
    }

    IEnumerator BeSeized()
    {
        transform.SetParent(null);
        TweenPosition.Begin(gameObject, 0.2f, transform.localPosition + new Vector3(0f, 1f, 0f));
        childSkeleton.state.SetAnimation(0, "yun", true);
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(HandcuffsShow());
        yield return new WaitForSeconds(0.6f);
        // The flying clip depends on which side of carPackage the boss is on: at or to its right
        // plays "fei", and to its left plays "fei2".
        if (transform.position.x >= carPackage.position.x)
        {
            childSkeleton.state.SetAnimation(0, "fei", true);
        }
        else
        {
            childSkeleton.state.SetAnimation(0, "fei2", true);
        }
        StartCoroutine(CollectionMove(4000));
    }
}
