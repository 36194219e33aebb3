/*
 * After each frame's movement, copies the ball's x and z while keeping this object's own height.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
	[SerializeField]
	Transform theBall;
	
	void LateUpdate() {
		Vector3 shadowpos = transform.position;
		shadowpos.x = theBall.position.x;
		shadowpos.z = theBall.position.z;
		transform.position = shadowpos;
		
	}
}
