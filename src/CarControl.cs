using UnityEngine;

/// <summary>
/// On the car, which is also its own door trigger (tag carDoor). While decreasetime is set, the
/// level's time budget runs down; at 0 the level is failed.
/// </summary>
public class CarControl : MonoBehaviour {

	public GameObject exitcar, arrow;

	public Transform CarDownArrow;

	public bool decreasetime;

	public GameManager gm;

	void Update () {
		if (!decreasetime)
			return;
		gm.timeleft -= Time.deltaTime;
		if (gm.timeleft <= 0) {
			gm.timeleft = 0;
			decreasetime = false;
			gm.showfailure ();
		}
	}
}
