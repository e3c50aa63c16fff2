/*
 * Controls the boss bandit, who drives until he is thrown onto fallPosition and can then be
 * clicked to arrest him. Other code is expected to start BossGetOut as a coroutine, since it is
 * the only place canClick turns true; DinosaurAnger and DinosaurBeHit are public reactions that
 * return to driving on a timer. A click after that counts the boss in App.MgrData.bossNumber and
 * runs BeSeized, which ends in the Bandit base CollectionMove.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class FirstBanditBoss : Bandit
{
    public SkeletonAnimation childSkeleton;


    /// <summary>
    /// False from the start and through driving; set true only at the end of BossGetOut and false
    /// again on the first accepted click.
    /// </summary>
    private bool canClick;
    public Transform fallPosition;
   
    private void Start()
    {
        BanditStart();
        DinosaurDrive();
        UIEventListener.Get(this.gameObject).onClick += (go) =>
        {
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
    /// <summary>
    /// One-shot reactions: each plays its animation and then uses Invoke by method name to resume
    /// "kaiche" after 2 s or 0.96 s, so renaming DinosaurDrive breaks both.
    /// </summary>
    public void DinosaurAnger()
    {
        childSkeleton.state.SetAnimation(0, "kaicheshengqi", false);
        Invoke("DinosaurDrive",2);
    }
    public void DinosaurBeHit()
    {
        childSkeleton.state.SetAnimation(0, "beizhuang", false);
        Invoke("DinosaurDrive", 0.96f);
    }
    public IEnumerator BossGetOut()
    {
        // Reparents to fallPosition and tweens the root to local zero over 0.8 s, landing on that
        // point. Meanwhile the child rises 1 unit in 0.4 s and falls 1 unit in 0.3 s, then is
        // recentered over 0.1 s. That makes 0.8 s in all before the boss can be clicked.
        transform.SetParent(fallPosition);
        childSkeleton.state.SetAnimation(0, "fei2", fallPosition);
        iTween.MoveBy(childObject, iTween.Hash("y", 1, "time", 0.4f, "easeType", iTween.EaseType.easeOutQuad));
        MyTween.PositionPlay(this.gameObject, 0.8f, Vector3.zero, UITweener.Method.EaseIn, UITweener.Style.Once, 0);
        yield return new WaitForSeconds(0.4f);
        childSkeleton.state.SetAnimation(0, "yun2", true);
        iTween.MoveBy(childObject, iTween.Hash("y", -1, "time", 0.3f, "easeType", iTween.EaseType.easeInCubic));
        
        yield return new WaitForSeconds(0.3f);
        MyTween.PositionPlay(childObject, 0.1f, Vector3.zero, UITweener.Method.EaseInOut, UITweener.Style.Once, 0);
        // Sorting order 150 draws the grounded boss above other sprites.
        childSkeleton.GetComponent<MeshRenderer>().sortingOrder = 150;
        yield return new WaitForSeconds(0.1f);
        canClick = true;
    }

    private IEnumerator BeSeized()
    {
        transform.SetParent(null);
        TweenPosition.Begin(gameObject, 0.2f,transform.localPosition+new Vector3(0,1,0) );
        childSkeleton.state.SetAnimation(0,"yundaiji2",true);
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(HandcuffsShow());
        yield return new WaitForSeconds(0.6f);
        // The final flight animation depends on the side of carPackage the boss is on: "fei" at or
        // to its right, "fei2" to its left.
        if(transform.position.x >= carPackage.position.x)
        {
            childSkeleton.state.SetAnimation(0, "fei", true);
        }
        else
        {
            childSkeleton.state.SetAnimation(0, "fei2", true);
        }
        StartCoroutine(CollectionMove(8000));
    }
}
