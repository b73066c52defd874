// The game's scene, built as the Unity scene would hold it: the objects the scripts look up by name,
// the buttons wired as the inspector would wire them, and the CakeObject prefab. Taps reach a button as
// the UI would let them: only an active, interactable button on a canvas that is on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Scene
{
	readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
	readonly Dictionary<Button, (UnityAction press, UnityAction release)> pressWiring = new Dictionary<Button, (UnityAction, UnityAction)>();
	readonly Dictionary<string, Canvas> canvases = new Dictionary<string, Canvas>();
	GameManagerScript gm;

	public GameManagerScript Manager { get { return gm; } }

	/// <summary>Loads an empty scene and builds the game's scene in it; the first frame starts it.</summary>
	public static Scene Build()
	{
		Host.LoadEmptyScene();
		Scene scene = new Scene();
		scene.BuildObjects();
		return scene;
	}

	void BuildObjects()
	{
		new GameObject("Main Camera", typeof(Camera), typeof(AudioSource)).tag = "MainCamera";
		new GameObject("BackgroundMusic", typeof(AudioSource));
		new GameObject("EventManager", typeof(EventManagerScript));
		new GameObject("GoogleAnalytics", typeof(GoogleAnalyticsV4));

		GameObject background = new GameObject("Background", typeof(BackgroundAnimationsScript));
		foreach (string name in new[] { "MouseBox", "SittingMouse", "Spider" })
		{
			Child(background, name, typeof(Animator));
		}

		GameObject ground = new GameObject("Ground", typeof(BoxCollider2D), typeof(GroundScript));
		ground.transform.localPosition = new Vector2(0f, -8f);
		ground.GetComponent<BoxCollider2D>().size = new Vector2(20f, 2f);

		GameObject chef = new GameObject("Chef", typeof(ChefScript));
		Child(chef, "ChefImage", typeof(SpriteRenderer)).transform.localPosition = new Vector2(-3.5f, -5f);

		GameObject menu = Canvas("MenuCanvas", typeof(Animator), typeof(MenuCanvasScript));
		Wire(menu, "PlayButton", () => gm.OnUIStartGameButtonPressed());
		Wire(menu, "HighScoreButton", () => gm.OnUIShowLeaderboard());
		Wire(menu, "ShopButton", () => gm.OnUIShopButtonPressed());
		Button settings = Wire(menu, "SettingsButton", () => gm.OnUISettingButtonPressed());
		pressWiring[settings] = (() => gm.OnUISettingButtonDown(), () => gm.OnUISettingButtonUp());

		GameObject game = Canvas("GameCanvas", typeof(Animator), typeof(GameCanvasScript));
		GameObject bar = Child(game, "BarBackground", typeof(RectTransform), typeof(Image));
		Child(bar, "BarImage", typeof(RectTransform), typeof(Image)).GetComponent<RectTransform>().sizeDelta = new Vector2(550f, 40f);
		Child(game, "LeftTapImage", typeof(RectTransform), typeof(Image));
		Child(game, "RightTapImage", typeof(RectTransform), typeof(Image));
		Child(game, "LevelText", typeof(RectTransform), typeof(Text));
		Child(game, "ScoreText", typeof(RectTransform), typeof(Text));
		Wire(game, "PauseButton", () => gm.OnUIPauseButtonPressed());
		Wire(game, "LeftButton", () => gm.OnUILeftButtonPressed());
		Wire(game, "RightButton", () => gm.OnUIRightButtonPressed());
		Wire(game, "MiddleButton", () => gm.OnUIMiddleButtonPressed());

		GameObject pause = Canvas("PauseCanvas", typeof(PauseCanvasScript));
		PauseCanvasScript pauseScript = pause.GetComponent<PauseCanvasScript>();
		Wire(pause, "ResumeButton", () => gm.OnUIResumeGameButtonPressed());
		Wire(pause, "SoundOnButton", pauseScript.DisableSounds);
		Wire(pause, "SoundOffButton", pauseScript.EnableSounds);
		Wire(pause, "MusicOnButton", pauseScript.DisableMusic);
		Wire(pause, "MusicOffButton", pauseScript.EnableMusic);

		GameObject gameOver = Canvas("GameOverCanvas", typeof(GameOverCanvasScript));
		Texts(gameOver, "GameOverText", "ScoreText", "BestScoreText");
		Wire(gameOver, "OkButton", () => gm.OnUIGameOverOkButtonPressed());

		GameObject shop = Canvas("ShopCanvas", typeof(ShopCanvasScript));
		ShopCanvasScript shopScript = shop.GetComponent<ShopCanvasScript>();
		Texts(shop, "TotalText", "BestText", "NameText", "MessageText");
		Wire(shop, "LeftButton", shopScript.OnUILeftButtonPressed);
		Wire(shop, "RightButton", shopScript.OnUIRightButtonPressed);
		Wire(shop, "SelectButton", () => gm.OnUIChefSelectedPressed());

		GameObject question = Canvas("QuestionCanvas", typeof(QuestionCanvasScript));
		Texts(question, "HeaderText", "MainText");
		Texts(Wire(question, "LeftButton", () => gm.OnUIQuestionLeftButtonPressed()).gameObject, "LeftButtonText");
		Texts(Wire(question, "RightButton", () => gm.OnUIQuestionRightButtonPressed()).gameObject, "RightButtonText");
		Texts(Wire(question, "CenterButton", () => gm.OnUIQuestionCenterButtonPressed()).gameObject, "CenterButtonText");

		GameObject settingsCanvas = Canvas("SettingsCanvas", typeof(SettingsCanvasScript));
		SettingsCanvasScript settingsScript = settingsCanvas.GetComponent<SettingsCanvasScript>();
		Wire(settingsCanvas, "SoundOnButton", settingsScript.DisableSounds);
		Wire(settingsCanvas, "SoundOffButton", settingsScript.EnableSounds);
		Wire(settingsCanvas, "MusicOnButton", settingsScript.DisableMusic);
		Wire(settingsCanvas, "MusicOffButton", settingsScript.EnableMusic);
		Child(Wire(settingsCanvas, "SwitchButton", settingsScript.SwitchMode).gameObject, "SwitchImage", typeof(RectTransform), typeof(Image));
		Wire(settingsCanvas, "OkButton", () => gm.OnUISettingsOkPressed());
		Wire(settingsCanvas, "HomeButton", () => gm.OnUISettingsHomeButtonPressed());
		// The mode labels are fixed in the scene; the scripts only colour them.
		Child(settingsCanvas, "KidsText", typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = "Kids";
		Child(settingsCanvas, "AdultsText", typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = "Adults";
		Texts(settingsCanvas, "MainText");

		BuildCakePrefab();
		gm = new GameObject("AllScripts").AddComponent<GameManagerScript>();
	}

	/// <summary>A root with Rigidbody2D and CakeScript; children Cake (sprite and collider), Tool,
	/// StarItem and ClockItem. Gravity is scaled so that a cake drops into place within a hit.</summary>
	static void BuildCakePrefab()
	{
		GameObject cake = new GameObject("CakeObject", typeof(Rigidbody2D), typeof(CakeScript));
		cake.GetComponent<Rigidbody2D>().gravityScale = 10f;
		Child(cake, "Cake", typeof(SpriteRenderer), typeof(BoxCollider2D));
		Child(cake, "Tool", typeof(SpriteRenderer)).transform.localPosition = new Vector2(0f, 0.6f);
		Child(cake, "StarItem", typeof(SpriteRenderer)).transform.localPosition = new Vector2(1.5f, 0.6f);
		Child(cake, "ClockItem", typeof(SpriteRenderer)).transform.localPosition = new Vector2(1.5f, 0.6f);
		Host.RegisterPrefab("CakeObject", cake);
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject child = new GameObject(name, components);
		child.transform.SetParent(parent.transform);
		return child;
	}

	GameObject Canvas(string name, params Type[] scripts)
	{
		GameObject canvas = new GameObject(name, new[] { typeof(RectTransform), typeof(Canvas) }.Concat(scripts).ToArray());
		canvases[name] = canvas.GetComponent<Canvas>();
		return canvas;
	}

	static void Texts(GameObject parent, params string[] names)
	{
		foreach (string name in names)
		{
			Child(parent, name, typeof(RectTransform), typeof(Text));
		}
	}

	Button Wire(GameObject canvas, string name, UnityAction onClick)
	{
		Button button = Child(canvas, name, typeof(RectTransform), typeof(Button)).GetComponent<Button>();
		button.onClick.AddListener(onClick);
		buttons[canvas.name + " " + name] = button;
		return button;
	}

	/// <summary>Why a tap would not reach the button, or null when it does.</summary>
	public string Unreachable(string canvas, string button)
	{
		if (!buttons.TryGetValue(canvas + " " + button, out Button target))
		{
			return "no button " + button + " on " + canvas;
		}
		if (!OnScreen(canvas))
		{
			return canvas + " is not on screen";
		}
		if (!target.gameObject.activeInHierarchy)
		{
			return button + " is hidden";
		}
		return target.interactable ? null : button + " is not interactable";
	}

	/// <summary>The menu slides away with MenuDownAnimation; the other canvases show while enabled.</summary>
	public bool OnScreen(string canvas)
	{
		return canvas == "MenuCanvas"
			? canvases[canvas].GetComponent<Animator>().playedState != "MenuDownAnimation"
			: canvases[canvas].enabled;
	}

	/// <summary>A tap: press, release, click. Returns why not when it does not reach the button.</summary>
	public string Click(string canvas, string button)
	{
		return Hold(canvas, button, 0f, 0f);
	}

	/// <summary>Press, frames of the given step for that long, then release and click.</summary>
	public string Hold(string canvas, string button, float seconds, float step)
	{
		string why = Unreachable(canvas, button);
		if (why != null)
		{
			return why;
		}
		Button target = buttons[canvas + " " + button];
		pressWiring.TryGetValue(target, out (UnityAction press, UnityAction release) wiring);
		wiring.press?.Invoke();
		for (float held = 0f; held < seconds - 1e-4f; held += step)
		{
			Host.Step(step);
		}
		wiring.release?.Invoke();
		target.onClick.Invoke();
		return null;
	}

	public IEnumerable<string> CanvasNames { get { return canvases.Keys; } }

	/// <summary>The cakes in play, bottom up: neither waiting in the pool nor knocked away.</summary>
	public static IEnumerable<CakeScript> CakesInPlay
	{
		get
		{
			return UnityEngine.Object.FindObjectsOfType<CakeScript>()
				.Where(c => !c.GetComponent<Rigidbody2D>().isKinematic && !c.cakeData.isFlying)
				.OrderBy(c => c.transform.position.y);
		}
	}
}
