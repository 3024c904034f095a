/*
 * Checks that the first scene plays the opening movie, sets 30 fps, follows a landscape tilt and
 * moves to Intro, and that LevelSelect keeps one Background.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OpeningTests
{
	[Fact]
	public void OpeningPlaysTheMovieThenLoadsTheTitleWithOnePersistentBackground()
	{
		Play.Start(Scenes.First);
		Host.Tilt(DeviceOrientation.LandscapeRight);
		Host.Run(0.2f);
		Assert.True(Play.Printed("[movie] opening.mov"));
		Assert.Equal("Intro", Application.loadedLevelName);
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
		Host.Load("LevelSelect");
		Assert.Single(Host.Live(), go => go.name == "Background");
	}
}
