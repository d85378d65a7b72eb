// The start, in the host's part: loads scene 0, then reads lines until the input ends or the game
// quits. "wait SECONDS" plays frames of 0.1 s; any other line names a public method of a component of
// the loaded scene and its arguments. After each line it prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		bool quit = false;
		Application.quitting += () => quit = true;
		Scenes.Register();
		SceneManager.LoadScene(0);
		Screen("start");
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			if (words[0] == "wait")
			{
				for (int i = 0; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 10); i++)
				{
					Engine.Frame(0.1f);
				}
			}
			else
			{
				Call(words);
			}
			Screen(line);
		}
	}

	/// <summary>Calls the method as a button would, on the first component that has it.</summary>
	static void Call(string[] words)
	{
		foreach (Component c in Engine.components.ToList())
		{
			MethodInfo method = c.GetType().GetMethods().FirstOrDefault(m => m.Name == words[0] && m.GetParameters().Length == words.Length - 1);
			if (method != null)
			{
				method.Invoke(c, method.GetParameters().Select((p, i) => Argument(words[i + 1], p.ParameterType)).ToArray());
				return;
			}
		}
		Console.WriteLine("no component has a public method " + words[0] + " with " + (words.Length - 1) + " arguments");
	}

	/// <summary>A Transform or a Vector3 by its object's name, a Color by its name, else the word as it is.</summary>
	static object Argument(string word, Type type)
	{
		if (type == typeof(Transform) || type == typeof(Vector3))
		{
			Transform t = Engine.objects.First(o => o.name == word).transform;
			return type == typeof(Transform) ? t : t.position;
		}
		if (type == typeof(Color))
		{
			return typeof(Color).GetProperty(word).GetValue(null);
		}
		return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
	}

	static void Screen(string after)
	{
		Console.WriteLine("== screen after: " + after);
		foreach (Component c in Engine.components.Where(c => c.gameObject.activeInHierarchy))
		{
			string shown = c is Text t ? t.text : c is InputField f ? "[" + f.text + "]" : c is Image i ? i.sprite.name : "";
			if (!string.IsNullOrEmpty(shown))
			{
				Console.WriteLine("  " + c.name + ": " + shown);
			}
		}
		foreach (Creature c in Engine.components.OfType<Creature>())
		{
			string state = "  creature " + c.name + (c.gameObject.activeSelf ? ": on" : ": off");
			CreatureHealther h = c.GetComponent<CreatureHealther>();
			if (h != null)
			{
				state += ", damage " + c.GetComponentInChildren<CreatureDamager>().damage + ", health " + h.currentHealth + "/" + h.health + ", skin " + c.GetComponent<Renderer>().material.name;
			}
			Console.WriteLine(state);
		}
	}
}
