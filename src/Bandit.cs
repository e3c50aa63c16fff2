/*
 * Base class for bandits that are caught and carried into the police car's "Package" transform;
 * BanditStart must run before CollectionMove because it caches that transform. HandcuffsShow
 * detaches the handcuffs, fades them and their child in over 0.2 seconds, eases the child's
 * rotation to zero and fades both out. CollectionMove reparents the bandit to the package and hops
 * childObject up 5 and back down while tweening toward Vector3.zero. It then hides the child,
 * spawns effect at the package, pushes the "Police" body down by force and destroys both after 1
 * second.
 */
using UnityEngine;
using System.Collections;

public class Bandit : MonoBehaviour
{
    public GameObject childObject;
    protected Transform carPackage;

    public GameObject handcuffs;
    public GameObject handcuffsChild;

    public GameObject effect;

    protected void BanditStart()
    {
        carPackage = GameObject.Find("Package").transform;
    }
    protected IEnumerator HandcuffsShow()
    {

        handcuffs.transform.SetParent(null);
        handcuffs.transform.localScale = Vector2.one;


        TweenAlpha.Begin(handcuffs, 0.2f, 1);
        TweenAlpha.Begin(handcuffsChild, 0.2f, 1);

        yield return new WaitForSeconds(0.2f);
        TweenRotation.Begin(handcuffsChild, 0.2f, Quaternion.Euler(0, 0, 0)).method = UITweener.Method.EaseIn;

        yield return new WaitForSeconds(0.2f);
        TweenAlpha.Begin(handcuffs, 0.2f, 0);
        TweenAlpha.Begin(handcuffsChild, 0.2f, 0);
    }

    protected IEnumerator CollectionMove(int force = 8000)
    {

        transform.SetParent(carPackage);

        iTween.MoveBy(childObject, iTween.Hash("y", 5f, "time", 0.6f, "easeType", iTween.EaseType.easeOutQuad));

        MyTween.PositionPlay(gameObject, 1.2f, Vector3.zero, UITweener.Method.EaseIn, UITweener.Style.Once, 0);
        yield return new WaitForSeconds(0.6f);


        iTween.MoveBy(childObject, iTween.Hash("y", -5f, "time", 0.6f, "easeType", iTween.EaseType.easeInCubic));


        // Set during the fall so the sprite draws at sorting order 100.
        childObject.GetComponentInChildren<Renderer>().sortingOrder = 100;

        yield return new WaitForSeconds(0.6f);
        App.MgrAudio.MultPlay("indextouch", 1, 1);
        childObject.SetActive(false);

        GameObject temp = Instantiate(effect, carPackage.transform.position, Quaternion.identity);
        temp.transform.SetParent(carPackage);

        Rigidbody2D carbody = GameObject.FindGameObjectWithTag("Police").GetComponent<Rigidbody2D>();
        carbody.AddForce(Vector2.down * force);
        Destroy(temp, 1f);
        Destroy(gameObject, 1f);
    }

   

}
