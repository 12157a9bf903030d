/*
 * Drives the menu and pause screens: Start hides the canvases and audio, then a delay removes the
 * loading object and enables the start sound. Restarting stores "restart" = 1 in PlayerPrefs so
 * the reloaded scene skips the two-second delay, and the coroutine clears it back to 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour {
	public Canvas quitCanvas;
	public Canvas startCanvas;
	public Canvas cocoCanvas;
	public Canvas pausedCanvas;
	public Button PLAY;
	public Button EXIT;
	public Button RESTART;
	public Button PAUSE;
	public Button RESUME;
	public Button SHARE;
	public GameObject load;
	public AudioSource start;
	public AudioSource pause;
	private AsyncOperation async;
	// Use this for initialization
	void Start () {
		// Any stored value other than 0 or 1 starts no coroutine, so the loading object stays.
		if (PlayerPrefs.GetInt ("restart") == 0) {
			StartCoroutine(wait(2.0f));
		} else if (PlayerPrefs.GetInt ("restart") == 1) {
			StartCoroutine (wait (0.0f));
		}
		start.enabled = false;
		pause.enabled = false;
		quitCanvas.enabled = false;
		cocoCanvas.enabled = false;
		pausedCanvas.enabled = false;
	}
	
	public void StartLevel(){
		startCanvas.enabled = false;
		start.enabled = false;
	}
	
	public void ExitGame(){
		Application.Quit ();
	}
	
	public void OnClick(string scenes){
		SceneManager.LoadScene ("scenes_cn");
		PlayerPrefs.SetInt("restart", 1);
	}
	
	IEnumerator wait(float waitTime){
		Screen.SetResolution (Screen.width, Screen.height, true);
		// Clearing the flag here means only the first load after a restart is fast.
		PlayerPrefs.SetInt ("restart", 0);
		yield return new WaitForSeconds (waitTime);
		Destroy (load);
		start.enabled = true;
	}
	public void PauseGame(){
		pause.enabled = true;
		// A zero time scale freezes scaled time and physics until ResumeGame sets it back to 1.
		Time.timeScale = 0.0f;
		pausedCanvas.enabled = true;
		GameObject.Find ("Monkey").GetComponent<AudioSource> ().enabled = false;
	}
	public void ResumeGame(){
		pause.enabled = false;
		pausedCanvas.enabled = false;
		Time.timeScale = 1.0f;
	}
	public void shareGame(){
		Debug.Log ("share");
	}
}
