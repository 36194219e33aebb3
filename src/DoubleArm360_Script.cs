/*
 * Spins the object continuously about its local z axis at rotateVelocity degrees per second, in
 * the positive direction when clockRotate is set.
 */
using UnityEngine;

public class DoubleArm360ºScript : MonoBehaviour {
	
	[SerializeField] private float rotateVelocity;
	[SerializeField] private bool clockRotate;
	
	void Update()	
	{
		if(clockRotate)
		{
			this.transform.Rotate(new Vector3(0,0,rotateVelocity * Time.deltaTime));
		}
		if(!clockRotate)
		{
			this.transform.Rotate(new Vector3(0,0,-rotateVelocity * Time.deltaTime));
		}		
	}
}
