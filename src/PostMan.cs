using UnityEngine;

/// <summary>
/// A postman who walks toward his home, by his speed each frame, while he runs. On reaching it
/// he has delivered his letters and stops.
/// </summary>
public class PostMan : MonoBehaviour
{
	public tk2dUIItem postManUiItem;
	public Transform home;
	public int pos;
	public bool isDelivered;

	private float speed;
	private bool isRunning;

	void Update ()
	{
		if (isRunning && !DataManager.isGamePaued)
		{
			float distance = Vector3.Distance (transform.position, home.position);
			if (distance <= speed)
			{
				transform.position = home.position;
				isDelivered = true;
				StopRun ();
			}
			else
			{
				transform.position = Vector3.Lerp (transform.position, home.position, speed / distance);
			}
		}
	}

	public void SetSpeed (float speed)
	{
		this.speed = speed;
	}

	public void StartRun ()
	{
		isRunning = true;
	}

	public void StopRun ()
	{
		isRunning = false;
	}
}
