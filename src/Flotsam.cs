/*
 * Makes a floating item react to the first press. A Ring is pulled into the object named
 * "Package", with a particle burst, an award sound and a spawned effect, and then destroyed. A
 * Wood item is tossed up, splashes down and settles, after which it can be pressed again. On press
 * the collider is turned off, so only one press acts at a time.
 */
using System.Collections;
using UnityEngine;

public class Flotsam : MonoBehaviour
{
    public FlotsamType _FlotsamType;
    public GameObject childObject;

    private Transform carPackage;

    public GameObject effect;
    public ParticleSystem _PS;

    void Start()
    {
        UIEventListener.Get(gameObject).onPress  += delegate (GameObject go, bool isDown)
        {
            if (isDown)
            {
                // With the collider disabled, further presses cannot start a second coroutine
                // until UpMove turns it back on. CollectionMove never turns it back on.
                gameObject.GetComponent<Collider2D>().enabled = false;
                if (_FlotsamType == FlotsamType.Ring)
                {
                    App.MgrAudio.MultPlay("water_battle");
                    // The package is looked up by name at press time, and it must exist for the
                    // parenting and the effect below.
                    carPackage = GameObject.Find("Package").transform;
                    StartCoroutine(CollectionMove());
                }
                else if (_FlotsamType == FlotsamType.Wood)
                {
                    StartCoroutine(UpMove());
                }
            }
        };
    }

    /// <summary>
    /// Timeline: the child snaps to the origin in 0.1 s. At 0.2 s the item is parented to the
    /// package and eases to its origin over 1 s. Meanwhile the child rises 5 units in 0.5 s and
    /// falls 4.5 units in 0.5 s, a net lift of 0.5. The award plays at 1.2 s, and the item is
    /// destroyed at 4.2 s.
    /// </summary>
    IEnumerator CollectionMove()
    {
        TweenPosition.Begin(childObject, 0.1f,new Vector2(0f,0f));
        yield return new WaitForSeconds(0.2f);
        _PS.Play();
        transform.SetParent(carPackage);
        iTween.MoveBy(childObject, iTween.Hash("y",5f, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
        MyTween.PositionPlay(gameObject, 1f, Vector3.zero, UITweener.Method.EaseIn, UITweener.Style.Once,0f);
        yield return new WaitForSeconds(0.5f);
        iTween.MoveBy(childObject, iTween.Hash("y", -4.5, "time", 0.5f, "easeType", iTween.EaseType.easeInCubic));
        // The sorting order is raised before landing so the item draws in front at the end of its
        // fall.
        childObject.GetComponent<SpriteRenderer>().sortingOrder = 100;
        yield return new WaitForSeconds(0.5f);
        App.MgrAudio.MultPlay("get_award", 1f, 1.0f);
        // The effect is parented to the package so it moves with it, and it is destroyed together
        // with this object after 3 s.
        GameObject saveEffect = Instantiate(effect, carPackage.transform.position,Quaternion.identity);
        saveEffect.transform.SetParent(carPackage);
        yield return new WaitForSeconds(3f);
        Destroy(saveEffect);
        Destroy(gameObject);
    }

    /// <summary>
    /// Timeline: the child rises toward (0, 4) by 0.6 s and starts down toward (0, -0.5). The
    /// splash plays at 1.1 s, before that 0.7 s tween ends. At 1.3 s the child is retargeted to (0,
    /// -0.1).
    /// </summary>
    IEnumerator UpMove()
    {
       TweenPosition.Begin(childObject, 0.1f, new Vector2(0f, 0f));

       yield return new WaitForSeconds(0.1f);

       MyTween.PositionPlay(childObject, 0.5f, new Vector2(0f, 4f), UITweener.Method.EaseOut, UITweener.Style.Once, 0f);

       yield return new WaitForSeconds(0.5f);

       MyTween.PositionPlay(childObject, 0.7f, new Vector2(0f, -0.5f), UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);

       yield return new WaitForSeconds(0.5f);

       _PS.Play();
       App.MgrAudio.MultPlay("drop_wood_into_water", 1f, 1.0f);

       yield return new WaitForSeconds(0.2f);

       MyTween.PositionPlay(childObject, 0.2f, new Vector2(0f, -0.1f), UITweener.Method.Linear, UITweener.Style.Once, 0f);

       yield return new WaitForSeconds(0.4f);

       // A ping-pong style tween is started, and the collider is re-enabled so the wood can be
       // pressed again.
       MyTween.PositionPlay(childObject, 1f, new Vector2(0f, 0.1f), UITweener.Method.EaseInOut, UITweener.Style.PingPong, 0f);
       gameObject.GetComponent<Collider2D>().enabled = true;
    }

}
