/*
 * Runs a scripted loop section for the collider tagged "Police". startTrigger takes control of the
 * PoliceSkiCar and drives it right, and trigger_1 makes the back terrain solid and removes the
 * car's weight. trigger_2 makes the front terrain passable and draws it on top, and endTrigger
 * gives control and weight back. Each trigger turns itself off, and only trigger_2 is turned back
 * on, by trigger_1.
 */
using UnityEngine;

public class RingRoad : MonoBehaviour {
    public GameObject startTrigger;
    public GameObject trigger_1;
    public GameObject trigger_2;
    public GameObject endTrigger;

    public GameObject frontTerrain;
    public GameObject backTerrain;

    private PoliceSkiCar _policeSkiCar;

    void Start () {
        Collider2DEvent.Get(startTrigger).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Police") {
                DinosaurPolice._instance.DinosaurHappy();
                startTrigger.SetActive(false);
                // Stored here and used by trigger_1 and endTrigger, so those handlers assume
                // startTrigger fired first.
                _policeSkiCar = other.GetComponent<PoliceSkiCar>();
                _policeSkiCar._ControlState = PoliceSkiCar.ControlState.SystemControl;
                _policeSkiCar._DriveState = PoliceSkiCar.DriveState.RightMove;
                App.MgrAudio.Play("montagne_russe");
            }
        };

        Collider2DEvent.Get(trigger_1).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if(other.tag == "Police") {
                trigger_1.SetActive(false);
                // Enabling trigger_2 only now means the front terrain cannot turn passable before
                // the back terrain is solid.
                trigger_2.SetActive(true);
                backTerrain.GetComponent<Collider2D>().isTrigger = false;
                _policeSkiCar.CarLostWeight();
            }
        };

        Collider2DEvent.Get(trigger_2).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Police") {
                trigger_2.SetActive(false);
                frontTerrain.GetComponent<Collider2D>().isTrigger = true;
                // Sorting order 200 draws the front terrain above renderers with lower orders
                // while the car passes through it.
                frontTerrain.GetComponent<Renderer>().sortingOrder = 200;
            }
        };

        Collider2DEvent.Get(endTrigger).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Police") {
                endTrigger.SetActive(false);
                _policeSkiCar._ControlState = PoliceSkiCar.ControlState.PlayerControl;
                _policeSkiCar._DriveState = PoliceSkiCar.DriveState.Inertia;
                _policeSkiCar.CarHaveWeight();
            }
        };
    }
}
