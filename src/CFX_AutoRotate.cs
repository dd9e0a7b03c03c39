using UnityEngine;

/**
 * Constant rotation effect for use in space
 */

public class CFX_AutoRotate : MonoBehaviour {
	public Vector3 rotation;
	public Space space = Space.Self;

	// Update is called once per frame
	void Update () {
		// rotation is degrees per second around each axis.
		transform.Rotate(rotation * Time.deltaTime, space);

	}
}
