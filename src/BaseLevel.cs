/*
 * Base behaviour for a level with an optional countdown. Start records the current time and shows
 * levelTime on InGameUIManager's timer text. StartGame restarts the clock and sets the game
 * running. Update counts elapsed seconds and, past levelTime, marks time over, stops the game and
 * calls the virtual OnTimerOver.
 */
using UnityEngine;

public class BaseLevel : MonoBehaviour
{

	public bool levelIsTimeBase;
	public float levelTime;
	private	float lastTime;
	private bool _isTimeOver;
	private bool _isGameStart;
	private float _gameTime;

	public bool isTimerOver {
		get{ return _isTimeOver; }
	}

	public bool isGameRunning {
		get{ return _isGameStart; }
		set{ _isGameStart = value; }
	}

	public float gameTime {
		get{ return _gameTime; }
		set{ _gameTime = value; }
	}

	/// <summary>
	/// Write-only. Setting it to true freezes the countdown, because Update skips its work while
	/// _isTimeOver is set.
	/// </summary>
	public bool stopTimer {
		set { _isTimeOver = value; }
	}

	public virtual void Start ()
	{
		lastTime = Time.time;
		isGameRunning = false;
		InGameUIManager.Instance.timerText.text = levelTime + "";
	}

	public virtual void OnEnable ()
	{
		Events.OnStartGame += OnStartGame;

	}

	public virtual void OnDisable ()
	{
		Events.OnStartGame -= OnStartGame;

	}

	public virtual void Update ()
	{
		if (isGameRunning && !_isTimeOver && levelIsTimeBase) {
			// Elapsed time is measured from lastTime, so seconds before StartGame are not counted.
			// With levelTime 30 and 12.4 s elapsed, the text shows RoundToInt(17.6) = 18.
			_gameTime = Time.time - lastTime;
			InGameUIManager.Instance.timerText.text = Mathf.RoundToInt(levelTime - _gameTime)+"";
			if (_gameTime > levelTime) {
				_isTimeOver = true;
				isGameRunning = false;
				OnTimerOver ();
			}
		}
	}

	public virtual void StartGame ()
	{
		isGameRunning = true;
		lastTime = Time.time;
	}

	public virtual void StopGame ()
	{
		isGameRunning = false;
	}

	public virtual void OnTimerOver ()
	{

	}

	public virtual void OnStartGame ()
	{


	}
}
