using UnityEngine;

/// <summary>
/// Pushes the ball by device tilt in FixedUpdate. While the game is paused, no force is added and
/// velocity is not clamped.
/// </summary>
public class BallController : MonoBehaviour {
	
	// debug
	[SerializeField]
	private bool simulateAccelerometer;
	
	[SerializeField]
	private bool invertXAxis,invertYAxis,swapXYAxis; // use those to invert some axis in specfic cases, like trasparent windows or wathever
	
	[SerializeField]
	private float force = 1;

	private void FixedUpdate ()
	{
		// obtain move direction
		Vector3 move = Vector3.zero;
		
		// moving as normal game
		// left 0; right 1
		if(!UserSettings.getPauseState())
		{
			// Only values 0 and 1 produce movement, and 1 negates both axes of 0.
			if(UserSettings.getSwapXYAxis() == 0) // = swap axis off = left
			{
				if(!invertXAxis && !invertYAxis)
				{
					if(simulateAccelerometer)
					{
						move.z = (Input.GetAxis("Horizontal")*UserSettings.getSensitivity());
						move.x = (-Input.GetAxis("Vertical")*UserSettings.getSensitivity());
					}
					else
					{
						// Tilt is offset by the calibration point before scaling. Raw y -0.5,
						// calibration y 0.2 and sensitivity 2 give x = (0.5 - 0.2) * 2 = 0.6.
						// Results longer than 1 are cut to length 1.
						move.x = ((-Input.acceleration.y)-UserSettings.getCalibrationPoint().y)*UserSettings.getSensitivity();
						move.z = (Input.acceleration.x+UserSettings.getCalibrationPoint().x)* UserSettings.getSensitivity();
						if (move.sqrMagnitude > 1f)
						{
							move.Normalize();
						}
					}
				}
			}
		
			// moving as axis are swapped
			else if(UserSettings.getSwapXYAxis() == 1) // = swap axis on = right
			{
				if(!invertXAxis && !invertYAxis)
				{
					if(simulateAccelerometer)
					{
						move.z = (-Input.GetAxis("Horizontal")*UserSettings.getSensitivity());
						move.x = (Input.GetAxis("Vertical")*UserSettings.getSensitivity());
					}
					else
					{
						move.x = (Input.acceleration.y+UserSettings.getCalibrationPoint().y)*UserSettings.getSensitivity(); 
						move.z = ((-Input.acceleration.x)-UserSettings.getCalibrationPoint().x)* UserSettings.getSensitivity();
						if (move.sqrMagnitude > 1f)
						{
							move.Normalize();
						}
					}
				}
			}
			rigidbody.AddForce(move * force);
		
		
			// Velocity y restrictions
			if(rigidbody.velocity.y > 1)
			{
				// no way up, so set y velocity to zero to remain in ground
				Vector3 aux = rigidbody.velocity;
				aux.y = 0;
				rigidbody.velocity = aux;
			}
			else if(Mathf.Sign(rigidbody.velocity.y) == -1)
			{		
				// no more than -3 in a downward direction
				if(rigidbody.velocity.y <= -3)
				{
				Vector3 aux = rigidbody.velocity;
					aux.y = -3;
					rigidbody.velocity = aux;
				}
			}
		}
	}

	private void OnCollisionEnter(Collision col)
	{
	}
}
