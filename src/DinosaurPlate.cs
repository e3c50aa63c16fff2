/*
 * Flips the plate like a card to reveal one dinosaur. X is squashed to 0 in 0.2 s, the sign is
 * swapped for dinosaurs[dinosaurNum] while the plate is edge-on, and the plate scales back.
 * dinosaurNum must be a valid index into dinosaurs.
 */
using UnityEngine;
using System.Collections;

public class DinosaurPlate : MonoBehaviour {

    public GameObject sign;//记号
    public GameObject[] dinosaurs;//恐龙对象

    //记号旋转显示恐龙
    public IEnumerator PlateTween(int dinosaurNum)
    {
        App.MgrAudio.MultPlay("poker", 1f, 1f);

        MyTween.ScalePlay(gameObject, 0.2f, new Vector2(0f, 1f), UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);
        yield return new WaitForSeconds(0.2f);

        sign.SetActive(false);
        dinosaurs[dinosaurNum].SetActive(true);

        MyTween.ScalePlay(gameObject, 0.2f, new Vector2(1f, 1f), UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);

    }
}
