/*
 * Plays the score screen as one timed sequence in Start and then loads the "select" level. It
 * reads the scene, boss and fry counts from App.MgrData and shows the first badge. It then
 * animates one dinosaur plate per fry, and shows either the boss body with the cage door or a
 * fading boss shadow. Badges are shown in order, so which badge index appears depends on which
 * earlier badges were earned.
 */
using System.Collections;
using UnityEngine;

public class ScoreSceneManages : MonoBehaviour {
    int sceneNum;
    int bossNum;
    int fryNum;

    public GameObject[] badge;
    public DinosaurPlate[] dinosaurPlate;

    public GameObject[] BossBody;
    public GameObject[] BossShadow;
    public GameObject cageDoor;

    IEnumerator Start () {
        sceneNum = App.MgrData.sceneNumber;
        bossNum = App.MgrData.bossNumber;
        fryNum = App.MgrData.fryNumber;

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(BadgeShow(0));
        yield return new WaitForSeconds(1f);
        // With fryNum 3, plates 0, 1 and 2 start 0.2 s apart, then badge 1 appears; fryNum must
        // not exceed the dinosaurPlate length.
        if (fryNum > 0) {
            for (int i = 0; i < fryNum; i++) {
                // sceneNum is used 1-based: sceneNum - 1 indexes the plate tween and the BossBody
                // and BossShadow arrays.
                StartCoroutine(dinosaurPlate[i].PlateTween(sceneNum - 1));
                yield return new WaitForSeconds(0.2f);
            }
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(BadgeShow(1));
            yield return new WaitForSeconds(1f);
        }

        if (bossNum <= 0) {
            MyTween.AlphaPlay(BossShadow[sceneNum - 1], 0.5f, 1f, UITweener.Method.EaseInOut, UITweener.Style.Once, 0);
        } else {
            BossBody[sceneNum - 1].SetActive(true);
            App.MgrAudio.Play("catch_prisoner");
            yield return new WaitForSeconds(1f);
            MyTween.PositionPlay(cageDoor, 1f, Vector2.zero, UITweener.Method.BounceIn, UITweener.Style.Once, 0);
            yield return new WaitForSeconds(1.5f);
            // The boss badge takes the next free slot: index 2 after a fry badge, otherwise index
            // 1.
            if (fryNum > 0) {
                StartCoroutine(BadgeShow(2));
            } else {
                StartCoroutine(BadgeShow(1));
            }
        }
        yield return new WaitForSeconds(2f);
        FireBaseAnalytic.LogEvent("End_Score");
        App.MgrLevel.Load("select", 0f, LoadType.LoadingCacheStreamFadeAsync);
    }

    /// <summary>
    /// Plays the star sound and shows the badge, waits 0.65 s, then over 0.6 s tweens its position
    /// to zero and its scale to 0.235.
    /// </summary>
    IEnumerator BadgeShow(int index) {
        App.MgrAudio.MultPlay("star");
        badge[index].SetActive(true);
        yield return new WaitForSeconds(0.65f);
        MyTween.PositionPlay(badge[index], 0.6f, Vector2.zero, UITweener.Method.EaseInOut, UITweener.Style.Once, 0);
        MyTween.ScalePlay(badge[index], 0.6f, new Vector2(0.235f, 0.235f), UITweener.Method.EaseInOut, UITweener.Style.Once, 0);
    }
}
