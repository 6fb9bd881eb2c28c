// Small helpers the scene builders share: objects, texts, buttons, windows and blank placeholder art.
using System;
using UnityEngine;

public static class Kit
{
	// The one address setting: GAME_SERVER (default this machine, port 8080); each address field is it plus a route.
	public static string Url(string route)
	{
		string s = Environment.GetEnvironmentVariable("GAME_SERVER");
		if (string.IsNullOrEmpty(s)) s = "http://127.0.0.1:8080/";
		return s.TrimEnd('/') + "/" + route;
	}

	public static string Fa(string s) { return UnityPersianPatcher.PersianCharacterPatcher.Patch(s); }

	// An object at a local position under parent (a root when parent is null).
	public static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localRotation = Quaternion.identity;
		g.transform.localScale = Vector3.one;
		return g;
	}

	public static Texture2D Tex(string name) { return new Texture2D(4, 4) { name = name }; }
	public static Material Mat(string name) { return new Material { name = name }; }
	public static AudioClip Sound(string name, float length = 1) { return new AudioClip { name = name, length = length }; }
	public static AudioClip[] Sounds(string name, int n)
	{
		var a = new AudioClip[n];
		for (int i = 0; i < n; i++) a[i] = Sound(name + i);
		return a;
	}

	public static Renderer Mesh(GameObject g, string material = null, bool on = true)
	{
		var r = g.AddComponent<MeshRenderer>();
		r.material = Mat(material ?? g.name);
		r.enabled = on;
		return r;
	}

	// A visible placeholder model.
	public static GameObject Model(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = Obj(name, parent, x, y, z);
		Mesh(g);
		return g;
	}

	public static BoxCollider Box(GameObject g, float w, float h, float d, bool trigger = false, float cy = 0, float cz = 0)
	{
		var b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(w, h, d);
		b.center = new Vector3(0, cy, cz);
		b.isTrigger = trigger;
		return b;
	}

	public static TextMesh Text(string name, GameObject parent, float x, float y, string text = "")
	{
		GameObject g = Obj(name, parent, x, y);
		Mesh(g, "Font");
		var t = g.AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	// A clickable plate: TouchManager's touch up sends func(param) to target.
	public static GameObject Button(string name, GameObject parent, float x, float y, GameObject target, string func, string param = "")
	{
		GameObject g = Model(name, parent, x, y);
		Box(g, 1.2f, 0.6f, 0.2f);
		Send(g, target, func, param);
		return g;
	}

	public static TouchSendMessage Send(GameObject g, GameObject target, string func, string param = "")
	{
		var s = g.AddComponent<TouchSendMessage>();
		s.Obj = target; s.Func = func; s.Param = param;
		return s;
	}

	// A plate behind a panel's buttons, so a click there does not reach what lies behind.
	public static GameObject Plate(GameObject parent, float w = 10, float h = 7.4f)
	{
		GameObject g = Obj("Plate", parent, 0, 0, 0.3f);
		Box(g, w, h, 0.1f);
		return g;
	}

	public static AnimationClip Clip(string name, float length = 1) { return new AnimationClip { name = name, length = length }; }

	// A clip whose curve sets the localScale (x, y and z alike) of the object at path, by (time, value) pairs.
	public static AnimationClip ScaleClip(string name, string path, params float[] tv)
	{
		var keys = new Keyframe[tv.Length / 2];
		for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(tv[2 * i], tv[2 * i + 1]);
		AnimationClip c = Clip(name, tv[tv.Length - 2]);
		foreach (string axis in new[] { "x", "y", "z" })
			c.SetCurve(path, typeof(Transform), "localScale." + axis, new AnimationCurve(keys));
		return c;
	}

	public static Animation Anim(GameObject g, params string[] clips)
	{
		var a = g.GetComponent<Animation>() ?? g.AddComponent<Animation>();
		a.playAutomatically = false;
		foreach (string c in clips) AddClip(a, Clip(c));
		return a;
	}

	public static Animation AddClip(Animation a, AnimationClip c)
	{
		a.AddClip(c, c.name);
		if (a.clip == null) a.clip = c;
		return a;
	}

	// A window the scripts show by playing its clip: scale zero until then; it grows to 1 (a plate behind it takes the clicks),
	// or with hold > 0 is a notice that shrinks again after hold seconds.
	public static GameObject Window(string name, GameObject parent, float x, float y, float z, float hold = 0, string clip = null)
	{
		GameObject g = Obj(name, parent, x, y, z);
		g.transform.localScale = Vector3.zero;
		string n = clip ?? name + "-Show";
		AddClip(Anim(g), hold > 0 ? ScaleClip(n, "", 0, 0, 0.3f, 1, 0.3f + hold, 1, 0.6f + hold, 0) : ScaleClip(n, "", 0, 0, 0.3f, 1));
		if (hold <= 0) Plate(g, 6, 3.5f);
		return g;
	}

	public static T[] Arr<T>(params T[] a) { return a; }
}
