/*
 * Drives a hanging balloon that swings at random and ends in one of two ways. A "Police"-tagged
 * collider entering m_Trigger releases the HingeJoint2D, stops swinging and destroys the object
 * after 5 seconds. Pressing the balloon disables both colliders and m_Trigger, and BalloonBroken
 * then freezes the body, applies balloonColor, starts the animator and destroys the object after
 * 0.4 seconds.
 */
using UnityEngine;

public class Balloon : MonoBehaviour
{
    public GameObject m_Trigger;

    public GameObject balloon;
    public SpriteRenderer balloonSprite;
    Animator balloonAnim;

    public Color balloonColor;


    bool isbreak;
    void Start()
    {
        balloonAnim = balloonSprite.GetComponent<Animator>();
        // The first swing comes after a random 0.5 to 4.5 seconds, and then one comes every 5
        // seconds.
        InvokeRepeating("BalloonSwing", Random.Range(0.5f, 4.5f), 5f);
        Collider2DEvent.Get(m_Trigger).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other)
        {
            if (other.tag == "Police")
            {
                App.MgrAudio.Play("break_balloon_line", false, 1, 1);
                m_Trigger.SetActive(false);
                balloon.GetComponent<HingeJoint2D>().enabled = false;
                CancelInvoke("BalloonSwing");
                Destroy(gameObject, 5f);
            }
        };

        UIEventListener.Get(balloon).onPress += delegate (GameObject go, bool isDown)
        {
            if (isDown)
            {
                App.MgrAudio.MultPlay("burst_balloon_" + Random.Range(1, 5), 1, 1);
                balloon.GetComponent<CircleCollider2D>().enabled = false;
                balloonSprite.GetComponent<CircleCollider2D>().enabled = false;
                isbreak = true;
                BalloonBroken();
                m_Trigger.SetActive(false);
            }
        };

    }

    void BalloonSwing()
    {
        
        if (balloonSprite.isVisible == true)
        {
            // Integer Random.Range excludes its maximum, so the push along x ranges from -80 to
            // 90.
            balloon.GetComponent<Rigidbody2D>().AddForce(Vector2.right * Random.Range(-8, 10) * 10);
        }
    }

    void BalloonBroken()
    {
        CancelInvoke("BalloonSwing");
        balloon.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        balloonSprite.color = balloonColor;
        balloonAnim.enabled = true;
        Destroy(gameObject, 0.4f);
    }


}
