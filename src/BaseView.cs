using UnityEngine;

/// <summary>
/// A screen of the UI, shown and hidden with its GameObject.
/// </summary>
public class BaseView : MonoBehaviour
{
	public virtual void ShowView ()
	{
		gameObject.SetActive (true);
	}

	public virtual void HideView ()
	{
		gameObject.SetActive (false);
	}
}
