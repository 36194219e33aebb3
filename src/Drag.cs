/*
 * Scrolls this object vertically with the mouse or a single touch, then lets it coast and pulls it
 * back toward its limits. Update runs the coast from the last drag velocity and dispatches press,
 * drag and release; FixedUpdate eases the position when not held and hard-clamps it two units
 * beyond the limits. isDragging returns true once the current press has moved past the drag
 * threshold, until the next press.
 */
using UnityEngine;

public class Drag : MonoBehaviour {

	private Vector3 screenPoint;
	private Vector3 offset;
	
	private Vector3 curScreenPoint;
	private Vector3 curPosition;

	private Vector3 velocity;
	private Vector3 mouseDown;
	
	private bool underInertia;
	private bool isdraging;
	private bool desactiveBtns;
	private bool dragging;

	[SerializeField]
	private float limitUp;
	
	[SerializeField]
	private float limitDown;

	[SerializeField]
	private float SmoothTime;

	private string touchState;
	
	private float timeDown;
	
	private float time;

	void Start()
	{
		mouseDown = Vector3.zero;
		dragging = false;
		Input.multiTouchEnabled = false;
	}
	
	void Update()
	{
		// Coasting lasts SmoothTime seconds after release: each frame adds velocity (y only,
		// capped to ±0.5 units per frame) and lerps it toward zero by the elapsed time, so decay
		// speeds up as time grows.
		if(underInertia && time <= SmoothTime)
		{
			if(velocity.y > 0 || velocity.y < 0)
			{
				if(velocity.y > 0.5f)
					velocity.y = 0.5f;
				if(velocity.y < -0.5f)
					velocity.y = -0.5f;

				velocity.x = 0;
				velocity.z = 0;
				transform.localPosition +=velocity;
				velocity = Vector3.Lerp(velocity,Vector3.zero,time);
			}
			time += Time.smoothDeltaTime;
		}
		else
		{
			underInertia = false;
			time = 0;
		}

		if(Input.GetMouseButtonDown(0))
		{
			OnPointerDown();
		}
		else if(Input.GetMouseButton(0))
		{
			OnPointerDrag();
		}
		else if(Input.GetMouseButtonUp(0))
		{
			OnPointerUp();
		}
	}

	private void FixedUpdate()
	{
		if(transform.localPosition.y <= limitUp && !isdraging)
		{
			Vector3 aux = transform.localPosition;
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(aux.x,limitDown - 0.0001f, aux.z), Time.fixedDeltaTime * 0.6f);
		}
		if(transform.localPosition.y >= limitDown && !isdraging)
		{
			Vector3 aux = transform.localPosition;
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(aux.x,limitDown + 0.0001f, aux.z), Time.fixedDeltaTime * 4);
		}
		if(transform.localPosition.y >= limitDown + 2)
		{
			Vector3 aux = transform.localPosition;
			aux.y = limitDown + 2;
			transform.localPosition = aux;

		}
		if(transform.localPosition.y <= limitUp - 2)
		{
			Vector3 aux = transform.localPosition;
			aux.y = limitUp - 2;
			transform.localPosition = aux;
		}
	}

	public bool isDragging()
	{
		return desactiveBtns;
	}

	private void OnPointerDown()
	{
		time = 0;
		screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position); 
		// offset keeps the grab point so the object does not jump its pivot under the pointer;
		// only the pointer's y is used, keeping the move vertical.
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(screenPoint.x, Input.mousePosition.y,screenPoint.z)); 
		underInertia = false;
		isdraging= true;
		mouseDown = Input.mousePosition;
		dragging = false;
		desactiveBtns = false;
	}
	
	private void OnPointerDrag()
	{
		// A press must move more than 10 pixels vertically before dragging starts; once started it
		// continues at any distance.
		if(Mathf.Abs(Input.mousePosition.y - mouseDown.y) > 10 || dragging)
		{	
			dragging = true;
			Vector3 prevPos = curPosition; 
			 
			curScreenPoint = new Vector3(screenPoint.x, Input.mousePosition.y, screenPoint.z); 
			curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
			velocity = curPosition - prevPos;
			curPosition.x = transform.position.x;
			transform.position = curPosition;
			desactiveBtns = true;
			// Same clamp as FixedUpdate, applied at once so the object stays within limitUp - 2
			// and limitDown + 2 while held.
			if(transform.localPosition.y >= limitDown + 2)
			{
				Vector3 aux = transform.localPosition;
				aux.y = limitDown + 2;
				transform.localPosition = aux;

			}
			if(transform.localPosition.y <= limitUp - 2)
			{
				Vector3 aux = transform.localPosition;
				aux.y = limitUp - 2;
				transform.localPosition = aux;
			}
		}
	}
	
	private void OnPointerUp()
	{
		underInertia = true;
		isdraging = false;
		dragging = false;
	}
}
