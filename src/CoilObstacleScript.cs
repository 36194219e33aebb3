/*
 * Pulls the ball toward this object while it is within radio, except while the game is paused. In
 * time mode the pull switches on and off every timerMagnet seconds. In force mode the pull stops
 * once the ball is faster than 15 and comes back after the ball leaves the radius.
 */
using UnityEngine;

public class CoilObstacleScript : MonoBehaviour
{
	[SerializeField]
	bool releaseByTime;
	[SerializeField]
	float timerMagnet;
	[SerializeField]
	bool releaseByForce;
	[SerializeField]
	float magnetForce;
	[SerializeField]
	float radio;
	GameObject Ball;
	float timeActual;
	bool canMagnet;

	// Use this for initialization
	void Start ()
	{
		canMagnet = true;
		// The ball is looked up once by name, and every later frame uses this reference.
		Ball = GameObject.Find ("Ball");
	}

	// Update is called once per frame
	void Update ()
	{
		if (!UserSettings.getPauseState ()) {

			//released by time
			if (releaseByTime && !releaseByForce) {
			if (Vector3.Distance(Ball.transform.position, this.transform.position) <= radio && canMagnet){
				Vector3 direction = this.transform.position - Ball.transform.position;
				
				// The velocity change per frame is (magnetForce - distance) / 5, floored at zero:
				// magnetForce 10 at distance 4 gives 1.2.
				Ball.rigidbody.AddForce(direction.normalized * Mathf.Max((magnetForce - direction.magnitude) / 5,0), ForceMode.VelocityChange);
			}
			// The on and off phases each last timerMagnet seconds, so the pull is available half
			// the time.
			if(canMagnet)
			{
				if(timeActual >= timerMagnet)
				{
					canMagnet = false;
					timeActual = 0;
				}
				else if(timeActual < timerMagnet)
				{
					timeActual += Time.deltaTime;
				}
			}
			else if(!canMagnet)
			{
				if(timeActual >= timerMagnet)
				{
					canMagnet = true;
					timeActual = 0;
				}
				else if(timeActual < timerMagnet)
				{
					timeActual += Time.deltaTime;
				}
			}
		}

			//released by force
			if (releaseByForce && !releaseByTime) {
				if (Vector3.Distance (Ball.transform.position, this.transform.position) <= radio && canMagnet) {
					Vector3 direction = this.transform.position - Ball.transform.position;
				
					Ball.rigidbody.AddForce (direction.normalized * Mathf.Max ((magnetForce - direction.magnitude) / 5, 0), ForceMode.VelocityChange);

					if (Ball.rigidbody.velocity.magnitude > 15) {
						canMagnet = false;
					}
				}

				if (Vector3.Distance (Ball.transform.position, this.transform.position) > radio && !canMagnet) {
					canMagnet = true;
				}
			}

			// With both modes set, this logs an error every frame and no pull is applied; with
			// neither set, nothing happens.
			if (releaseByForce && releaseByTime) {
				Debug.LogError ("CoilObstacle Error: Solo chequear una opcion a la vez");
			}
		}
	}
}
