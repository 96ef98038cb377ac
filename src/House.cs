using UnityEngine;

/// <summary>
/// Reports whether its collider overlaps a trigger, such as a tree's.
/// </summary>
public class House : MonoBehaviour
{
	private int triggers;

	public bool isInTrigger
	{
		get { return triggers > 0; }
	}

	void OnTriggerEnter (Collider other)
	{
		triggers++;
	}

	void OnTriggerExit (Collider other)
	{
		triggers--;
	}
}
