/*
 * Runs a drag-and-drop level in which the player spawns solar panels and drops them onto target
 * slots. Start collects the slot transforms from the children of solarPanelRefTransform, with a
 * matching list of placed flags. OnSolarTouch spawns a panel and sets the hold flag, and Update
 * then moves the panel under the touch. When the touch ends, OnSolarPanelRelease either snaps the
 * panel onto the first free slot within 1.5 units or sends it back to the spawn point, where
 * SnapToPostion destroys it. The level ends when every slot is flagged or when the timer runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Level16 : BaseLevel
{
	public GameObject solarPanelPrefab;
	public Transform solarPanelRefTransform;
	public Transform solarPanelSpawnPoint;
	/// <summary>
	/// Index i of solarPanels and index i of solarPanelsPlacedState refer to the same slot, so both
	/// lists must keep the same length and order.
	/// </summary>
	private List<Transform> solarPanels = new List<Transform>();
	private List<bool> solarPanelsPlacedState = new List<bool>();
	private int solarPlaced;
	private int totalSolar = 15;
	private bool isSolarPanelHold;
	private GameObject currentSolarPanel;
	public Sound placeSound;

	public override void Start ()
	{
		base.Start ();

		for(int i = 0; i < solarPanelRefTransform.childCount; i++)
		{
			// Children are looked up by name, so the slot children must be named with consecutive
			// numbers starting at 1.
			solarPanels.Add(solarPanelRefTransform.FindChild(""+(i+1)));
			solarPanelsPlacedState.Add(false);
		}
	}

	public override void Update ()
	{
		base.Update ();

		if(isGameRunning)
		{
			// The end check counts the placed flags rather than reading solarPlaced, so it follows
			// the length of the slot list.
			if(GetPlacedSolar().Equals(solarPanels.Count))
			{
				StopGame();
				OnLevelOver();
			}

			if(Utility.GetTouchState() && isSolarPanelHold)
			{
				Vector3 pos = Utility.GetTouchPositionRelativeToWorldSpace(Utility.GetTouchPosition(),null);
				currentSolarPanel.transform.position = new Vector3(pos.x,pos.y,currentSolarPanel.transform.position.z);
			}
			else if(!Utility.GetTouchState() && isSolarPanelHold)
			{
				isSolarPanelHold = false;
				OnSolarPanelRelease();
			}
		}
	}



	public override void OnStartGame()
	{
		base.OnStartGame ();
		StartGame ();
	}

	public override void OnTimerOver ()
	{
		base.OnTimerOver ();
		OnLevelOver ();
	}

	public override void StartGame ()
	{
		base.StartGame ();
	}

	private void OnLevelOver()
	{
		// Example: levelTime 30 and gameTime 24 give (30 - 15) / 30 = 0.5. The factor is clamped
		// to the range 0 to 1.
		float timeFactor = Mathf.Clamp((levelTime - (gameTime - 9)) / levelTime,0f,1f);
		// Mathf.Lerp clamps its fraction, so 8 or more placed panels give 1000 before the time
		// factor is applied, and 4 placed panels give 500.
		int score = (int)Mathf.Lerp(0f,1000f,solarPlaced/8f);
		score = (int)(score * timeFactor);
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

		Events.RaiseOnLevelOver(16,numStars,score);
	}

	private void OnSolarPanelRelease()
	{
		int i = 0;
		foreach(Transform t in solarPanels)
		{
			// Only the first free slot in list order that lies within range takes the panel, and
			// the return stops the same panel from filling a second slot.
			if(!solarPanelsPlacedState[i] && Vector3.Distance(t.position,currentSolarPanel.transform.position) <= 1.5f)
			{
				placeSound.Play();
				solarPlaced++;
				solarPanelsPlacedState[i] = true;
				// The slot marker is hidden once the slot is filled.
				solarPanels[i].gameObject.SetActive(false);
				StartCoroutine(SnapToPostion(currentSolarPanel.transform,t.position,0.5f,false));
				StartCoroutine(ScaleTo(currentSolarPanel.transform,Vector3.one,0.5f));
				return;
			}
			i++;
		}

		StartCoroutine(SnapToPostion(currentSolarPanel.transform,solarPanelSpawnPoint.position,0.5f,true));
		StartCoroutine(ScaleTo(currentSolarPanel.transform,Vector3.one,0.5f));
	}

	private int GetPlacedSolar()
	{
		int sums = 0;
		foreach(bool flag in solarPanelsPlacedState)
		{
			if(flag)
			{
				sums++;
			}
		}

		return sums;
	}

	private IEnumerator SnapToPostion(Transform source,Vector3 targetPos,float time,bool isAlphaZero = false)
	{
		float i = 0;
		float rate = 1f/time;
		
		SpriteRenderer sprite = null;
		if(isAlphaZero)
		{
			// Fading needs a SpriteRenderer on the first child of the panel being moved.
			sprite = source.GetChild(0).transform.GetComponent<SpriteRenderer>();
		}
		while(i < 1)
		{
			i += Time.deltaTime * rate;
			// The lerp starts from the current position with a growing fraction, so the motion
			// eases out and reaches the target once i reaches 1.
			source.position = Vector3.Lerp(source.position,targetPos,i);
			
			if(sprite != null)
			{
				Color newColor = sprite.color;
				newColor.a = Mathf.Lerp(newColor.a,0f,i);
				sprite.color = newColor;
			}
			
			yield return 0;
		}

		// Only a panel returning to the spawn point is destroyed; placed panels stay in the scene.
		if(targetPos.Equals(solarPanelSpawnPoint.position))
		{
			Destroy(source.gameObject);
		}
	}

	private IEnumerator ScaleTo(Transform source,Vector3 targetScale,float time)
	{
		float i = 0;
		float rate = 1f/time;
		
		while(i < 1)
		{
			i += Time.deltaTime * rate;
			source.localScale = Vector3.Lerp(source.localScale,targetScale,i);
			yield return 0;
		}
	}

	public void OnSolarTouch()
	{
		if(!isTimerOver && isGameRunning)
		{
			// Spawning stops once 15 panels have been placed. Panels dropped back at the spawn
			// point do not count toward that limit.
			if(solarPlaced < totalSolar)
			{
				currentSolarPanel = (GameObject)Instantiate(solarPanelPrefab,solarPanelSpawnPoint.position,Quaternion.identity);
				currentSolarPanel.transform.parent = transform;
				isSolarPanelHold = true;
				StartCoroutine(ScaleTo(currentSolarPanel.transform,Vector3.one * 1.2f,0.3f));
			}
		}
	}
}
