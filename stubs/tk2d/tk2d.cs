// Stand-in for 2D Toolkit's text, button and camera anchor, written for this project; not
// 2D Toolkit's code.
using System;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public int maxChars = 16;
}

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnRelease;
	public event Action<tk2dUIItem> OnDownUIItem;
	public event Action<tk2dUIItem> OnReleaseUIItem;

	// The touch layer, here the host, presses and releases the item.
	public void Press ()
	{
		if (OnDown != null) {
			OnDown ();
		}
		if (OnDownUIItem != null) {
			OnDownUIItem (this);
		}
	}

	public void Release ()
	{
		if (OnRelease != null) {
			OnRelease ();
		}
		if (OnReleaseUIItem != null) {
			OnReleaseUIItem (this);
		}
	}
}

public class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor
	{
		LowerLeft, LowerCenter, LowerRight,
		MiddleLeft, MiddleCenter, MiddleRight,
		UpperLeft, UpperCenter, UpperRight
	}
}

// Keeps its transform at a point of the camera's view.
public class tk2dCameraAnchor : MonoBehaviour
{
	Camera anchorCamera;
	tk2dBaseSprite.Anchor anchorPoint;

	public Camera AnchorCamera {
		set {
			anchorCamera = value;
			UpdateAnchor ();
		}
	}

	public tk2dBaseSprite.Anchor AnchorPoint {
		set {
			anchorPoint = value;
			UpdateAnchor ();
		}
	}

	void Update ()
	{
		UpdateAnchor ();
	}

	void UpdateAnchor ()
	{
		if (anchorCamera != null) {
			int i = (int)anchorPoint;
			Vector3 p = anchorCamera.ScreenToWorldPoint (new Vector3 (i % 3 * Screen.width / 2f, i / 3 * Screen.height / 2f, 0));
			transform.position = new Vector3 (p.x, p.y, transform.position.z);
		}
	}
}
