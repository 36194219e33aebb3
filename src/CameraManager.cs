/*
 * Once on Awake, places both camera pivots and sets both cameras' field of view from the Inspector
 * values for the case BxAds reports: banner showing or not.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
	
	[SerializeField]
	private GameObject pivotCamera;

	[SerializeField]
	private GameObject pivotCameraHoles;
	
	[SerializeField]
	private GameObject positionWithBanner;
	
	[SerializeField]
	private GameObject positionWithoutBanner;

	[SerializeField]
	private Camera cameraMain;

	[SerializeField]
	private Camera cameraHoles;
	
	[SerializeField]
	private float fieldOfViewWithBanner;

	[SerializeField]
	private float fieldOfViewWithoutBanner;

	void Awake()
	{
		// With no BxAds instance nothing is changed and the scene keeps its authored camera setup.
		if(BxAds.GetInstance() != null)
		{
			if(BxAds.GetInstance().IsBannerShowing())
			{
				pivotCamera.transform.position = positionWithBanner.transform.position;
				pivotCameraHoles.transform.position = positionWithBanner.transform.position;
				cameraMain.fieldOfView = fieldOfViewWithBanner;
				cameraHoles.fieldOfView = fieldOfViewWithBanner;
				// The main camera's SpriteRenderer is disabled in both branches;
				// GetComponentInChildren also searches the camera object itself.
				cameraMain.GetComponentInChildren<SpriteRenderer>().enabled = false;

			}
			else
			{
				pivotCamera.transform.position = positionWithoutBanner.transform.position;
				pivotCameraHoles.transform.position = positionWithoutBanner.transform.position;
				cameraMain.fieldOfView = fieldOfViewWithoutBanner;
				cameraHoles.fieldOfView = fieldOfViewWithoutBanner;
				cameraMain.GetComponentInChildren<SpriteRenderer>().enabled = false;

			}
		}
	}

}
