using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests share the engine's static state one at a time.
public class JobTests {

	static string Run (int levels, params string[] lines) {
		PlayerPrefs.SetInt ("levels", levels);
		Host.Start ();
		return lines.Aggregate (Host.Show (), (shown, line) => Host.Do (line));
	}

	[Fact]
	public void ALevelLoadsWithTheChosenCar () {
		Run (3, "start", "next", "play");
		GameObject loading = Host.menu.Loading;
		Assert.StartsWith ("play: [level2] [car2]", Host.Do ("level 2"));
		Assert.True (loading.activeSelf);
	}
}
