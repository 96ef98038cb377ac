/*
 * Runs a level's in-game UI through BaseView panels. Start caches text meshes by child path and
 * fills the slogan screen. OnClickToCont then blinks the hint and raises the start-game event.
 * Pause, resume, home and retry switch Time.timeScale, the main camera's AudioListener and
 * DataManager's pause flag together. OnLevelOver, subscribed through Events, saves better stars,
 * unlocks levels, animates score and stars, and may show the rate-us or final view.
 */
using UnityEngine;
using System.Collections;

public class InGameUIManager : MonoBehaviour
{

	public BaseView hintView;
	public BaseView infoView;
	public BaseView pauseView;
	public BaseView sloganView;
	public BaseView finalView;
	public tk2dTextMesh score;
	public tk2dTextMesh timerText;
	public SpriteRenderer[] starsComp;
	public Sprite[] stars;
	public string[] slogans;
	public string hint;
	public string[] analytics;
	public string linkQuery;
	public string title;
	/// <summary>
	/// Static handle set in both OnEnable and Start, so scripts such as BaseLevel can reach the
	/// timer text.
	/// </summary>
	public static InGameUIManager Instance;
	tk2dTextMesh sloganText;
	tk2dTextMesh analyticsText;
	tk2dTextMesh hintText;
	tk2dTextMesh finalMessage;

	void Start ()
	{
		Instance = this;
		sloganText = sloganView.transform.Find ("Slogan1").GetComponent<tk2dTextMesh> ();
		analyticsText = infoView.transform.Find ("Analytics").GetComponent<tk2dTextMesh> ();
		hintText = hintView.transform.Find ("Sliced Sprite/Hint").GetComponent<tk2dTextMesh> ();

		// finalView is optional, and finalMessage is assigned only when it is present.
		if (finalView != null){
			finalMessage = finalView.transform.Find ("Message").GetComponent<tk2dTextMesh> ();
		}

		sloganView.transform.Find ("SlogansHeading").GetComponent<tk2dTextMesh> ().maxChars = 100;
		sloganView.transform.Find ("SlogansHeading").GetComponent<tk2dTextMesh> ().text = "Level " + Application.loadedLevel + "\n" + title;
		sloganView.transform.Find ("ClickHereToConti").GetComponent<tk2dTextMesh> ().text = "Click Here To Continue";

		SetSlogan ();

	}

	void OnEnable ()
	{
		Instance = this;
		Events.OnLevelOver += OnLevelOver;
	}

	void OnDisable ()
	{
		Events.OnLevelOver -= OnLevelOver;
	}

	void Update ()
	{

	}

	public void SetSlogan ()
	{
		sloganText.text = slogans [Random.Range (0, slogans.Length)];
		hintText.text = hint;
	}

	public void SetStar (int star)
	{
		StartCoroutine (ProcessSetStar (star));
	}

	IEnumerator HideHintView ()
	{
		yield return new WaitForSeconds (5f);
		hintView.HideView ();
	}

	/// <summary>
	/// Reveals one star every 0.5 s, so 3 stars finish after 1.5 s. star must not exceed the
	/// lengths of starsComp or stars.
	/// </summary>
	IEnumerator ProcessSetStar (int star)
	{
		for (int i = 0; i < star; i++) {
			yield return new WaitForSeconds (0.5f);
			starsComp [i].sprite = stars [i];
			starsComp [i].GetComponent<Sound> ().Play ();
		}


	}

	public void OnClickToCont ()
	{
		sloganView.HideView ();
		hintView.ShowView ();
		StartCoroutine (BlinkHintView ());
		// Started by name so that OnInfo can stop it with StopCoroutine("HideHintView"). The blink
		// ends hidden at 4.0 s (five 0.8 s waits), and this hides the view again at 5 s.
		StartCoroutine ("HideHintView");
		Events.RaiseOnStartGame ();
	}

	public void OnInfo ()
	{
		hintView.ShowView ();

		// Stopping before restarting makes a repeated tap reset the 5-second countdown instead of
		// running two timers.
		if (hintView.gameObject.activeSelf) {
			StopCoroutine ("HideHintView");
			StartCoroutine ("HideHintView");
		} else {
				
			StartCoroutine ("HideHintView");
		}


	}

	public void OnPause ()
	{
		DataManager.isGamePaued = true;
		// With timeScale at 0, Time.time stops advancing, so BaseLevel's countdown also pauses.
		// WaitForSeconds coroutines stall until resume.
		Time.timeScale = 0;
		Camera.main.GetComponent<AudioListener>().enabled = false;
		pauseView.ShowView ();

	}

	public void OnHome ()
	{
		DataManager.isHomeClicked = true;
		DataManager.isGamePaued = false;
		Camera.main.GetComponent<AudioListener>().enabled = true;
		// timeScale persists across scene loads, so it is restored before leaving.
		Time.timeScale = 1;
		Application.LoadLevel ("Menu");
	}

	public void OnRetry ()
	{
		DataManager.isGamePaued = false;
		Camera.main.GetComponent<AudioListener>().enabled = true;
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevelName);
	}

	public void OnResume ()
	{


		DataManager.isGamePaued = false;
		Camera.main.GetComponent<AudioListener>().enabled = true;
		Time.timeScale = 1;
		pauseView.HideView ();
	}

	public void OnInfoBtnClick ()
	{
		string queryString = "https://www.google.co.in/#q=" + linkQuery;
		Application.OpenURL (queryString);
	}

	public void OnNext ()
	{
		// On level 23 Next does nothing.
		if (DataManager.currentLevel < 23) {
			DataManager.currentLevel++;
			Application.LoadLevel (DataManager.currentLevel);
		}
	}

	public void OnLevelOver (int level, int star, int score)
	{
		if (star < 1 ) {
			infoView.transform.Find ("PauseView").Find("Next_button").gameObject.SetActive (false);
		}

		analyticsText.text = analytics [Random.Range (0, analytics.Length)];

		// Stars and score are stored only when this run beats the saved star count.
		if (DataManager.Instance.GetLevelStars (level) < star) {
			DataManager.Instance.SetLevelStars (level, star, score);
		}


		StartCoroutine (ScoreAnimator (3.5f, score));

		// Any star unlocks both of the next two levels.
		if (star > 0) {
			DataManager.Instance.UnloackLevel (level + 1);
			DataManager.Instance.UnloackLevel (level + 2);
		}

		infoView.ShowView ();
		SetStar (star);


		if (Application.loadedLevel == 5 || 
			Application.loadedLevel == 10 || 
			Application.loadedLevel == 15 || 
			Application.loadedLevel == 20 || 
			Application.loadedLevel ==23 ){
			if (!DataManager.Instance.IsRateUs ()){
				StartCoroutine (ProcessShowRateUs ());
			}
		}

	}

	IEnumerator ProcessShowRateUs ()
	{
		yield return new WaitForSeconds (Random.Range(1.9f,2.5f));
		DataManager.Instance.rateUsView.ShowView ();
	}

	IEnumerator ScoreAnimator (float time, int score)
	{

		// i grows by deltaTime/time and reaches 1 after about time seconds. With time 3.5 and
		// score 700, at 1.75 s i is 0.5 and the text shows 350/1000. Mathf.Lerp clamps i, so the
		// last frame shows the full score.
		float rate = 1.0f / time;
		float i = 0;
		while (i < 1.0f) {
			i += rate * Time.deltaTime;
			int value = (int)Mathf.Lerp (0, score, i);
			// this.score is the text mesh; the bare score is the int parameter.
			this.score.text = string.Empty + value + "/1000";
			yield return 0;
		}

		// On level 23, after 1.5 s, the info view is swapped for the final view, with a message
		// chosen by whether the total of all stars equals 69.
		if (DataManager.currentLevel == 23) {

			yield return new WaitForSeconds (1.5f);

			if (DataManager.Instance.GetAllLevelStars () == 69) {
				finalMessage.text = "Congratulations on understanding about earth and lets save our earth.  More coming soon...";
			} else {
				finalMessage.text = "Make earth even happier , complete achievements.";
			}
			finalView.ShowView ();
			infoView.HideView ();

		}
	}

	IEnumerator BlinkHintView ()
	{
		yield return new WaitForSeconds (0.8f);
		hintView.HideView ();
		yield return new WaitForSeconds (0.8f);
		hintView.ShowView ();
		yield return new WaitForSeconds (0.8f);
		hintView.HideView ();
		yield return new WaitForSeconds (0.8f);
		hintView.ShowView ();
		yield return new WaitForSeconds (0.8f);
		hintView.HideView ();
	}
}
