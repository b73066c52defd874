// The example: builds the game's scene, then reads one command a line and runs one frame of 1/60 s
// after each, until input ends or the game quits. See the README for the commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const float Frame = 1f / 60f;

	public static void Main()
	{
		Scene scene = Scene.Build();
		// One frame before the first command, so the scene has already run a frame before any
		// input acts on it.
		Host.Step(Frame);
		string line;
		// Checked before each read, so input left over after the game quits is never run.
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			// Runs of spaces give no empty words. A blank line runs no command and no frame.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0)
			{
				Run(scene, words);
				Host.Step(Frame);
			}
		}
		if (Host.quitRequested)
		{
			Console.WriteLine("The game quit.");
		}
	}

	static void Run(Scene scene, string[] words)
	{
		// Holds the reason a command was refused. Null means nothing is printed.
		string why = null;
		switch (words[0])
		{
			case "click" when words.Length == 3:
				why = scene.Click(words[1], words[2]);
				break;
			case "hold" when words.Length == 4:
				why = scene.Hold(words[1], words[2], Seconds(words[3]), Frame);
				break;
			// A key name that does not parse falls through to the unknown-command message.
			case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
				Host.PressKey(key);
				break;
			case "background":
				Host.SendApplicationPause(true);
				break;
			case "foreground":
				Host.SendApplicationPause(false);
				break;
			case "wait" when words.Length == 2:
				// Starts at one frame because Main steps one more after every command: "wait 1"
				// runs 59 frames here and 60 in all. The 1e-4 margin stops float drift from adding
				// a 61st.
				for (float waited = Frame; waited < Seconds(words[1]) - 1e-4f; waited += Frame)
				{
					Host.Step(Frame);
				}
				break;
			case "show":
				Show(scene);
				break;
			default:
				why = "unknown command; use click CANVAS BUTTON, hold CANVAS BUTTON SECONDS, key LeftArrow|RightArrow|Escape, background, foreground, wait SECONDS, show";
				break;
		}
		if (why != null)
		{
			Console.WriteLine("(" + why + ")");
		}
	}

	static float Seconds(string text)
	{
		// Invariant culture, so "0.5" reads the same on any system. Text that is not a number
		// gives 0.
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) ? seconds : 0f;
	}

	/// <summary>What the screen holds: canvases, chef, cakes, time bar, background animations, music.</summary>
	static void Show(Scene scene)
	{
		Console.WriteLine("---- screen ----");
		foreach (string name in scene.CanvasNames.Where(scene.OnScreen))
		{
			GameObject canvas = GameObject.Find(name);
			Animator animator = canvas.GetComponent<Animator>();
			string texts = string.Join(", ", canvas.GetComponentsInChildren<Text>().Where(t => t.enabled).Select(t => t.name + " \"" + t.text + "\""));
			string buttons = string.Join(", ", canvas.GetComponentsInChildren<Button>().Select(b => b.name + (b.interactable ? "" : " (not interactable)")));
			Console.WriteLine(name + (name == "MenuCanvas" ? " [" + animator.playedState + "]" : "") + ": " + texts + (texts.Length > 0 ? "; " : "") + "buttons " + buttons);
		}
		SpriteRenderer chef = GameObject.Find("ChefImage").GetComponent<SpriteRenderer>();
		Console.WriteLine("chef: " + (chef.transform.position.x < 0 ? "left" : "right") + " (" + chef.sprite?.name + ")");
		var cakes = Scene.CakesInPlay.Select(c => (c.cakeData.isToolVisible ? "tool" : "cake") +
				(c.cakeData.isToolVisible || c.cakeData.extraItem != CakeData.ExtraItemEnum.None ? (c.cakeData.rightDirection ? " right" : " left") : "") +
				(c.cakeData.extraItem == CakeData.ExtraItemEnum.None ? "" : " + " + c.cakeData.extraItem.ToString().ToLower()));
		Console.WriteLine("cakes, bottom up: " + (cakes.Any() ? string.Join(" | ", cakes) : "none"));
		GameObject bar = GameObject.Find("BarImage");
		// Find sees only active objects, so bar can be null here.
		if (scene.OnScreen("GameCanvas") && bar != null)
		{
			Console.WriteLine("time bar: " + bar.GetComponent<RectTransform>().sizeDelta.x.ToString("0") + " of 550");
		}
		Console.WriteLine("background: " + string.Join(", ", new[] { "MouseBox", "SittingMouse", "Spider" }
			.Select(name => name + " " + (GameObject.Find(name).GetComponent<Animator>().playedState ?? "none yet"))));
		AudioSource music = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();
		Console.WriteLine("music: " + music.clip?.name + ", volume " + music.volume.ToString("0.0#") + (music.isPlaying ? ", playing" : ", stopped"));
	}
}
