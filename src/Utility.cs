using UnityEngine;

/// <summary>
/// Touch input, read from the first finger or, without one, from the mouse.
/// </summary>
public static class Utility
{
	public static bool GetTouchState ()
	{
		return Input.touchCount > 0 || Input.GetMouseButton (0);
	}

	public static bool GetSingleTouchState ()
	{
		return Input.touchCount == 1 || (Input.touchCount == 0 && Input.GetMouseButton (0));
	}

	public static Vector3 GetTouchPosition ()
	{
		if (Input.touchCount > 0)
		{
			return Input.GetTouch (0).position;
		}
		return Input.mousePosition;
	}

	public static Vector3 GetTouchPositionRelativeToWorldSpace (Vector3 screenPosition, Camera cam)
	{
		if (cam == null)
		{
			cam = Camera.main;
		}
		return cam.ScreenToWorldPoint (screenPosition);
	}

	/// <summary>
	/// Shuffles the array in place.
	/// </summary>
	public static void RandomizeBuiltinArray (int[] array)
	{
		for (int i = array.Length - 1; i > 0; i--)
		{
			int j = Random.Range (0, i + 1);
			int temp = array [i];
			array [i] = array [j];
			array [j] = temp;
		}
	}
}
