/*
 * Exercises the game's scripts through Host: each test builds a scene, steps frames or feeds in
 * input, hits and keys, then checks component state or the lines the stub engine prints. Engine
 * state and script options are static and shared by all tests, so the tests run one at a time. The
 * constructor puts options and input back before each test, and the Penaltis tallies are compared
 * with values read at the start instead of being reset.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scripts at work, each test through the scenes and the frame loop of host/.
public class GameTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test; the scene is left
	/// to the Load calls.
	/// </summary>
	public GameTests() {
		OptionsManager.isVibration = true;
		OptionsManager.isCountdown = false;
		OptionsManager.isGloveCentered = false;
		Input.touches = [];
		Input.keyDown = null;
		Application.platform = RuntimePlatform.IPhonePlayer;
		Time.timeScale = 1;
	}

	/// <summary>
	/// Swaps Console.Out for the action and restores it in finally, even on a throw. The stubs
	/// print through Console, so this captures their lines.
	/// </summary>
	static string Output(Action action) {
		var writer = new StringWriter();
		var console = Console.Out;
		Console.SetOut(writer);
		try { action(); } finally { Console.SetOut(console); }
		return writer.ToString();
	}

	static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	/// <summary>
	/// Makes a clone at the spot's z of 16 and gives it one Step, so its Awake and Start run.
	/// </summary>
	static GameObject Ball() {
		var ball = (GameObject)UnityEngine.Object.Instantiate(Find<Shot>("Shooter").ball, new Vector3(0, 0, 16), Quaternion.identity);
		Host.Step();
		return ball;
	}

	[Fact]
	public void KickAPenalty() {
		Host.LoadPenalty();
		var shot = Find<Shot>("Shooter");
		var spot = shot.instantiateTransform.GetComponent<Renderer>();
		Host.Run(0.9f);
		Assert.Equal("animShooterRun", shot.GetComponent<Animation>().playing);
		Assert.Equal("kick", shot.animationTarget2.playing);
		Assert.True(spot.enabled);
		Assert.Null(shot.animationTarget.playing);
		Host.Run(0.2f);
		Assert.Equal("animKick", shot.animationTarget.playing);
		Assert.True(shot.bola2.GetComponent<Renderer>().enabled);
		// Waits at most 100 more frames for the shooter to be deactivated.
		for (int i = 0; i < 100 && shot.gameObject.activeSelf; i++) Host.Step();
		var ball = GameObject.Find("Ball(Clone)");
		Assert.False(shot.bola2.GetComponent<Renderer>().enabled);
		Assert.False(spot.enabled);
		Assert.Equal(shot.instantiateTransform.position, ball.transform.position);
		var velocity = ball.GetComponent<Rigidbody>().velocity;
		// Expects x within plus or minus 3, y from 3 to 5 and z exactly -20, from the speed and
		// swerveRange set in LoadPenalty.
		Assert.InRange(velocity.x, -shot.swerveRange.x, shot.swerveRange.x);
		Assert.InRange(velocity.y, 3, shot.swerveRange.y);
		Assert.Equal(-shot.speed, velocity.z);
		Assert.Same(ball.transform, shot.ballShadow.target);
		// The ball is destroyed between 2.9 and 3.1 s after the shooter was deactivated.
		Host.Run(2.9f);
		Assert.True(ball);
		Host.Run(0.2f);
		Assert.False(ball);
	}

	[Fact]
	public void BallFlightSwervesLessEachStepAndSpins() {
		Host.LoadPenalty();
		var ball = Ball().GetComponent<Rigidbody>();
		float first = ball.velocity.x;
		Host.Step();
		float second = ball.velocity.x - first;
		// first / deltaTime is the x velocity gained per second, which must be within 10 either
		// way. A ratio second / first of 0.9 means each frame's swerve is nine tenths of the last.
		Assert.InRange(first / Time.deltaTime, -10, 10);
		Assert.NotEqual(0, first);
		Assert.Equal(0.9f, second / first, 3);
		Assert.Equal(40, ball.rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void GoalIsReportedOnce() {
		// Read first, since the static tally keeps the counts from other tests.
		int goles = Penaltis.goles, paradas = Penaltis.paradas;
		var output = Output(() => Host.Penalty("goal"));
		Assert.Equal((goles + 1, paradas), (Penaltis.goles, Penaltis.paradas));
		// Single holds because each penalty's fresh scene has only one clone.
		var ball = GameObject.scene.Single(g => g.name == "Ball(Clone)");
		var crack = GameObject.scene.Single(g => g.name.StartsWith("GlassCrack"));
		Assert.Equal(ball.transform.position, crack.transform.position);
		Assert.Equal(270, crack.transform.rotation.eulerAngles.x, 3);
		Assert.Contains("PlayClipAtPoint glassSound", output);
		Assert.NotEqual(new Vector3(0, 1, 0), GameObject.Find("Main Camera").transform.position);
		Assert.Equal("animUIDynamicScale", Find<Animation>("GoalPlane").playing);
		Assert.Contains("Handheld.Vibrate", output);
		OptionsManager.isVibration = false;
		Assert.DoesNotContain("Handheld.Vibrate", Output(() => Host.Penalty("goal")));
	}

	[Fact]
	public void SaveByTheGloveOrByTheTimeout() {
		Host.LoadPenalty();
		var ball = Ball();
		// An inactive shooter gets no more calls from Host, so only this ball is in play.
		GameObject.Find("Shooter").SetActive(false);
		int paradas = Penaltis.paradas;
		var output = Output(() => Host.Collide(ball, "Glove"));
		Assert.Equal("animGloveWobble", Find<Animation>("Glove").playing);
		Assert.Contains("Ball(Clone) plays gloveSound", output);
		// The save is counted between 1.9 and 2.1 s after the glove hit, and the ball then has no
		// live collider; 2.1 s more adds no second count.
		Host.Run(1.9f);
		Assert.Equal(paradas, Penaltis.paradas);
		Host.Run(0.2f);
		Assert.True(ball);
		Assert.Null(ball.GetComponent<Collider>());
		Assert.Equal(paradas + 1, Penaltis.paradas);
		Assert.Equal("animUIDynamicScaleShort", Find<Animation>("SavedPlane").playing);
		Host.Run(2.1f);
		Assert.Equal(paradas + 1, Penaltis.paradas);
	}

	[Fact]
	public void OutCountsAsNotScored() {
		int paradas = Penaltis.paradas;
		// A ball that goes out counts as a save, not a goal.
		Host.Penalty("out");
		Assert.Equal(paradas + 1, Penaltis.paradas);
		Assert.Equal("animUIDynamicScale", Find<Animation>("OutPlane").playing);
	}

	[Fact]
	public void GroundBounce() {
		Host.LoadPenalty();
		var ball = Ball();
		var audio = ball.GetComponent<AudioSource>();
		float pitch = audio.pitch;
		var output = Output(() => Host.Collide(ball, "Ground"));
		Assert.NotEqual(pitch, audio.pitch);
		Assert.InRange(audio.pitch, 0.8f, 1.2f);
		// Uses the same 0.## format that AudioSource.Play prints pitch with.
		Assert.Contains($"plays ballSound at pitch {audio.pitch:0.##}", output);
	}

	[Fact]
	public void PenaltyTally() {
		Host.LoadPenalty();
		var penaltis = Find<Penaltis>("Main Camera");
		int goles = Penaltis.goles, paradas = Penaltis.paradas;
		Assert.Equal($"Goles: {goles + 1}, paradas: {paradas}", Output(() => penaltis.HanTirado(true)).Trim());
		Assert.Equal($"Goles: {goles + 1}, paradas: {paradas + 1}", Output(() => penaltis.HanTirado(false)).Trim());
	}

	[Fact]
	public void GlassCrackRemovesItself() {
		Host.LoadPenalty();
		var prefab = Find<Shot>("Shooter").ball.GetComponent<BallController>().glassCrack[0];
		var crack = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.forward, Quaternion.identity);
		// The clip's Destroy event at one second falls between these two checks: clip time is
		// about 0.9 after the first Run and 1.1 after the second.
		Host.Run(0.9f);
		Assert.True(crack);
		Host.Run(0.2f);
		Assert.False(crack);
	}

	[Fact]
	public void CountdownOnAndOff() {
		OptionsManager.isCountdown = true;
		CountdownMethods.isDone = false;
		Host.LoadPenalty();
		var countdown = Find<CountdownMethods>("Countdown");
		var texture = countdown.GetComponent<Renderer>().material;
		// At 1.5 s into the countdown, the second texture shows; 1.6 s more passes the whistle at
		// 2.9 and SetToDone at 3.
		Host.Run(1.5f);
		Assert.Equal("animCountdown", countdown.GetComponent<Animation>().playing);
		Assert.Same(countdown.countdownTextures[1], texture.mainTexture);
		Assert.False(CountdownMethods.isDone);
		Assert.Null(countdown.shooterAnimation.playing);
		var output = Output(() => Host.Run(1.6f));
		Assert.Same(countdown.countdownTextures[2], texture.mainTexture);
		Assert.Contains("PlayClipAtPoint silbato at (0, 1, 3)", output);
		Assert.True(CountdownMethods.isDone);
		Assert.Equal("animShooterRun", countdown.shooterAnimation.playing);

		OptionsManager.isCountdown = false;
		CountdownMethods.isDone = false;
		// With the countdown off, one frame is enough to start the run-up.
		Host.LoadPenalty();
		Host.Step();
		Assert.True(CountdownMethods.isDone);
		Assert.Null(Find<Animation>("Countdown").playing);
		Assert.Equal("animShooterRun", Find<Animation>("Shooter").playing);
	}

	[Fact]
	public void GlovesFollowTheTouchAboveTheLimit() {
		Host.LoadPenalty();
		Host.Step();
		var gloves = Find<GloveControls>("Gloves");
		Assert.Equal(0.6935802f, gloves.gloveLeft.localPosition.y);
		Assert.Equal(0.6935802f, gloves.gloveRight.localPosition.y);
		// Moving the mouse without a press or touch leaves the gloves where they are.
		Input.mousePosition = new Vector3(150, 50, 0);
		Host.Step();
		Assert.Equal(new Vector3(0, 1, 5), gloves.transform.position);
		// The expected point is what the stub main camera at (0, 1, 0) gives for (150, 50): 150 /
		// 100 = 1.5 for x, and 1 + 50 / 100 = 1.5 for y.
		Host.Touch(1);
		Assert.Equal(new Vector3(1.5f, 1.5f, 5), gloves.transform.position);
		foreach (var glove in new[] { gloves.gloveLeft, gloves.gloveRight }) {
			var angles = glove.rotation.eulerAngles;
			Assert.Equal((0f, 0f), (angles.x, angles.y));
			Assert.NotEqual(0, angles.z);
		}
		// A y of -500 maps to 1 - 5 = -4, below yLimit, so the gloves stop at 0.3.
		Input.mousePosition = new Vector3(0, -500, 0);
		Host.Touch(1);
		Assert.Equal(gloves.yLimit, gloves.transform.position.y);

		OptionsManager.isGloveCentered = true;
		Host.LoadPenalty();
		Host.Step();
		Assert.Equal(-0.2821016f, Find<GloveControls>("Gloves").gloveLeft.localPosition.y);
	}

	[Fact]
	public void ShadowFollowsTheBallAndHidesWithoutIt() {
		Host.LoadPenalty();
		var shadow = Find<FollowTarget>("BallShadow");
		var ball = new GameObject("Ball(Clone)");
		ball.transform.position = new Vector3(1, 2, 3);
		shadow.target = ball.transform;
		Host.Step();
		Assert.Equal(ball.transform.position + shadow.offset, shadow.transform.position);
		UnityEngine.Object.Destroy(ball);
		Host.Step();
		// Without a target, the shadow is parked at (0, -10, 0).
		Assert.Equal(new Vector3(0, -10, 0), shadow.transform.position);
	}

	[Fact]
	public void CameraShakeIsCappedDecaysAndFollowsTheMenuCamera() {
		Host.LoadPenalty();
		Host.Step();
		var camera = GameObject.Find("Main Camera").transform;
		var start = camera.position;
		camera.position = new Vector3(5, 5, 5);
		CameraShake.IncreaseMagnitude(5);
		Host.Step();
		// A magnitude of 5 still moves the camera by no more than 0.01, measured from the start
		// position rather than from the (5, 5, 5) set just before.
		Assert.InRange((camera.position - start).magnitude, 1e-6f, 0.01f);
		// The camera is still shaking after 0.9 s and has stopped by 1.0 s.
		Host.Run(0.9f);
		Assert.NotEqual(camera.position, Moved(camera));
		Host.Run(0.1f);
		Assert.Equal(camera.position, Moved(camera));

		Host.LoadMenu();
		Host.Step();
		camera = GameObject.Find("MenuCamera").transform;
		camera.position = new Vector3(5, 5, 5);
		CameraShake.IncreaseMagnitude(1);
		Host.Step();
		Assert.InRange((camera.position - new Vector3(5, 5, 5)).magnitude, 1e-6f, 0.01f);
	}

	static Vector3 Moved(Transform t) {
		Host.Step();
		return t.position;
	}

	[Fact]
	public void FlagsStepThroughTheTexturesAndWrap() {
		Host.LoadPenalty();
		var flags = GameObject.FindGameObjectsWithTag("Flag").Select(f => f.GetComponent<Renderer>().sharedMaterial).Distinct().Single();
		var seen = new System.Collections.Generic.List<Texture>();
		// 110 frames are 2.2 s, enough time for all three textures and a wrap back to the first.
		for (int i = 0; i < 110; i++) {
			Host.Step();
			if (flags.mainTexture != seen.LastOrDefault()) seen.Add(flags.mainTexture);
		}
		var textures = Find<FlagManager>("FlagManager").flagTextures;
		Assert.Equal(textures.Append(textures[0]), seen);
	}

	[Fact]
	public void OneTorchNearASpotForEachSpot() {
		Host.LoadPenalty();
		Host.Step();
		var spots = GameObject.FindGameObjectsWithTag("TorchPosition").Select(s => s.transform.position).ToArray();
		var torches = GameObject.scene.Where(g => g.name.StartsWith("Antorcha") && g.name.EndsWith("(Clone)")).ToArray();
		Assert.Equal(spots.Length, torches.Length);
		Assert.All(torches, t => Assert.Contains(spots, s => (t.transform.position - s).magnitude <= 10));
	}

	[Fact]
	public void MainMenu() {
		Host.LoadMenu();
		var output = Output(() => Host.Run(1.4f));
		Assert.Contains("MenuCamera plays musicaMenu", output);
		Assert.Contains("Logo plays animMenuLogo", output);
		Assert.DoesNotContain("animLogoPulse", output);
		Host.Run(0.2f);
		Assert.Equal("animLogoPulse", Find<Animation>("Logo").playing);
		// The stub LoadLevel only prints, so the menu stays loaded and each following click still
		// finds its button.
		Assert.Equal("LoadLevel PartidoOTorneo", Output(() => Host.Click("buttonPlay")).Trim());
		Assert.Equal("LoadLevel PanOptions", Output(() => Host.Click("buttonOptions")).Trim());
		Assert.Equal("LoadLevel PanHowToPlay", Output(() => Host.Click("buttonHow")).Trim());
		Assert.StartsWith("OpenURL http", Output(() => Host.Click("buttonGameCenter")));

		var camera = Find<Animation>("MenuCamera")["animMainMenuCamera"];
		Host.Touch(2);
		// A double tap jumps the camera clip to 12 s.
		Assert.Equal(12, camera.time);
		Assert.Equal(520000, Find<AudioSource>("MenuCamera").timeSamples);
		// Two frames later the clip is near 12.04, so the second double tap has not sent it back
		// to 12.
		Host.Step();
		Host.Touch(2);
		Assert.True(camera.time > 12.03f);
	}

	[Fact]
	public void MenuMusicNeedsSoundAndASingleTapDoesNotSkip() {
		Host.LoadMenu();
		Find<AguantaInfo>("ObjetoInfo").IsSounded = false;
		Assert.DoesNotContain("musicaMenu", Output(() => Host.Run(1)));
		Host.Touch(1);
		// A single tap leaves the clip at its own time, about 1.02 s after Run(1) and the tap's
		// frame.
		Assert.InRange(Find<Animation>("MenuCamera")["animMainMenuCamera"].time, 1, 1.1f);
		Assert.Equal(0, Find<AudioSource>("MenuCamera").timeSamples);
	}

	[Fact]
	public void OptionsButtonsShowTheChoice() {
		Host.LoadOptions();
		Host.Step();
		var options = Find<OptionsManager>("OptionsManager");
		Texture[] Shown() => new[] { options.vibrationOnButton, options.vibrationOffButton, options.countdownOnButton, options.countdownOffButton }.Select(r => r.material.mainTexture).ToArray();
		// With vibration on and the countdown off, the active textures show on the vibration on
		// button and the countdown off button.
		Assert.Equal(new Texture[] { options.texOnActive, options.texOffNormal, options.texOnNormal, options.texOffActive }, Shown());
		OptionsManager.isVibration = false;
		OptionsManager.isCountdown = true;
		Host.Step();
		Assert.Equal(new Texture[] { options.texOnNormal, options.texOffActive, options.texOnActive, options.texOffNormal }, Shown());
	}

	[Fact]
	public void TimeSpeedKeysOnlyInTheEditor() {
		Host.LoadPenalty();
		void Key(KeyCode key) {
			Input.keyDown = key;
			Host.Step();
			Input.keyDown = null;
		}
		// On the iPhone platform set in the constructor, the key changes nothing.
		Key(KeyCode.KeypadPlus);
		Assert.Equal(1, Time.timeScale);
		Application.platform = RuntimePlatform.WindowsEditor;
		// In the editor, each plus adds 1, taking the scale from 1 to 3; minus takes 1 off, and
		// multiply sets it back to 1.
		Key(KeyCode.KeypadPlus);
		Key(KeyCode.KeypadPlus);
		Assert.Equal(3, Time.timeScale);
		Key(KeyCode.KeypadMinus);
		Assert.Equal(2, Time.timeScale);
		Key(KeyCode.KeypadMultiply);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ScreenStaysOn() {
		Screen.sleepTimeout = 0;
		Host.LoadPenalty();
		Host.Step();
		Assert.Equal(-1, Screen.sleepTimeout);
	}
}
