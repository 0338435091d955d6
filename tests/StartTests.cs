/*
 * Checks that the menu starts with no logged errors from wiped prefs, and that each other listed
 * scene does too once WithProfile has made a profile.
 */
using Xunit;
using static Play;

public class StartTests
{
	[Fact]
	public void MenuStartsThroughTheHostWithNoError()
	{
		Start("Menu", true);
		Do("wait 1");
		NoErrors();
		Assert.StartsWith("Soldier ", Text("nameText"));
	}

	[Fact]
	public void EveryOtherSceneStartsOnceAProfileExists()
	{
		foreach (string scene in new[] { "MainMenu", "ZombieMenu", "Farm", "Harbor", "AdsTest", "Preview" })
		{
			WithProfile(scene);
			Do("wait 2");
			NoErrors();
		}
	}
}
