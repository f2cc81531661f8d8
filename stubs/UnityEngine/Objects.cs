// A plain stand-in for the Unity engine: the scene's objects and components, no engine behind them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		float destroyAt = float.MaxValue;

		public virtual bool alive => Time.time < destroyAt;

		public static implicit operator bool(Object o) => o != null && o.alive;

		public static void Destroy(Object obj, float t = 0) {
			// With t of 0, the object reads as false at once, unlike Unity, which destroys it at
			// the end of the frame; children are not destroyed with their parent here.
			if (obj != null) obj.destroyAt = Math.Min(obj.destroyAt, Time.time + t);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var prefab = (GameObject)original;
			var clone = new GameObject(prefab.name + "(Clone)");
			// Copies only this object's components, shallowly, and no children, unlike Unity,
			// which clones the whole hierarchy.
			foreach (var c in prefab.components) if (!(c is Transform)) c.Clone(clone);
			clone.transform.localPosition = position;
			clone.transform.rotation = rotation;
			return clone;
		}
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() => (T)new T().Attach(this);
		public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && c);
		public void SetActive(bool value) => activeSelf = value;

		static IEnumerable<GameObject> Live => scene.Where(g => g && g.activeSelf);
		public static GameObject Find(string name) => Live.FirstOrDefault(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Live.Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override bool alive => base.alive && gameObject.alive;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal Component Attach(GameObject g) {
			gameObject = g;
			name = g.name;
			g.components.Add(this);
			return this;
		}

		internal Component Clone(GameObject g) => ((Component)MemberwiseClone()).Attach(g);
	}

	public class MonoBehaviour : Component { }

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Transform Find(string childName) => GameObject.scene.FirstOrDefault(g => g.transform.parent == this && g.name == childName)?.transform;

		public void LookAt(Transform target, Vector3 worldUp) {
			var forward = System.Numerics.Vector3.Normalize((target.position - position).N);
			var right = System.Numerics.Vector3.Normalize(System.Numerics.Vector3.Cross(worldUp.N, forward));
			var up = System.Numerics.Vector3.Cross(forward, right);
			rotation = new Quaternion(System.Numerics.Quaternion.CreateFromRotationMatrix(new System.Numerics.Matrix4x4(
				right.X, right.Y, right.Z, 0, up.X, up.Y, up.Z, 0, forward.X, forward.Y, forward.Z, 0, 0, 0, 0, 1)));
		}
	}
}
