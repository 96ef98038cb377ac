/*
 * Runs a level in which three small houses are dragged and enlarged into place, while trees can be
 * tapped away at a cost. Start wires the tk2dUIItem press and release events for each house and
 * each tree, and caches the House component under each house's child named "House". Pressing a
 * house sets it to full scale. Releasing it resets it to 0.3 scale at its start marker unless
 * GetHouseValidState accepts it. The level ends when all three houses are valid, which is checked
 * after each house release and each tree tap, or when the timer runs out.
 */
using UnityEngine;
using System.Collections;

public class Level17 : BaseLevel
{
	public tk2dUIItem smallHouse1, smallHouse2, smallHouse3;
	public tk2dUIItem[] trees;
	/// <summary>
	/// houses[n] belongs to smallHouse n+1, while GetHouseValidState takes 1-based house numbers.
	/// </summary>
	private House[] houses;
	private int treeDestroy;
	public Transform[] childHouses;
	public Transform[] initHousePos;
	private Vector3 initPos;
	public Sound houseSound;
	public Sound treeCutSound;

	public override void Start ()
	{
		base.Start ();

		smallHouse1.OnDown += OnHouse1Down;
		smallHouse2.OnDown += OnHouse2Down;
		smallHouse3.OnDown += OnHouse3Down;
		smallHouse1.OnRelease += OnHouse1Release;
		smallHouse2.OnRelease += OnHouse2Release;
		smallHouse3.OnRelease += OnHouse3Release;

		foreach(tk2dUIItem item in trees)
		{
			item.OnDownUIItem += OnTreeDown;
		}

		houses = new House[3];
		houses[0] = smallHouse1.transform.FindChild("House").GetComponent<House>();
		houses[1] = smallHouse2.transform.FindChild("House").GetComponent<House>();
		houses[2] = smallHouse3.transform.FindChild("House").GetComponent<House>();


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
	}

	public override void StopGame ()
	{
		base.StopGame ();
	}

	private void OnLevelOver()
	{
		int houseCount = 0;
		if(GetHouseValidState(1))
		{
			houseCount ++;
		}
		if(GetHouseValidState(2))
		{
			houseCount ++;
		}
		if(GetHouseValidState(3))
		{
			houseCount ++;
		}

		// Three valid houses give 1002, which the clamp below brings down to 1000, and each tapped
		// tree costs 500. Example: three houses and one tree give 502, which earns 2 stars.
		int score = houseCount * 334;
		score -= treeDestroy * 500;
		score = Mathf.Clamp(score,0,1000);

		int numStars = 0;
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

		Events.RaiseOnLevelOver(17,numStars,score);

	}

	public override void OnTimerOver ()
	{
		base.OnTimerOver ();
		OnLevelOver ();
	}

	private bool GetHouseValidState(int houseNo)
	{
		// A house counts only when its House component reports isInTrigger as false and its
		// parent, the small-house transform, is at scale one, the scale set on press.
		if(!houses[houseNo - 1].isInTrigger && houses[houseNo - 1].transform.parent.localScale == Vector3.one)
		{
			return true;
		}
		return false;
	}

	private void CheckForProperHouseIsPlaced()
	{
		// isGameRunning is checked so that a release after the level has stopped does not raise
		// the level-over event a second time.
		if(isGameRunning && GetHouseValidState(1) && GetHouseValidState(2) && GetHouseValidState(3))
		{
			StopGame();
			OnLevelOver();
		}
	}

	private void OnHouse1Down()
	{
		if(isGameRunning && smallHouse1.transform.localScale != Vector3.one)
		{
			smallHouse1.transform.localScale = Vector3.one;
			initPos = smallHouse1.transform.position;
		}
	}

	private void OnHouse2Down()
	{
		if(isGameRunning && smallHouse2.transform.localScale != Vector3.one)
		{
			smallHouse2.transform.localScale = Vector3.one;
			initPos = smallHouse1.transform.position;
		}
	}
	
	private void OnHouse3Down()
	{
		if(isGameRunning && smallHouse3.transform.localScale != Vector3.one)
		{
			smallHouse3.transform.localScale = Vector3.one;
			initPos = smallHouse1.transform.position;
		}
	}
	
	private void OnHouse1Release()
	{
		if(!GetHouseValidState(1))
		{
			smallHouse1.transform.localScale = Vector3.one * 0.3f;
			smallHouse1.transform.position = initHousePos[0].position;
		}

		CheckForProperHouseIsPlaced();
		houseSound.Play();
	}
	
	private void OnHouse2Release()
	{
		if(!GetHouseValidState(2))
		{
			smallHouse2.transform.localScale = Vector3.one * 0.3f;
			smallHouse2.transform.position = initHousePos[1].position;
		}

		CheckForProperHouseIsPlaced();
		houseSound.Play();
	}
	
	private void OnHouse3Release()
	{
		if(!GetHouseValidState(3))
		{
			smallHouse3.transform.localScale = Vector3.one * 0.3f;
			smallHouse3.transform.position = initHousePos[2].position;
		}

		CheckForProperHouseIsPlaced();
		houseSound.Play();
	}

	private void OnTreeDown(tk2dUIItem uiItem)
	{
		treeDestroy++;
		// The tree's sprite is hidden at once, and the tree object itself is destroyed later by
		// the first ShakeHouse coroutine.
		uiItem.gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;
		treeCutSound.Play();
		CheckForProperHouseIsPlaced();

		// All three child houses are shaken, and only the first call also receives the tree to
		// destroy.
		for(int i = 0; i < 3; i++)
		{
			if(i == 0)
			{
				StartCoroutine(ShakeHouse(childHouses[i],uiItem.gameObject));
			}
			else
			{
				StartCoroutine(ShakeHouse(childHouses[i]));
			}
		}

		
	}
	
	private IEnumerator ShakeHouse(Transform trans,GameObject distroyGo = null)
	{
		float i = 0;
		// With a rate of 10, each leg of the shake takes about a tenth of a second.
		float rate = 10;

		// This local initPos shadows the field of the same name.
		Vector3 initPos = trans.position;

		while(i < 1)
		{
			i += Time.deltaTime * rate;
			// The house moves 3 units to the right, then the second loop brings it back from
			// wherever the first leg ended to its starting position.
			trans.position = Vector3.Lerp(initPos,initPos + Vector3.right * 3f,i);
			yield return 0;
		}

		if(distroyGo != null)
		{
			Destroy(distroyGo);
		}

		i = 0;
		
		Vector3 oldPos = trans.position;
		
		while(i < 1)
		{
			i += Time.deltaTime * rate;
			trans.position = Vector3.Lerp(oldPos,initPos,i);
			yield return 0;
		}
	}
}
