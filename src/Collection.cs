/*
 * Flies a loot item into the car's bag over 1.2 s. After 0.1 s it re-parents under "Package" and
 * tweens to its origin. The child sprite rises 5 in the first half and falls 5 in the second. At
 * the top of the arc the sprite's sorting order goes up so it draws in front of the car. Finally
 * the child is hidden, the award sound and effect play, and both are destroyed 1 s later.
 */
using UnityEngine;
using System.Collections;

public class Collection : MonoBehaviour {

    private GameObject childObject;
    private SpriteRenderer childSprite;//收集物体-子物体显示，靠前显示
    public GameObject effect;//获得特效
    public int afterOrde=100;//收集后层级

	// Use this for initialization
	void Start () {

        // CollectionMove relies on these cached references, so it must not run before Start has.
        childObject = transform.GetChild(0).gameObject;
        childSprite = childObject.GetComponent<SpriteRenderer>();
	}


    public IEnumerator CollectionMove()
    {
        float duration = 1.2f;
        Transform carPackage = GameObject.Find("Package").transform;

        yield return new WaitForSeconds(0.1f);

        transform.SetParent(carPackage);

        iTween.MoveBy(childObject, iTween.Hash("y", 5f, "time", duration * 0.5f, "easeType", iTween.EaseType.easeOutQuad));
        MyTween.PositionPlay(gameObject, duration, Vector3.zero, UITweener.Method.EaseIn, UITweener.Style.Once, 0f);
        // The scale reaches 1 at the midpoint, 0.6 s in.
        TweenScale.Begin(gameObject, duration * 0.5f, Vector3.one);

        yield return new WaitForSeconds(duration * 0.5f);
        // Default 100, applied at the peak of the arc.
        childSprite.sortingOrder = afterOrde;
        iTween.MoveBy(childObject, iTween.Hash("y", -5, "time", duration * 0.5f, "easeType", iTween.EaseType.easeInCubic));

        yield return new WaitForSeconds(duration * 0.5f);
        App.MgrAudio.MultPlay("get_award", 1f, 1f);
        //删除
        childObject.SetActive(false);
        GameObject coinEffect = Instantiate(effect, carPackage.transform.position, Quaternion.identity);
        coinEffect.transform.SetParent(carPackage);
        Destroy(coinEffect, 1f);
        Destroy(gameObject, 1f);

    }
}
