/*
 * Runs a cable-car ride that carries the police car between two ends. Four triggers form a cycle,
 * and each one hides itself and arms the next. Left arms front. Front starts the ride right and
 * arms right. Right arms back. Back starts the ride left and arms left. During a ride the car is
 * parented to the box and the box rotates over 2 s while the camera pans to a fixed point. The two
 * obstacle objects are then toggled, and control goes back to the player.
 */
using UnityEngine;
using System.Collections;

public class Telpher : MonoBehaviour
{
    public GameObject telpherBox;
    public GameObject leftTrigger;
    public GameObject rightTrigger;
    public GameObject backTriger;
    public GameObject frontTrigger;
    public GameObject backObstacle;
    public GameObject frontObstacle;

    /// <summary>
    /// This is set only by the left trigger, so the front and back handlers depend on the left
    /// trigger having fired first.
    /// </summary>
    private PoliceSkiCar _policeSkiCar;

    public Transform cameraPoint;
    private Camera2DFollow _camera2DFollow;



    void Start()
    {
        _camera2DFollow = Camera.main.GetComponent<Camera2DFollow>();

        Collider2DEvent.Get(leftTrigger).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Police")
            {
                if (_policeSkiCar == null)
                {
                    _policeSkiCar = other.GetComponent<PoliceSkiCar>();
                }
                

                leftTrigger.SetActive(false);
                frontTrigger.SetActive(true);
            }
        };

        Collider2DEvent.Get(rightTrigger).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Police")
            {
                rightTrigger.SetActive(false);
                backTriger.SetActive(true);
            }
        };

        Collider2DEvent.Get(backTriger).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Police")
            {            
                backTriger.SetActive(false);
                leftTrigger.SetActive(true);
                // Control is taken from the player for the ride and handed back when the ride
                // coroutine ends.
                _policeSkiCar._ControlState = PoliceSkiCar.ControlState.LoseControl;
                _policeSkiCar._DriveState = PoliceSkiCar.DriveState.Inertia;
                StartCoroutine(MoveToLeft());

                DinosaurPolice._instance.DinosaurHappy();
            }
        };

        Collider2DEvent.Get(frontTrigger).Event_TriggerEnter2D += (go, other) =>
        {
            if (other.tag == "Police")
            {                     
                frontTrigger.SetActive(false);
                rightTrigger.SetActive(true);
                _policeSkiCar._ControlState = PoliceSkiCar.ControlState.LoseControl;
                _policeSkiCar._DriveState = PoliceSkiCar.DriveState.Inertia;
                StartCoroutine(MoveToRight());

                DinosaurPolice._instance.DinosaurHappy();
            }
        };
    }

    IEnumerator MoveToRight()
    {
        // Parenting to the box makes the car follow its rotation; the car is unparented once the 2
        // s rotation has finished.
        _policeSkiCar.transform.SetParent(telpherBox.transform);

        StartCoroutine(CameraMove());
        // backObstacle turns on as this ride starts and frontObstacle turns off when it ends;
        // MoveToLeft switches the opposite pair.
        backObstacle.SetActive(true);   
        MyTween.RotationPlay(telpherBox, 2f, Quaternion.Euler(0, 0, 55.5f), UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);
        App.MgrAudio.Play("cable_car",false, 1f, 1f);
        yield return new WaitForSeconds(2f);
        frontObstacle.SetActive(false);

        _policeSkiCar.transform.SetParent(null);
        _policeSkiCar._ControlState = PoliceSkiCar.ControlState.PlayerControl;
        _policeSkiCar._DriveState = PoliceSkiCar.DriveState.Inertia;
    }

    IEnumerator MoveToLeft()
    {
        _policeSkiCar.transform.SetParent(telpherBox.transform);

        StartCoroutine(CameraMove());   
        frontObstacle.SetActive(true);
        MyTween.RotationPlay(telpherBox, 2f, Quaternion.Euler(0, 0, 0.5f), UITweener.Method.EaseInOut, UITweener.Style.Once, 0f);

        App.MgrAudio.Play("cable_car",false, 1f, 1f);
        yield return new WaitForSeconds(2f);
        backObstacle.SetActive(false);

        _policeSkiCar.transform.SetParent(null);
        _policeSkiCar._ControlState = PoliceSkiCar.ControlState.PlayerControl;
        _policeSkiCar._DriveState = PoliceSkiCar.DriveState.Inertia;
    }

    IEnumerator CameraMove()
    {
        // Following is paused so the tween owns the camera; it resumes after 1.1 s, which is 0.2 s
        // before the 1.3 s tween would finish.
        _camera2DFollow.isFollow = false;
        MyTween.PositionPlay(_camera2DFollow.gameObject, 1.3f, 
            new Vector3(cameraPoint.position.x, cameraPoint.position.y, -18f), 
            UITweener.Method.EaseIn, UITweener.Style.Once, 0f);

        yield return new WaitForSeconds(1.1f);
        _camera2DFollow.isFollow = true;
    }
}
