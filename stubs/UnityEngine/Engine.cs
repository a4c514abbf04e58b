// The stand-in engine's own API (not Unity's): it starts the game, runs frames, resets the world and dumps the screen as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<Transform> roots = new List<Transform>();
		internal static List<Component> components = new List<Component>();
		internal static List<Object> destroying = new List<Object>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static float fixedSteps;
		static bool inFrame;

		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public int skipFrame;
			public bool done;
		}

		// Runs the game's [RuntimeInitializeOnLoadMethod] static methods
		public static void Start(Assembly game)
		{
			foreach (Type type in game.GetTypes())
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
						method.Invoke(null, null);
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		// Every object gone, Time and Input back to their start
		public static void Reset()
		{
			foreach (Transform root in roots)
				Kill(root.gameObject);
			roots.Clear();
			components.Clear();
			destroying.Clear();
			routines.Clear();
			fixedSteps = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Input.Clear();
			WWW.requests.Clear();
			PlayerPrefs.Unload();
		}

		// The screen: one line per active object that can be seen, its path and local position, then its text, sprite, clipping or playing clip
		public static string Dump()
		{
			StringBuilder screen = new StringBuilder();
			foreach (Transform root in roots)
				Dump(screen, root, null);
			return screen.ToString();
		}

		static void Dump(StringBuilder screen, Transform t, string path)
		{
			if (!t.gameObject.isActive)
				return;
			path = path == null ? t.name : path + "/" + t.name;
			// A disabled renderer hides the object, not its children
			MeshRenderer renderer = t.GetComponent<MeshRenderer>();
			if (renderer != null && !renderer.enabled)
			{
				foreach (Transform child in t.children)
					Dump(screen, child, path);
				return;
			}
			screen.Append(path).Append(' ').Append(t.localPosition);
			tk2dTextMesh text = t.GetComponent<tk2dTextMesh>();
			if (text != null)
				screen.Append(" \"").Append(text.text == null ? "" : text.text.Replace("\n", "\\n")).Append('"');
			tk2dBaseSprite sprite = t.GetComponent<tk2dBaseSprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.CurrentSprite.name))
				screen.Append(" [").Append(sprite.CurrentSprite.name).Append(']');
			if (sprite is tk2dClippedSprite clipped)
				screen.Append(" clip ").Append(clipped.clipTopRight);
			tk2dSpriteAnimator animator = t.GetComponent<tk2dSpriteAnimator>();
			if (animator != null && animator.Playing)
				screen.Append(" {").Append(animator.CurrentClip.name).Append('}');
			screen.Append('\n');
			foreach (Transform child in t.children)
				Dump(screen, child, path);
		}

		static void Frame()
		{
			inFrame = true;
			// Start before the first Update, also for what a Start makes
			bool started = true;
			while (started)
			{
				started = false;
				foreach (Component component in components.ToArray())
				{
					Behaviour behaviour = component as Behaviour;
					if (behaviour is not null && !behaviour.started && behaviour.awoken && IsLive(behaviour))
					{
						behaviour.started = true;
						started = true;
						Send(behaviour, "Start");
					}
				}
			}
			// One FixedUpdate for each fixed step the frame holds
			fixedSteps += Time.timeScale;
			while (fixedSteps >= 1f)
			{
				fixedSteps -= 1f;
				Broadcast("FixedUpdate");
			}
			Broadcast("Update");
			foreach (Routine routine in routines.ToArray())
				if (!routine.done && routine.skipFrame != Time.frameCount && !routine.owner.destroyed && routine.owner.gameObject.activeInHierarchy)
					Step(routine);
			// Destroyed objects go at the end of the frame
			while (destroying.Count > 0)
			{
				Object obj = destroying[0];
				destroying.RemoveAt(0);
				if (obj is GameObject gameObject && !gameObject.destroyed)
				{
					gameObject.transform.Detach();
					Kill(gameObject);
				}
				else if (obj is Component component && !(obj is Transform) && !component.destroyed)
				{
					component.gameObject.components.Remove(component);
					component.destroyed = true;
				}
			}
			components.RemoveAll(component => component.destroyed);
			routines.RemoveAll(routine => routine.done || routine.owner.destroyed);
			Input.Clear();
			Time.frameCount++;
			inFrame = false;
		}

		static void Kill(GameObject gameObject)
		{
			gameObject.destroyed = true;
			foreach (Component component in gameObject.components)
				component.destroyed = true;
			foreach (Transform child in gameObject.transform.children)
				Kill(child.gameObject);
		}

		static bool IsLive(Behaviour behaviour)
		{
			return behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;
		}

		static void Broadcast(string message)
		{
			foreach (Component component in components.ToArray())
			{
				Behaviour behaviour = component as Behaviour;
				if (behaviour is not null && behaviour.started && Method(behaviour.GetType(), message) != null && IsLive(behaviour))
					Send(behaviour, message);
			}
		}

		// Awake, in the order they were added, for the components of an active object and its active children
		internal static void Awake(GameObject gameObject)
		{
			foreach (Component component in gameObject.components.ToArray())
			{
				if (component.awoken)
					continue;
				component.awoken = true;
				Send(component, "Awake");
			}
			foreach (Transform child in gameObject.transform.children.ToArray())
				if (child.gameObject.isActive)
					Awake(child.gameObject);
		}

		static void Send(Component component, string message)
		{
			MethodInfo method = Method(component.GetType(), message);
			if (method != null && method.GetParameters().Length == 0)
				Call(component, method, null);
		}

		// A method, public or not, of the type or its bases
		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo method;
			if (methods.TryGetValue((type, name), out method))
				return method;
			for (Type t = type; t != null && method == null; t = t.BaseType)
				method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == name);
			methods[(type, name)] = method;
			return method;
		}

		// As Unity: a script's exception is logged and the frame goes on; an IEnumerator runs as a coroutine
		internal static void Call(Component component, MethodInfo method, object[] args)
		{
			try
			{
				IEnumerator routine = method.Invoke(component, args) as IEnumerator;
				if (routine != null && component is MonoBehaviour behaviour)
					behaviour.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		// Runs the body up to its first yield at once, then a step a frame after Update
		internal static void Run(MonoBehaviour owner, string name, IEnumerator body)
		{
			Routine routine = new Routine();
			routine.owner = owner;
			routine.name = name;
			routine.skipFrame = inFrame ? Time.frameCount : -1;
			routine.stack.Push(body);
			routines.Add(routine);
			Step(routine);
		}

		// A yielded IEnumerator runs nested; anything else waits a frame
		static void Step(Routine routine)
		{
			try
			{
				while (!routine.done)
				{
					IEnumerator top = routine.stack.Peek();
					if (!top.MoveNext())
					{
						routine.stack.Pop();
						routine.done = routine.stack.Count == 0;
					}
					else if (top.Current is IEnumerator nested)
						routine.stack.Push(nested);
					else
						return;
				}
			}
			catch (Exception e)
			{
				routine.done = true;
				Debug.LogError(e);
			}
		}

		internal static void Stop(MonoBehaviour owner, string name)
		{
			foreach (Routine routine in routines)
				if (ReferenceEquals(routine.owner, owner) && (name == null || routine.name == name))
					routine.done = true;
		}
	}
}
