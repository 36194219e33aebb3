using UnityEngine;

public class SliderScript : MonoBehaviour {
	
	Touch touch;
	[SerializeField]
	float touchSlideSensibility;
	private Vector3 delta = Vector3.zero;
	private Vector3 lastPos = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// Every moving touch moves the object, so two fingers moving in one frame add both of
		// their shifts.
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
			}

			if (touch.phase == TouchPhase.Ended)
		    {
		    }
	        
		    // check if you are sliding actually
		    if (touch.phase == TouchPhase.Moved)
		    {
				Vector3 p = transform.position;
				// Only horizontal finger movement counts; pixel delta times sensitivity gives the
				// shift in world x.
				p.x += touch.deltaPosition.x * touchSlideSensibility;
				transform.position = p;
		    }
		}
		
		
		
	}
}
