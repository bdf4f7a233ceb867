/*
 * A click activates the Vehicle on the same object when set to drive, and deactivates it
 * otherwise.
 */
using UnityEngine;

public class InteractiveObject : MonoBehaviour
{
	[SerializeField]
	public action interactive_action;

	public enum action
	{
		action_vehicle_drive,
		action_vehicle_exit
	}

	void OnMouseDown()
	{
		if (interactive_action == action.action_vehicle_drive)
		{
			GetComponent<Vehicle>().activate();
		}
		else
		{
			GetComponent<Vehicle>().deactivate();
		}
	}
}
