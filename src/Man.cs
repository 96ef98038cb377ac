using UnityEngine;

/// <summary>
/// A person who walks in and waits for a cup: he holds a throwaway cup until he is handed a
/// reusable one.
/// </summary>
public class Man : MonoBehaviour
{
	public GameObject simpleCup;
	public GameObject reusableCup;

	public void StartStorRun (bool run)
	{
		GetComponent<Animator> ().enabled = run;
	}

	public void DisplaySimpleCup ()
	{
		simpleCup.SetActive (true);
		reusableCup.SetActive (false);
	}

	public void DisplayReusableCup ()
	{
		simpleCup.SetActive (false);
		reusableCup.SetActive (true);
	}
}
