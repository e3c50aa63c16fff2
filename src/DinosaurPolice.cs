/*
 * Drives the player's dinosaur animation from a static instance that other scripts call. There are
 * two idle modes, wait and drive. Each is a base loop plus a filler animation repeated with
 * InvokeRepeating. Happy, Anger and BeHit are one-shot reactions: they set isSystem, cancel the
 * fillers and, after a fixed delay, KeepDinosaurAction clears the flag and restores the last idle
 * mode.
 */
using UnityEngine;
using Spine.Unity;

public class DinosaurPolice : MonoBehaviour {

    public SkeletonAnimation _SA;

    public static DinosaurPolice _instance;

    private IdleState idleState;//默认开车待机
    private bool isSystem;//控制方法冲突


	// Use this for initialization
	void Start () {
        // Other scripts use _instance from their event handlers; it stays null until this Start
        // has run.
        _instance = this;
        DinosaurWait();
	}

    public void DinosaurWait()
    {
        // While a reaction plays, mode requests are dropped and idleState is left unchanged, so
        // the reaction ends in the previous mode.
        if (isSystem)
        {
            return;
        }
        idleState = IdleState.Wait;

        CancelInvoke("DinosaurWaitOther");
        CancelInvoke("DinosaurDriveOther");
        _SA.state.SetAnimation(0, "huxi", true);
        // The first filler comes after 4 s, then one every 3 s.
        InvokeRepeating("DinosaurWaitOther", 4, 3);
    }

    void DinosaurWaitOther()
    {
        // 0 to 3. Cases 2 and 3 both play huxizhayan, so it gets half the picks.
        int index = Random.Range(0, 4);

        if (index == 0)
        {
            _SA.state.SetAnimation(0, "changshijiandaiji2", false);
        }
        else if (index == 1)
        {
            _SA.state.SetAnimation(0, "changshijiandengdai", false);
        }
        else if (index == 2)
        {
            _SA.state.SetAnimation(0, "huxizhayan", false);
        }
        else
        {
            _SA.state.SetAnimation(0, "huxizhayan", false);
        }

        // Queued with no delay, so the looping idle resumes as soon as the one-shot ends.
        _SA.state.AddAnimation(0, "huxizhayanyanzhuan", true, 0f);
    }


    public void DinosaurDrive()
    {
        if (isSystem)
        {
            return;
        }
        idleState = IdleState.Drive;

        CancelInvoke("DinosaurWaitOther");
        CancelInvoke("DinosaurDriveOther");
        _SA.state.SetAnimation(0, "kaiche", true);
        // The first blink comes after 3 s, then one every 3 s.
        InvokeRepeating("DinosaurDriveOther", 3, 3);
    }

    void DinosaurDriveOther()
    {
        _SA.state.SetAnimation(0, "kaichezhayan", false);
        _SA.state.AddAnimation(0, "kaiche", true, 0f);
    }


    //开心快乐的动作
    public void DinosaurHappy()
    {
        if (isSystem)
        {
            return;
        }

        isSystem = true;
        CancelInvoke("DinosaurWaitOther");
        CancelInvoke("DinosaurDriveOther");

        string[] soundStr = { "aha_1", "aha_2", "aha_3", "hehehe" };
        App.MgrAudio.RandomPlay(soundStr, false);
        _SA.state.SetAnimation(0, "kaichekaixin", false);
        // Idle is restored after 2 s, the time given to the happy animation.
        Invoke("KeepDinosaurAction", 2f);
    }

    //恐龙生气
    public void DinosaurAnger()
    {
        if (isSystem)
        {
            return;
        }
        isSystem = true;

        CancelInvoke("DinosaurWaitOther");
        CancelInvoke("DinosaurDriveOther");

        App.MgrAudio.Play("a0"+Random.Range(1, 4), false, 1f, 1f);
        _SA.state.SetAnimation(0, "kaicheshengqi", false);
        Invoke("KeepDinosaurAction", 2f);
    }

    //恐龙撞击动作
    public void DinosaurBeHit()
    {
        // BeHit does not check isSystem, so it interrupts a reaction that is already playing.
        isSystem = true;

        CancelInvoke("DinosaurWaitOther");
        CancelInvoke("DinosaurDriveOther");
        CancelInvoke("KeepDinosaurAction");

        App.MgrAudio.Play("m_en_"+Random.Range(1, 6), false, 1f, 1f);
        _SA.state.SetAnimation(0, "zhuang", false);
        // The hit reaction gets 0.96 s before idle is restored.
        Invoke("KeepDinosaurAction", 0.96f);
    }

    void KeepDinosaurAction()
    {
        isSystem = false;
        switch (idleState)
        {
            case IdleState.Wait:
                DinosaurWait();
                break;
            case IdleState.Drive:
                DinosaurDrive();
                break;
        }
    }


   enum IdleState
    {
        Wait,//待机状态
        Drive//开车
    }

   
}
