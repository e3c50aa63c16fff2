/*
 * A box the player taps once. The tap makes the dinosaur happy, pulses the box, shows its lid and
 * sends the coins to the bag 0.1 s apart.
 */
using UnityEngine;
using System.Collections;

public class CoinBox : MonoBehaviour {

    public Coin[] myCoins;//金币集合
    public GameObject boxHead;//盒子上盖

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(gameObject).onPress += delegate(GameObject go, bool isDown) {
            if (isDown)
            {
                //角色开心动画
                DinosaurPolice._instance.DinosaurHappy();
                App.MgrAudio.MultPlay("wood_metal_box", 1f, 1f);
                // The collider is turned off on the first press, so a second tap never reaches
                // this handler.
                gameObject.GetComponent<Collider2D>().enabled = false;
                App.MgrTool.TweenPress(gameObject, 0.2f, 1.2f);
                boxHead.SetActive(true);

                StartCoroutine(CoinCollectionMove());
            }
        };
    }

    

    IEnumerator CoinCollectionMove()
    {
        for (int i = 0; i < myCoins.Length; i++)
        {
            // The coroutine is owned by this box and not by the coin, so it survives the coin's
            // SetActive(false).
            StartCoroutine(myCoins[i].CoinMove());
            yield return new WaitForSeconds(0.1f);
        }
    }


}
