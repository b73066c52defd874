/*
 * Drives the whole game end to end. Each fact builds a fresh Game, which is a new scene over a
 * temporary save folder with the console captured, and disposes it through using. Steps go through
 * Game's clicks, keys and waits, and each one advances the host by whole frames of 1/60 s.
 * Assertions then read texts, animator states, saved data and the captured log. Tests that change
 * process-wide settings, such as an environment variable or the UI culture, put them back in
 * finally blocks so that later tests start from the defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>One test a job, through the example's scene.</summary>
public class JobTests
{
	[Fact]
	public void StartShowsTheMenuWithDataStringsAnalyticsAndMusic()
	{
		using Game game = new Game();
		// The menu's entry animation must already have played after the single frame that the Game
		// constructor steps.
		Assert.Equal("MenuUpAnimation", Game.Find<Animator>("MenuCanvas").playedState);
		Assert.Contains("Loading data", game.Log);
		Assert.Equal("Score", LangScript.getString("SCORE"));
		game.Wait(1f);
		// The count is checked after a second, so a session that starts twice fails here.
		Assert.Equal(1, game.Count("[analytics] session start"));
		AudioSource music = Game.Find<AudioSource>("BackgroundMusic");
		// A new save folder starts in adults mode, whose clip plays at volume 0.3.
		Assert.Equal(("bk_music_adults", 0.3f, true), (music.clip.name, music.volume, music.isPlaying));
		// Unreachable gives null when a button can be pressed; both buttons are checked because
		// kids mode hides them, as the settings test shows.
		Assert.True(game.Scene.Unreachable("MenuCanvas", "ShopButton") == null && game.Scene.Unreachable("MenuCanvas", "HighScoreButton") == null);
	}

	[Fact]
	public void PlayStacksCakesAndHitsScoreAndLevelUp()
	{
		using Game game = new Game();
		game.Play();
		// Play waits 2.5 s, which is long enough for all seven cakes to land.
		Assert.Equal(7, Game.Cakes.Length);
		// The ground must sit at y = -8 to two decimals, asserted here as its position plus 1 =
		// -7.
		Assert.Equal(-7f, Game.Find<BoxCollider2D>("Ground").transform.position.y + 1f, 2);
		// 550 is the full width of the time bar at the start of a game.
		Assert.Equal(550f, Game.Bar);
		// The loop runs until the score reaches 30, and Hit(hit) cycles the inputs: 1 gives an
		// arrow key, 2 the middle button, 3 a side button. Each hit must raise the score and leave
		// seven cakes in play, so every cake that is hit is replaced. Level 1 is checked before
		// each hit, so level 2 must arrive exactly at the hit that takes the score to 30 or more.
		for (int hit = 1, score = 0; score < 30; hit++)
		{
			Assert.Equal("Level 1", Game.Text("GameCanvas", "LevelText"));
			game.Hit(hit);
			Assert.True(Game.Data.currentGameScore > score);
			score = Game.Data.currentGameScore;
			Assert.Equal(7, Game.Cakes.Length);
		}
		Assert.Equal(("Level 2", Game.Data.currentGameScore.ToString()), (Game.Text("GameCanvas", "LevelText"), Game.Text("GameCanvas", "ScoreText")));
		// The bar has shrunk during the hits but has not run out.
		Assert.InRange(Game.Bar, 31f, 549f);
		float bar = Game.Bar;
		// With no hits the bar keeps draining; half a second is 30 frames.
		game.Wait(0.5f);
		Assert.True(Game.Bar < bar);
	}

	[Fact]
	public void GameOverByHitOnHeadAndByTimeSavesScoresAndGoesBackToMenu()
	{
		using Game game = new Game();
		game.Play();
		int hits = 0;
		// Hit keeps the chef safe while the bottom cake's tool is hidden. Once that tool shows,
		// the move to the other side below ends the game with a hit on the head.
		while (!Game.Cakes[0].isToolVisible)
		{
			game.Hit(hits++);
		}
		game.Press(!Game.Data.chefIsLeftPosition);
		int best = Game.Data.bestScoreAdults;
		// Each hit in the loop scores at least one, so the best score is at least the number of
		// hits.
		Assert.True(best >= hits);
		Assert.Equal(("Game Over", "Score: " + best, "Best: " + best), (Game.Text("GameOverCanvas", "GameOverText"),
			Game.Text("GameOverCanvas", "ScoreText"), Game.Text("GameOverCanvas", "BestScoreText")));
		Assert.Contains("[sound] Main Camera: hit_on_head", game.Log);
		Assert.StartsWith("chef-1_knock_", Game.Find<SpriteRenderer>("ChefImage").sprite.name);
		// totalCakes also counts the losing hit, hence hits + 1. The level steps up every 30
		// points: a best of 45 gives 45 / 30 + 1 = 2.
		Assert.Equal((hits + 1, best / 30 + 1), (Game.Data.totalCakes, Game.Data.maxLevelReached));
		// The save file must already exist by the time the game is over.
		Assert.True(File.Exists(LocalStorage.GetDocumentsFile()));

		game.Click("GameOverCanvas", "OkButton");
		// Scene.Click is called here without Game.Click's frame step, so the score text must
		// already read 0 before any frame runs.
		Assert.Null(game.Scene.Click("MenuCanvas", "PlayButton"));
		Assert.Equal("0", Game.Text("GameCanvas", "ScoreText"));
		game.Wait(2.5f);
		game.Hit();
		int score = Game.Data.currentGameScore;
		// After one hit and 7 s (420 frames) with no input the tick has sounded; 1.5 s more ends
		// the game by time.
		game.Wait(7f);
		Assert.Contains("[sound] Main Camera: tick", game.Log);
		game.Wait(1.5f);
		Assert.Equal("Time Over", Game.Text("GameOverCanvas", "GameOverText"));
		Assert.Contains("[sound] Main Camera: buzzer_sound", game.Log);
		Assert.Equal(("Score: " + score, "Best: " + best), (Game.Text("GameOverCanvas", "ScoreText"), Game.Text("GameOverCanvas", "BestScoreText")));
		// The total gains two cakes over the first game's loop hits: that game's losing hit and
		// this game's single hit.
		Assert.Equal(hits + 2, Game.Data.totalCakes);
	}

	[Fact]
	public void StarCountsFifteenPointsUpWithEffectAndSound()
	{
		using Game game = new Game();
		// Kids mode has no time bar, so the long hunt for a star cannot end by time.
		game.Kids();
		game.Play();
		int hits = 0;
		while (!game.Log.Contains("got star item"))
		{
			// This stops the test after 1000 hits when no star appears, rather than looping
			// forever.
			Assert.True(hits++ < 1000);
			game.Hit();
		}
		game.Wait(0.3f);
		// The star's 15 points are counted up over time. After 0.3 s the score lies between hits +
		// 1 and hits + 14; by 1.5 s all of them are in, so after 40 hits the score is 55.
		Assert.InRange(Game.Data.currentGameScore, hits + 1, hits + 14);
		game.Wait(1.2f);
		Assert.Equal(hits + 15, Game.Data.currentGameScore);
		Assert.Contains("[sound] Main Camera: stars_sound", game.Log);
		// The star's effect leaves exactly one particle system in the scene.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<ParticleSystem>());
	}

	[Fact]
	public void ClockAddsTimeWhenTheBarRunsLow()
	{
		using Game game = new Game();
		game.Play();
		game.Hit();
		// One hit starts the clock, and five idle seconds drain the bar before the search for a
		// clock item.
		game.Wait(5f);
		for (int hit = 0; !game.Log.Contains("got clock item"); hit++)
		{
			// Each round requires the game to still be on screen: losing by time before a clock
			// appears fails the test, and so does going past 200 hits.
			Assert.True(hit < 200 && game.Scene.OnScreen("GameCanvas"));
			game.Hit();
		}
		Assert.Contains("[sound] Main Camera: timeup_sound", game.Log);
		Assert.Equal("TimeUpAnimation", Game.Find<Animator>("GameCanvas").playedState);
		float bar = Game.Bar;
		game.Wait(0.3f);
		// After the clock item is picked up, the bar must be wider 0.3 s later than it was at
		// pickup.
		Assert.True(Game.Bar > bar);
	}

	[Fact]
	public void PauseByButtonBackKeyAndBackgroundWithSoundAndMusicSwitches()
	{
		using Game game = new Game();
		game.Play();
		game.Hit();
		game.Click("GameCanvas", "PauseButton");
		float bar = Game.Bar;
		game.Wait(1f);
		// While paused the bar must not drain at all, so after a second it is exactly equal.
		Assert.Equal(bar, Game.Bar);
		game.Click("PauseCanvas", "ResumeButton");
		Assert.False(game.Scene.OnScreen("PauseCanvas"));
		game.Key(KeyCode.Escape);
		Assert.True(game.Scene.OnScreen("PauseCanvas"));
		game.Key(KeyCode.Escape);
		Assert.False(game.Scene.OnScreen("PauseCanvas"));
		// The frames stepped since resuming ran unpaused, so the bar is now below its paused
		// width.
		Assert.True(Game.Bar < bar);
		// Sending the app to the background also opens the pause screen, with no frame stepped.
		Host.SendApplicationPause(true);
		Assert.True(game.Scene.OnScreen("PauseCanvas"));

		game.Click("PauseCanvas", "SoundOnButton");
		game.Click("PauseCanvas", "MusicOnButton");
		Assert.False(Game.Data.soundEnabled || Game.Data.musicEnabled || Game.Find<AudioSource>("BackgroundMusic").isPlaying);
		// Once sound is off, its On button is hidden; Unreachable gives the reason a button cannot
		// be pressed.
		Assert.Equal("SoundOnButton is hidden", game.Scene.Unreachable("PauseCanvas", "SoundOnButton"));
		game.Click("PauseCanvas", "MusicOffButton");
		Assert.True(Game.Data.musicEnabled && Game.Find<AudioSource>("BackgroundMusic").isPlaying);
		// Restarting over the same folder shows that both switches were saved.
		game.Restart();
		Assert.False(Game.Data.soundEnabled);
		Assert.True(Game.Data.musicEnabled);
	}

	[Fact]
	public void ShopWrapsShowsLockedChefsAndSelectsAnUnlockedOne()
	{
		using Game game = new Game();
		game.Click("MenuCanvas", "ShopButton");
		// The shop opens on the selected chef, index 0.
		Assert.Equal(("Chef Bruno", "Unlocked"), (Game.Text("ShopCanvas", "NameText"), Game.Text("ShopCanvas", "MessageText")));
		game.Click("ShopCanvas", "LeftButton");
		Assert.Equal("Chef Marco", Game.Text("ShopCanvas", "NameText"));
		game.Click("ShopCanvas", "RightButton");
		game.Click("ShopCanvas", "RightButton");
		// Marco is the last chef, so the first right press wraps back to Bruno and the second
		// lands on the second chef. That chef is locked behind both a best score and a total of
		// cakes.
		Assert.Equal("Score of 500 and total of 1000 is needed to unlock", Game.Text("ShopCanvas", "MessageText"));
		Assert.Equal("SelectButton is not interactable", game.Scene.Unreachable("ShopCanvas", "SelectButton"));
		game.Key(KeyCode.Escape);
		// Leaving with Escape selects nothing, so the chef stays at index 0.
		Assert.Equal(0, Game.Data.currentChefIndex);
		game.Click("MenuCanvas", "ShopButton");
		Assert.Equal(("Chef Bruno", "Unlocked", null), (Game.Text("ShopCanvas", "NameText"), Game.Text("ShopCanvas", "MessageText"),
			game.Scene.Unreachable("ShopCanvas", "SelectButton")));
		game.Key(KeyCode.Escape);

		// Both limits are passed here (600 against 500, 1500 against 1000), so the second chef
		// unlocks from the data alone, with no game played.
		Game.Data.bestScoreAdults = 600;
		Game.Data.totalCakes = 1500;
		game.Click("MenuCanvas", "ShopButton");
		game.Click("ShopCanvas", "RightButton");
		game.Click("ShopCanvas", "SelectButton");
		Assert.Equal(1, Game.Data.currentChefIndex);
		// The chef's sprite changes to the new chef's at once.
		Assert.Equal("chef-2_normal", Game.Find<SpriteRenderer>("ChefImage").sprite.name);
		Assert.True(game.Scene.OnScreen("MenuCanvas"));
	}

	[Fact]
	public void SettingsSwitchSoundMusicAndModeAndKidsNeedALongPress()
	{
		using Game game = new Game();
		game.Click("MenuCanvas", "SettingsButton");
		game.Click("SettingsCanvas", "SoundOnButton");
		game.Click("SettingsCanvas", "MusicOnButton");
		Assert.False(Game.Data.soundEnabled || Game.Data.musicEnabled || Game.Find<AudioSource>("BackgroundMusic").isPlaying);
		game.Click("SettingsCanvas", "MusicOffButton");
		game.Click("SettingsCanvas", "SwitchButton");
		game.Wait(0.1f);
		Assert.Equal("Kids mode: no time bar. Hold the settings button for two seconds to open settings", Game.Text("SettingsCanvas", "MainText"));
		// The switch image is mirrored, with an x scale of -1, to show kids mode.
		Assert.Equal(-1f, Game.Find<RectTransform>("SwitchImage").localScale.x);
		Assert.Equal("ShopButton is hidden", game.Scene.Unreachable("MenuCanvas", "ShopButton"));
		Assert.Equal("HighScoreButton is hidden", game.Scene.Unreachable("MenuCanvas", "HighScoreButton"));
		// Kids mode turns off the level text, and the bar background can no longer be found.
		Assert.False(Game.Find<UnityEngine.UI.Text>("LevelText").enabled || GameObject.Find("BarBackground") != null);
		Assert.Equal("bk_music_kids", Game.Find<AudioSource>("BackgroundMusic").clip.name);
		game.Click("SettingsCanvas", "OkButton");
		Assert.False(game.Scene.OnScreen("SettingsCanvas"));

		game.Click("MenuCanvas", "SettingsButton");
		// In kids mode a tap only plays the message animation and leaves the settings closed.
		Assert.Equal("ShowMessageAnimation", Game.Find<Animator>("MenuCanvas").playedState);
		Assert.False(game.Scene.OnScreen("SettingsCanvas"));
		// The button is held for 2.5 s in frames of 1/60 s, past the two seconds the message asks
		// for.
		Assert.Null(game.Scene.Hold("MenuCanvas", "SettingsButton", 2.5f, Game.Frame));
		Assert.True(game.Scene.OnScreen("SettingsCanvas"));
		game.Click("SettingsCanvas", "HomeButton");
		Assert.False(game.Scene.OnScreen("SettingsCanvas"));
	}

	[Fact]
	public void BackKeyOnMenuAsksBeforeQuitting()
	{
		using Game game = new Game();
		game.Key(KeyCode.Escape);
		Assert.Equal(("Quit", "Are you sure?", "Yes", "No"), (Game.Text("QuestionCanvas", "HeaderText"), Game.Text("QuestionCanvas", "MainText"),
			Game.Text("QuestionCanvas", "LeftButtonText"), Game.Text("QuestionCanvas", "RightButtonText")));
		game.Click("QuestionCanvas", "RightButton");
		// Answering No closes the question without quitting; Yes sets Host.quitRequested, the flag
		// that Application.Quit sets.
		Assert.False(game.Scene.OnScreen("QuestionCanvas") || Host.quitRequested);
		game.Key(KeyCode.Escape);
		game.Click("QuestionCanvas", "LeftButton");
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void LeaderboardNeedsSignInAndGetsAdultsScoresAndAchievements()
	{
		try
		{
			Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", null);
			using Game game = new Game();
			game.Click("MenuCanvas", "HighScoreButton");
			Assert.Equal(("Error", "Failed to sign in to Google Play Games", "OK"), (Game.Text("QuestionCanvas", "HeaderText"),
				Game.Text("QuestionCanvas", "MainText"), Game.Text("QuestionCanvas", "CenterButtonText")));
			// The error question shows only its centre button.
			Assert.Equal("LeftButton is hidden", game.Scene.Unreachable("QuestionCanvas", "LeftButton"));
			game.Click("QuestionCanvas", "CenterButton");
			Assert.False(game.Scene.OnScreen("QuestionCanvas"));

			Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", "leaderboard-test");
			Game.Data.signinToSocialAutomatically = true;
			Game.Data.totalCakes = 998;
			Game.Data.SaveData();
			// Automatic sign-in and 998 cakes are saved, so the restart signs in at once and two
			// hits bring the total to 1000.
			game.Restart();
			Assert.True(Social.localUser.authenticated);
			game.Play();
			game.Hit();
			game.Hit();
			// Ten idle seconds end the game by time. Its reports must leave a best score of 2, a
			// total of 1000 cakes and the 1000-cakes achievement unlocked.
			game.Wait(10f);
			Assert.Equal(2, PlayGamesPlatform.Instance.Scores[Constants.LEADERBOARD_BEST_SCORE__ID]);
			Assert.Equal(1000, PlayGamesPlatform.Instance.Scores[Constants.LEADERBOARD_CAKE_HITS__ID]);
			Assert.Equal(new[] { Constants.ACHIEVMENT_HAPPY_1000__ID }, PlayGamesPlatform.Instance.Achievements);
			game.Click("GameOverCanvas", "OkButton");
			game.Click("MenuCanvas", "HighScoreButton");
			Assert.Contains("[play games] leaderboards of leaderboard-test: LEADERBOARD_BEST_SCORE_ID_PLACEHOLDER = 2", game.Log);
		}
		finally
		{
			Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", null);
		}
	}

	[Fact]
	public void SaveFileKeepsSettingsAndScoresAndIgnoresAForeignFile()
	{
		using Game game = new Game();
		game.Click("MenuCanvas", "SettingsButton");
		game.Click("SettingsCanvas", "SoundOnButton");
		game.Click("SettingsCanvas", "OkButton");
		game.Play();
		game.Hit();
		game.Wait(10f);
		game.Restart();
		// Sound off, together with the one-hit game's score of 1 and its single cake, all survive
		// the restart.
		Assert.Equal((false, 1, 1), (Game.Data.soundEnabled, Game.Data.bestScoreAdults, Game.Data.totalCakes));
		// The saved file does not hold its data as plain text with a <root> element.
		Assert.DoesNotContain("<root>", File.ReadAllText(LocalStorage.GetDocumentsFile()));

		foreach (string foreign in new[] { "<root><general><soundEnabled>False</soundEnabled></general></root>", "" })
		{
			File.WriteAllText(LocalStorage.GetDocumentsFile(), foreign);
			game.Restart();
			// A plain XML file and an empty file are both rejected: each restart falls back to the
			// defaults of sound on and no scores, and logs the loading error.
			Assert.Equal((true, 0, 0), (Game.Data.soundEnabled, Game.Data.bestScoreAdults, Game.Data.totalCakes));
		}
		Assert.Contains("Error loading data, using default data", game.Log);
	}

	[Fact]
	public void SystemLanguagePicksTheStringsAndFallsBackToEnglish()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			CultureInfo.CurrentUICulture = new CultureInfo("en-GB");
			using Game game = new Game();
			// en-GB walks up to its neutral culture, whose English name is English.
			Assert.Equal("English", LangScript.getLanguage());
			Assert.DoesNotContain("language does not exist", game.Log);
			CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
			game.Restart();
			Assert.Contains("The specified language does not exist: French, switch to default language", game.Log);
			// French falls back to English, and a key that is not defined gives an empty string.
			Assert.Equal(("English", "Best"), (LangScript.getLanguage(), LangScript.getString("BEST")));
			Assert.Equal("", LangScript.getString("NO_SUCH_STRING"));
		}
		finally
		{
			CultureInfo.CurrentUICulture = culture;
		}
	}

	[Fact]
	public void BackgroundAnimationsPlayAtRandomIntervals()
	{
		using Game game = new Game();
		string[] names = { "MouseBox", "SittingMouse", "Spider" };
		game.Wait(1.9f);
		// For the first 1.9 s none of the three background animators has played a state.
		Assert.All(names, name => Assert.Null(Game.Find<Animator>(name).playedState));
		HashSet<string> played = new HashSet<string>();
		for (int frame = 0; frame < 20 * 60; frame++)
		{
			game.Wait(Game.Frame);
			played.UnionWith(names.Select(name => Game.Find<Animator>(name).playedState).Where(state => state != null));
		}
		// Over 20 more seconds (1200 frames) every state of the three must appear; the mouse box
		// and the spider each have two.
		Assert.Equal(new[] { "MouseBoxAnimation", "MouseBoxCloseAnimation", "SittingMouseAnimation", "SpiderDownAnimation", "SpiderUpAnimation" }, played.OrderBy(s => s));
	}

	[Fact]
	public void LogLinesCarryTheUtcTimeStamp()
	{
		using Game game = new Game();
		Match line = Regex.Match(game.Log, @"(\d\d):(\d\d):(\d\d)  Device model: ");
		Assert.True(line.Success);
		TimeSpan stamp = new TimeSpan(int.Parse(line.Groups[1].Value), int.Parse(line.Groups[2].Value), int.Parse(line.Groups[3].Value));
		// The time before "Device model" is hh:mm:ss, and against the UTC time of day it must lie
		// between one minute ahead and five minutes behind.
		Assert.InRange((DateTime.UtcNow.TimeOfDay - stamp).TotalMinutes, -1, 5);
	}

	[Fact]
	public void InstallerNameIsNoGetOffAndroid()
	{
		Assert.Equal("no_get", PlatformUtils.getAndroidInstallerName());
	}

	[Fact]
	public void GetOrAddComponentKeepsTheOneThereElseAddsOne()
	{
		using Game game = new Game();
		AudioSource music = Game.Find<AudioSource>("BackgroundMusic");
		// A component that is already there comes back unchanged.
		Assert.Same(music, music.GetOrAddComponent<AudioSource>());
		Animator added = music.GetOrAddComponent<Animator>();
		// A missing component is added, and it is then the one GetComponent finds.
		Assert.Same(added, music.GetComponent<Animator>());
	}
}
