/*
 * Runs a level of timed waves of bags in which the player should tap the green ones. Each wave
 * places one bag at each generation point, two or three of them green. DestroySetBags removes
 * whatever is left after 1.5 to 3 seconds and starts the next wave, until five waves have run.
 * Taps are counted as right or wrong, and a tapped bag is destroyed at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Level21 : BaseLevel
{
	public Transform[] generationPoints;
	public GameObject[] simpleBagPrefabs;
	public GameObject[] greenBagPrefab;
	public GameObject rightSignPrefab;
	public GameObject wrongSignPrefab;
	private List<Transform> clones = new List<Transform>();
	private int waveGenerated;
	private int totalWave = 5;
	/// <summary>
	/// This value is not read by the scoring, which uses greenCnt instead.
	/// </summary>
	public int needToSelectGreenBag = 8;

	private int wrongSelected;
	private int rightSelected;
	/// <summary>
	/// Counts every green bag spawned across all waves and serves as the denominator for scoring.
	/// </summary>
	private int greenCnt;

	public Sound sound;

	public override void Start ()
	{
		base.Start ();
	}

	public override void Update ()
	{
		base.Update ();
	}

	public override void OnStartGame ()
	{
		base.OnStartGame ();
		StartGame ();
	}

	public override void StartGame ()
	{
		base.StartGame ();
		StartCoroutine("GenerateSet",0.5f);
	}

	public override void OnTimerOver ()
	{
		base.OnTimerOver ();
		OnLevelOver ();
	}

	private void OnLevelOver()
	{

		// 1000/greenCnt is integer division, done before the float conversion. Example: 12 green
		// bags give 83 points per right tap, so 12 right taps give 996, and each wrong tap takes
		// 100 off.
		float pointsFractionPerCorrect = 1000/greenCnt;
		float plus = Mathf.Clamp(rightSelected * pointsFractionPerCorrect,0,1000);
		int score = (int)(plus - wrongSelected * 100);
		score = Mathf.Clamp(score,0,1000);

		// Scores above 950 are raised to 1000, so the 996 from the example becomes 1000 when there
		// are no wrong taps.
		if(score > 950)
		{
			score = 1000;
		}


		int numStars;
		if(score >= 700)
		{
			numStars = 3;
		}
		else if(score >= 500)
		{
			numStars = 2;
		}
		else if(score >= 250)
		{
			numStars = 1;
		}
		else
		{
			numStars = 0;
		}

		Events.RaiseOnLevelOver(21,numStars,score);
	}

	public int[] GetIntArray(int length)
	{
		int[] array = new int[length];
		for(int i = 0; i < array.Length; i++)
		{
			array[i] = i;
		}
		return array;
	}

	private IEnumerator GenerateSet(float time)
	{
		yield return new WaitForSeconds(time);
		waveGenerated++;

		// Random.Range with int arguments excludes the upper bound, so no is 0 or 1, which selects
		// two or three green bags.
		int no = Random.Range(0,2);
		if(no == 0)
		{
			// temp holds the indices 0 to n-1 in the order left by Utility.RandomizeBuiltinArray.
			// The first entries get green bags and the rest get plain ones.
			int[] temp = GetIntArray(generationPoints.Length);
			Utility.RandomizeBuiltinArray(temp);
			for(int i = 0; i < temp.Length; i++)
			{
				if(i < 2)
				{
					greenCnt++;
					GameObject bagClone = (GameObject)Instantiate(greenBagPrefab[Random.Range(0,greenBagPrefab.Length)],generationPoints[temp[i]].position,Quaternion.identity);
					bagClone.GetComponent<tk2dUIItem>().OnDownUIItem += OnGreenBag;
					clones.Add(bagClone.transform);
				}
				else
				{
					GameObject bagClone = (GameObject)Instantiate(simpleBagPrefabs[Random.Range(0,simpleBagPrefabs.Length)],generationPoints[temp[i]].position,Quaternion.identity);
					bagClone.GetComponent<tk2dUIItem>().OnDownUIItem += OnOtherBag;
					clones.Add(bagClone.transform);
				}
			}
		}
		else
		{
			int[] temp = GetIntArray(generationPoints.Length);
			Utility.RandomizeBuiltinArray(temp);
			for(int i = 0; i < temp.Length; i++)
			{
				if(i < 3)
				{
					greenCnt++;
					GameObject bagClone = (GameObject)Instantiate(greenBagPrefab[Random.Range(0,greenBagPrefab.Length)],generationPoints[temp[i]].position,Quaternion.identity);
					bagClone.GetComponent<tk2dUIItem>().OnDownUIItem += OnGreenBag;
					clones.Add(bagClone.transform);

				}
				else
				{
					GameObject bagClone = (GameObject)Instantiate(simpleBagPrefabs[Random.Range(0,simpleBagPrefabs.Length)],generationPoints[temp[i]].position,Quaternion.identity);
					bagClone.GetComponent<tk2dUIItem>().OnDownUIItem += OnOtherBag;
					clones.Add(bagClone.transform);
				}
			}
		}

		StartCoroutine(DestroySetBags(Random.Range(1.5f,3f)));
	}

	private IEnumerator DestroySetBags(float time)
	{
		yield return new WaitForSeconds(time);
		for(int i = 0; i < clones.Count; i++)
		{
			// Bags the player tapped were already destroyed, so their entries read as null here.
			if(clones[i] != null)
			{
				Destroy(clones[i].gameObject);
			}
		}
		clones.Clear();

		// Each wave schedules the next one, so the chain stops once the game is no longer running
		// or five waves are done.
		if(isGameRunning && waveGenerated < totalWave)
		{
			StartCoroutine("GenerateSet",0.5f);
		}
		else if(isGameRunning)
		{
			StopCoroutine("GenerateSet");

			StopGame();
			OnLevelOver();
		}
	}

	private void OnOtherBag(tk2dUIItem uiItem)
	{
		if(isGameRunning)
		{
			wrongSelected++;
            // Wrong taps play sound index 1, and right taps play index 0.
            sound.Play(1);
			GameObject wrongSignClone = (GameObject)Instantiate(wrongSignPrefab,uiItem.transform.position,Quaternion.identity);
			Destroy(wrongSignClone,0.2f);
			Destroy(uiItem.gameObject);
		}
	}

	private void OnGreenBag(tk2dUIItem uiItem)
	{
		if(isGameRunning)
		{
			rightSelected ++;
            sound.Play(0);
			GameObject rightSignClone = (GameObject)Instantiate(rightSignPrefab,uiItem.transform.position,Quaternion.identity);
			Destroy(rightSignClone,0.2f);
			Destroy(uiItem.gameObject);
		}
	}
}
