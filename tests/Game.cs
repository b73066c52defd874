using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one global scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game in the example's scene, through the host entry with frames of 1/60 s, saving to a
/// temporary folder and capturing what the game prints.
/// </summary>
public sealed class Game : IDisposable
{
	public const float Frame = 1f / 60f;
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	public readonly string folder = Directory.CreateTempSubdirectory().FullName;

	public Game()
	{
		Console.SetOut(output);
		Restart();
	}

	public Scene Scene { get; private set; }
	public static GameDataScript Data { get { return Singleton<GameDataScript>.Instance; } }
	public string Log { get { return output.ToString(); } }

	/// <summary>A new scene over the same save folder, as the app started again.</summary>
	public void Restart()
	{
		Host.persistentDataPath = folder;
		Scene = Scene.Build();
		Host.Step(Frame);
	}

	public int Count(string line)
	{
		return Regex.Matches(Log, Regex.Escape(line)).Count;
	}

	public void Wait(float seconds)
	{
		for (float waited = 0f; waited < seconds - 1e-4f; waited += Frame)
		{
			Host.Step(Frame);
		}
	}

	public void Click(string canvas, string button)
	{
		Assert.Null(Scene.Click(canvas, button));
		Host.Step(Frame);
	}

	public void Key(KeyCode key)
	{
		Host.PressKey(key);
		Host.Step(Frame);
	}

	public static string Text(string canvas, string name)
	{
		return GameObject.Find(canvas).GetComponentsInChildren<Text>().Single(t => t.name == name).text;
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static float Bar { get { return Find<RectTransform>("BarImage").sizeDelta.x; } }

	/// <summary>The cakes in play, bottom up.</summary>
	public static CakeData[] Cakes { get { return Scene.CakesInPlay.Select(c => c.cakeData).ToArray(); } }

	/// <summary>Switches to kids mode in the settings.</summary>
	public void Kids()
	{
		Click("MenuCanvas", "SettingsButton");
		Click("SettingsCanvas", "SwitchButton");
		Click("SettingsCanvas", "OkButton");
	}

	/// <summary>Play, then wait for the seven cakes to stack.</summary>
	public void Play()
	{
		Click("MenuCanvas", "PlayButton");
		Wait(2.5f);
	}

	/// <summary>Hits the bottom cake where the chef stays safe from the next tool, taking an item when
	/// it can; the input cycles through the buttons, the arrow keys and the middle button.</summary>
	public void Hit(int input = 0)
	{
		CakeData bottom = Cakes[0];
		CakeData next = Cakes[1];
		bool left = Data.chefIsLeftPosition;
		if (!bottom.isToolVisible && next.isToolVisible)
		{
			left = next.rightDirection;
		}
		else if (!bottom.isToolVisible && bottom.extraItem != CakeData.ExtraItemEnum.None)
		{
			left = bottom.rightDirection;
		}
		Press(left, input);
	}

	/// <summary>Moves the chef to that side and hits, then waits for the stack to drop.</summary>
	public void Press(bool left, int input = 0)
	{
		if (input % 3 == 1)
		{
			Key(left ? KeyCode.LeftArrow : KeyCode.RightArrow);
		}
		else
		{
			Click("GameCanvas", input % 3 == 2 && left == Data.chefIsLeftPosition ? "MiddleButton" : left ? "LeftButton" : "RightButton");
		}
		Wait(0.2f);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Host.LoadEmptyScene();
		Directory.Delete(folder, true);
	}
}
