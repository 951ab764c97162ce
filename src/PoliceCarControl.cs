using UnityEngine;

/// <summary>
/// On a police car, its own door trigger (tag PolicecarDoor). Driving it into the parking target
/// completes the level through GameManager.levelup.
/// </summary>
public class PoliceCarControl : MonoBehaviour {

	public GameObject PoliceCarExit;

	public Transform PoliceCarArrow, PoliceCarDownArrow;

	public GameManager gm;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == gm.Parking)
			gm.levelup = true;
	}
}
