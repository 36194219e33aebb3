/*
 * Once at start, fits an orthographic camera to a target aspect: crop scales the view size by
 * virtual over current aspect, fit does so only when the screen is narrower, and stretch forces
 * the aspect.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FixResolution : MonoBehaviour {
	
	[SerializeField]
	private float virtualAspectRatio;
	
	[SerializeField]
	private ScaleMode scaleMode;
	
	void Start () 
	{
		float currentAspect = (float)Screen.width / Screen.height;
		
		if (camera.isOrthoGraphic)
		{
			switch (scaleMode)
			{
			case ScaleMode.ScaleAndCrop:
				camera.orthographicSize *= virtualAspectRatio / currentAspect;
				break;
			
			case ScaleMode.ScaleToFit:
				if (virtualAspectRatio > currentAspect)
				{
					// camera.orthographicSize is vertical
					camera.orthographicSize *= virtualAspectRatio / currentAspect;
				}
					
				break;

			case ScaleMode.StretchToFill:
				camera.aspect = virtualAspectRatio;
				break;
			}
		}
	}
}
