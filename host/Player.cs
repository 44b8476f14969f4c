using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The player's side of the Unity player: starts a scene, runs frames, and turns commands into
/// clicks, keys and waits, or reads the screen back as text.
/// </summary>
public static class Player
{
	public static void Start(string scene)
	{
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	public static void Command(string line, TextWriter output)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		switch (words[0])
		{
			case "click":
				if (!Click(words.Length > 1 ? words[1] : null, words.Length > 2 ? int.Parse(words[2]) : 1))
					output.WriteLine("no active object named " + words[1]);
				break;
			case "key":
				Key(words[1]);
				break;
			case "wait":
				Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "show":
				output.Write(Show());
				break;
			default:
				output.WriteLine("unknown command " + words[0] + " (click [NAME [N]], key NAME, wait SECONDS, show)");
				break;
		}
	}

	/// <summary>
	/// A left click that frame; with a name, a tap on the n-th active object of that name, which a
	/// disabled button doesn't take.
	/// </summary>
	public static bool Click(string name = null, int n = 1)
	{
		GameObject target = name == null ? null : Find(name, n);
		if (name != null && target == null)
			return false;
		Engine.Click();
		Engine.Frame(delegate
		{
			UIButton button = target == null ? null : target.GetComponent<UIButton>();
			if (target != null && (button == null || button.isEnabled))
				target.SendMessage("OnClick");
		});
		return true;
	}

	public static void Key(string name)
	{
		Engine.Press(name);
		Engine.Frame();
	}

	public static void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds * 60f); i > 0 && !Engine.QuitRequested; i--)
			Engine.Frame();
	}

	public static GameObject Find(string name, int n = 1)
	{
		return Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject).Where(go => go.name == name).Skip(n - 1).FirstOrDefault();
	}

	/// <summary>
	/// The scene name, then each visible label, button and sprite renderer with its path.
	/// </summary>
	public static string Show()
	{
		StringBuilder text = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		foreach (UILabel label in Object.FindObjectsOfType(typeof(UILabel)))
			if (Alpha(label.transform) > 0f)
				text.AppendLine("label " + Path(label.transform) + ": " + label.text.Replace(Environment.NewLine, "/ "));
		foreach (UIButton button in Object.FindObjectsOfType(typeof(UIButton)))
			if (Alpha(button.transform) > 0f)
				text.AppendLine("button " + Path(button.transform) + (button.isEnabled ? " enabled" : " disabled"));
		foreach (SpriteRenderer renderer in Object.FindObjectsOfType(typeof(SpriteRenderer)))
			if (renderer.enabled && renderer.sprite != null)
				text.AppendLine("sprite " + Path(renderer.transform) + ": " + renderer.sprite.name);
		return text.ToString();
	}

	static float Alpha(Transform t)
	{
		float alpha = 1f;
		for (; t != null; t = t.parent)
		{
			UIWidget widget = t.GetComponent<UIWidget>();
			UIPanel panel = t.GetComponent<UIPanel>();
			alpha *= (widget != null ? widget.alpha : 1f) * (panel != null ? panel.alpha : 1f);
		}
		return alpha;
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
	}
}
