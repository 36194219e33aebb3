/*
 * Spins the object about its y axis for rotateTime seconds, holds still for pauseTime seconds, and
 * repeats; clockRotate picks the sign of the turn.
 */
using UnityEngine;

public class CrossArm360Script : MonoBehaviour {

	[SerializeField] private float rotateVelocity;
	[SerializeField] private bool clockRotate;
	[SerializeField] private float rotateTime;
	[SerializeField] private float pauseTime;

	private float rotationTimer;
	private float pausedTimer;
	private bool timeToPause;

	void Update()	
	{
		if(clockRotate)
		{
			// The timer is checked before the frame time is added, so rotation can run up to one
			// frame past rotateTime. With rotateVelocity 90 and rotateTime 2, each cycle turns
			// roughly 180 degrees.
			if(rotationTimer < rotateTime)
			{
				this.transform.Rotate(new Vector3(0,rotateVelocity * Time.deltaTime,0));
				rotationTimer += Time.deltaTime;
			}else if(rotationTimer >= rotateTime){
				if(pausedTimer < pauseTime)
				{
					pausedTimer += Time.deltaTime;
				}else if(pausedTimer >= pauseTime)
				{
					rotationTimer = 0;
					pausedTimer = 0;		
				}						
			}
		}
		if(!clockRotate)
		{
			if(rotationTimer < rotateTime)
			{
				this.transform.Rotate(new Vector3(0,-rotateVelocity * Time.deltaTime,0));
				rotationTimer += Time.deltaTime;
			}else if(rotationTimer >= rotateTime){
				if(pausedTimer < pauseTime)
				{
					pausedTimer += Time.deltaTime;
				}else if(pausedTimer >= pauseTime)
				{
					rotationTimer = 0;
					pausedTimer = 0;		
				}						
			}
		}		
	}
}
