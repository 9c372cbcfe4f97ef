/*
 * The on-screen joystick: VJRnormals is the direction from the joystick to the finger while one is
 * down, and zero otherwise.
 */
using UnityEngine;

public class VirtualJoystickRegion : MonoBehaviour
{
	public static Vector3 VJRnormals;

	void Update ()
	{
		if (Input.GetMouseButton (0)) {
			VJRnormals = (Input.mousePosition - transform.position).normalized;
		} else {
			VJRnormals = Vector3.zero;
		}
	}
}
