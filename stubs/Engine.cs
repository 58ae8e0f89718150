// Stand-in for the Unity engine's scene and frames: objects, components, transforms, coroutines and a printout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	public string name;
	internal bool destroyed;

	public static implicit operator bool(Object o) => o != null && !o.destroyed;

	/// <summary>
	/// Unity clones the whole hierarchy and any kind of Object; here only a GameObject's own
	/// components are copied, and the clone has no parent or children.
	/// </summary>
	public static Object Instantiate(Object original)
	{
		var g = (GameObject)original;
		var copy = new GameObject(g.name + "(Clone)") { activeSelf = g.activeSelf };
		copy.components = g.components.Select(c => c.CopyTo(copy)).ToList();
		copy.transform = (Transform)copy.components[0];
		return copy;
	}

	public static void Destroy(Object o) => Engine.doomed.Add(o);
}

public class Component : Object
{
	public GameObject gameObject;
	internal bool started;
	public Transform transform => gameObject.transform;
	public T GetComponent<T>() => gameObject.GetComponent<T>();

	internal virtual Component CopyTo(GameObject g)
	{
		var c = (Component)MemberwiseClone();
		c.gameObject = g;
		c.started = false;
		return c;
	}
}

public class MonoBehaviour : Component
{
	public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
	public static void print(object message) => Debug.Log(message);
}

public class GameObject : Object
{
	internal List<Component> components = new List<Component>();
	public Transform transform;
	public bool activeSelf { get; internal set; } = true;
	public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

	public GameObject(string name)
	{
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.scene.Add(this);
	}

	public T AddComponent<T>() where T : Component, new()
	{
		var c = new T { gameObject = this };
		components.Add(c);
		return c;
	}

	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public void SetActive(bool value) => activeSelf = value;

	public void SendMessage(string methodName)
	{
		bool received = false;
		foreach (var c in components.ToArray()) received |= Engine.Call(c, methodName);
		if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
	}

	public static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
}

public enum Space { World, Self }

public class Transform : Component
{
	public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);
	public Transform parent { get; private set; }
	List<Transform> children = new List<Transform>();

	/// <summary>
	/// Here a position is only the parent's position plus localPosition; Unity also applies the
	/// parents' rotation and scale.
	/// </summary>
	public Vector3 position
	{
		get { return parent == null ? localPosition : parent.position + localPosition; }
		set { localPosition = parent == null ? value : value - parent.position; }
	}

	public int childCount => children.Count;
	public Transform GetChild(int index) => children[index];

	public void SetParent(Transform p)
	{
		parent?.children.Remove(this);
		parent = p;
		p?.children.Add(this);
	}

	// Adds to the euler angles, which is exact for the turns about world up that the scripts make.
	public void Rotate(float x, float y, float z, Space relativeTo) => eulerAngles += new Vector3(x, y, z);

	public void LookAt(Transform target)
	{
		Vector3 d = target.position - position;
		double pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)), yaw = Math.Atan2(d.x, d.z);
		eulerAngles = new Vector3((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
	}

	internal override Component CopyTo(GameObject g)
	{
		var t = (Transform)base.CopyTo(g);
		t.parent = null;
		t.children = new List<Transform>();
		return t;
	}
}

public static class Time
{
	public static float deltaTime, time;
}

// The host: holds the scene and runs its frames.
public static class Engine
{
	internal static List<GameObject> scene = new List<GameObject>();
	internal static List<Object> doomed = new List<Object>();
	static List<Routine> routines = new List<Routine>();
	static int frame;

	class Routine { public IEnumerator steps; public int frame; public Func<bool> ready; }

	public static void Tick(float deltaTime)
	{
		frame++;
		Time.deltaTime = deltaTime;
		Time.time += deltaTime;
		var fresh = Live(false);
		// Awake runs here on the first tick after an object is made, together with Start; Unity
		// calls Awake when the object is created.
		fresh.ForEach(c => Call(c, "Awake"));
		fresh.ForEach(c => { c.started = true; Call(c, "Start"); });
		Live(true).ForEach(c => Call(c, "Update"));
		routines.Where(r => r.frame < frame && r.ready()).ToList().ForEach(Step);
		Live(true).ForEach(c => Call(c, "LateUpdate"));
		// Unity destroys a GameObject's children along with it and stops calling a destroyed
		// component; here the children stay in the scene, and a destroyed component keeps getting
		// Update.
		foreach (var o in doomed)
		{
			o.destroyed = true;
			if (o is GameObject g)
			{
				scene.Remove(g);
				g.transform.SetParent(null);
			}
		}
		doomed.Clear();
	}

	public static void Clear()
	{
		scene.Clear();
		doomed.Clear();
		routines.Clear();
		Time.time = 0;
	}

	// Stands in for the renderer: a line for each active object.
	public static void Print()
	{
		foreach (var o in scene.Where(o => o.activeInHierarchy))
		{
			var t = o.transform;
			var sprite = o.GetComponent<UI.Image>()?.sprite;
			var mesh = o.GetComponent<MeshRenderer>();
			Console.WriteLine(o.name + " position " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale
				+ (sprite != null ? " sprite " + sprite.rect.width + "x" + sprite.rect.height : "") + (mesh != null ? " colour " + mesh.material.color : ""));
		}
	}

	static List<Component> Live(bool started) => scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(c => c.started == started).ToList();

	internal static void Run(IEnumerator steps)
	{
		var r = new Routine { steps = steps };
		routines.Add(r);
		Step(r);
	}

	// Runs a coroutine to its next yield: a WaitForSeconds waits game time, a WWW its download, anything else a frame.
	static void Step(Routine r)
	{
		if (!r.steps.MoveNext())
		{
			routines.Remove(r);
			return;
		}
		r.frame = frame;
		float until = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
		var www = r.steps.Current as WWW;
		r.ready = () => www == null ? Time.time >= until : www.isDone;
	}

	internal static bool Call(object target, string method)
	{
		var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		m?.Invoke(target, null);
		return m != null;
	}
}
