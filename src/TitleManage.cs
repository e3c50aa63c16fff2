/*
 * Runs the title screen. A police car and a bandit car are driven right by setting their
 * velocities every physics step, and this object follows the police car. A title in the system
 * language is shown, the boss animation and a sound repeat on timers, and the Play button loads
 * the select scene.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class TitleManage : MonoBehaviour
{
    public GameObject m_ChineseTitle, m_EnglishTitle, _JapaneseTitle, _KoreanTitle;
    public GameObject m_Button;
    public Rigidbody2D m_PoliceCar;
    public Transform pCarCOM;
    public Rigidbody2D m_BanditCar;
    public Transform bCarCOM;
    public Spine.Unity.SkeletonAnimation bossSA;
    private float banditCarSpeed;

    void Start()
    {
        // Each marker's localPosition is used as the body's local center of mass, so the markers
        // are expected to be children of their cars.
        m_PoliceCar.centerOfMass = pCarCOM.localPosition;
        m_BanditCar.centerOfMass = bCarCOM.localPosition;

        // 设置Title语言种类
        if (Application.systemLanguage == SystemLanguage.Chinese ||Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            m_ChineseTitle.SetActive(true);
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            _JapaneseTitle.SetActive(true);
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            _KoreanTitle.SetActive(true);
        }
        else
        {
            // Every other system language gets the English title.
            m_EnglishTitle.SetActive(true);
        }

        // 设置恐龙遍历
        InvokeRepeating("BossAnim", 2f, 4f);

        // Play按钮监听
        UIEventListener.Get(m_Button).onClick += (go) =>
        {
            m_Button.GetComponent<Collider2D>().enabled = false;

            App.MgrTool.TweenShake(m_Button, 0f);

            App.MgrLevel.Load("select", 1.2f, LoadType.LoadingCacheStreamFadeAsync);

            App.MgrAudio.Play("press",false, 1f, 1f);
        };

        // 音源初始化
        StartCoroutine(TitleAudiosPlay());

        // 纸币音源间隔播放
        InvokeRepeating("PaperMoneyAudioPlay",4f,4f);
    }

    void FixedUpdate()
    {
        transform.position = new Vector3(m_PoliceCar.transform.position.x + 5f, 0f, -10f);

        m_PoliceCar.velocity = Vector2.right * 18f;

        // The bandit's speed swings between 16 and 20 over a 4 s period: at t = 1 s it is 16 and
        // at t = 3 s it is 20. The bandit therefore falls back by up to 8/π ≈ 2.5 units against
        // the police car and catches up each period. Assigning the velocity also zeroes vertical
        // speed every step.
        banditCarSpeed = 18f - Mathf.Sin(Mathf.PI * Time.fixedTime / 2f) * 2f;
        m_BanditCar.velocity = Vector2.right * banditCarSpeed;

    }

    void BossAnim()
    {
        bossSA.state.SetAnimation(0, "kaicheshengqi", false);
        bossSA.state.AddAnimation(0, "kaiche", true, 0);
    }

    // 声音播放序列
    IEnumerator TitleAudiosPlay()
    {
        App.MgrAudio.Play("bgm_logo", true, 1f, 1f);
        App.MgrAudio.Play("logo",false, 1f, 1f);
        App.MgrAudio.Play("home_alarm",false, 1f, 1f);
        yield return new WaitForSeconds(1.6f);
        App.MgrAudio.Play("play_button",false, 1f, 1f);
    }

    void PaperMoneyAudioPlay()
    {
        App.MgrAudio.Play("home_paper", false, 1f, 1f);
    }
}
