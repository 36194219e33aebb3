/*
 * Each frame reads tilt from the accelerometer, or from the Horizontal and Vertical axes when
 * simulating, and places this object at that tilt minus the stored calibration point.
 * positionToCalibrate returns the raw tilt of the last Update, roll in x and pitch in y, matching
 * that subtraction.
 */
using UnityEngine;

public class CalibrateBall : MonoBehaviour {
	
	// true to simulate accelerometer
	[SerializeField]
	private bool simulateAccelerometer;
	
	private Vector3 dir;
	
	void Update () 
	{
		
		dir = Vector3.zero;

		
		if(simulateAccelerometer)
		{
			dir.z = -Input.GetAxis("Horizontal");
			dir.x = -Input.GetAxis("Vertical");
		}
		else
		{
			dir.x = -Input.acceleration.y; // calibration y pitch
			dir.z = -Input.acceleration.x; // calibration x roll
			if (dir.sqrMagnitude > 1f)
			{
				dir.Normalize();
			}
		}


		transform.localPosition = new Vector3(dir.z-UserSettings.getCalibrationPoint().x, dir.x-UserSettings.getCalibrationPoint().y, transform.localPosition.z); // real sensor values with inputs being applied
	}
	
	public Vector2 positionToCalibrate()
	{
		Vector2 localCalibrationPoint = Vector2.zero;
		
		localCalibrationPoint.x = dir.z;
		localCalibrationPoint.y = dir.x;
		
		return localCalibrationPoint;
	}
}
