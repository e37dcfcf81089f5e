/*
 * Turns the Horizontal and Vertical input axes into a movement vector on the XZ plane.
 */
using UnityEngine;

public static class Axis {
	public static Vector3 left {
		get {
			return new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
		}
	}
}
