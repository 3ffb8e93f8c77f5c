// Plays the engine's part: builds the ride scene as Unity would load it and runs one ride in frames.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the objects of the single ride scene in static fields so the host and the tests can reach
/// them. Build refills every field each time the "Ride" scene loads. A reference kept from before a
/// reload points at an object the engine no longer runs, because LoadLevel empties Engine.objects.
/// </summary>
public static class Ride
{
	/// <summary>
	/// One simulated frame of 1/60 s; Engine.Frame multiplies it by Time.timeScale before adding it
	/// to game time.
	/// </summary>
	public const float Frame = 1 / 60f;
	public static SimpleGUI Gui;
	public static GameObject Wagen, Finish, Crash, Msg, Coaster, Rotor, FovCamera, Orbit;
	public static GameObject[] Rings;
	public static Animation[] Trains;

	/// <summary>
	/// The scene list and the build callback must be set before loading. LoadLevel clears all
	/// objects and timers and then calls build only through a null check, so loading first would
	/// leave an empty scene. Only the name "Ride" builds anything; index 0, "MainMenu", loads as an
	/// empty scene.
	/// </summary>
	public static void Load()
	{
		Engine.scenes = new[] { "MainMenu", "Ride" };
		Engine.build = name => { if (name == "Ride") Build(); };
		Application.LoadLevel("Ride");
	}

	/// <summary>
	/// AddComponent calls Awake at once, so fields assigned after that call, as on SimpleGUI below,
	/// are still null in that script's Awake. They are first usable in Start, which runs on the
	/// next Engine.Frame.
	/// </summary>
	public static void Build()
	{
		GameObject gui = new GameObject("GUI");
		gui.AddComponent<AudioSource>();
		Gui = gui.AddComponent<SimpleGUI>();
		Gui.PauseButton = Hidden("PauseButton");
		Gui.PauseDialogbox = new GameObject("PauseDialog");
		Gui.OverDB = new GameObject("GameOverDialog");
		Gui.CompleteDB = new GameObject("CompleteDialog");
		Gui.speedSlider = Hidden("Slider").AddComponent<Slider>();
		Gui.ringText = new GameObject("RingText").AddComponent<Text>();
		Gui.Speed = new GameObject("SpeedText").AddComponent<Text>();
		Gui.Level = new GameObject("LevelText").AddComponent<Text>();
		Gui.Anim_cam = new GameObject("IntroCamera");
		Gui.Anim_cam.AddComponent<Camera>();
		Gui.Anim_cam.transform.position = new Vector3(0, 20, -80);
		Gui.Simple_camera = new GameObject("GameplayCamera");
		Gui.Simple_camera.AddComponent<Camera>().fieldOfView = 50;
		// Names are numbered from 1, so Levels holds Level1 to Level8; the tests expect the one
		// matching the level pref to be the only active one.
		Gui.Audiance = Many("Audience", 2);
		Gui.Civiliance = Many("Civilian", 2);
		Gui.Levels = Many("Level", 8);

		Wagen = new GameObject("wagen_car");
		Wagen.AddComponent<Collider>();
		// Two material slots, so the car's paint can be checked on each; Show reads slot 0.
		Wagen.AddComponent<MeshRenderer>().materials = new[] { new Material(), new Material() };
		Wagen.AddComponent<ChangeMeterial>().mainRenderer = Wagen.GetComponent<MeshRenderer>();
		// Each entry is the trigger child, not the ring itself: the sound source sits on the
		// parent ring and is reached through trigger.transform.parent.
		Rings = Enumerable.Range(1, 3).Select(i =>
		{
			GameObject ring = new GameObject("Ring" + i);
			ring.AddComponent<AudioSource>();
			GameObject trigger = new GameObject("RingTrigger" + i);
			trigger.transform.parent = ring.transform;
			trigger.AddComponent<MeshRenderer>();
			trigger.AddComponent<CheckPointScript>();
			return trigger;
		}).ToArray();
		Finish = new GameObject("Finish");
		Finish.AddComponent<GameCompleteDetection>();
		Msg = Hidden("CompleteMessage");
		Finish.AddComponent<GameCompleteMsg>().Obj = Msg;
		Crash = new GameObject("CrashZone");
		Crash.AddComponent<GameOverDetection>();

		Coaster = new GameObject("Loopingbahn");
		Trains = Enumerable.Range(1, 3).Select(i =>
		{
			GameObject train = new GameObject("loopingbahn_zug" + i);
			train.transform.parent = Coaster.transform;
			Animation anim = train.AddComponent<Animation>();
			// Clip lengths in seconds. IsPlaying stays true from Play until game time passes the
			// start plus this length; for example, init1 started at 2.0 s reports playing until
			// 4.0 s.
			anim.AddClip("fahren_loop", 4);
			anim.AddClip("init1", 2);
			anim.AddClip("init2", 5);
			return anim;
		}).ToArray();
		// Engine.Run skips disabled behaviours, so this one gets neither Start nor Update until
		// its enabled flag is set true.
		Coaster.AddComponent<RideLoopingBahn>().enabled = false;
		Coaster.AddComponent<abc>();
		Rotor = new GameObject("Rotor");
		RotorsRotate rotate = Rotor.AddComponent<RotorsRotate>();
		rotate.speed = 2;
		rotate.Around = RotorsRotate.RotateAround.Around_Y;
		FovCamera = new GameObject("CopyCamera");
		FovCamera.AddComponent<Camera>();
		// The copy camera follows the gameplay camera, whose field of view starts at 50.
		FovCamera.AddComponent<copyOrignalCamera>().orignalCamera = Gui.Simple_camera.GetComponent<Camera>();
		Orbit = new GameObject("OrbitCamera");
		Orbit.AddComponent<CameraRotation>().target = new GameObject("OrbitTarget").transform;
		new GameObject("Mover").AddComponent<imove>();
	}

	static GameObject Hidden(string name)
	{
		GameObject o = new GameObject(name);
		o.SetActive(false);
		return o;
	}

	/// <summary>
	/// Makes count objects named name1 up to name plus count.
	/// </summary>
	static GameObject[] Many(string name, int count) => Enumerable.Range(1, count).Select(i => new GameObject(name + i)).ToArray();

	/// <summary>
	/// Steps whole frames while the accumulated real time is under seconds, so Run(Frame) gives one
	/// frame and Run(1) about 60. Game time advances by Frame times Time.timeScale per step: at
	/// timeScale 0.5 a Run(1) moves it about half a second, and at 0 not at all.
	/// </summary>
	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Frame)
		{
			Engine.Frame(Frame);
		}
	}

	// A wagen runs into the finish or the crash zone.
	public static void Hit(GameObject target) => target.SendMessage("OnCollisionEnter", new Collision { gameObject = Wagen });
}

public static class Program
{
	const float Frame = Ride.Frame;

	/// <summary>
	/// Sets default prefs, then applies each key=value argument over them, stored as an int when
	/// the value parses and as a string otherwise. For example, level=3 stores the int 3 and
	/// DualMode=True stores the string. An argument without exactly one '=' is skipped, which
	/// leaves the bare word crash for the check below.
	/// </summary>
	static void Main(string[] args)
	{
		PlayerPrefs.SetInt("level", 1);
		PlayerPrefs.SetInt("Coaster", 1);
		PlayerPrefs.SetString("SoundOn", "True");
		PlayerPrefs.SetString("DualMode", "False");
		foreach (string[] pair in args.Select(a => a.Split('=')).Where(p => p.Length == 2))
		{
			if (int.TryParse(pair[1], out int n))
			{
				PlayerPrefs.SetInt(pair[0], n);
			}
			else
			{
				PlayerPrefs.SetString(pair[0], pair[1]);
			}
		}
		bool crash = args.Contains("crash");

		Ride.Load();
		// The first frame runs Start on every behaviour and then Update, because the Start pass
		// marks each one started before the Update pass checks it.
		Ride.Run(Frame);
		Show("level start");
		// Moves the intro camera 5% nearer the origin in y and z each frame until it is switched
		// off. The tests show the switch happening 4 units from the gameplay camera at the origin,
		// but not at 6.
		while (Ride.Gui.Anim_cam.activeSelf)
		{
			Transform intro = Ride.Gui.Anim_cam.transform;
			intro.position = new Vector3(0, intro.position.y * 0.95f, intro.position.z * 0.95f);
			Ride.Run(Frame);
		}
		Show("camera handover");
		Ride.Gui.speedSlider.value = 0.8f;
		// Per the tests the ride starts about two seconds after the handover and takes its speed
		// from the slider, so 2.1 s covers that wait.
		Ride.Run(2.1f);
		Show("ride started, slider 0.8");
		foreach (GameObject ring in Ride.Rings)
		{
			ring.SendMessage("OnTriggerEnter", Ride.Wagen.GetComponent<Collider>());
			Ride.Run(0.5f);
		}
		Show("wagen passed the rings");
		// Escape counts as released for exactly one frame, since Engine.Frame clears the key when
		// the frame ends. The following second lets the pause's delayed timeScale 0 take hold.
		Engine.Frame(Frame, KeyCode.Escape);
		Ride.Run(1);
		Show("Escape: paused");
		Engine.Frame(Frame, KeyCode.Escape);
		Show("Escape: resumed");
		Ride.Gui.speedSlider.value = 0.3f;
		Ride.Run(1);
		// The tests show the finish completing the ride only at low speed (0.3 completes, 0.4 does
		// not), so the slider drops to 0.3 first.
		Ride.Hit(crash ? Ride.Crash : Ride.Finish);
		Ride.Run(1);
		Show(crash ? "wagen hit the crash zone" : "wagen hit the finish at 0.3");
		if (crash)
		{
			// The tests show both buttons reloading the ride. The frame after runs Start in the
			// rebuilt scene, where Ride.Gui already refers to the new SimpleGUI.
			Ride.Gui.Restart();
		}
		else
		{
			Ride.Gui.Next();
		}
		Ride.Run(Frame);
		Show(crash ? "Restart" : "Next");
	}

	/// <summary>
	/// Prints one line of state per step: the active members of a fixed set of objects, each
	/// train's playing clip or "-", and the car texture name, which prints empty when slot 0 has no
	/// texture.
	/// </summary>
	static void Show(string step)
	{
		SimpleGUI g = Ride.Gui;
		GameObject[] shown = new[] { g.PauseButton, g.PauseDialogbox, g.OverDB, g.CompleteDB, g.speedSlider.gameObject, g.Anim_cam, g.Simple_camera, Ride.Msg }
			.Concat(g.Levels).Concat(g.Audiance).Concat(g.Civiliance).Where(o => o.activeSelf).ToArray();
		// An Animation holds one current clip, so at most one of these names reports playing per
		// train.
		string[] clips = { "fahren_loop", "init1", "init2" };
		Console.WriteLine($"[{step}] {g.Level.text} | {g.ringText.text} | {g.Speed.text} | timeScale {Time.timeScale:0.##} | volume {AudioListener.volume}"
			+ $" | music {(g.GetComponent<AudioSource>().isPlaying ? "on" : "off")} | car {Ride.Wagen.GetComponent<MeshRenderer>().materials[0].GetTexture("_MainTex")?.name}"
			+ $"\n  shown: {string.Join(", ", shown.Select(o => o.name))}\n  trains: {string.Join(", ", Ride.Trains.Select(a => clips.FirstOrDefault(a.IsPlaying) ?? "-"))}"
			+ $" | rotor {Ride.Rotor.transform.eulerAngles.y:0} deg | copy camera fov {Ride.FovCamera.GetComponent<Camera>().fieldOfView}"
			+ $" | orbit camera {Ride.Orbit.transform.position}, accelerometer {Ride.Orbit.GetComponent<CameraRotation>().getAccelerometer(Input.acceleration)}");
	}
}
