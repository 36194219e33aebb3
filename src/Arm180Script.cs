/*
 * Swings the object back and forth between two limits, turning about its local z axis while
 * comparing its Euler y angle with limitLeft and limitRight. At each limit it waits pauseTime
 * seconds and then reverses. The positive and negative flags choose which turn direction starts
 * from each limit, and one armTimer is shared by both limits.
 */
using UnityEngine;

public class Arm180Script : MonoBehaviour {
	[SerializeField] private float rotateVelocity;
	[SerializeField] private float pauseTime;
	[SerializeField] private float limitLeft;
	[SerializeField] private float limitRight;
	[SerializeField] private bool positive;
	[SerializeField] private bool negative;
	
	/// <summary>
	/// Seconds spent waiting at the current limit; it is reset to zero when rotation resumes.
	/// </summary>
	private float armTimer; 
	private bool rotateLeft;
	private bool rotateRight;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update ()
	{
		if (positive)
		{
			if (RoughlyEqual(limitLeft,transform.rotation.eulerAngles.y))
			{
				rotateLeft = false;
				if (armTimer >= pauseTime)
				{
					rotateRight = true;	
					armTimer = 0;
				}
				else armTimer += Time.deltaTime;
			}
			if (RoughlyEqual(limitRight,transform.rotation.eulerAngles.y))
			{
				rotateRight = false;
				if (armTimer >= pauseTime)
				{
					rotateLeft = true;
					armTimer = 0;
				}
				else armTimer += Time.deltaTime;
			}
			if (rotateLeft)
			{
					transform.Rotate(new Vector3(0,0,-(rotateVelocity*Time.deltaTime)));
			}
			if (rotateRight)
			{
					transform.Rotate(new Vector3(0,0,rotateVelocity*Time.deltaTime));
			}
		}

		// Mirrors the positive block with the directions swapped: from limitLeft the turn is
		// negative, and from limitRight it is positive.
		if (negative){
			
			if (RoughlyEqual(limitLeft,transform.rotation.eulerAngles.y))
			{
				rotateRight = false;
				if (armTimer >= pauseTime)
				{
					rotateLeft = true;
					armTimer = 0;
				}
				else armTimer += Time.deltaTime;
			}
			if (RoughlyEqual(limitRight,transform.rotation.eulerAngles.y))
			{
				rotateLeft = false;
				if (armTimer >= pauseTime)
				{
					rotateRight = true;
					armTimer = 0;
				}
				else armTimer += Time.deltaTime;
			}
			if (rotateLeft)
			{
				transform.Rotate(new Vector3(0,0,-(rotateVelocity*Time.deltaTime)));
			}
			if (rotateRight)
			{
				transform.Rotate(new Vector3(0,0,rotateVelocity*Time.deltaTime));
			}
		}

	}

	/// <summary>
	/// The tolerance is 2 degrees, exclusive: a limit of 90 and an angle of 91.5 differ by 1.5,
	/// which counts as a match.
	/// </summary>
	bool RoughlyEqual(float a, float b) 
	{ 
		float diff = 2;
		return Mathf.Abs(a - b) < diff; 
	}
}
