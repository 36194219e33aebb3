/*
 * Turns raw touches into button events: Update routes each touch by phase to the pointer handlers,
 * which share the owning finger id and the down and pressed flags, and Collides decides hits by
 * raycasting from every camera. A press that starts on the button raises ClickDown; sliding off or
 * back on raises ClickExit or ClickEnter; lifting the finger while over it plays the AudioSource
 * and raises Click.
 */
using UnityEngine;

/// <summary>
/// A button is owned by one touch from Began to Ended or Canceled; other fingers are ignored
/// until it is released.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Button : MonoBehaviour
{
	public delegate void ClickHandler(Button button, Vector3 pointer);
	public event ClickHandler Click;
	public event ClickHandler ClickDown;
	public event ClickHandler ClickMove;
	public event ClickHandler ClickExit;
	public event ClickHandler ClickEnter;

	/// <summary>
	/// -1 means no finger owns the button; any other value is the fingerId that pressed it.
	/// </summary>
	protected int m_touchId;
	protected bool m_pressed;
	/// <summary>
	/// m_down marks that the owning touch began on the button; m_pressed tracks whether that touch
	/// is over it right now.
	/// </summary>
	protected bool m_down;
	
	protected void Awake()
	{
		m_down = false;
		m_pressed = false;
		m_touchId = -1;
	}

	protected void Update()
	{
		
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
				OnPointerDown(touch.position,touch.fingerId);
			if (touch.phase == TouchPhase.Ended)
				OnPointerUp(touch.position,touch.fingerId);
			if (touch.phase == TouchPhase.Canceled && m_touchId == touch.fingerId)
				Awake(); // a cancelled touch releases the button without a click
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
				OnPointerMove(touch.position,touch.fingerId); }
	}
	
	protected virtual void OnPointerDown(Vector3 position, int touch)
	{	

		if( m_touchId == -1 )
		{	
			m_down = Collides(position);
			m_pressed = m_down;
			
			if( m_pressed )
			{
				m_touchId = touch;
				
				if (ClickDown != null)
					ClickDown(this, position);
			}
		}
	}
	
	protected virtual void OnPointerUp(Vector3 position, int touch)
	{
		if( m_touchId == touch )
		{	
			// A click needs the last known state and the release point both over the button; the
			// owner is cleared either way.
			if( m_pressed && Collides(position) )
			{
				// click sound!
				audio.Play();
				if (Click != null)
					Click(this, position);
			}
				
			m_down = false;
			m_pressed = false;			
			m_touchId = -1;
		}
	}
	
	protected virtual void OnPointerMove(Vector3 position, int touch)
	{
		if( m_touchId == touch )
		{
			if( !m_down )
				return;
				
			bool wasPressed = m_pressed;
			
			m_pressed = Collides(position);
		
			if( m_pressed )
			{
				if( !wasPressed && ClickEnter != null)
					ClickEnter(this, position);

				if( ClickMove != null )
					ClickMove(this, position);
			}
			else if( wasPressed && ClickExit != null )
				ClickExit(this, position);
		}
	}
	
	protected virtual bool Collides(Vector3 point)
	{
		bool isClicked = false;
		Collider collider = GetComponent<Collider>();
		Collider2D collider2D = GetComponent<Collider2D>();
		
		foreach (Camera camera in Camera.allCameras)
		{
			Ray ray = camera.ScreenPointToRay(point);
			RaycastHit hit;

			if( collider != null )
			{ 
				// Physics.Raycast reports only the nearest hit, so another 3D collider in front of
				// this one blocks the click.
				if (Physics.Raycast(ray,out hit) && hit.collider == collider)
				{
					isClicked = true;
				}
			}

			if(!isClicked)
			{

				if( collider2D != null )
				{
					// The 2D cast runs only while no earlier test has matched, and a match from
					// any one camera makes the result true.
					RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction);
					if (hit2D.collider == collider2D)
					{
						isClicked = true;
					}
				}
			}

		}
		
		return isClicked;
	}
}
