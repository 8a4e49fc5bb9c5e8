// The typed commands of the start program: press, tap, key, wait, show, quit.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class GameConsole
{
	/// <summary>
	/// Splits on spaces and drops empty words, so repeated spaces do no harm and a blank line does
	/// nothing; press, key and wait need a second word.
	/// </summary>
	public static void Execute(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		switch (words[0])
		{
			case "press":
				Press(words[1], words.Length > 2 ? words[2] : null);
				break;
			case "tap":
				// Coordinates are used only when both x and y are given; otherwise the tap lands
				// at the screen centre, e.g. (960, 540) on a 1920 by 1080 screen.
				Engine.Tap(words.Length > 2 ? Number(words[1]) : Screen.width / 2f, words.Length > 2 ? Number(words[2]) : Screen.height / 2f);
				Engine.Frame();
				break;
			case "key":
				// The name must match a KeyCode member exactly, such as Space; only a key release
				// is sent.
				Engine.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Engine.Frame();
				break;
			case "wait":
				Engine.Run(Number(words[1]));
				break;
			case "show":
				Console.WriteLine(Show());
				break;
			case "quit":
				Engine.QuitRequested = true;
				break;
			default:
				Console.WriteLine("Unknown command: " + words[0]);
				break;
		}
	}

	static float Number(string word)
	{
		// Invariant culture, so "0.5" parses the same under any locale.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A UI button's click: calls the public method on the component of that type that is active on screen.
	/// </summary>
	public static void Press(string target, string argument)
	{
		// Splits at the first dot: MainMenu.Play gives type MainMenu and method Play.
		int dot = target.IndexOf('.');
		string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
		Behaviour component = Engine.Objects.Where(o => o.activeInHierarchy)
			.SelectMany(o => o.GetComponents<Behaviour>())
			.FirstOrDefault(c => c.GetType().Name == typeName && c.enabled);
		if (component == null)
		{
			Console.WriteLine("No " + typeName + " on screen");
			return;
		}
		// Picks the first public instance method with that name that takes no parameter, or
		// exactly one when an argument is given; First throws when none matches.
		MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.First(m => m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1));
		object[] arguments = argument == null ? new object[0] : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
		try
		{
			object result = method.Invoke(component, arguments);
			// Coroutine methods return an iterator, which only runs once it is started on the
			// component.
			if (result is System.Collections.IEnumerator routine)
				((MonoBehaviour)component).StartCoroutine(routine);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogError(e.InnerException.ToString());
		}
	}

	/// <summary>
	/// The active panels and every visible Text with its text.
	/// </summary>
	public static string Show()
	{
		var active = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
		// A panel is listed unless it has an Image that is disabled; objects with no Image at all
		// pass the pattern.
		string panels = string.Join(", ", active.Where(o => (o.name.EndsWith("Panel") || o.name.EndsWith("Screen")) && o.GetComponent<Image>() is not { enabled: false }).Select(o => o.name));
		var texts = active.SelectMany(o => o.GetComponents<Text>()).Where(t => t.enabled && !string.IsNullOrEmpty(t.text))
			.Select(t => "  " + t.gameObject.name + ": " + t.text);
		return "panels: " + panels + Environment.NewLine + string.Join(Environment.NewLine, texts);
	}
}
