// Stand-in for the AdMob plugin's banner component (Admob), kept on an object named "Admob".
// Written from the scripts' calls: the static bannerView and the message DestroyBannerView. No ad is ever fetched.
using UnityEngine;

public class Admob : MonoBehaviour
{
	public static BannerView bannerView;

	void Start ()
	{
		if (bannerView == null)
			bannerView = new BannerView();
		bannerView.Show();
	}

	public void DestroyBannerView ()
	{
		if (bannerView != null)
			bannerView.Destroy();
		bannerView = null;
	}

	public static void Reset ()
	{
		bannerView = null;
	}
}
