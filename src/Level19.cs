/*
 * Runs a level that keeps spawning ducks and obstacles at random positions while the game runs,
 * and scores by how many ducks died. Both spawners run as coroutines started by name. OnLevelOver
 * freezes and silences the remaining ducks before stopping every coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Level19 : BaseLevel
{
	public Transform startLeftPosition;
	public Transform startRigthPosition;


	public GameObject duckClone;
	/// <summary>
	/// The field is static so it can be counted from outside this instance. Start resets it to zero
	/// each time the level starts up.
	/// </summary>
	public static int duckDies;

	/// <summary>
	/// Holds the Duck components of both ducks and obstacles, and CheckDuckNearThis scans this list
	/// to keep new obstacles spaced out.
	/// </summary>
	public List<Duck> duksAdded;

	public List<GameObject> obstacles;

	private List<GameObject> ducks = new List<GameObject>();

	private void Update ()
	{
		if(!isGameRunning)
		{
			return;
		}

		base.Update();
	}

	public override void Start ()
	{
		base.Start ();
		duckDies = 0;
	}

	public override void OnTimerOver ()
	{
		base.OnTimerOver ();
		OnLevelOver ();
	}

	public override void OnStartGame ()
	{
		base.OnStartGame ();
		StartGame ();
	}

	public override void StartGame ()
	{
		base.StartGame ();
		isGameRunning = true;
		StartCoroutine("StartDuckGeneration");
		StartCoroutine("GenerateObstacles");
	}

	private IEnumerator StartDuckGeneration()
	{
		while(true)
		{
			Vector3 pos = startLeftPosition.position;
			pos.x = Random.Range(-8.5f,8.5f);
			GameObject obj = (GameObject)Instantiate(duckClone,pos,Quaternion.identity);
			ducks.Add(obj);
			duksAdded.Add(obj.GetComponent<Duck>());
			obj.SetActive(true);
			yield return new WaitForSeconds(Random.Range(2f,4f));
		}
	}

	private IEnumerator GenerateObstacles()
	{
		while(true)
		{
			
			Vector3 pos = startLeftPosition.position;
			pos.x = Random.Range(-8.5f,8.5f);
			pos.y = Random.Range(-6f,3f);
			// An obstacle is skipped for this round when any listed object lies within 3.8 units
			// of the chosen point.
			if(!CheckDuckNearThis(pos))
			{
				GameObject obj = (GameObject)Instantiate(obstacles[Random.Range(0,obstacles.Count)],pos,Quaternion.identity);
				obj.SetActive(true);
				duksAdded.Add(obj.GetComponent<Duck>());
			}
			yield return new WaitForSeconds(Random.Range(1f,2f));
		}
	}

	private void OnLevelOver()
	{
		StopGame();
		foreach(GameObject d in ducks)
		{
			if(d != null)
			{
				d.GetComponent<Duck>().speed = 0f;
                d.GetComponent<Duck>().StopSound();
			}
		
		}
		StopAllCoroutines();
		// Each death costs 200 points: two deaths give 600 and 2 stars, while five or more deaths
		// give zero or less and no stars.
		int score = 1000 - 200 * duckDies;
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

		Events.RaiseOnLevelOver(19,numStars,score);

	}

	private bool CheckDuckNearThis(Vector3 pos)
	{
		foreach(Duck dck in duksAdded)
		{
			if(dck != null)
			{
				if(Vector3.Distance(pos,dck.transform.position) <= 3.8f)
				{
					return true;
				}
			}
		}

		return false;
	}
}
