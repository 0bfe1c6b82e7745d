/*
 * Drives the game through Host as a player would and checks the text that Host.Show prints. Run
 * saves level progress, rebuilds the menu scene and feeds lines to Host.Do; any later Host.Do
 * calls continue from where Run stopped. PlayerPrefs, the ad counter and mainMenu's statics
 * outlive each Run, so each test sets what it depends on first or compares counts against a value
 * read before acting.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests share the engine's static state one at a time.
public class GameTests {

	/// <summary>
	/// Progress is saved before Start so that the menu's first frame can read it; Aggregate ignores
	/// each earlier screen and returns the one after the last line, or the opening screen when
	/// there are no lines.
	/// </summary>
	static string Run (int levels, params string[] lines) {
		PlayerPrefs.SetInt ("levels", levels);
		Host.Start ();
		return lines.Aggregate (Host.Show (), (shown, line) => Host.Do (line));
	}

	static int Ads { get { return AdsManager.Instance.interstitials; } }

	[Fact]
	public void MenuOpensWithSavedSettings () {
		PlayerPrefs.SetInt ("music", 1);
		mainMenu.Adsi = 3;
		Assert.Contains ("levels open 5, music off", Run (4));
		Assert.True (AudioListener.pause);
		Assert.Equal (0, mainMenu.Adsi);
	}

	[Fact]
	public void EscapeTogglesQuitPanelUnlessCarOrLevelPanelIsOpen () {
		Assert.Contains ("open [quit]", Run (0, "esc"));
		Assert.Contains ("open []", Host.Do ("esc"));
		Assert.Contains ("open [cars]", Run (0, "start", "esc"));
		Assert.Contains ("open [levels]", Run (0, "start", "play", "esc"));
	}

	[Fact]
	public void YesQuitsTheGame () {
		Run (0, "esc", "yes");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void CameraGlidesToTheCurrentStop () {
		Run (0, "start");
		// After one frame the camera has only begun moving, so it lies strictly between stop1 at x
		// 0 and stop2 at x 10.
		Assert.InRange (Host.menu.mainCam.position.x, 0.1f, 9.9f);
		Run (0, "start", "wait 3", "back");
		Assert.InRange (Host.menu.mainCam.position.x, 0.1f, 9.9f);
		Assert.Contains ("camera (50.0", Run (0, "start", "prev", "wait 3"));
	}

	[Fact]
	public void StartOpensTheCarPanelAtTheFirstCar () {
		Assert.Matches (@"open \[cars\], label hidden, play shown.*camera \(10\.0", Run (0, "start", "wait 3"));
	}

	[Fact]
	public void BrowsingWrapsAndLocksCarsUntilTheirLevel () {
		Assert.Contains ("label 'Unlock Level 15', play hidden", Run (0, "start", "prev"));
		Assert.Contains ("label hidden, play shown", Host.Do ("next"));
		int[] unlocks = { 3, 6, 9, 15 };
		for (int car = 0; car < 4; car++) {
			// car + 1 'next' lines after 'start' show car car + 2; for example, car 0 runs 'start
			// next' and checks that car 2 is locked with 2 levels saved and open with 3.
			string[] lines = Enumerable.Repeat ("next", car + 1).Prepend ("start").ToArray ();
			Assert.Contains ("label 'Unlock Level " + unlocks [car] + "', play hidden", Run (unlocks [car] - 1, lines));
			Assert.Contains ("label hidden, play shown", Run (unlocks [car], lines));
		}
	}

	[Fact]
	public void PlayOpensTheLevelPanelForTheCar () {
		Assert.Contains ("open [levels]", Run (3, "start", "next", "play"));
		Assert.Equal (2, mainMenu.CurrentCar);
	}

	[Fact]
	public void BackReturnsToTheMenu () {
		Assert.Matches (@"open \[\].*camera \(0\.0", Run (0, "start", "back", "wait 3"));
		Assert.Matches (@"open \[\].*camera \(0\.0", Run (3, "start", "next", "play", "back", "wait 3"));
	}

	[Fact]
	public void SoundFlipsAndIsKept () {
		PlayerPrefs.SetInt ("music", 0);
		Assert.Contains ("music off", Run (0, "sound"));
		Assert.True (AudioListener.pause);
		Host.Start ();
		Assert.Contains ("music off", Host.Show ());
		Assert.Contains ("music on", Host.Do ("sound"));
		Assert.Equal (0, PlayerPrefs.GetInt ("music"));
		Assert.False (AudioListener.pause);
	}

	[Fact]
	public void StoreLinksOpenTheirPages () {
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		Run (0, "rateUs", "more");
		Assert.Contains ("open https://play.google.com/store/apps/details", output.ToString ());
		Assert.Contains ("open https://play.google.com/store/search", output.ToString ());
	}

	[Fact]
	public void ALevelLoadsWithTheChosenCar () {
		Run (3, "start", "next", "play");
		// It is kept in a local because LoadLevel empties the scene list; the object itself still
		// reports its last state.
		GameObject loading = Host.menu.Loading;
		Assert.StartsWith ("play: [level2] [car2]", Host.Do ("level 2"));
		Assert.True (loading.activeSelf);
	}

	[Fact]
	public void ParkingCompletesOnceAndUnlocksTheNextLevel () {
		int ads = Ads;
		Assert.Contains ("open [], car free", Run (2, "start", "play", "level 3", "finish"));
		Assert.Contains ("open [complete], car frozen", Host.Do ("wait 0.5"));
		// A post hit after completing neither fails the level nor turns the post red, and only one
		// ad is asked for.
		Assert.Contains ("open [complete], car frozen, post post", Host.Do ("post") + Host.Do ("wait 3"));
		Assert.Equal (ads + 1, Ads);
		Host.Start ();
		// Winning level 3 with 2 saved leaves 3 saved, which shows as 4 open buttons.
		Assert.Contains ("label hidden, play shown, levels open 4", Host.Do ("start") + Host.Do ("next"));
	}

	[Fact]
	public void CompletingKeepsProgressWithinTheLevels () {
		Run (5, "start", "play", "level 2", "finish", "wait 1");
		Assert.Equal (5, PlayerPrefs.GetInt ("levels"));
		// Level 20 is not below GameDesign's 20 levels, so winning it keeps 19 saved while the
		// complete panel still shows.
		Assert.Contains ("open [complete]", Run (19, "start", "play", "level 20", "finish", "wait 1"));
		Assert.Equal (19, PlayerPrefs.GetInt ("levels"));
	}

	[Fact]
	public void HittingAnObstacleFailsTheLevel () {
		int ads = Ads;
		Assert.Contains ("open [], car frozen, post red, bird bird, window window, birds flying", Run (0, "start", "play", "level 1", "post"));
		Assert.Contains ("post post", Host.Do ("wait 0.6"));
		Assert.Contains ("open [fail]", Host.Do ("wait 2"));
		Assert.Equal (ads + 1, Ads);
		Assert.Contains ("bird red, window window, birds stopped", Run (0, "start", "play", "level 1", "bird"));
		Assert.Contains ("open [fail]", Run (0, "start", "play", "level 1", "post", "window", "finish", "wait 3"));
		Assert.Equal (1, mainMenu.Adsi);
	}

	[Fact]
	public void EveryOtherFailureSinceTheMenuAsksForAnAd () {
		Run (0, "start", "play");
		int ads = Ads;
		// Each reload goes straight to the play scene with mainMenu's current car and level
		// unchanged, and the frame lets GameDesign.Start show a car; totals of 1, 1 and 2 mean
		// that the first and third failures ask for an ad.
		foreach (int asked in new[] { 1, 1, 2 }) {
			Application.LoadLevel (1);
			Engine.Frame (0.02f);
			Assert.Contains ("frozen, post post, bird bird, window red", Host.Do ("window"));
			Host.Do ("wait 3");
			Assert.Equal (ads + asked, Ads);
		}
		// Coming back through the menu makes the next failure ask again, which raises the total to
		// 3.
		Run (0, "start", "play", "level 1", "window", "wait 3");
		Assert.Equal (ads + 3, Ads);
	}
}
