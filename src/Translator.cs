using UnityEngine;

/// <summary>
/// Moves its transform up by speed units a second.
/// </summary>
public class Translator : MonoBehaviour
{
	public float speed;

	void Update ()
	{
		transform.position += Vector3.up * speed * Time.deltaTime;
	}
}
