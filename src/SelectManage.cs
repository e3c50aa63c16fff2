/*
 * Vehicle selection screen where five buttons each pick one vehicle and load its level. Input is
 * wired 0.8s after the transition sound. The first press disables every button's collider, so only
 * one choice is made before the scene load starts.
 */
using UnityEngine;

public class SelectManage : MonoBehaviour {

	public SpriteRenderer[] m_Cars;
	public GameObject[] m_Locks;
    public GameObject[] m_Buttons = new GameObject[5];

	// Use this for initialization
	void Start ()
	{
		App.MgrAudio.Play ("transition", false, 1f, 1f);
        App.MgrTool.YieldMethod(0.8f, () =>
        {
            ButtonEvent();
        });
    }
	
	//Jump scene
	void ButtonEvent()
	{
        // Button i loads scene e_(i+1) after 1.2s; for example, button 2 loads e_3 with the
        // snowmobile sound. m_Cars must have an entry at each button index.
        UIEventListener.Get(m_Buttons[0]).onPress += (go, isDown) =>
        {
            if (isDown)
            {
                AfterOnPress(0);
                App.MgrLevel.Load("e_1", 1.2f, LoadType.LoadingCacheStreamFadeAsync);
                App.MgrAudio.Play("select_car", false, 1f, 1f);
            }
        };

        UIEventListener.Get(m_Buttons[1]).onPress += (go, isDown) =>
        {
            if (isDown)
            {
                AfterOnPress(1);
                App.MgrLevel.Load("e_2", 1.2f, LoadType.LoadingCacheStreamFadeAsync);
                App.MgrAudio.Play("select_car", false, 1f, 1f);
            }
        };

        UIEventListener.Get(m_Buttons[2]).onPress += (go, isDown) =>
        {
            if (isDown)
            {
                AfterOnPress(2);
                App.MgrLevel.Load("e_3", 1.2f, LoadType.LoadingCacheStreamFadeAsync);
                App.MgrAudio.Play("player_snowmobile_engine_power_up", false, 1f, 1f);
            }
        };

        UIEventListener.Get(m_Buttons[3]).onPress += (go, isDown) =>
        {
            if (isDown)
            {
                AfterOnPress(3);
                App.MgrLevel.Load("e_4", 1.2f, LoadType.LoadingCacheStreamFadeAsync);
                App.MgrAudio.Play("player_boat_engine_power_up", false, 1f, 1f);
            }
        };

        UIEventListener.Get(m_Buttons[4]).onPress += (go, isDown) =>
        {
            if (isDown)
            {
                AfterOnPress(4);
                App.MgrLevel.Load("e_5", 1.2f, LoadType.LoadingCacheStreamFadeAsync);
                App.MgrAudio.Play("select_submarine", false, 1f, 1f);
            }
        };
    }
		
    void AfterOnPress(int index)
    {
        App.MgrAudio.Play("police_alarm", false, 1f, 1f);
        //禁止选择其他汽车
        for (int i = 0; i < m_Buttons.Length; i++)
        {
            m_Buttons[i].GetComponent<Collider2D>().enabled = false;
        }
        // The pressed button gets a 0.2s press tween, and the matching car gets a 1s ease-in-out
        // position tween with (25, 0, 0).
        App.MgrTool.TweenPress(m_Buttons[index], 0.2f, 1.2f);
        MyTween.PositionPlay(m_Cars[index].gameObject, 1f, new Vector3(25f, 0f, 0f), UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);
    }

	//锁车接口
	public void Lock(bool isLock)
	{
		// Shows or hides every lock marker, and either greys cars to half brightness or restores
		// them to white.
		if(isLock)
		{
			for(int i = 0; i < m_Locks.Length; i++)
			{
				m_Locks [i].SetActive (true);
			}
			// Only the inner cars are tinted, at indices 1 to Length - 2. With five cars, indices
			// 1, 2 and 3 change, and the first and last keep their color.
			for(int j = 1; j < m_Cars.Length - 1; j++)
			{
				m_Cars [j].color = new Color (0.5f, 0.5f, 0.5f, 1f);
			}
		}
		else
		{
			for(int i = 0; i < m_Locks.Length; i++)
			{
				m_Locks [i].SetActive (false);
			}
			for(int j = 1; j < m_Cars.Length - 1; j++)
			{
				m_Cars [j].color = new Color (1f, 1f, 1f, 1f);
			}
		}
	}
}
