// Stands in for the game's ad service: no ad is shown; each call writes one line naming itself.
using System;
using System.Runtime.CompilerServices;

public class AdsManager
{
	public static AdsManager Instance { get; } = new AdsManager();

	public void Nativealargedestroy() => Say();
	public void HideBanner() => Say();
	public void ShowBannerAtTop() => Say();
	public void nativeaddLarge() => Say();
	public void ShowUnityAdd() => Say();
	public void ShowUnityAddAndAdmob() => Say();
	public void ShowInterstitial() => Say();

	void Say([CallerMemberName] string method = "") => Console.WriteLine("AdsManager." + method);
}
