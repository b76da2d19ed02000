// Stand-in for the Unity engine, the host that is not rebuilt: only the members the scripts call.
// As in Unity, a component's Awake runs when it is added to an active object, or when its inactive
// object is activated, so a host can set serialized fields first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour
	{
		public GameObject gameObject { get; internal set; }
		private bool awoken;

		internal void Wake()
		{
			if (awoken)
				return;
			awoken = true;
			MethodInfo awake = GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (awake != null)
				awake.Invoke(this, null);
		}
	}

	public class GameObject
	{
		private readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
		public string name;
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
		}

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (activeSelf)
				component.Wake();
			return component;
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value)
				foreach (MonoBehaviour component in components.ToArray())
					component.Wake();
		}
	}

	/// <summary>
	/// Keeps a coroutine waiting: MoveNext returns true while the predicate is false.
	/// </summary>
	public class WaitUntil : IEnumerator
	{
		private readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public object Current { get { return null; } }
		public bool MoveNext() { return !predicate(); }
		public void Reset() { }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class TextAsset
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>
		/// Reads the file Resources/path.* beside the program, or gives null when there is none.
		/// </summary>
		public static T Load<T>(string path) where T : TextAsset, new()
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(folder))
				return null;
			foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
				return new T { text = File.ReadAllText(file) };
			return null;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; }
	}
}
