/*
 * Runs a level in which postmen run toward homes; the player taps one, then taps the computer to
 * send an envelope to that postman's home instead. StartGame gives each postman a random speed,
 * hooks its tap event and starts it running. OnPostmanDown stops the tapped postman and spawns an
 * envelope, and OnComputerDown counts the email and sends the envelope flying to the home. The
 * level ends when the last postman in the array is delivered, when the email count equals the
 * number of postmen, on any animation-over event while running, or on timeout.
 */
using UnityEngine;
using System.Collections;

public class Level20 : BaseLevel
{
	public PostMan[] postMans;
	public Transform homeRefTransform;
	private Transform[] homeTransforms;
	public tk2dUIItem computerUiItem;
	public GameObject envelopePrefab;
	/// <summary>
	/// The flag is set by a postman tap and cleared by the computer tap, so only one envelope is
	/// pending at a time.
	/// </summary>
	private bool isPostManClicked;
	private GameObject envelopeClone;
	private int postmanClicked;
	private int emailSent;

	public Sound stopSound;
	public Sound sentSound;

	public override void OnEnable ()
	{
		base.OnEnable();
		Events.OnAnimationOver += OnPostManAnimationOver;
	}
	
	public override void OnDisable ()
	{
		base.OnDisable();
		Events.OnAnimationOver -= OnPostManAnimationOver;
	}

	public override void Start ()
	{
		base.Start ();

		homeTransforms = new Transform[homeRefTransform.childCount];
		for(int i = 0; i < homeRefTransform.childCount; i++)
		{
			// Homes are found by children named "1", "2" and so on, which matches the 1-based
			// PostMan.pos.
			homeTransforms[i] = homeRefTransform.FindChild(""+(i+1));
		}
	}

	public override void Update ()
	{
		base.Update ();
		
		if(isGameRunning)
		{
			for(int i = 0; i < postMans.Length; i++)
			{
				// Only the delivery of the last postman in the array ends the game here.
				if(postMans[i].isDelivered && i == postMans.Length - 1)
				{
					StopGame();
					OnLevelOver();
				}
			}

			if(emailSent == postMans.Length)
			{
				StopGame();
				OnLevelOver();
			}
		}
	}

	public override void OnStartGame ()
	{
		base.OnStartGame ();
		StartGame ();
	}

	public override void StopGame ()
	{
		base.StopGame ();
	}

	public override void OnTimerOver ()
	{
		base.OnTimerOver ();
		OnLevelOver ();
	}

	public override void StartGame ()
	{
		base.StartGame ();

		computerUiItem.OnDown += OnComputerDown;

		for(int i = 0; i < postMans.Length; i++)
		{
			postMans[i].SetSpeed(Random.Range(0.15f,0.4f));
			postMans[i].postManUiItem.OnDownUIItem += OnPostmanDown;
			postMans[i].StartRun();
		}
	}

	private void OnLevelOver()
	{
		// Example: levelTime 30 and gameTime 14 give (30 - 10) / 30, about 0.67.
		float timeFactor = Mathf.Clamp((levelTime - (gameTime - 4)) / levelTime,0f,1f);
		// Ten emails reach 1000 before the time factor is applied.
		int score = (int)Mathf.Lerp(0f,1000f,emailSent/10f);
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
		
		Events.RaiseOnLevelOver(20,numStars,score);
	}

	private IEnumerator SnapToPostion(Transform source,Vector3 targetPos,float time,bool isAlphaZero = false)
	{
		float i = 0;
		float rate = 1f/time;
		
		SpriteRenderer sprite = null;
		if(isAlphaZero)
		{
			sprite = source.GetComponent<SpriteRenderer>();
		}
		while(i < 1)
		{
			i += Time.deltaTime * rate;
			source.position = Vector3.Lerp(source.position,targetPos,i);
			
			if(sprite != null)
			{
				Color newColor = sprite.color;
				newColor.a = Mathf.Lerp(newColor.a,0f,i);
				sprite.color = newColor;
			}
			
			yield return 0;
		}
		
		// The envelope is always destroyed when it arrives.
		Destroy(source.gameObject);
	}

	private void OnPostmanDown(tk2dUIItem uiItem)
	{
		if(isGameRunning && !isPostManClicked)
		{
            stopSound.Play();
			uiItem.transform.parent.GetComponent<PostMan>().StopRun();
			postmanClicked = uiItem.transform.parent.GetComponent<PostMan>().pos;
			envelopeClone = (GameObject)Instantiate(envelopePrefab,computerUiItem.transform.position,Quaternion.identity);
			isPostManClicked = true;
		}
	}

	public void OnComputerDown()
	{
		if(isPostManClicked)
		{
            sentSound.Play();
			isPostManClicked = false;
			emailSent ++;
			// pos is 1-based, hence the minus one.
			StartCoroutine(SnapToPostion(envelopeClone.transform,homeTransforms[postmanClicked-1].position,0.6f,true));
		}
	}

	private void OnPostManAnimationOver(GameObject obj)
	{
		if(isGameRunning)
		{
			StopGame();
			OnLevelOver();
		}
	}
}
