// Stand-in for the Unity player: loads the first scene of the scene list and runs the frame loop until Application.Quit.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

static class Program
{
	const float FrameTime = 1f / 60f;

	// Options: --frames N, --seconds S (game time), and a scene name opened once the first scene has run.
	static int Main(string[] args)
	{
		int frames = -1;
		double seconds = -1;
		string scene = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--frames") frames = int.Parse(args[++i], CultureInfo.InvariantCulture);
			else if (args[i] == "--seconds") seconds = double.Parse(args[++i], CultureInfo.InvariantCulture);
			else scene = args[i];
		}
		new Thread(ReadConsole) { IsBackground = true }.Start();
		Engine.Boot();
		Stopwatch clock = Stopwatch.StartNew();
		for (int n = 0; !Engine.quitRequested && (frames < 0 || n < frames) && (seconds < 0 || Time.time < seconds); n++)
		{
			Engine.Step(FrameTime);
			if (n == 0 && scene != null) SceneManager.LoadScene(scene);
			double wait = (n + 1) * FrameTime - clock.Elapsed.TotalSeconds;
			if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
		}
		Engine.Shutdown();
		return 0;
	}

	// Console lines run on the main thread between frames.
	static void ReadConsole()
	{
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string command = line.Trim();
			if (command.Length > 0) Engine.Post(() => Command(command));
		}
	}

	// The console stands for the touch screen: "call Behaviour.Handler args...", "type Object text", "screen", "quit";
	// "call Behaviour(text).Handler" and "call Behaviour[N].Handler" pick one of several (Call); "press" is a call that leaves the finger on the screen, "release" a call that lifts it; "type" on a popup list picks an item.
	static void Command(string command)
	{
		string[] words = command.Split(' ');
		string rest = words.Length > 1 ? command.Substring(words[0].Length + 1) : "";
		if (command == "quit") Application.Quit();
		else if (command == "screen") foreach (Transform root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Print(root, "");
		else if ((words[0] == "call" || words[0] == "press" || words[0] == "release") && words.Length > 1)
		{
			if (words[0] == "press") Engine.touching = true;
			Call(words[1], words.Skip(2).ToArray());
			if (words[0] == "release") Engine.touching = false;
		}
		else if (words[0] == "type" && words.Length > 1) Type(words[1], rest.Length > words[1].Length ? rest.Substring(words[1].Length + 1) : "");
		else Console.WriteLine("unknown command: " + command);
	}

	static void Print(Transform t, string indent)
	{
		if (!t.gameObject.activeInHierarchy) return;
		string parts = string.Join(", ", t.GetComponents<Component>().Where(c => !(c is Transform)).Select(Describe));
		Console.WriteLine(indent + t.name + (parts.Length > 0 ? " [" + parts + "]" : ""));
		for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), indent + "  ");
	}

	static string Describe(Component c)
	{
		string text = c is UILabel ? ((UILabel)c).text : c is UIInput ? ((UIInput)c).value : c is UnityEngine.UI.Text ? ((UnityEngine.UI.Text)c).text : c is UnityEngine.UI.InputField ? ((UnityEngine.UI.InputField)c).text : null;
		return c.GetType().Name + (text != null ? " \"" + text + "\"" : "");
	}

	static void Call(string target, string[] args)
	{
		int dot = target.LastIndexOf('.');
		// "Type(text).Handler" taps the newest of them that shows text (a cell in a list, a button on a popup); "Type[N].Handler"
		// the N-th of them in the order made, counted from 0 (a list's cells); "Type.Handler" the newest of them (the popup on
		// top), or one hidden until the handler shows it, as a button may be wired to it.
		string typeName = dot < 0 ? target : target.Substring(0, dot), shown = null;
		int open = typeName.IndexOf('('), index = typeName.IndexOf('['), n = -1;
		if (open > 0 && typeName.EndsWith(")")) { shown = typeName.Substring(open + 1, typeName.Length - open - 2); typeName = typeName.Substring(0, open); }
		else if (index > 0 && typeName.EndsWith("]")) { n = int.Parse(typeName.Substring(index + 1, typeName.Length - index - 2)); typeName = typeName.Substring(0, index); }
		var candidates = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.GetType().Name == typeName);
		Component behaviour = dot < 0 ? null : shown != null
			? candidates.LastOrDefault(b => b.name == shown || b.GetComponentsInChildren<Component>().Any(c => Describe(c).EndsWith(" \"" + shown + "\"")))
			: n >= 0 ? candidates.ElementAtOrDefault(n)
			: candidates.LastOrDefault() ?? Resources.FindObjectsOfTypeAll(typeof(MonoBehaviour)).Cast<MonoBehaviour>().LastOrDefault(b => b.GetType().Name == typeName && b.gameObject.scene.IsValid());
		MethodInfo method = behaviour == null ? null : behaviour.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == args.Length);
		if (method == null) { Console.WriteLine("unknown handler: " + target + " with " + args.Length + " argument(s)"); return; }
		ParameterInfo[] parameters = method.GetParameters();
		object[] values = new object[args.Length];
		for (int i = 0; i < args.Length; i++)
		{
			System.Type type = parameters[i].ParameterType;
			values[i] = type.IsEnum ? Enum.Parse(type, args[i]) : Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
		}
		// A tap selects the object tapped.
		UICamera.selectedObject = UICamera.hoveredObject = behaviour.gameObject;
		object result = method.Invoke(behaviour, values);
		if (result is System.Collections.IEnumerator) ((MonoBehaviour)behaviour).StartCoroutine((System.Collections.IEnumerator)result);
	}

	static void Type(string name, string text)
	{
		GameObject field = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name && (g.GetComponent<UIInput>() != null || g.GetComponent<UnityEngine.UI.InputField>() != null || g.GetComponent<UIPopupList>() != null));
		if (field == null) { Console.WriteLine("unknown input field: " + name); return; }
		if (field.GetComponent<UIInput>() != null) field.GetComponent<UIInput>().value = text;
		// On a popup list, the item picked.
		else if (field.GetComponent<UIPopupList>() != null) field.GetComponent<UIPopupList>().value = text;
		else field.GetComponent<UnityEngine.UI.InputField>().text = text;
	}
}
