// A plain stand-in for the Unity engine: the state the host sets, and components that only write
// a line where the real ones would reach the player or the world. No physics, rendering or sound.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float time, deltaTime = 0.02f, timeScale = 1, timeSinceLevelLoad;
	}

	public struct Touch {
		public int tapCount;
	}

	public enum KeyCode { KeypadPlus, KeypadMinus, KeypadMultiply }

	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool mouseDown;
		public static KeyCode? keyDown;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetMouseButton(int button) => button == 0 && mouseDown;
		public static bool GetKeyDown(KeyCode key) => keyDown == key;
	}

	public enum RuntimePlatform { IPhonePlayer, WindowsEditor, OSXEditor }

	public static class Application {
		public static RuntimePlatform platform;
		public static string loadedLevelName;

		/// <summary>
		/// Only records the name and prints a line, unlike Unity, which unloads the scene and loads
		/// the named one, so here the current objects stay.
		/// </summary>
		public static void LoadLevel(string name) {
			loadedLevelName = name;
			Console.WriteLine("LoadLevel " + name);
		}

		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Handheld {
		public static void Vibrate() => Console.WriteLine("Handheld.Vibrate");
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }

	public class Material : Object {
		public Texture mainTexture;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public float pitch = 1;
		public int timeSamples;

		public void Play() => Console.WriteLine($"{name} plays {clip.name} at pitch {pitch:0.##}");
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine($"PlayClipAtPoint {clip.name} at {position}");
	}

	public class AnimationState {
		public float time, length;
	}

	public class Animation : Component {
		public string clip, playing;
		public bool playAutomatically;
		Dictionary<string, AnimationState> states;

		public AnimationState this[string name] {
			get {
				states ??= new Dictionary<string, AnimationState>();
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}

		public void Play() => Play(clip);

		public void Play(string name) {
			if (playing == name) return;
			playing = name;
			this[name].time = 0;
			Console.WriteLine($"{this.name} plays {name}");
		}

		public void Sample() { }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		/// <summary>
		/// Returns the shared material itself, unlike Unity, where reading material gives the
		/// renderer its own copy; here a texture set through one renderer shows on every renderer
		/// sharing it.
		/// </summary>
		public Material material => sharedMaterial;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Quaternion rotation => transform.rotation;
		/// <summary>
		/// Changes velocity at once by force times deltaTime, ignoring mass, unlike Unity, which
		/// applies the force during the next physics step.
		/// </summary>
		public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
		public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
	}

	public class Collider : Component { }

	public struct Ray {
		public Vector3 origin, direction;
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject => collider.gameObject;
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// One fixed projection: 100 screen pixels to a world unit from the camera, looking along +z.
	public class Camera : Component {
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);
		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(p.x / 100, p.y / 100, p.z);
		public Ray ScreenPointToRay(Vector3 p) => new Ray { origin = ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), direction = Vector3.forward };
	}

	public static class Physics {
		// The nearest live collider whose object lies within half a unit of the ray.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) {
			var direction = System.Numerics.Vector3.Normalize(ray.direction.N);
			var hits = from g in GameObject.scene
				where g && g.activeSelf && g.GetComponent<Collider>() != null
				let offset = (g.transform.position - ray.origin).N
				let along = System.Numerics.Vector3.Dot(offset, direction)
				where along >= 0 && along <= distance && (offset - direction * along).Length() <= 0.5f
				orderby along
				select g.transform;
			hit = new RaycastHit { transform = hits.FirstOrDefault() };
			return hit.transform != null;
		}
	}
}
