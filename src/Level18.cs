/*
 * Runs a planting level: the player drags seeds onto seed places, then holds a watering kit over
 * seeded places until trees grow. The per-place lists seedPlaces, isSeedPlaced, waterFilled and
 * isTreePlaced share indices, so they must stay the same length. OnSeeds and OnSeedRelease handle
 * one dragged seed at a time. OnWaterKit and OnWaterKitRelease show and hide the kit, and Update
 * does the following and watering each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level18 : BaseLevel
{
	public List<GameObject> seedPlaces;
	public List<bool> isSeedPlaced;
	public List<float> waterFilled;
	public List<bool> isTreePlaced;
	public GameObject seed;
	public GameObject selectedSeed;
	public Sprite seedPlaceSprite;
	public Sprite treeSprite;
	public Transform waterKit;
	public Sprite emptyWaterKit;
	private int treeCount;
	public Sound plantGrowSound;
	void Update ()
	{
		base.Update();

		if(!isGameRunning)
		{
			return;
		}
		
		if(selectedSeed != null)
		{
			Vector3 pos = Utility.GetTouchPositionRelativeToWorldSpace(Utility.GetTouchPosition(),null);
			pos.z = 0;
			selectedSeed.transform.position = pos;
		}

		if(waterKit.gameObject.activeSelf)
		{
			Vector3 pos = Utility.GetTouchPositionRelativeToWorldSpace(Utility.GetTouchPosition(),null);
			pos.z = 0;
			waterKit.transform.position = pos;

			for(int i = 0; i < seedPlaces.Count; i++)
			{
				if(!isTreePlaced[i] && isSeedPlaced[i] && Vector3.Distance(seedPlaces[i].transform.position,waterKit.GetChild(0).position) < 1)
				{
					// Water grows by 0.2 per frame while the kit's first child is near the place,
					// so a tree appears after 15 frames within 1 unit.
					waterFilled[i] += 0.2f;
					if(waterFilled[i] >= 3)
					{
						plantGrowSound.Play();
						seedPlaces[i].GetComponent<SpriteRenderer>().sprite = treeSprite;
						seedPlaces[i].transform.position += Vector3.up * 0.75f;
						isTreePlaced[i] = true;
						treeCount ++;
					}

					// At most one place is watered per frame, and returning here skips the end
					// check for that frame.
					return;
				}
			}
		}

		// GetPlacedTree returns the number of grown trees counted from the start of the list up to
		// the first ungrown one. This check therefore needs the first 24 places grown in a row.
		if(GetPlacedTree().Equals(24))
		{
			OnLevelOver();
		}
	}

	public override void OnEnable ()
	{
		base.OnEnable();
	}
	
	public override void OnDisable ()
	{
		base.OnDisable();
	}
	
	public override void Start ()
	{
		base.Start ();
	}

	public override void OnTimerOver ()
	{
		base.OnTimerOver ();
		OnLevelOver ();
	}

	public override void StartGame ()
	{
		base.StartGame ();
		isGameRunning = true;
	}

	public override void OnStartGame ()
	{
		base.OnStartGame ();
		StartGame ();
	}

	private void OnLevelOver()
	{
		StopGame();

		// Example: 12 grown trees give 500 points and 2 stars.
		int score = (int)Mathf.Lerp(0,1000,(float)treeCount/24);
		int stars;
		if(score >= 700)
		{
			stars = 3;
		}
		else if(score >= 500)
		{
			stars = 2;
		}
		else if(score >= 250)
		{
			stars = 1;
		}
		else
		{
			stars = 0;
		}
		Events.RaiseOnLevelOver(18,stars,score);
	}

	public void OnSeeds()
	{
		if(!isGameRunning)
		{
			return;
		}

		Vector3 pos = Utility.GetTouchPositionRelativeToWorldSpace(Utility.GetTouchPosition(),null);
		pos.z = 0;
		selectedSeed = (GameObject)Instantiate(seed,pos,Quaternion.identity);
		selectedSeed.SetActive(true);
	}
	
	public void OnSeedRelease()
	{
		if(!isGameRunning)
		{
			return;
		}
		for(int i = 0; i < seedPlaces.Count; i++)
		{
			// A seed goes to the first empty place within 1 unit; if there is none, the seed is
			// destroyed with no effect.
			if(!isSeedPlaced[i] && Vector3.Distance(seedPlaces[i].transform.position,selectedSeed.transform.position) < 1)
			{
				seedPlaces[i].GetComponent<SpriteRenderer>().sprite = seedPlaceSprite;
				isSeedPlaced[i] = true;
				Destroy(selectedSeed);
				return;
			}
		}
		Destroy(selectedSeed);
	}

	public void OnWaterKit()
	{
		if(!isGameRunning)
		{
			return;
		}
		waterKit.gameObject.SetActive(true);
	}

	public void OnWaterKitRelease()
	{
		if(!isGameRunning)
		{
			return;
		}
		waterKit.gameObject.SetActive(false);
	}

	private int GetPlacedTree()
	{
		for(int j = 0; j < isTreePlaced.Count; j++)
		{
			if(!isTreePlaced[j])
			{
				return j;
			}
		}

		return isTreePlaced.Count;
	}
}
