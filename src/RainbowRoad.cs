/*
 * Runs a scripted rainbow ride for the collider tagged "Police" using four triggers that fire in
 * turn: startTrigger, trigger_1, trigger_2, then endTrigger. Each trigger turns itself off, and
 * endTrigger turns the others back on for the next ride. During the ride the PoliceBoat is under
 * system control. Two lead points follow waypoint paths and leave long trails, while the terrain
 * colliders switch between solid and trigger. A coroutine then gives control back to the player,
 * and a separate recover trigger snaps the lead points and trails back to their start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RainbowRoad : MonoBehaviour {
    public GameObject leadPoint_1;
    public GameObject leadPoint_2;

    public ParticleSystem starPS_1;
    public ParticleSystem starPS_2;

    /// <summary>
    /// Read from the lead points in Start; their time is raised to 600 when a ride starts and set
    /// to 0 by the recover trigger.
    /// </summary>
    TrailRenderer trailRenderer_1;
    TrailRenderer trailRenderer_2;

    public Transform[] paths_1;
    public Transform[] paths_2;

    public GameObject rainbowRecoverTrigger;

    public GameObject startTrigger;
    public GameObject trigger_1;
    public GameObject trigger_2;
    public GameObject endTrigger;

    public GameObject frontTerrain;
    public GameObject backTerrain;

    /// <summary>
    /// Taken from the first collider that enters startTrigger; endTrigger and PoliceControlChange
    /// use it, so they rely on startTrigger having fired first.
    /// </summary>
    private PoliceBoat _policeBoat;

    void Start() {
        trailRenderer_1 = leadPoint_1.GetComponent<TrailRenderer>();
        trailRenderer_2 = leadPoint_2.GetComponent<TrailRenderer>();
        // 71 is also the order the recover trigger restores after trigger_2 raises leadPoint_1 to
        // 169.
        leadPoint_1.GetComponent<Renderer>().sortingOrder = 71;
        leadPoint_2.GetComponent<Renderer>().sortingOrder = 71;

        Collider2DEvent.Get(rainbowRecoverTrigger).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Police") {
                // A lead point already at its local origin means the reset has been done, so
                // repeated entries do nothing.
                if (leadPoint_1.transform.localPosition == Vector3.zero) { return; }
                leadPoint_1.GetComponent<Renderer>().sortingOrder = 71;
                leadPoint_2.GetComponent<Renderer>().sortingOrder = 71;
                // Setting trail time to 0 before moving the points drops the old trail, so the
                // jump back to the origin does not draw a long trail behind it.
                trailRenderer_1.time = 0;
                trailRenderer_2.time = 0;
                leadPoint_1.transform.localPosition = Vector3.zero;
                leadPoint_2.transform.localPosition = Vector3.zero;
            }
        };
        ChangeEvent();
    }

    void ChangeEvent() {
        Collider2DEvent.Get(startTrigger).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Police") {
                App.MgrAudio.MultPlay("rainbow");
                // Swapping startTrigger for endTrigger stops the ride from restarting until
                // endTrigger re-arms it.
                startTrigger.SetActive(false);
                endTrigger.SetActive(true);
                if (_policeBoat == null) {
                    _policeBoat = other.GetComponent<PoliceBoat>();
                }
                _policeBoat._ControlState = PoliceBoat.ControlState.SystemControl;
                _policeBoat._DriveMode = PoliceBoat.DriveMode.OnRainbow;
                _policeBoat._DriveState = PoliceBoat.DriveState.RightMove;
                DinosaurPolice._instance.DinosaurHappy();

                // A 600-second trail lifetime keeps the rainbow drawn for the whole ride; only
                // leadPoint_1 moves now, and leadPoint_2 waits for trigger_2.
                trailRenderer_1.time = 600;
                trailRenderer_2.time = 600;
                iTween.MoveTo(leadPoint_1, iTween.Hash("path", paths_1, "speed", 25, "loopType", "once", "easeType", iTween.EaseType.linear));
                starPS_1.Play();
                // The star particles run for 1.5 seconds, close to 1.2 seconds for the second set
                // started by trigger_2.
                App.MgrTool.YieldMethod(1.5f, () => {
                    starPS_1.Stop();
                });
            }
        };

        Collider2DEvent.Get(trigger_1).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Police") {
                trigger_1.SetActive(false);
                // Making backTerrain solid here is undone by endTrigger, which sets it back to a
                // trigger.
                backTerrain.GetComponent<Collider2D>().isTrigger = false;
            }
        };

        Collider2DEvent.Get(trigger_2).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Police") {
                trigger_2.SetActive(false);
                // frontTerrain becomes a trigger so the boat can pass through it, and leadPoint_1
                // moves from sorting order 71 to 169.
                frontTerrain.GetComponent<Collider2D>().isTrigger = true;
                leadPoint_1.GetComponent<Renderer>().sortingOrder = 169;
                iTween.MoveTo(leadPoint_2, iTween.Hash("path", paths_2, "speed", 32, "loopType", "once", "easeType", iTween.EaseType.linear));
                starPS_2.Play();
                App.MgrTool.YieldMethod(1.2f, () => {
                    starPS_2.Stop();
                });
            }
        };

        Collider2DEvent.Get(endTrigger).Event_TriggerEnter2D += (GameObject go, Collider2D other) => {
            if (other.tag == "Police") {
                endTrigger.SetActive(false);
                startTrigger.SetActive(true);
                trigger_1.SetActive(true);
                trigger_2.SetActive(true);
                // Puts the terrain back as it was before trigger_1 and trigger_2: front solid,
                // back a trigger, so the next ride sees the same layout.
                frontTerrain.GetComponent<Collider2D>().isTrigger = false;
                backTerrain.GetComponent<Collider2D>().isTrigger = true;
                // The boat is left without control in cloud mode until PoliceControlChange
                // finishes.
                _policeBoat._ControlState = PoliceBoat.ControlState.LoseControl;
                _policeBoat._DriveMode = PoliceBoat.DriveMode.OnCloud;
                StartCoroutine(PoliceControlChange());
            }
        };
    }

    /// <summary>
    /// Timed handback: 0.5 s after endTrigger the boat's rotation is corrected, and 0.7 s later,
    /// 1.2 s in total, the player gets control again on water with inertia.
    /// </summary>
    IEnumerator PoliceControlChange() {
        yield return new WaitForSeconds(0.5f);
        _policeBoat.TweenRotationCorrect(true);
        yield return new WaitForSeconds(0.7f);
        _policeBoat._ControlState = PoliceBoat.ControlState.PlayerControl;
        _policeBoat._DriveMode = PoliceBoat.DriveMode.OnWater;
        _policeBoat._DriveState = PoliceBoat.DriveState.Inertia;
    }

    /// <summary>
    /// Draws both waypoint paths in red as scene gizmos.
    /// </summary>
    private void OnDrawGizmos() {
        iTween.DrawPath(paths_1, Color.red);
        iTween.DrawPath(paths_2, Color.red);
    }
}
