// The start: does Unity's part on the stand-in engine (the scenes' objects, the frame loop, animation
// events, coroutines, collisions) and runs the game's scripts from command-line input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs the game's scripts without Unity: Load methods fill the static GameObject.scene, Step plays
/// one frame, and Run, Click, Touch and Collide feed it time, input and hits. All state here is
/// static and outlives scene loads.
/// </summary>
public static class Host {
	/// <summary>
	/// Goal line in world z: the three hit targets and the gloves sit here, and Penalty sends the
	/// hit once the ball's z is at or below it.
	/// </summary>
	const float GoalLine = 5;
	static readonly string[] buttons = { "buttonPlay", "buttonOptions", "buttonHow", "buttonGameCenter" };
	/// <summary>
	/// Components that have had Awake and Start. NewScene keeps this set, but each load builds new
	/// components, so those still count as fresh.
	/// </summary>
	static readonly HashSet<Component> started = new();
	/// <summary>
	/// Suspended routines, each with the Time.time from which Step resumes it.
	/// </summary>
	static readonly List<(IEnumerator routine, float at)> coroutines = new();
	static readonly AudioClip whistle = new AudioClip { name = "silbato" };

	// Each clip's events, as the clip assets hold them: time, method, argument.
	static readonly Dictionary<string, (float time, string method, object argument)[]> events = new() {
		["animCountdown"] = [(0, "SetTextureTo", 0), (1, "SetTextureTo", 1), (2, "SetTextureTo", 2), (2.9f, "PlayAudio", whistle), (3, "SetToDone", null)],
		["animShooterRun"] = [(0, "UpdateAnimation", null), (0.2f, "ShowBall", null), (1.4f, "HideBall", null), (1.5f, "ShootOnce", null)],
		["animGlassCrack"] = [(1, "Destroy", null)],
	};

	/// <summary>
	/// Returns 1 after printing the usage line, else 0. For example, penalty goal save plays two
	/// penalties, each in a fresh scene, then prints the tally.
	/// </summary>
	public static int Main(string[] args) {
		string word = args.Length > 1 ? args[1] : null;
		if (args.Length > 1 && args[0] == "penalty" && args.Skip(1).All(w => w == "goal" || w == "save" || w == "out")) {
			foreach (var w in args.Skip(1)) Penalty(w);
			Console.WriteLine($"Goles: {Penaltis.goles}, paradas: {Penaltis.paradas}");
		} else if (args.Length == 2 && args[0] == "menu" && (word == "skip" || buttons.Contains(word))) {
			LoadMenu();
			Run(2);
			if (word == "skip") {
				Touch(2);
				var camera = GameObject.Find("MenuCamera");
				Console.WriteLine($"animMainMenuCamera time {camera.GetComponent<Animation>()["animMainMenuCamera"].time}, music timeSamples {camera.GetComponent<AudioSource>().timeSamples}");
			} else Click(word);
		} else if (args.Length == 1 && args[0] == "options") {
			LoadOptions();
			Step();
			foreach (var n in new[] { "vibrationOn", "vibrationOff", "countdownOn", "countdownOff" })
				Console.WriteLine($"{n}: {GameObject.Find(n).GetComponent<Renderer>().material.mainTexture.name}");
		} else {
			Console.WriteLine("usage: host penalty goal|save|out... | menu buttonPlay|buttonOptions|buttonHow|buttonGameCenter|skip | options");
			return 1;
		}
		return 0;
	}

	// One penalty, the scene loaded afresh: when the ball reaches the goal line it gets the collision that word names;
	// once it is gone, a glass crack has the time to show and go.
	public static void Penalty(string word) {
		// Rebuilds the scene, but the static Penaltis tally is kept, so Main prints the total over
		// all penalties.
		LoadPenalty();
		GameObject ball = null;
		bool hit = false;
		// Stops after 1000 frames, which is 20 seconds at a deltaTime of 0.02, or once a ball that
		// was found reads as false after being destroyed.
		for (int i = 0; i < 1000 && (ball == null || ball); i++) {
			Step();
			// The prefab was taken out of the scene list, so only a clone can match; once one is
			// found, ??= keeps it.
			ball ??= GameObject.scene.FirstOrDefault(g => g.GetComponent<BallController>() != null);
			// hit keeps the collisions to one set per penalty, even while the ball stays past the
			// line.
			if (ball && !hit && ball.transform.position.z <= GoalLine) {
				hit = true;
				foreach (var n in word == "goal" ? ["Goal"] : word == "save" ? new[] { "Glove", "Ground" } : ["Out"]) Collide(ball, n);
			}
		}
		Run(1.5f);
	}

	// "Out" is a trigger; the others are collisions at the ball's position.
	public static void Collide(GameObject ball, string name) {
		var collider = GameObject.Find(name).GetComponent<Collider>();
		// Out gets the bare collider; the others get a Collision with one contact point at the
		// ball's position.
		if (name == "Out") Send(ball, "OnTriggerEnter", collider);
		else Send(ball, "OnCollisionEnter", new Collision { collider = collider, contacts = [new ContactPoint { point = ball.transform.position }] });
	}

	public static void Click(string button) {
		// Inverts the stub Camera's ScreenToWorldPoint, which divides by 100 and adds the camera
		// position. For example, buttonPlay at (100, 0, 5) and UICamera at (100, 0, 0) give (0, 0,
		// 500), and a ray from there along z meets the button.
		Input.mousePosition = (GameObject.Find(button).transform.position - GameObject.Find("UICamera").transform.position) * 100;
		Input.mouseDown = true;
		Step();
		Input.mouseDown = false;
	}

	public static void Touch(int tapCount) {
		Input.touches = [new Touch { tapCount = tapCount }];
		Step();
		Input.touches = [];
	}

	public static void Run(float seconds) {
		// Steps until Time.time reaches the end, so Run(1.5f) is about 75 frames; float rounding
		// may add one.
		for (float end = Time.time + seconds; Time.time < end;) Step();
	}

	/// <summary>
	/// One frame in a fixed order: the clocks, then starting new components, then animations and
	/// their events, then FixedUpdate, Update and LateUpdate, then rigidbody motion, and last the
	/// coroutines that are due.
	/// </summary>
	public static void Step() {
		Time.time += Time.deltaTime;
		Time.timeSinceLevelLoad += Time.deltaTime;
		// The list is taken once, so objects made during this frame get their first calls in the
		// next frame.
		var live = GameObject.scene.Where(g => g && g.activeSelf).SelectMany(g => g.components).ToList();
		var fresh = live.Where(started.Add).ToList();
		// Autoplay clips start before Awake and Start, so those methods already see the clip
		// playing.
		foreach (var c in fresh) if (c is Animation { playAutomatically: true } a) a.Play();
		foreach (var m in new[] { "Awake", "Start" }) foreach (var c in fresh) Call(c, m);
		foreach (var a in live.OfType<Animation>().Where(Live).Where(a => a.playing != null)) {
			var clip = a.playing;
			float from = a[clip].time;
			a[clip].time += Time.deltaTime;
			// An event fires in the frame whose span [from, from + deltaTime) holds its time. One
			// at 0 fires in the clip's first frame, and the whistle at 2.9 fires in the frame the
			// clip passes 2.9. Nothing here stops or loops a clip.
			if (events.TryGetValue(clip, out var clipEvents))
				foreach (var e in clipEvents) if (e.time >= from && e.time < from + Time.deltaTime) Send(a.gameObject, e.method, e.argument);
		}
		foreach (var m in new[] { "FixedUpdate", "Update", "LateUpdate" }) foreach (var c in live) Call(c, m);
		// No gravity or drag: at a velocity z of -20, a ball moves 0.4 units per frame.
		foreach (var r in live.OfType<Rigidbody>().Where(Live)) r.transform.position += r.velocity * Time.deltaTime;
		// Copied first, because a resumed routine adds itself back with its next time.
		foreach (var co in coroutines.Where(co => Time.time >= co.at).ToList()) {
			coroutines.Remove(co);
			Resume(co.routine);
		}
	}

	/// <summary>
	/// True while the component and its object are not destroyed and the object itself is active;
	/// an inactive parent is not checked.
	/// </summary>
	static bool Live(Component c) => c && c.gameObject.activeSelf;

	static void Send(GameObject g, string method, object argument) {
		foreach (var c in g.components.ToList()) Call(c, method, argument);
	}

	// Calls a Unity message or an event by name, and runs it as a coroutine where it returns IEnumerator.
	static void Call(Component c, string method, object argument = null) {
		// Only public instance methods are found, so a private Update never runs; two public
		// overloads of one name make GetMethod throw.
		var m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
		// A method with no parameters gets no argument. Inactive or destroyed components get no
		// call.
		if (m != null && Live(c) && m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { argument }) is IEnumerator routine) Resume(routine);
	}

	static void Resume(IEnumerator routine) {
		// Runs the routine to its next yield. A WaitForSeconds(2) yielded at time 1.0 resumes in
		// the first frame at 3.0 or later. Any other yielded value resumes at the current time,
		// which falls within the same frame if the routine was started during that frame's calls.
		if (routine.MoveNext()) coroutines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
	}

	static void NewScene(string name) {
		GameObject.scene.Clear();
		coroutines.Clear();
		Application.loadedLevelName = name;
		Time.timeSinceLevelLoad = 0;
	}

	/// <summary>
	/// The position is local to the parent: x -0.4 under Gloves at (0, 1, 5) is (-0.4, 1, 5) in the
	/// world.
	/// </summary>
	static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Out of the scene list, the object gets no frames and Find misses it, yet Instantiate can
	/// still copy it.
	/// </summary>
	static GameObject Prefab(GameObject g) {
		GameObject.scene.Remove(g);
		return g;
	}

	static T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };
	static Texture2D[] Textures(params string[] names) => names.Select(Asset<Texture2D>).ToArray();

	static Animation Animated(GameObject g, string clip = null) {
		var a = g.AddComponent<Animation>();
		a.clip = clip;
		return a;
	}

	static Transform Glove(float x, GameObject gloves) {
		var g = Obj("Glove", x, 0, 0, gloves);
		g.AddComponent<Collider>();
		Animated(g);
		return g.transform;
	}

	static GameObject Crack(string name) {
		var crack = Obj(name);
		crack.AddComponent<GlassCrack>();
		// Clones start the clip on their first frame, and its Destroy event at one second goes to
		// the GlassCrack component.
		Animated(crack, "animGlassCrack").playAutomatically = true;
		return Prefab(crack);
	}

	public static void LoadPenalty() {
		NewScene("Penaltis");
		var camera = Obj("Main Camera", 0, 1, 0, tag: "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<Penaltis>();
		camera.AddComponent<CameraShake>();
		var ui = Obj("UI");
		Animated(Obj("SavedPlane", parent: ui));
		Animated(Obj("OutPlane", parent: ui));
		Animated(Obj("GoalPlane"));
		foreach (var n in new[] { "Goal", "Ground", "Out" }) Obj(n, z: GoalLine).AddComponent<Collider>();

		var gloves = Obj("Gloves", 0, 1, GoalLine);
		var controls = gloves.AddComponent<GloveControls>();
		controls.yLimit = 0.3f;
		controls.gloveLeft = Glove(-0.4f, gloves);
		controls.gloveRight = Glove(0.4f, gloves);
		controls.glovesTarget = Obj("GlovesTarget", 0, -3, GoalLine).transform;

		var ball = Obj("Ball");
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<Collider>();
		ball.AddComponent<AudioSource>();
		var ballController = ball.AddComponent<BallController>();
		ballController.swerveAmount = 10;
		ballController.glassCrack = [Crack("GlassCrack1"), Crack("GlassCrack2")];
		ballController.gloveSound = Asset<AudioClip>("gloveSound");
		ballController.ballSound = Asset<AudioClip>("ballSound");
		ballController.glassSound = Asset<AudioClip>("glassSound");

		var shooter = Obj("Shooter", 0, 0, 18);
		var runUp = Animated(shooter, "animShooterRun");
		var model = Animated(Obj("ShooterModel", parent: shooter));
		model["angry"].length = 1;
		var spot = Obj("BallSpot", 0, 0.1f, 16);
		spot.AddComponent<Renderer>().enabled = false;
		var shot = shooter.AddComponent<Shot>();
		shot.ball = Prefab(ball);
		shot.speed = 20;
		shot.swerveRange = new Vector2(3, 5);
		shot.ballShadow = Obj("BallShadow").AddComponent<FollowTarget>();
		shot.ballShadow.offset = new Vector3(0, -0.1f, 0);
		shot.instantiateTransform = spot.transform;
		shot.animationTarget = model;
		shot.animationTarget2 = Animated(spot);
		shot.bola2 = Obj("bola2", parent: model.gameObject);
		shot.bola2.AddComponent<Renderer>().enabled = false;

		var countdown = Obj("Countdown", 0, 1, 3);
		Animated(countdown, "animCountdown");
		countdown.AddComponent<Renderer>();
		var countdownMethods = countdown.AddComponent<CountdownMethods>();
		countdownMethods.countdownTextures = Textures("cuenta3", "cuenta2", "cuenta1");
		countdownMethods.shooterAnimation = runUp;

		var flagMaterial = new Material();
		// The flags stand at x -4, 0 and 4 and share one material, so one texture change shows on
		// all three.
		for (int i = 0; i < 3; i++) Obj("Flag", i * 4 - 4, 8, 30, tag: "Flag").AddComponent<Renderer>().sharedMaterial = flagMaterial;
		Obj("FlagManager").AddComponent<FlagManager>().flagTextures = Textures("bandera1", "bandera2", "bandera3");
		for (int i = 0; i < 4; i++) Obj("TorchPosition", i * 10 - 15, 5, 40, tag: "TorchPosition");
		Obj("TorchManager").AddComponent<TorchManager>().torches = [Prefab(Obj("Antorcha")), Prefab(Obj("AntorchaAzul"))];
		var settings = Obj("Settings");
		settings.AddComponent<iPhoneDeviceSettings>();
		settings.AddComponent<TimeSpeedController>();
	}

	public static void LoadMenu() {
		NewScene("MenuScene");
		Obj("ObjetoInfo").AddComponent<AguantaInfo>();
		var camera = Obj("MenuCamera");
		Animated(camera, "animMainMenuCamera").playAutomatically = true;
		var menu = camera.AddComponent<Mainmenu>();
		camera.AddComponent<CameraShake>();
		menu.music = camera.AddComponent<AudioSource>();
		menu.music.clip = Asset<AudioClip>("musicaMenu");
		menu.UICamera = Obj("UICamera", 100).AddComponent<Camera>();
		menu.logo = Obj("Logo");
		Animated(menu.logo);
		// Buttons sit at x 100 to 103, five units ahead of UICamera and one apart, so the
		// raycast's half-unit reach picks out one.
		var b = buttons.Select((n, i) => Obj(n, 100 + i, 0, 5)).ToArray();
		foreach (var button in b) button.AddComponent<Collider>();
		(menu.playButton, menu.optionsButton, menu.gameCenterButton) = (b[0], b[1], b[3]);
	}

	public static void LoadOptions() {
		NewScene("PanOptions");
		var options = Obj("OptionsManager").AddComponent<OptionsManager>();
		var t = Textures("texOnNormal", "texOnActive", "texOffNormal", "texOffActive");
		(options.texOnNormal, options.texOnActive, options.texOffNormal, options.texOffActive) = (t[0], t[1], t[2], t[3]);
		var r = new[] { "vibrationOn", "vibrationOff", "countdownOn", "countdownOff" }.Select((n, i) => Obj(n, i).AddComponent<Renderer>()).ToArray();
		(options.vibrationOnButton, options.vibrationOffButton, options.countdownOnButton, options.countdownOffButton) = (r[0], r[1], r[2], r[3]);
	}
}
