/*
 * Runs a race where the player's vehicle choice sets the star count. Each select handler places
 * its vehicle at the first waypoint, enables its Animator and records 1, 2 or 3 stars for the car,
 * bike or cycle. While the game runs and Utility.GetSingleTouchState returns true, Update drives
 * the vehicle forward. Reaching the second waypoint or the timer running out ends the level, and
 * the score band depends on the vehicle.
 */
using UnityEngine;
using System.Collections;

public class Level12 : BaseLevel 
{
	public Transform[] wayPoints;
	public Transform car;
	public Transform bike;
	public Transform cycle;
	public GameObject text;

	private bool isVehicleSelected = false;
	private int starCount;
	private Transform selectedVehicle;
	private Vector3 initPos;
	private bool isFirstPass = false;

	public override void Start ()
	{
		base.Start();
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
	
	public override void Update () 
	{
		base.Update();
		if(this.isGameRunning && Utility.GetSingleTouchState())
		{
			if(this.isVehicleSelected)
			{
				// Translate works in the vehicle's own space here, moving it 30 units per second
				// along its local right axis.
				selectedVehicle.Translate(Vector3.right * 30 * Time.deltaTime);
				// initPos is where the vehicle sat before being placed at wayPoints[0]. Near
				// initPos + 18 to the right, it is sent back to wayPoints[0] once, and isFirstPass
				// stops this from repeating.
				if(!isFirstPass && Vector3.Distance(selectedVehicle.position, initPos + Vector3.right * 18f) < 1)
				{
					isFirstPass = true;
					selectedVehicle.position = wayPoints[0].position;
				}
				else if(Vector3.Distance(selectedVehicle.position, wayPoints[1].position) < 1)
				{
					OnLevelOver();
				}
			}
		}
	}
	
	public override void StartGame()
	{
		base.StartGame();
		text.SetActive(true);
	}
	
	public override void OnStartGame()
	{
		base.OnStartGame();
		this.StartGame();
	}

	public override void OnTimerOver()
	{
		base.OnTimerOver();
		OnLevelOver();
	}

	void OnLevelOver()
	{
		StopGame();
		int score = 0;
		// Each vehicle maps to a score band scaled by (levelTime − gameTime) / 20, which Lerp
		// clamps to 0–1. The bands are cycle 500–1000, bike 200–500 and car 0–250. For example,
		// the cycle with a value of 10 gives Lerp(500, 1000, 0.5) = 750. With no vehicle chosen,
		// starCount stays 0 and the score stays 0.
		if(starCount == 3)
		{
			score = (int)(Mathf.Lerp(500, 1000, (this.levelTime - gameTime)/20f));

		}
		else if(starCount == 2)
		{
			score = (int)(Mathf.Lerp(200, 500, (this.levelTime - gameTime)/20f));
		}
		if(starCount == 1)
		{
			score = (int)(Mathf.Lerp(0, 250, (this.levelTime - gameTime)/20f));
		}
		Debug.Log(score);
		Events.RaiseOnLevelOver(12, starCount, score);
	}

	void OnSelectCar()
	{
		// After the first choice this handler is ignored, so only one vehicle can be picked per
		// game.
		if(this.isGameRunning && !isVehicleSelected)
		{
			initPos = car.transform.position;
			this.isVehicleSelected = true;
			this.selectedVehicle = car;
			this.selectedVehicle.transform.position = wayPoints[0].position;
			this.selectedVehicle.GetComponent<Animator>().enabled = true;
			starCount = 1;
			text.SetActive(false);
		}
	}


	void OnSelectBike()
	{
		if(this.isGameRunning && !isVehicleSelected)
		{
			initPos = bike.transform.position;
			this.isVehicleSelected = true;
			this.selectedVehicle = bike;
			this.selectedVehicle.transform.position = wayPoints[0].position;
			this.selectedVehicle.GetComponent<Animator>().enabled = true;
			starCount = 2;
			text.SetActive(false);

		}
	}


	void OnSelectCycle()
	{
		if(this.isGameRunning && !isVehicleSelected)
		{
			initPos = cycle.transform.position;
			this.isVehicleSelected = true;
			this.selectedVehicle = cycle;
			this.selectedVehicle.transform.position = wayPoints[0].position;
			this.selectedVehicle.GetComponent<Animator>().enabled = true;
			starCount = 3;
			text.SetActive(false);

		}
	}
	

	IEnumerator Move(float time, Transform moveObj)
	{
		moveObj.GetComponent<Animator>().enabled = true;
		float i = 0.0f;
		float rate = 1.0f/time;
		Vector3 initPos = moveObj.transform.position;
		
		while (i < 1.0f) 
		{
			i += Time.deltaTime * rate;
			
			moveObj.position = Vector3.Lerp(initPos, initPos + moveObj.right * 18f, i);
			
			yield return 0;
		}
		
		i = 0.0f;
		
		while (i < 1.0f) 
		{
			i += Time.deltaTime * rate;
			
			moveObj.position = Vector3.Lerp(wayPoints[0].position, wayPoints[1].position, i);
			
			yield return 0;
		}
		moveObj.GetComponent<Animator>().enabled = false;

		OnLevelOver();
	}


}
