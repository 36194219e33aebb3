// Stand-in for the BxAds ad plug-in: no ad network is reached here and no ad is shown. The copy in
// the scene is GetInstance(); its banner shows only where the scene sets bannerShowing.
using UnityEngine;

public class BxAds : MonoBehaviour
{
	static BxAds s_instance;

	public bool bannerShowing;

	void Awake()
	{
		s_instance = this;
	}

	public static BxAds GetInstance()
	{
		return s_instance;
	}

	public bool IsBannerShowing()
	{
		return bannerShowing;
	}

	public void ExitGame()
	{
	}

	public void EnterGame()
	{
	}
}
