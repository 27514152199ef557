using UnityEngine;
using Xunit;

public class IntroTests
{
	[Fact]
	public void IntroAsksForTheMenuAfterThreeSecondsAndTheFade()
	{
		Play play = new Play();
		play.Do("wait 4");
		Assert.DoesNotContain("MenuSceneNew_v2", play.Output.ToString());
		play.Do("wait 0.3");
		Assert.Contains("MenuSceneNew_v2", play.Output.ToString());
	}
}
