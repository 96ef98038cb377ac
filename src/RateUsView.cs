using UnityEngine;

/// <summary>
/// The rating prompt. Its rate button records the rating, so that the prompt is not offered again.
/// </summary>
public class RateUsView : BaseView
{
	public void OnRateUs ()
	{
		DataManager.Instance.SetRateUs (true);
		HideView ();
	}
}
