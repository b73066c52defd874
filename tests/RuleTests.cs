/*
 * xUnit tests that drive a disposable Game harness through plays, hits, clicks, waits and key
 * presses, then check the static Game.Data and Game.Cakes, what the scene shows, and how often
 * text appears in game.Log. The harness drives the game and the test checks right after, so the
 * asserts read state the last step just left.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules and error paths the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void LevelRisesEveryThirtyPointsAndTheBarTimeShrinksToFive()
	{
		using Game game = new Game();
		game.Kids();
		game.Play();
		while (Game.Data.currentGameScore < 150)
		{
			game.Hit();
			// The level is score / 30 + 1, so a score of 59 gives level 2 and a score of 60 gives
			// level 3.
			Assert.Equal(Game.Data.currentGameScore / 30 + 1, Game.Data.currentGameLevel);
		}
		// Play runs until a score of 150, which is level 6, so six bar times get logged: one for
		// each level from 1 to 6, bottoming out at 5 seconds.
		Assert.Equal(new[] { 8, 7, 6, 5, 5, 5 }, Regex.Matches(game.Log, @"Bar time: (\d+) seconds").Select(m => int.Parse(m.Groups[1].Value)));
	}

	[Fact]
	public void ToolLandingOnTheChefsSideEndsTheGame()
	{
		using Game game = new Game();
		game.Play();
		int hits = 0;
		// Hits go on, each with a rising counter, until the second cake shows its tool.
		while (!Game.Cakes[1].isToolVisible)
		{
			game.Hit(hits++);
		}
		Assert.False(game.Scene.OnScreen("GameOverCanvas"));
		// The game is still running right after the click; Game Over shows only after the wait
		// below.
		game.Click("GameCanvas", Game.Cakes[1].rightDirection ? "RightButton" : "LeftButton");
		Assert.False(game.Scene.OnScreen("GameOverCanvas"));
		game.Wait(0.2f);
		Assert.Equal("Game Over", Game.Text("GameOverCanvas", "GameOverText"));
	}

	[Fact]
	public void StarPointsPendingAtGameOverStayOutOfTheNextRound()
	{
		using Game game = new Game();
		for (int round = 0; round < 30; round++)
		{
			game.Play();
			// Hits stop once this round logs a new star line or the game screen is gone.
			for (int hit = 0; game.Count("got star item") == round && game.Scene.OnScreen("GameCanvas"); hit++)
			{
				game.Hit(hit);
			}
			float star = Time.time;
			while (game.Scene.OnScreen("GameCanvas"))
			{
				game.Press(Game.Cakes[0].isToolVisible ? !Game.Data.chefIsLeftPosition : !Game.Cakes[1].rightDirection);
			}
			// Points count as pending only if the star came less than 0.75 seconds before the
			// round ended.
			bool pending = game.Count("got star item") > round && Time.time - star < 0.75f;
			game.Click("GameOverCanvas", "OkButton");
			if (pending)
			{
				game.Play();
				game.Hit();
				// Exactly 1 point after one hit shows that no pending star points carried into
				// this round.
				Assert.Equal(1, Game.Data.currentGameScore);
				game.Wait(1f);
				Assert.True(Game.Bar < 500f);
				return;
			}
		}
		Assert.Fail("no round ended while star points were pending");
	}

	[Fact]
	public void ClockComesOnlyInAdultsModeAndOnceInTwelveSeconds()
	{
		using (Game kids = new Game())
		{
			kids.Kids();
			kids.Play();
			for (int hit = 0; hit < 60; hit++)
			{
				kids.Hit();
			}
			Assert.DoesNotContain("Added clock item", kids.Log);
		}
		using Game game = new Game();
		game.Play();
		game.Hit();
		// The wait places the clock checks past the first 5.5 seconds.
		game.Wait(5.5f);
		List<float> added = new List<float>();
		while (added.Count < 2 && game.Scene.OnScreen("GameCanvas"))
		{
			game.Hit();
			if (game.Count("Added clock item") > added.Count)
			{
				added.Add(Time.time);
			}
		}
		Assert.Equal(2, added.Count);
		// Two clocks in a row are 12 to 12.5 seconds apart.
		Assert.InRange(added[1] - added[0], 12f, 12.5f);
	}

	[Fact]
	public void ChefUnlocksOnlyWithBothThresholds()
	{
		using Game game = new Game();
		// Each threshold alone fails; unlocking needs a best of at least 500 and a total of at
		// least 1000 cakes.
		foreach ((int best, int total, bool unlocked) in new[] { (600, 999, false), (499, 5000, false), (500, 1000, true) })
		{
			Game.Data.bestScoreAdults = best;
			Game.Data.totalCakes = total;
			game.Click("MenuCanvas", "ShopButton");
			game.Click("ShopCanvas", "RightButton");
			Assert.Equal(unlocked, game.Scene.Unreachable("ShopCanvas", "SelectButton") == null);
			// Escape leaves the shop, so the next case starts again from MenuCanvas.
			game.Key(KeyCode.Escape);
		}
	}

	[Fact]
	public void ModeSwitchIsSavedAndReloaded()
	{
		using Game game = new Game();
		game.Kids();
		// The mode read after the restart must come from what was saved.
		game.Restart();
		game.Wait(0.1f);
		Assert.Equal(GameDataScript.WorkingModeEnum.Kids, Game.Data.workingMode);
		Assert.Equal("ShopButton is hidden", game.Scene.Unreachable("MenuCanvas", "ShopButton"));
		Assert.Equal("bk_music_kids", Game.Find<AudioSource>("BackgroundMusic").clip.name);
	}

	[Fact]
	public void AnalyticsSessionStartsOnceInARunOfTwoGames()
	{
		using Game game = new Game();
		for (int round = 0; round < 2; round++)
		{
			game.Play();
			game.Hit();
			game.Wait(10f);
			game.Click("GameOverCanvas", "OkButton");
		}
		// Two games give two Start Game screens but only one session start.
		Assert.Equal((1, 2), (game.Count("[analytics] session start"), game.Count("[analytics] screen: Start Game")));
	}

	[Fact]
	public void LocalStorageGivesAnEmptyStringWithNoFile()
	{
		using Game game = new Game();
		Assert.Contains("Data file does not exists", game.Log);
		Assert.Equal("", LocalStorage.LoadPlayerData());
	}
}
