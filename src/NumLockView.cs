/*
 * Addition quiz shown before an action. It picks a sum and two wrong answers and places them on
 * three buttons in random order. The callback from Init runs only after the correct button is
 * released. A wrong press shakes the view and destroys it, and the close button destroys it too,
 * in both cases without calling the callback.
 */
using System.Collections;
using UnityEngine;

public class NumLockView : MonoBehaviour
{
    public GameObject _Close;

    public UILabel _AddNum1;
    public UILabel _AddNum2;

    public Transform _QuePos;

    public GameObject _HiEn;
    public GameObject _HiCn;
    public GameObject _HiJa;
    public GameObject _HiKo;

    public GameObject[] _Anses;
    public UILabel[] _AnsNums;

    private System.Action m_PassedHandle;

    /// <summary>
    /// Index into _Anses and _AnsNums of the correct answer, from 0 to 2.
    /// </summary>
    private int m_TrueAnsID;

    private Animator m_Anim;

    private void Start()
    {
        InitData();
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            _HiCn.SetActive(true);
            _HiEn.SetActive(false);
            _HiJa.SetActive(false);
            _HiKo.SetActive(false);
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            _HiCn.SetActive(false);
            _HiEn.SetActive(false);
            _HiJa.SetActive(true);
            _HiKo.SetActive(false);

        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            _HiCn.SetActive(false);
            _HiEn.SetActive(false);
            _HiJa.SetActive(false);
            _HiKo.SetActive(true);
            

        }
        else
        {
            _HiCn.SetActive(false);
            _HiEn.SetActive(true);
            _HiJa.SetActive(false);
            _HiKo.SetActive(false);
            
        }
        m_Anim = GetComponent<Animator>();

        UIEventListener.Get(_Close).onPress += (go, isDown) =>
        {
            if (isDown)
            {
                Destroy(gameObject);
            }
        };

        foreach (var ans in _Anses)
        {
            UIEventListener.Get(ans).onPress += OnAnsPress;
        }
    }

    private void InitData()
    {
        // Random.Range with ints excludes the upper bound, so num1 is 10 to 20 and num2 is 1 to
        // 10.
        var num1 = Random.Range(10, 21);
        var num2 = Random.Range(1, 11);

        var ans1 = num1 + num2;

        // Offsets are in -5..5, never 0 and never equal to each other, so all three answers
        // differ. Example: 12 + 7 = 19, and offsets -3 and 4 give 16 and 23.
        var diff1 = RandomExcept(-5, 6, 0);
        var diff2 = RandomExcept(-5, 6, 0, diff1);

        var ans2 = ans1 + diff1;
        var ans3 = ans1 + diff2;

        m_TrueAnsID = Random.Range(0, 3);

        var anotherTrue1 = RandomExcept(0, 3, m_TrueAnsID);
        // Assumes exactly three answer labels: the indices 0+1+2 sum to 3, so the remaining slot
        // is 3 minus the other two. For example, a true index of 2 and another of 0 leave 1.
        var anotherTrue2 = _AnsNums.Length - m_TrueAnsID - anotherTrue1;

        _AddNum1.text = num1.ToString();
        _AddNum2.text = num2.ToString();

        _AnsNums[m_TrueAnsID].text = ans1.ToString();
        _AnsNums[anotherTrue1].text = ans2.ToString();
        _AnsNums[anotherTrue2].text = ans3.ToString();
    }

    void OnAnsPress(GameObject go, bool isDown)
    {
        if (isDown)
        {
            TweenPress(go);
            // A wrong answer fails on press-down; the correct one acts only on release.
            if (go != _Anses[m_TrueAnsID])
            {
                m_Anim.Play("Shake");
                Destroy(gameObject, 0.6f);
            }
        }
        else
        {
            if (go == _Anses[m_TrueAnsID])
            {
                TweenPosition.Begin(go, 0.3f, _QuePos.localPosition);
                if (m_PassedHandle != null)
                {
                    // The callback runs from this object's coroutine at 0.5 s, before the 0.6 s
                    // Destroy stops that coroutine, so keep the delay shorter than the destroy
                    // time.
                    YieldMethod(() => m_PassedHandle(), 0.5f);
                }

                Destroy(gameObject, 0.6f);
            }
        }

    }

    public void YieldMethod(System.Action method, float yieldTime)
    {
        StartCoroutine(IE_YieldMethod(method, yieldTime));
    }

    IEnumerator IE_YieldMethod(System.Action method, float yieldTime)
    {
        yield return new WaitForSeconds(yieldTime);
        if (method != null)
        {
            method();
        }
    }

    /// <summary>
    /// Scales up by the factor to, then after 0.1 s tweens back to the scale captured at the call.
    /// </summary>
    public void TweenPress(GameObject gameObject, float duration = 0.2f, float to = 1.2f)
    {
        var startScale = gameObject.transform.localScale;
        TweenScale.Begin(gameObject, duration, startScale * to);
        YieldMethod(()=>
        {
            TweenScale.Begin(gameObject, duration, startScale);
        }, 0.1f);
    }

    /// <summary>
    /// Rerolls recursively until the value is not excluded, so the range [min, max) must contain at
    /// least one allowed value.
    /// </summary>
    private int RandomExcept(int min,int max,int except)
    {
        var ran = Random.Range(min, max);
        if (ran == except)
        {
            return RandomExcept(min,max,except);
        }
        return ran;
    }

    private int RandomExcept(int min, int max, int except1,int except2)
    {
        var ran = Random.Range(min, max);
        if (ran == except1 || ran == except2)
        {
            return RandomExcept(min, max, except1,except2);
        }
        return ran;
    }

    /// <summary>
    /// Must be set before the correct answer is released; if it is null, a correct answer only
    /// closes the view.
    /// </summary>
    public void Init(System.Action _passedHandle)
    {
        m_PassedHandle = _passedHandle;
    }
}
