// Stand-in for the AdMob plugin's BannerView (one banner ad). Written from the scripts' calls: Show, Hide, Destroy.
// It only keeps whether it is shown and whether it was destroyed; a destroyed banner never shows again.
public class BannerView
{
	public bool shown { get; private set; }
	public bool destroyed { get; private set; }

	public void Show ()
	{
		if (!destroyed)
			shown = true;
	}

	public void Hide ()
	{
		shown = false;
	}

	public void Destroy ()
	{
		shown = false;
		destroyed = true;
	}
}
