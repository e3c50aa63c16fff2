/*
 * Drops a row of dark clouds in front of the police car and clears them again, using three
 * triggers that re-arm each other in a cycle. Entering the show trigger lowers the clouds one
 * after another. Entering the disappear trigger plays the crush sound, lifts every cloud back up,
 * plays the particles and enables the recover trigger. The recover trigger then re-enables the
 * other two. Each trigger switches itself off on entry, so it fires once per pass.
 */
using UnityEngine;
using System.Collections;

public class CloudBarrier : MonoBehaviour {

    public GameObject recoverTrigger;//复位的触发

    public GameObject showTrigger;//显示黑色乌云的触发
    public GameObject disapperaTrigger;//乌云消失的触发
    public GameObject[] barriers;//乌云集合
    public ParticleSystem cloudPS;//云碰撞效果

    // Use this for initialization
    void Start () {
        Collider2DEvent.Get(showTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
            if(other.tag=="Police")
            {
                showTrigger.SetActive(false);
                StartCoroutine(BarrierShow());
            }       
        };
        Collider2DEvent.Get(disapperaTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Police")
            {
                App.MgrAudio.Play("cloud_crush_door", false, 1f, 1f);
                disapperaTrigger.SetActive(false);
                recoverTrigger.SetActive(true);           
                for (int i = 0; i < barriers.Length;i++)
                {
                    // Every cloud goes back to the same local height of 1.2, whatever its index.
                    barriers[i].transform.localPosition = new Vector3(0f,1.2f,0f);
                }
                cloudPS.Play();

            } 
        };
        Collider2DEvent.Get(recoverTrigger).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other) {
            if (other.tag == "Police")
            {
                recoverTrigger.SetActive(false);
                showTrigger.SetActive(true);
                disapperaTrigger.SetActive(true);    
            }
        };
    }
    IEnumerator BarrierShow()
    {
        for(int i=0;i<barriers.Length;i++)
        {
            // Cloud i tweens to local y = -i, so with three clouds they end at 0, -1 and -2.
            // Because the wait equals the 0.2 s tween time, each cloud starts as the previous one
            // lands.
            MyTween.PositionPlay(barriers[i], 0.2f, new Vector2(0f, -i), UITweener.Method.Linear, UITweener.Style.Once, 0f);
            yield return new WaitForSeconds(0.2f);
        }
    }
}
