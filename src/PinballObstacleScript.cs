/*
 * Pushes the ball back when it collides with this object.
 */
using UnityEngine;

public class PinballObstacleScript : MonoBehaviour {
		
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}

	void OnCollisionEnter(Collision col)
	{
		
		if(col.gameObject.Equals(GameObject.Find("Ball")))
		{
			// The ball's x and z velocity are reversed and scaled by 30 into a force, with y left
			// unchanged: a velocity of (2,0,-1) gives a force of (-60,0,30).
			var forceDirection = col.gameObject.rigidbody.velocity;
			forceDirection.x *= -30;
			forceDirection.z *= -30;
			col.gameObject.rigidbody.AddForce(forceDirection);
		}  
	}
	
	void OnCollisionStay(Collision col)
	{
	}
	
	void OnCollisionExit(Collision col)
	{
	}
	
}
