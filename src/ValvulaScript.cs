/*
 * Moves this object back and forth along world x or z, in two Inspector-selected modes that can
 * both run. The timed mode eases outward for openTime seconds and back for pauseTime seconds, then
 * restarts; the limits mode slides at constant speed between bounds set around its start position.
 * Each enabled direction flag adds its own motion in the same frame, and all of them share the
 * timers and getBack.
 */
using UnityEngine;

public class ValvulaScript : MonoBehaviour {

	[SerializeField]
	private float pushVelocity;

	[SerializeField]
	private bool openLeft,openUp,openDown,openRight;

	[SerializeField]
	private bool openByTime;
	[SerializeField]
	private float openTime, pauseTime;

	[SerializeField]
	private bool openByLimits;
	[SerializeField]
	private float moveLimit;

	private Vector3 initialPosition;
	private bool getBack;
	/// <summary>
	/// pushTimer times the outward phase and pausedTimer the return phase; both reset together when
	/// the return phase ends.
	/// </summary>
	private float pushTimer, pausedTimer;
	private bool timeToPause;

	void Start()
	{
		initialPosition = transform.position;
	}

	void Update()
	{

		if(openByTime)
		{

			// Up moves toward -x and down toward +x; left and right use -z and +z the same way.
			if(openUp)
			{
				if(pushTimer < openTime)
				{
					Vector3 aux = transform.position;
					// The lerp target is always one unit past the current position, so each frame
					// moves deltaTime × pushVelocity units (about 0.033 at pushVelocity 2 and 60
					// fps) with no fixed end point.
					transform.position = Vector3.Lerp(transform.position,new Vector3(transform.position.x - 1,aux.y,aux.z),Time.deltaTime * pushVelocity);
					pushTimer += Time.deltaTime;
				}
				else if(pushTimer >= openTime)
				{
					if( pausedTimer < pauseTime)
					{
						Vector3 aux = transform.position;
						transform.position = Vector3.Lerp(transform.position,new Vector3(transform.position.x + 1,aux.y,aux.z),Time.deltaTime * pushVelocity);
						pausedTimer += Time.deltaTime;
					}
					else if(pausedTimer >= pauseTime)
					{
						// Each cycle therefore goes pushVelocity × openTime out and pushVelocity ×
						// pauseTime back: openTime 2, pauseTime 1 at speed 1 gives 2 units out and
						// 1 back.
						pushTimer = 0;
						pausedTimer = 0;
					}
				}
			}

			if(openDown)
			{
				if(pushTimer < openTime)
				{
					Vector3 aux = transform.position;
					transform.position = Vector3.Lerp(transform.position,new Vector3(transform.position.x + 1,aux.y,aux.z),Time.deltaTime * pushVelocity);
					pushTimer += Time.deltaTime;
				}
				else if(pushTimer >= openTime)
				{
					if( pausedTimer < pauseTime)
					{
						Vector3 aux = transform.position;
						transform.position = Vector3.Lerp(transform.position,new Vector3(transform.position.x - 1,aux.y,aux.z),Time.deltaTime * pushVelocity);
						pausedTimer += Time.deltaTime;
					}
					else if(pausedTimer >= pauseTime)
					{
						pushTimer = 0;
						pausedTimer = 0;
					}
				}
			}

			if(openLeft)
			{
				if(pushTimer < openTime)
				{
					Vector3 aux = transform.position;
					transform.position = Vector3.Lerp(transform.position,new Vector3(aux.x,aux.y,transform.position.z - 1),Time.deltaTime * pushVelocity);
					pushTimer += Time.deltaTime;
				}
				else if(pushTimer >= openTime)
				{
					if( pausedTimer < pauseTime)
					{
						Vector3 aux = transform.position;
						transform.position = Vector3.Lerp(transform.position,new Vector3(aux.x,aux.y,transform.position.z + 1),Time.deltaTime * pushVelocity);
						pausedTimer += Time.deltaTime;
					}
					else if(pausedTimer >= pauseTime)
					{
						pushTimer = 0;
						pausedTimer = 0;
					}
				}
			}

			if(openRight)
			{
				if(pushTimer < openTime)
				{
					Vector3 aux = transform.position;
					transform.position = Vector3.Lerp(transform.position,new Vector3(aux.x,aux.y,transform.position.z + 1),Time.deltaTime * pushVelocity);
					pushTimer += Time.deltaTime;
				}
				else if(pushTimer >= openTime)
				{
					if( pausedTimer < pauseTime)
					{
						Vector3 aux = transform.position;
						transform.position = Vector3.Lerp(transform.position,new Vector3(aux.x,aux.y,transform.position.z - 1),Time.deltaTime * pushVelocity);
						pausedTimer += Time.deltaTime;
					}
					else if(pausedTimer >= pauseTime)
					{
						pushTimer = 0;
						pausedTimer = 0;
					}
				}
			}
		}

		if(openByLimits)
		{
			if(openUp)
			{
				//BOUNDS UP
				if( transform.position.x > (initialPosition.x - moveLimit) && !getBack)
				{
					// Constant speed of 0.01 × pushVelocity units per second: pushVelocity 100
					// moves one unit per second.
					transform.position = new Vector3(transform.position.x - (0.01f * pushVelocity) * Time.deltaTime, transform.position.y, transform.position.z); 
				}
				else if(transform.position.x < (initialPosition.x + (moveLimit - 1.3f)))
				{
					getBack = true;
					transform.position = new Vector3(transform.position.x + (0.01f * pushVelocity) * Time.deltaTime, transform.position.y, transform.position.z); 
				}
				else
					getBack = false;
			}

			if(openDown)
			{
				// Mirror of the up case along +x: start 0 and moveLimit 2 swing it between 2 and
				// -0.7.
				if( transform.position.x < (initialPosition.x + moveLimit) && !getBack)
				{
					transform.position = new Vector3(transform.position.x + (0.01f * pushVelocity) * Time.deltaTime, transform.position.y, transform.position.z); 
				}
				else if(transform.position.x > (initialPosition.x - (moveLimit - 1.3f)))
				{
					getBack = true;
					transform.position = new Vector3(transform.position.x - (0.01f * pushVelocity) * Time.deltaTime, transform.position.y, transform.position.z); 
				}
				else
					getBack = false;
			}

			// Left and right repeat the same bounds on z, left toward initial z - moveLimit and
			// right toward initial z + moveLimit.
			if(openLeft)
			{
				if( transform.position.z > (initialPosition.z - moveLimit) && !getBack)
				{
					transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - (0.01f * pushVelocity) * Time.deltaTime); 
				}
				else if(transform.position.z < (initialPosition.z + (moveLimit - 1.3f)))
				{
					getBack = true;
					transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + (0.01f * pushVelocity) * Time.deltaTime); 
				}
				else
					getBack = false;
			}

			if(openRight)
			{
				if( transform.position.z < (initialPosition.z + moveLimit) && !getBack)
				{
					transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + (0.01f * pushVelocity) * Time.deltaTime); 
				}
				else if(transform.position.z > (initialPosition.z - (moveLimit - 1.3f)))
				{
					getBack = true;
					transform.position = new Vector3(transform.position.x , transform.position.y, transform.position.z - (0.01f * pushVelocity) * Time.deltaTime); 
				}
				else
					getBack = false;
			}
		}

	}

}
