using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part: registers the scenes and prefabs, loads the loading scene (whose Start
/// loads Game), runs frames and carries out a user's commands, one a line; each command returns
/// what it printed.
/// </summary>
public class Host
{
	class Finger
	{
		public GameObject target;
		public Vector2 position;
	}

	readonly List<Finger> m_Fingers = new List<Finger>();
	Vector2 m_Pointer;
	bool m_Stopped;

	/// <summary>Frames follow the wall clock (the default); tests run them unpaced.</summary>
	public bool Paced
	{
		get { return EngineLoop.Paced; }
		set { EngineLoop.Paced = value; }
	}

	/// <summary>True after quit, or once the game asked to quit (Application.Quit).</summary>
	public bool Quit
	{
		get { return m_Stopped || EngineLoop.QuitRequested; }
	}

	/// <summary>Starts afresh: the loading scene, then frames until the Game scene runs.</summary>
	public string Start()
	{
		m_Stopped = false;
		m_Fingers.Clear();
		string output = Capture(() => {
			EngineLoop.Reset();
			Prefabs.Register();
			EngineLoop.RegisterScene("Loading", GameScene.Loading);
			EngineLoop.RegisterScene("Game", GameScene.Game);
			EngineLoop.LoadScene("Loading");
			for (int i = 0; i < 100 && Object.FindObjectOfType<MenuController>() == null; i++) EngineLoop.RunFrame();
			EngineLoop.RunFrame();
			EngineLoop.RunFrame();
		});
		if (Object.FindObjectOfType<MenuController>() == null) throw new InvalidOperationException("the Game scene did not load:\n" + output);
		return output;
	}

	/// <summary>One frame, paced when Paced is set.</summary>
	public void RunFrame()
	{
		EngineLoop.RunFrame();
	}

	/// <summary>Carries out one command line; a command of input is followed by one frame.</summary>
	public string Execute(string line)
	{
		return Capture(() => Run(line.Trim()));
	}

	/// <summary>Ends the game as the engine does on quit: every object destroyed, the prefs saved.</summary>
	public void Stop()
	{
		if (m_Stopped) return;
		m_Stopped = true;
		foreach (GameObject root in EngineLoop.RootObjects()) Object.Destroy(root);
		EngineLoop.RunFrame();
		PlayerPrefs.Save();
	}

	static string Capture(Action action)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(output));
		try
		{
			action();
		}
		catch (TargetInvocationException e)
		{
			Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + e.Message);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		switch (words[0])
		{
			case "tap": Tap(words[1], words.Length > 2 ? After(line, 2) : null); break;
			case "down": Down(Find(words[1]).gameObject, Point(words[2], words[3])); break;
			case "move": Move(Point(words[1], words[2])); break;
			case "up": Up(words.Length > 1 ? Find(words[1]).gameObject : null); break;
			case "type": TypeText(After(line, 1)); break;
			case "key": Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
			case "send": Send(words[1], words[2], words.Length > 3 ? After(line, 3) : null); break;
			case "wait": EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); return;
			case "screen": PrintScreen(); return;
			case "quit": Stop(); return;
			default: Console.WriteLine("unknown command: " + words[0]); return;
		}
		EngineLoop.RunFrame();
	}

	/// <summary>The rest of the line after its first n words.</summary>
	static string After(string line, int n)
	{
		for (int i = 0; i < n; i++)
		{
			line = line.TrimStart();
			int space = line.IndexOf(' ');
			line = space < 0 ? string.Empty : line.Substring(space + 1);
		}
		return line.Trim();
	}

	static Vector2 Point(string x, string y)
	{
		return new Vector2(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture));
	}

	/// <summary>A button press: the public method of the N-th active component of that type.</summary>
	void Tap(string spec, string arg)
	{
		int dot = spec.LastIndexOf('.');
		Component target = Find(spec.Substring(0, dot));
		string name = spec.Substring(dot + 1);
		MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			.Where(m => m.Name == name && Fits(m, arg)).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
		if (method == null) throw new MissingMethodException(target.GetType().Name, name);
		object[] args = method.GetParameters().Select((p, i) => i == 0 && arg != null ? Parse(arg, p.ParameterType) : p.DefaultValue).ToArray();
		method.Invoke(method.IsStatic ? null : target, args);
	}

	static bool Fits(MethodInfo method, string arg)
	{
		ParameterInfo[] ps = method.GetParameters();
		int given = arg == null ? 0 : 1;
		return ps.Length >= given && ps.Skip(given).All(p => p.HasDefaultValue)
			&& (given == 0 || new[] { typeof(int), typeof(bool), typeof(string), typeof(float) }.Contains(ps[0].ParameterType));
	}

	static object Parse(string arg, Type type)
	{
		return type == typeof(string) ? arg : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}

	/// <summary>"Type" or "Type#N": the N-th active component of that type, in hierarchy order.</summary>
	static Component Find(string spec)
	{
		string[] parts = spec.Split('#');
		Type type = ComponentType(parts[0]);
		int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
		Component found = Active().SelectMany(go => go.GetComponents<Component>()).Where(type.IsInstanceOfType).ElementAtOrDefault(n - 1);
		if (found == null) throw new InvalidOperationException("no active " + spec);
		return found;
	}

	static Type ComponentType(string name)
	{
		var assemblies = new[] { typeof(MenuController).Assembly, typeof(Component).Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies());
		foreach (Assembly assembly in assemblies.Distinct())
		{
			Type[] types;
			try { types = assembly.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
			Type type = types.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
			if (type != null) return type;
		}
		throw new InvalidOperationException("no component type " + name);
	}

	/// <summary>The active objects of the scene (and the kept ones), in hierarchy order.</summary>
	static IEnumerable<GameObject> Active()
	{
		return EngineLoop.RootObjects().SelectMany(Tree);
	}

	static IEnumerable<GameObject> Tree(GameObject go)
	{
		if (!go.activeInHierarchy) return Enumerable.Empty<GameObject>();
		return new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(child => Tree(child.gameObject)));
	}

	void Down(GameObject target, Vector2 position)
	{
		m_Fingers.Add(new Finger { target = target, position = position });
		SetInput();
		foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
			handler.OnPointerDown(new PointerEventData(EventSystem.current) { position = position });
	}

	/// <summary>Moves the finger put down last (or the pointer, when no finger is down).</summary>
	void Move(Vector2 position)
	{
		if (m_Fingers.Count > 0) m_Fingers[m_Fingers.Count - 1].position = position;
		else m_Pointer = position;
		SetInput();
	}

	/// <summary>Lifts the finger on that object (the last one put down when none is named).</summary>
	void Up(GameObject target)
	{
		Finger finger = m_Fingers.LastOrDefault(f => target == null || f.target == target);
		if (finger == null) throw new InvalidOperationException("no finger is down there");
		m_Fingers.Remove(finger);
		if (m_Fingers.Count == 0) m_Pointer = finger.position;
		SetInput();
		foreach (IPointerUpHandler handler in finger.target.GetComponents<IPointerUpHandler>())
			handler.OnPointerUp(new PointerEventData(EventSystem.current) { position = finger.position });
	}

	/// <summary>The touches of the fingers down; the mouse follows the first, as on a phone.</summary>
	void SetInput()
	{
		if (m_Fingers.Count > 0) m_Pointer = m_Fingers[0].position;
		Input.SetTouches(m_Fingers.Select(f => new Touch { position = f.position }).ToArray());
		Input.SetMouse(m_Pointer);
	}

	static void TypeText(string text)
	{
		GameObject selected = EventSystem.current.currentSelectedGameObject;
		InputField field = selected != null ? selected.GetComponent<InputField>() : null;
		if (field == null) throw new InvalidOperationException("no input field is selected");
		field.text = text;
	}

	static void Send(string objectName, string method, string arg)
	{
		GameObject go = GameObject.Find(objectName);
		if (go == null) throw new InvalidOperationException("no active object " + objectName);
		go.SendMessage(method, arg);
	}

	/// <summary>The current screen, every active text and image, and what OnGUI drew.</summary>
	static void PrintScreen()
	{
		MenuController menu = Object.FindObjectOfType<MenuController>();
		Console.WriteLine("screen: " + (menu != null ? menu.screens[menu.currentScreen].GetType().Name : "none"));
		foreach (GameObject go in Active())
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is Behaviour b && !b.enabled || c is Image i && i.sprite == null) continue;
				string shown = c is Text text ? text.text : c is InputField field ? field.text : c is TextMesh mesh ? mesh.text : c is Image image ? Sprite(image) : null;
				if (shown != null) Console.WriteLine(Path(go.transform) + ": " + shown.Replace("\n", "\\n"));
			}
		foreach (string drawn in GUI.Drawn) Console.WriteLine("GUI: " + drawn);
	}

	static string Sprite(Image image)
	{
		return image.sprite.name + (image.fillAmount < 1f ? " " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "");
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
