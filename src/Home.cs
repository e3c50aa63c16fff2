/*
 * Two-step button: the first click unlocks it, swapping the lock sprite for the unlock sprite, and
 * a second click before IE_ReLock fires two seconds later loads _NextLevel. m_PressLock ignores
 * presses and clicks for 0.5 s after each accepted click.
 */
using Prime31;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Home : MonoBehaviour
{
    public GameObject _LockSprite;
    public GameObject _UnlockSprite;
    public string _NextLevel;

    private bool m_PressLock = false;
    private bool m_Lock = true;

    public bool _Lock
    {
        get
        {
            return m_Lock;
        }

        // Setting the property animates over 0.3 s: the sprite for the new state tweens to full
        // scale and alpha and shakes, while the other shrinks to zero and fades out.
        set
        {
            m_Lock = value;
            if(m_Lock)
            {
                TweenScale.Begin(_LockSprite, 0.3f, new Vector3(1f, 1f, 1f));
                TweenAlpha.Begin(_LockSprite, 0.3f, 1f);
                TweenScale.Begin(_UnlockSprite, 0.3f, Vector3.zero);
                TweenAlpha.Begin(_UnlockSprite, 0.3f, 0f);
                App.MgrTool.TweenShake(_LockSprite,0.3f);
            }
            else
            {
                _UnlockSprite.SetActive(true);
                TweenScale.Begin(_UnlockSprite, 0.3f, new Vector3(1f, 1f, 1f));
                TweenAlpha.Begin(_UnlockSprite, 0.3f, 1f);
                TweenScale.Begin(_LockSprite, 0.3f, Vector3.zero);
                TweenAlpha.Begin(_LockSprite, 0.3f, 0f);
                App.MgrTool.TweenShake(_UnlockSprite,0.3f);
            }
        }
    }

    private void Start()
    {
        // The unlock sprite starts at zero scale, so only the lock sprite shows until the first
        // unlock.
        _UnlockSprite.transform.localScale = Vector3.zero;
        Detection.DetectionDeviceModel(gameObject, Detection.DeviceType.Home);
    }

    /// <summary>
    /// Press feedback: the current sprite grows to 1.2 on press-down and returns to 1 on release.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (m_PressLock)
            return;

        if (isDown)
        {
            if (_Lock)
            {
                TweenScale.Begin(_LockSprite, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
            }
            else
            {
                TweenScale.Begin(_UnlockSprite, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
            }
        }
        else
        {
            if (_Lock)
            {
                TweenScale.Begin(_LockSprite, 0.2f, new Vector3(1f, 1f, 1f));
            }
            else
            {
                TweenScale.Begin(_UnlockSprite, 0.2f, new Vector3(1f, 1f, 1f));
            }

        }
    }

    void OnClick()
    {
        if (m_PressLock)
            return;

        m_PressLock = true;
        App.MgrTool.YieldMethod(0.5f, () =>
        {
            m_PressLock = false;
        });
        if (_Lock)
        {
            _Lock = false;
            App.MgrAudio.Play("button_press");
            // Each unlock starts its own two-second relock timer, and the second click does not
            // cancel it.
            StartCoroutine(IE_ReLock());
        }
        else
        {
            App.MgrAudio.Play("button_confirm");
            App.MgrLevel.Load(_NextLevel, 0.3f);
            TweenScale.Begin(_UnlockSprite, 0.2f, new Vector3(1f, 1f, 1f));
        }
    }

    IEnumerator IE_ReLock()
    {
        yield return new WaitForSeconds(2f);
        _Lock = true;
    }
}
