/*
 * Runs one level's HUD and game flow. Start resets the shared static flags, shows only the stored
 * level's object and plays an intro camera. When the intro camera gets within 5 units of the
 * gameplay camera, Update swaps the cameras, and two seconds later SliderSet sets IsStart so play
 * begins. Each frame, Update shows rings and speed, toggles pause on Escape, and opens the
 * game-over or complete dialog when IsOver or IsComplete turns true. Button handlers reload scenes
 * and advance the PlayerPrefs level counters.
 */
using UnityEngine;


public class SimpleGUI : MonoBehaviour {

	public static bool IsPause = false;
	/// <summary>
	/// Static flags that Update reads every frame; whichever turns true first decides which end
	/// dialog opens.
	/// </summary>
	public  static bool IsOver,IsComplete;
	public GameObject PauseButton;
	public GameObject PauseDialogbox;
	public GameObject OverDB;
	public GameObject CompleteDB;
	public static bool playerdeath;
	public static bool missioncomplete;
	public static bool victory;
	public static bool gameover;
	public UnityEngine.UI.Slider speedSlider;
	public static float speed;
	public GameObject Anim_cam;
	public GameObject Simple_camera;
	public static bool IsStart;
	public static int ring;
	public UnityEngine.UI.Text ringText;
	public UnityEngine.UI.Text Speed;
	public UnityEngine.UI.Text Level;
	public GameObject[] Audiance;
	public GameObject[] Civiliance;
	public GameObject[] Levels;
	/// <summary>
	/// Each end handler sets both of these, so only the first of game over or complete shows a
	/// dialog, and it shows only once.
	/// </summary>
	private bool GO_once;
	private bool GC_once;


	void Start() 
	{

		gameover = false;
		playerdeath = false;
		missioncomplete = false;
		victory = false;
		IsStart = false;
		IsOver = false;
		IsComplete = false;
		GO_once = false;
		GC_once = false;
		PauseDialogbox.SetActive (false);
		OverDB.SetActive (false);

		CompleteDB.SetActive (false);
		ring = 0;
		// The reset runs only when the stored string is exactly "False"; any other value,
		// including an unset key, leaves the slider and time scale as they were.
		if (PlayerPrefs.GetString ("DualMode") == "False") 
		{
			speedSlider.value = 0f;
			Time.timeScale = 1f;
			speed = 1f;
		}
		IsPause = false;
		Level.text = "Level: " + PlayerPrefs.GetInt ("level").ToString ();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		for (int i = 0; i < Civiliance.Length; i++) 
		{

			Civiliance [i].SetActive (false);

		}
		for (int i = 0; i < Levels.Length; i++) 
		{

			Levels [i].SetActive (false);

		}
		// Levels 1 to 8 map to zero-based slots, so level 3 activates Levels[2]; higher levels
		// show none.
		if (PlayerPrefs.GetInt ("level") <= 8) 
		{
			Levels [PlayerPrefs.GetInt ("level")-1].SetActive (true);
		}
		if (PlayerPrefs.GetString ("SoundOn") == "True")
		{
			GetComponent<AudioSource> ().Play ();
			AudioListener.pause = false;
		} 
		if (PlayerPrefs.GetString ("SoundOn") == "False")
		{
			GetComponent<AudioSource> ().Stop ();

		}
		 
		Anim_cam.SetActive (true);
		Simple_camera.SetActive (false);
		AdsManager.Instance.Nativealargedestroy ();
		AdsManager.Instance.HideBanner ();
		AdsManager.Instance.ShowBannerAtTop ();

	}
	/// <summary>
	/// Swaps the crowd for civilians and the intro camera for the gameplay camera, then delays the
	/// start by two seconds of scaled time through SliderSet.
	/// </summary>
	void CameraEnable()
	{
		for (int i = 0; i < Audiance.Length; i++) 
		{

			Audiance [i].SetActive (false);

		}
		for (int i = 0; i < Civiliance.Length; i++) 
		{

			Civiliance [i].SetActive (true);

		}
		Anim_cam.SetActive (false);
		Simple_camera.SetActive (true);
		speedSlider.gameObject.SetActive (true);
		Invoke ("SliderSet",2f);
	}

	void Update()
	{
		ringText.text = "Rings: " + ring.ToString ();
		// The slider's fraction is shown as a percentage, so a value of 0.75 shows "Speed: 75".
		Speed.text = "Speed: " + (speedSlider.value*100).ToString ();
		if (Input.GetKeyUp(KeyCode.Escape) && IsStart && !IsOver && !IsComplete) 
		{
			IsPause = !IsPause;
			if (IsPause) 
			{
				Pause ();

			} 
			else if (!IsPause) 
			{

				Resume ();
			}
		}
		if (IsComplete && !GC_once) 
		{
			GC_once = true;
			GO_once = true;
			CompleteDB.SetActive (true);
			AudioListener.volume = 0f;
			Time.timeScale = 1f;
			// Time runs at 1 first because Invoke counts scaled time, so the half-second delay
			// passes before PauseAnim freezes the game.
			Invoke ("PauseAnim", 0.5f);
			speedSlider.gameObject.SetActive (false);
			AdsManager.Instance.HideBanner ();
			AdsManager.Instance.nativeaddLarge ();
			AdsManager.Instance.ShowUnityAddAndAdmob ();

		} 

		if (IsOver && !GO_once) 
		{
			GO_once = true;
			GC_once = true;

			OverDB.SetActive (true);
			AudioListener.volume = 0f;
			Time.timeScale = 1f;
			Invoke ("PauseAnim", 0.5f);
			speedSlider.gameObject.SetActive (false);
			AdsManager.Instance.HideBanner ();
			AdsManager.Instance.nativeaddLarge ();
			AdsManager.Instance.ShowInterstitial ();


		}

		if (!IsPause && IsStart && !IsOver && !IsComplete) 
		{
			// Game speed follows the slider every frame until the ride ends, and `speed` keeps the value so
			// Resume can restore it.
			Time.timeScale = speed = speedSlider.value;
		} 
		else if (IsPause && IsStart && speedSlider.value <= 0 && Time.timeScale > 0) 
		{
			// Keeps time running only until PauseAnim freezes it.
			Time.timeScale = 1f;
		}
		// This keeps firing every frame until SliderSet sets IsStart.
		if (Vector3.Distance (Anim_cam.transform.position, Simple_camera.transform.position) < 5 && !IsStart) 
		{

			CameraEnable ();
		}

	}
	/// <summary>
	/// Time is set to 1 before the freeze so the delayed PauseAnim fires even when the slider was
	/// at 0.
	/// </summary>
	public void Pause()
	{

		AudioListener.volume = 0f;
		Time.timeScale = 1f;
		Invoke ("PauseAnim", 0.5f);
		IsPause = true;
		PauseDialogbox.SetActive (true);
		speedSlider.gameObject.SetActive (false);
		AdsManager.Instance.HideBanner ();
		AdsManager.Instance.nativeaddLarge ();
		AdsManager.Instance.ShowUnityAdd ();

	}
	public void Resume()
	{
		IsPause = false;
		PauseDialogbox.SetActive (false);
		speedSlider.gameObject.SetActive (true);
		// Restores the speed that Update last copied from the slider, so play resumes at the speed
		// it had before the pause.
		speedSlider.value = speed;
		Time.timeScale = speed;
		if (PlayerPrefs.GetString ("SoundOn") == "True")
		{

			GetComponent<AudioSource> ().Play ();
			AudioListener.volume = 1f;
		} 
		else if (PlayerPrefs.GetString ("SoundOn") == "False")
		{
			GetComponent<AudioSource> ().Stop ();
			AudioListener.volume = 1f;

		}
		AdsManager.Instance.ShowBannerAtTop ();
		AdsManager.Instance.Nativealargedestroy ();
	}
	public void Restart()
	{
		Load ();
		if (PlayerPrefs.GetString ("SoundOn") == "True")
		{
			GetComponent<AudioSource> ().Play ();
			AudioListener.volume = 1f;
		} 
		if (PlayerPrefs.GetString ("SoundOn") == "False")
		{
			GetComponent<AudioSource> ().Stop ();
			AudioListener.volume = 1f;
		}
		IsPause = false;
		// Reloading the scene runs Start again, which resets every static flag.
		Application.LoadLevel (Application.loadedLevelName);
	}
	public void MainMenu()
	{
		Load ();
		IsPause = false;
		Application.LoadLevel (0);
	}
	/// <summary>
	/// Unlike MainMenu, this also raises the unlocked-level count before returning to scene 0.
	/// </summary>
	public void MainMenu_CompleteDB() 
	{
		Load ( );
		LevelUnlock ();
		IsPause = false;
		Application.LoadLevel (0);
	}
	public void Next()
	{
		Load ();
		if (PlayerPrefs.GetString ("SoundOn") == "True")
		{
			GetComponent<AudioSource> ().Play ();
			AudioListener.volume = 1f;
		} 
		if (PlayerPrefs.GetString ("SoundOn") == "False")
		{
			GetComponent<AudioSource> ().Stop ();
			AudioListener.volume = 1f;
		}
		
		LevelUnlock();

		// The level rises only up to 8, matching the eight slots that Start can activate.
		if (PlayerPrefs.GetInt ("level") <= 7) 
		{

			PlayerPrefs.SetInt ("level",PlayerPrefs.GetInt("level")+1);
		}
		Application.LoadLevel (Application.loadedLevelName);
	}
	void LevelUnlock(){
		// The unlock count is capped at 8, and Save writes both counters to storage before the
		// scene reloads.
		if(PlayerPrefs.GetInt("UnlockedLevel") <= 7)
		{
		PlayerPrefs.SetInt("UnlockedLevel",PlayerPrefs.GetInt("UnlockedLevel")+1);
		}
		PlayerPrefs.Save ();
	}

	void SliderSet()
	{
		IsStart = true;
		Time.timeScale = speedSlider.value;
		PauseButton.SetActive (true);

	}
	void PauseAnim()
	{

		Time.timeScale = 0f;
	} 
	/// <summary>
	/// Shows the platform's loading spinner while the next scene loads.
	/// </summary>
	void Load()
	{
		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator ();
	}
}
