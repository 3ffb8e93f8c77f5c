/*
 * Checks the ride scene's scripts by building the scene through Ride.Load, driving Engine.Frame
 * and Ride.Run, and asserting on objects, prefs, Time.timeScale, audio and captured console
 * output. Each load clears objects and timers, but Time.timeScale, AudioListener,
 * Input.acceleration, PlayerPrefs and SimpleGUI statics carry over between tests. Tests therefore
 * set the values they depend on before loading. Ad and spinner calls are checked through the lines
 * they write to the console.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RideTests
{
	const float Frame = Ride.Frame;
	readonly StringWriter output = new StringWriter();

	static SimpleGUI Gui => Ride.Gui;

	public RideTests()
	{
		// xUnit creates a new instance per test, so each test redirects Console to a fresh writer
		// and asserts only on its own output.
		System.Console.SetOut(output);
	}

	/// <summary>
	/// Sets every pref the scene reads, including UnlockedLevel 1, then loads and runs one frame so
	/// Start has run on each behaviour before the test looks.
	/// </summary>
	static void Load(int level = 1, int coaster = 1, string dualMode = "False")
	{
		PlayerPrefs.SetInt("level", level);
		PlayerPrefs.SetInt("Coaster", coaster);
		PlayerPrefs.SetString("SoundOn", "True");
		PlayerPrefs.SetString("DualMode", dualMode);
		PlayerPrefs.SetInt("UnlockedLevel", 1);
		Ride.Load();
		Engine.Frame(Frame);
	}

	// Hands the camera over at full speed, waits out the start, then sets the slider.
	static void StartRide(float speed)
	{
		Load();
		// With the intro camera on the gameplay camera the handover happens in the first frame. At
		// slider 1 the ride's start speed is 1, so the 4.1 s of frames are also 4.1 s of game
		// time.
		Gui.Anim_cam.transform.position = Gui.Simple_camera.transform.position;
		Gui.speedSlider.value = 1;
		Ride.Run(4.1f);
		Gui.speedSlider.value = speed;
		Engine.Frame(Frame);
	}

	static void Pass(GameObject ring, GameObject car) => ring.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());

	static void Hit(GameObject target)
	{
		Ride.Hit(target);
		Engine.Frame(Frame);
	}

	[Fact]
	public void LevelStartShowsItsLevelAndResetsTheRide()
	{
		// Starts from a leftover ring count and timeScale to check that a level start resets both.
		SimpleGUI.ring = 4;
		Time.timeScale = 0.2f;
		Load(level: 3);
		Assert.Equal("Level: 3", Gui.Level.text);
		Assert.Equal("Rings: 0", Gui.ringText.text);
		Assert.Equal(new[] { "Level3" }, Gui.Levels.Where(l => l.activeSelf).Select(l => l.name));
		Assert.DoesNotContain(new[] { Gui.PauseDialogbox, Gui.OverDB, Gui.CompleteDB }.Concat(Gui.Civiliance), o => o.activeSelf);
		Assert.Equal((0f, 1f), (Gui.speedSlider.value, Time.timeScale));
		Assert.True(Gui.GetComponent<AudioSource>().isPlaying);
		Assert.True(Gui.Anim_cam.activeSelf && !Gui.Simple_camera.activeSelf);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Contains("AdsManager.Nativealargedestroy\nAdsManager.HideBanner\nAdsManager.ShowBannerAtTop", output.ToString());
	}

	[Fact]
	public void LevelAboveEightShowsNoneAndDualModeKeepsTheSpeed()
	{
		Time.timeScale = 0.2f;
		// Level 9 lies beyond Level1 to Level8, so no level object is expected active.
		Load(level: 9, dualMode: "True");
		Assert.DoesNotContain(Gui.Levels, l => l.activeSelf);
		Assert.Equal(0.2f, Time.timeScale);
	}

	[Fact]
	public void IntroCameraHandsOverAndTheRideStartsTwoSecondsLater()
	{
		Load();
		Gui.speedSlider.value = 0.5f;
		// The gameplay camera is at the origin, so 6 units away keeps the intro running and 4
		// units triggers the handover.
		Gui.Anim_cam.transform.position = new Vector3(0, 0, -6);
		Engine.Frame(Frame);
		Assert.True(Gui.Anim_cam.activeSelf);
		Gui.Anim_cam.transform.position = new Vector3(0, 0, -4);
		Engine.Frame(Frame);
		Assert.True(!Gui.Anim_cam.activeSelf && Gui.Simple_camera.activeSelf && Gui.speedSlider.gameObject.activeSelf);
		Assert.DoesNotContain(Gui.Audiance, o => o.activeSelf);
		Assert.All(Gui.Civiliance, o => Assert.True(o.activeSelf));
		// 1.9 s after the handover the ride has not started; by about 2.1 s the pause button shows
		// and timeScale takes the slider's 0.5.
		Ride.Run(1.9f);
		Assert.False(Gui.PauseButton.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Ride.Run(0.2f);
		Assert.True(Gui.PauseButton.activeSelf);
		Assert.Equal(0.5f, Time.timeScale);
	}

	[Fact]
	public void SpeedFollowsTheSliderAndTheHudShowsIt()
	{
		StartRide(0.25f);
		Gui.speedSlider.value = 0.5f;
		Engine.Frame(Frame);
		Assert.Equal((0.5f, 0.5f), (Time.timeScale, SimpleGUI.speed));
		Assert.Equal("Speed: 50", Gui.Speed.text);
		Assert.Equal("Rings: 0", Gui.ringText.text);
	}

	[Fact]
	public void EscapePausesAndResumes()
	{
		StartRide(0.5f);
		Engine.Frame(Frame, KeyCode.Escape);
		Assert.True(Gui.PauseDialogbox.activeSelf);
		Assert.False(Gui.speedSlider.gameObject.activeSelf);
		// Pausing mutes at once but keeps timeScale 1 for now; after 0.6 s of frames it reaches 0.
		Assert.Equal((0f, 1f), (AudioListener.volume, Time.timeScale));
		Ride.Run(0.6f);
		Assert.Equal(0, Time.timeScale);
		Assert.EndsWith("AdsManager.HideBanner\nAdsManager.nativeaddLarge\nAdsManager.ShowUnityAdd\n", output.ToString());
		// Stopping the music and moving the slider while paused checks that resuming restarts the
		// music and restores the pre-pause speed of 0.5 rather than 0.9.
		Gui.GetComponent<AudioSource>().Stop();
		Gui.speedSlider.value = 0.9f;
		Engine.Frame(Frame, KeyCode.Escape);
		Assert.False(Gui.PauseDialogbox.activeSelf);
		Assert.True(Gui.speedSlider.gameObject.activeSelf);
		Assert.Equal((0.5f, 0.5f, 1f), (Gui.speedSlider.value, Time.timeScale, AudioListener.volume));
		Assert.True(Gui.GetComponent<AudioSource>().isPlaying);
		Assert.EndsWith("AdsManager.ShowBannerAtTop\nAdsManager.Nativealargedestroy\n", output.ToString());
		// With the slider at 0 game time stands still, so the 0.6 s of frames adds no game time;
		// the check is that pausing at zero speed leaves timeScale at 0.
		Gui.speedSlider.value = 0;
		Engine.Frame(Frame);
		Engine.Frame(Frame, KeyCode.Escape);
		Ride.Run(0.6f);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void EscapeDoesNothingBeforeTheRideStarts()
	{
		Load();
		Engine.Frame(Frame, KeyCode.Escape);
		Assert.False(Gui.PauseDialogbox.activeSelf);
	}

	[Fact]
	public void WagenThroughARingCountsIt()
	{
		Load();
		// TotalRings carries over from earlier tests, so the check is relative to its value here.
		int total = PlayerPrefs.GetInt("TotalRings");
		GameObject ring = Ride.Rings[0];
		Pass(ring, Ride.Wagen);
		Engine.Frame(Frame);
		Assert.True(ring.transform.parent.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("Rings: 1", Gui.ringText.text);
		Assert.Equal(total + 1, PlayerPrefs.GetInt("TotalRings"));
		Assert.False(ring.GetComponent<MeshRenderer>().enabled);
		// The trigger's renderer is hidden by the pass and expected back after about 5 s.
		Ride.Run(5.1f);
		Assert.True(ring.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void RingCountsOncePerPassAndOnlyForAWagen()
	{
		Load();
		Pass(Ride.Rings[0], Ride.Wagen);
		// At 4.5 s the ring is still hidden, so a second pass does not count, and a car that is
		// not the wagen never counts. At 5.5 s the ring counts again, giving 2.
		Ride.Run(4.5f);
		Pass(Ride.Rings[0], Ride.Wagen);
		Pass(Ride.Rings[1], new GameObject("car").AddComponent<Collider>().gameObject);
		Engine.Frame(Frame);
		Assert.Equal("Rings: 1", Gui.ringText.text);
		Ride.Run(1);
		Pass(Ride.Rings[0], Ride.Wagen);
		Engine.Frame(Frame);
		Assert.Equal("Rings: 2", Gui.ringText.text);
	}

	[Fact]
	public void SlowWagenAtTheFinishCompletesTheRide()
	{
		StartRide(0.3f);
		Hit(Ride.Finish);
		Assert.True(Gui.CompleteDB.activeSelf && Ride.Msg.activeSelf);
		Assert.False(Gui.OverDB.activeSelf || Gui.speedSlider.gameObject.activeSelf);
		Assert.Equal(0, AudioListener.volume);
		Assert.EndsWith("AdsManager.ShowUnityAddAndAdmob\n", output.ToString());
		// timeScale drops to 0 after 0.6 s; setting it back to 1 lets the next 2 s pass in game
		// time.
		Ride.Run(0.6f);
		Assert.Equal(0, Time.timeScale);
		Time.timeScale = 1;
		Ride.Run(2);
		Hit(Ride.Finish);
		Assert.False(Ride.Msg.activeSelf);
	}

	[Fact]
	public void WagenInTheCrashZoneEndsTheGame()
	{
		StartRide(0.8f);
		Hit(Ride.Crash);
		Assert.True(Gui.OverDB.activeSelf);
		Assert.False(Gui.CompleteDB.activeSelf || Gui.speedSlider.gameObject.activeSelf);
		Assert.Equal(0, AudioListener.volume);
		Assert.EndsWith("AdsManager.ShowInterstitial\n", output.ToString());
		Ride.Run(0.6f);
		// After game over, two Escape releases show no pause dialog and leave timeScale at 0.
		Engine.Frame(Frame, KeyCode.Escape);
		Engine.Frame(Frame, KeyCode.Escape);
		Assert.False(Gui.PauseDialogbox.activeSelf);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void OnlySlowFinishesCompleteAndOnlyOneEndDialogShows()
	{
		// 0.4 is too fast to complete. Each StartRide reloads the scene; a crash then a finish, or
		// a finish then a crash, shows only the first end, and the IsComplete and IsOver statics
		// agree.
		StartRide(0.4f);
		Hit(Ride.Finish);
		Assert.False(Gui.CompleteDB.activeSelf);
		StartRide(0.3f);
		Hit(Ride.Crash);
		Hit(Ride.Finish);
		Assert.False(Gui.CompleteDB.activeSelf || Ride.Msg.activeSelf || SimpleGUI.IsComplete);
		StartRide(0.3f);
		Hit(Ride.Finish);
		Hit(Ride.Crash);
		Assert.False(Gui.OverDB.activeSelf || SimpleGUI.IsOver);
	}

	[Fact]
	public void EndButtonsShowTheSpinnerAndLoadTheirScene()
	{
		Load(level: 7);
		Gui.Next();
		Engine.Frame(Frame);
		// Next from level 7 shows Level 8 after one frame and raises UnlockedLevel from 1 to 2.
		Assert.Equal(("Level: 8", 2), (Gui.Level.text, PlayerPrefs.GetInt("UnlockedLevel")));
		Pass(Ride.Rings[0], Ride.Wagen);
		Gui.Restart();
		Engine.Frame(Frame);
		Assert.Equal(("Level: 8", "Rings: 0"), (Gui.Level.text, Gui.ringText.text));
		// MainMenu loads the "MainMenu" scene, which the build callback leaves empty.
		Gui.MainMenu();
		Assert.Equal(("MainMenu", 2), (Application.loadedLevelName, PlayerPrefs.GetInt("UnlockedLevel")));
		Load();
		// Load has reset UnlockedLevel to 1, so the 2 asserted next comes from this call.
		Gui.MainMenu_CompleteDB();
		Assert.Equal(("MainMenu", 2), (Application.loadedLevelName, PlayerPrefs.GetInt("UnlockedLevel")));
		// One spinner line each for Next, Restart, MainMenu and MainMenu_CompleteDB; splitting on
		// the text gives one more piece than there are matches.
		Assert.Equal(4, output.ToString().Split("Handheld: loading spinner").Length - 1);
	}

	[Fact]
	public void NextStopsAtLevelEight()
	{
		Load(level: 8);
		PlayerPrefs.SetInt("UnlockedLevel", 8);
		Gui.Next();
		Assert.Equal((8, 8), (PlayerPrefs.GetInt("level"), PlayerPrefs.GetInt("UnlockedLevel")));
	}

	[Fact]
	public void CoasterChoicePaintsTheCar()
	{
		// The texture named pink exists only if pink.png is in the Resources folder beside the
		// test binary; coaster 7 is expected to get no texture.
		Load(coaster: 4);
		Assert.All(Ride.Wagen.GetComponent<MeshRenderer>().materials, m => Assert.Equal("pink", m.GetTexture("_MainTex").name));
		Load(coaster: 7);
		Assert.All(Ride.Wagen.GetComponent<MeshRenderer>().materials, m => Assert.Null(m.GetTexture("_MainTex")));
	}

	[Fact]
	public void LoopingCoasterRunsOnceTheRideStarts()
	{
		Load();
		Ride.Run(1);
		Assert.False(Ride.Trains[0].IsPlaying("fahren_loop"));
		Gui.Anim_cam.transform.position = Gui.Simple_camera.transform.position;
		Gui.speedSlider.value = 1;
		Ride.Run(2.1f);
		Assert.True(Ride.Trains[0].IsPlaying("fahren_loop") && Ride.Trains[1].IsPlaying("init1") && Ride.Trains[2].IsPlaying("init2"));
		// At 4.6 s after the handover, init1 (2 s) has ended and Trains[1] plays fahren_loop,
		// while init2 (5 s) is still running. At 7.6 s every train plays fahren_loop.
		Ride.Run(2.5f);
		Assert.True(Ride.Trains[1].IsPlaying("fahren_loop") && Ride.Trains[2].IsPlaying("init2"));
		Ride.Run(3);
		Assert.All(Ride.Trains, a => Assert.True(a.IsPlaying("fahren_loop")));
	}

	[Fact]
	public void RotorTurnsBySpeedEachFrame()
	{
		Load();
		// Load already ran one frame, so this makes three Updates; at speed 2 that is 2 degrees a
		// frame, 6 degrees about Y.
		Engine.Frame(Frame);
		Engine.Frame(Frame);
		Vector3 angles = Ride.Rotor.transform.eulerAngles;
		Assert.Equal((0f, 6f, 0f), (angles.x, angles.y, angles.z));
	}

	[Fact]
	public void CopyCameraTakesTheOriginalFieldOfView()
	{
		Load();
		Gui.Simple_camera.GetComponent<Camera>().fieldOfView = 70;
		Engine.Frame(Frame);
		Assert.Equal(70, Ride.FovCamera.GetComponent<Camera>().fieldOfView);
	}

	[Fact]
	public void OrbitCameraCirclesItsTargetAndReadsTheAccelerometer()
	{
		// Set before Load and restored at the end, because Input.acceleration is static and
		// carries into other tests.
		Input.acceleration = new Vector3(0, -1, 0);
		Load();
		Ride.Run(2.5f);
		CameraRotation orbit = Ride.Orbit.GetComponent<CameraRotation>();
		Vector3 p = Ride.Orbit.transform.position;
		// After 2.5 s the camera sits 12.5 units from the target, about 5 degrees around Y
		// measured from the -z side.
		Assert.Equal(12.5, Vector3.Distance(p, orbit.target.position), 3);
		Assert.Equal(5, System.Math.Atan2(p.x, -p.z) * 180 / System.Math.PI, 0.2);
		Assert.Equal(-1, orbit.getAccelerometer(new Vector3(0, -1, 0)).z, 3);
		// At timeScale 0.5 a frame leaves the position unchanged, and at timeScale 0 the
		// accelerometer reads zero.
		Time.timeScale = 0.5f;
		Engine.Frame(Frame);
		Assert.Equal(p, Ride.Orbit.transform.position);
		Time.timeScale = 0;
		Assert.Equal(Vector3.zero, orbit.getAccelerometer(new Vector3(0, -1, 0)));
		Input.acceleration = Vector3.back;
	}
}
