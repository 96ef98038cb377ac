using UnityEngine;

/// <summary>
/// A meter from 0 to 5 that shows its level as its first energyLevel children; it is full at 5.
/// </summary>
public class PowerMeter : MonoBehaviour
{
	public int energyLevel;
	public bool isPowerFull;

	public void SetPowerLevel (int level)
	{
		energyLevel = Mathf.Clamp (level, 0, 5);
		isPowerFull = energyLevel == 5;
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild (i).gameObject.SetActive (i < energyLevel);
		}
	}
}
