/*
 * Flies one coin into the car's bag. CoinMove re-parents the coin under the scene object named
 * "Package" and moves it to that object's origin over 1 s, while the child sprite arcs up 5 and
 * back down. It then hides the coin, plays the award sound and spawns the effect under the bag.
 * After 3 s it destroys both.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour {

    private GameObject coinChild;
    private Transform carPackage;//背包位置

    public GameObject effect;//获得特效


	public IEnumerator CoinMove () {

        coinChild = transform.GetChild(0).gameObject;
        carPackage = GameObject.Find("Package").transform;

        //对象子集开启
        coinChild.GetComponent<Animator>().enabled = true;

        yield return new WaitForSeconds(0.1f);

        //执飞对象
        transform.SetParent(carPackage);
        iTween.MoveBy(coinChild, iTween.Hash("y", 5f, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuad));
        MyTween.PositionPlay(gameObject, 1f, Vector3.zero, UITweener.Method.EaseIn, UITweener.Style.Once, 0f);
        MyTween.ScalePlay(gameObject, 1f, Vector3.one * 0.8f, UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);

        yield return new WaitForSeconds(0.5f);
        // The rise of 5 and the fall of 5 cancel out, so the child is back on the parent when the
        // flight ends.
        iTween.MoveBy(coinChild, iTween.Hash("y", -5, "time", 0.5f, "easeType", iTween.EaseType.easeInCubic));

        yield return new WaitForSeconds(0.5f);
        App.MgrAudio.MultPlay("get_award", 1f, 1f);
        //删除
        gameObject.SetActive(false);
        GameObject coinEffect = Instantiate(effect, carPackage.transform.position, Quaternion.identity);
        coinEffect.transform.SetParent(carPackage);

        yield return new WaitForSeconds(3f);
        Destroy(coinEffect);
        Destroy(gameObject);
	}
}
