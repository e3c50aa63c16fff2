/*
 * The pearl inside a conch. It is spawned hidden, with its collider off, and the conch shows it
 * while open and hides it again on closing. A tap on a shown pearl flies it into the car's bag
 * through its Collection, after which the conch no longer hides it.
 */
using UnityEngine;

public class Pearl : MonoBehaviour {

    private bool isCollected;

    void Start () {

        UIEventListener.Get(gameObject).onPress += delegate (GameObject go, bool isDown)
        {
            if (isDown)
            {
                isCollected = true;
                GetComponent<Collider2D>().enabled = false;
                StartCoroutine(GetComponent<Collection>().CollectionMove());
            }
        };
    }

    //珍珠出现
    public void PearlShow()
    {
        GetComponentInChildren<SpriteRenderer>().enabled = true;
        GetComponent<Collider2D>().enabled = true;
    }

    //珍珠消失
    public void PearlDisapear()
    {
        if (isCollected) return;
        GetComponentInChildren<SpriteRenderer>().enabled = false;
        GetComponent<Collider2D>().enabled = false;
    }
}
