using UnityEngine;
using Xunit;

public class IntroTests
{
	[Fact]
	public void IntroAsksForTheMenuAfterThreeSecondsAndTheFade()
	{
		Play play = new Play();
		play.Do("wait 3.5");
		// One fade to black of a second, started once at 3 s: half-way at 3.5 s.
		string fade = play.Look().Split("camera fade: ")[1].Substring(0, 4);
		Assert.InRange(float.Parse(fade, System.Globalization.CultureInfo.InvariantCulture), 0.1f, 0.99f);
		play.Do("wait 0.5");
		// At 4 s the fade has just ended and the menu is not asked for yet; by 4.3 s it is.
		Assert.DoesNotContain("MenuSceneNew_v2", play.Output.ToString());
		play.Do("wait 0.3");
		Assert.Contains("MenuSceneNew_v2", play.Output.ToString());
	}
}
