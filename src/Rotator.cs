using UnityEngine;

/// <summary>
/// Turns its transform about z by speed degrees a second.
/// </summary>
public class Rotator : MonoBehaviour
{
	public float speed;

	void Update ()
	{
		transform.Rotate (new Vector3 (0, 0, speed * Time.deltaTime));
	}
}
