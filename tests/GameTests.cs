/*
 * Plays the game through Host and the engine stub, then checks its state and its console log.
 * Every test first empties the static engine, through Host.Start or Engine.Reset, and rebuilds the
 * world, which is why the tests must not run in parallel. Log swaps out Console.Out, where
 * Debug.Log writes, to capture spoken lines. Load puts the game at the Scene64 funeral with four
 * flags set to 1, so a test can see which ones the text code clears.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is global state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game at the loading screen and plays through the example's host.
public class GameTests
{
	Controller c;

	/// <summary>
	/// Restores the console in finally, so a failing step does not leave output captured.
	/// </summary>
	static string Log(Action play)
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try { play(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	int[] Values(params string[] keys)
	{
		// The results follow the order of the keys; unset keys give 0.
		return keys.Select(c.GetValue).ToArray();
	}

	// At the funeral, in a world that has moved on since the death.
	void Load(DeadStates dead, int progress, params string[] items)
	{
		c = Host.Start();
		foreach (string key in new[] { "progTV", "CoffinOpened", "RepairKitTaken", "GraffitiDemolition" })
			c.SetValue(key, 1);
		Host.Load(c, dead, progress, items);
	}

	string Choose(string hotspot, string action)
	{
		return Log(() => Host.Choose(c, hotspot, action));
	}

	[Fact]
	public void LoadingScreenSwapsTheArtLoadsTheComicAndSwitchesOff()
	{
		Engine.Reset();
		LoadingScreen screen = Host.BuildLoadingScreen();
		// With the foreground clip at two seconds, the screen is still up at 6.5 seconds and gone
		// by 7.5.
		screen.objectForeground.animation["LoadingScreen_LogoIn"].length = 2;
		Host.Run(3.5f);
		Assert.Equal("ReperLoad Portable", screen.atlasLoadingScreen.replacement.name);
		Assert.Equal("CBC Font Load Portable", screen.atlasLoadingFont.replacement.name);
		// Not yet swapped at 3.5 seconds, unlike the loading art.
		Assert.Null(screen.atlasGUI.replacement);
		Host.Run(3f);
		Assert.Equal("ReperGUI Portable", screen.atlasGUI.replacement.name);
		Assert.Equal("CBC Font GUI Portable", screen.atlasFontGUI.replacement.name);
		for (int i = 0; i < screen.atlasPageArray.Length; i++)
			Assert.Equal("Page" + i + " Atlas Portable", screen.atlasPageArray[i].replacement.name);
		Assert.Equal("CBC Font Cover Portable", screen.atlasFontArray[0].replacement.name);
		// Not every font gets a replacement: index 1 gets none.
		Assert.Null(screen.atlasFontArray[1].replacement);
		Assert.Equal("CBC Font Credits Portable", screen.atlasFontArray[3].replacement.name);
		Assert.NotNull(GameObject.Find("Controller"));
		// The foreground's own two seconds play in reverse before the screen goes.
		Assert.True(screen.gameObject.activeInHierarchy);
		Host.Run(1f);
		Assert.False(screen.gameObject.activeInHierarchy);
	}

	[Fact]
	public void RightButtonDragOrbitsAndZoomsWithinTheClamps()
	{
		Host.Start();
		Transform camera = Camera.main.transform;
		Vector3 pose = camera.position;
		// Without the right button, neither the motion nor the wheel moves the camera.
		Host.Mouse(false, 2, 1, 4);
		Assert.Equal(pose, camera.position);
		// A Mouse X of 2 gives a yaw of 10 degrees, and after the wheel turn the camera sits 2
		// units from the target. Rotating (0, 0, -2) by that yaw gives x = -2 sin 10° and z = -2
		// cos 10°.
		Host.Mouse(true, 2, 0, 4);
		double yaw = 10 * Math.PI / 180;
		Assert.Equal(-2 * Math.Sin(yaw), camera.position.x, 4);
		Assert.Equal(-2 * Math.Cos(yaw), camera.position.z, 4);
		Assert.Equal(Quaternion.Euler(0, 10, 0), camera.rotation);
		// Huge input drives pitch and distance to their upper clamps, 80 degrees and 5 units.
		Host.Mouse(true, 0, -100, -100);
		Assert.Equal(Quaternion.Euler(80, 10, 0), camera.rotation);
		Assert.Equal(Quaternion.Euler(80, 10, 0) * new Vector3(0, 0, -5), camera.position);
		// The same input the other way hits the lower clamps, -20 degrees and 1 unit.
		Host.Mouse(true, 0, 100, 100);
		Assert.Equal(Quaternion.Euler(-20, 10, 0), camera.rotation);
		Assert.Equal(Quaternion.Euler(-20, 10, 0) * new Vector3(0, 0, -1), camera.position);
	}

	[Fact]
	public void TransitPlaysTheAmbientOfTheListHoldingTheScene()
	{
		c = Host.Start();
		AudioSource audio = c.ambient.audio;
		c.StartCoroutine(c.Transit(Host.Child(c, "Page4", "Scene41"), false));
		Assert.Equal("Ambient Inside", audio.clip.name);
		// Scene11 is in no ambient list, so the clip from Scene41 stays and keeps playing.
		c.StartCoroutine(c.Transit(Host.Child(c, "Page1", "Scene11"), false));
		Assert.Equal("Ambient Inside", audio.clip.name);
		Assert.True(audio.isPlaying);
		c.ambient.StopAmbient(null);
		Assert.False(audio.isPlaying);
	}

	[Fact]
	public void ChangeManipulationChangesOneFlagAndRebuildsTheRing()
	{
		c = Host.Start();
		GameObject corpse = Host.Child(c, "Page6", "Scene64", "Hotspot_64_Corpse");
		// One call sets only the named flag; look keeps its value and use stays off.
		c.ChangeManipulation(corpse, "talk", true);
		Assert.True(c.ring.showTalk && c.ring.showLook && !c.ring.showUse);
		c.ChangeManipulation(corpse, "look", false);
		Assert.False(c.ring.showLook);
		c.ChangeManipulation(corpse, "use", true);
		Assert.True(c.ring.showUse);
		c.ChangeManipulation(corpse, "time", true);
		Assert.True(c.ring.showTimeTravel);
		c.ChangeManipulation(corpse, "pickup", true);
		Assert.True(c.ring.showPickup);
		c.ChangeManipulation(corpse, "walk", true);
		Assert.True(c.ring.showWalkTo && c.ring.showTalk && !c.ring.showLook);
	}

	[Fact]
	public void SarahsEyesLookedAtBefore1100JumpBackToScene41()
	{
		Load(DeadStates.SARAH, 1099, "Rag", "Glue");
		string log = Choose("Hotspot_64_Eyes", "look");
		Assert.Contains("Ben: Ihr Augen sind ja offen!\nBen: Was zum...?\n", log);
		// Says strips the text keys, so none of them reach the log.
		Assert.DoesNotContain("#texts", log);
		Assert.Equal(new[] { 0, 0, 1, 1, 1, 0 }, Values("IsDead", "progTV", "SarahAtHome", "playedCutscene41a", "HouseTVOn", "CoffinOpened"));
		// Entries 4 and 5, erased in that order.
		Assert.Equal(new[] { 4, 5 }, c.erasedCalendarEntries);
		Assert.False(Host.Child(c, "Page6", "Scene63").activeSelf || Host.Child(c, "Page6", "Scene64").activeSelf || Host.Child(c, "Page4", "Scene42").activeSelf);
		Assert.Equal("Page4", c.panel.currentPage);
		Assert.Equal(GameObject.Find("Scene41"), c.currentScene);
		Assert.Equal("Ambient Inside", c.ambient.audio.clip.name);
		Assert.True(c.ring.showTimeTravel && !c.ring.showUse && c.ring.showLook);
		// Two parts after Split means the cutscene played exactly once.
		Assert.Equal(2, log.Split("Scene41 plays Cutscene41a").Length);
		Assert.True(c.guiControl.menuInvButtonThere);
		Assert.Equal(new[] { "Rag", "Glue" }, c.inventory);
	}

	[Fact]
	public void SarahsEyesLookedAtFrom1100GiveFiveLinesAndNoJump()
	{
		Load(DeadStates.SARAH, 1100);
		string log = Choose("Hotspot_64_Eyes", "look");
		// Six parts after Split means five spoken lines.
		Assert.Equal(6, log.Split("Ben: ").Length);
		Assert.Contains("Ben: Sarah, was geschieht nur mit mir?\n", log);
		Assert.Equal(new[] { (int)DeadStates.SARAH, 1 }, Values("IsDead", "progTV"));
		Assert.Equal("Page6", c.panel.currentPage);
	}

	[Theory]
	[InlineData(1701, 1)]
	[InlineData(1700, 0)]
	public void SarahsEyesUsedJumpBackLosingTheItemsWithThePlanPast1700(int progress, int plan)
	{
		Load(DeadStates.SARAH, progress, "Rag", "Photo", "Carkeys", "Glue", "RepairKit");
		Assert.Contains("Ben: Bis gleich, Sarah...\n", Choose("Hotspot_64_Eyes", "use"));
		Assert.Equal(new[] { plan, 0, 0, 0 }, Values("houseSarahPlan", "RepairKitTaken", "IsDead", "CoffinOpened"));
		// Of the five items, only Photo stays.
		Assert.Equal(new[] { "Photo" }, c.inventory);
		Assert.Equal("Scene41", c.currentScene.name);
	}

	[Fact]
	public void DannysEyesUsedEndTheGameWithTheCreditsAndCutscene64Follows()
	{
		Load(DeadStates.DANNY, 1000, "Rag", "RepairKit");
		c.inFinalCutscene = true;
		string log = Choose("Hotspot_64_Eyes", "use");
		Assert.Contains("Ben: Gleich bist du nie gestorben, Danny...\n", log);
		Assert.Equal(new[] { 1, 1, 0, 0, 0, 0 }, Values("FirstTimeDannysCorpse", "PlayCutsceneDannyTT64a", "RepairKitTaken", "GraffitiDemolition", "IsDead", "progTV"));
		Assert.True(Host.Child(c, "Page6", "Scene64", "Dannys_Eyes").activeSelf);
		Assert.Empty(c.inventory);
		Assert.NotNull(GameObject.Find("Page7"));
		Assert.Equal("Page7", c.panel.currentPage);
		Assert.True(c.texts.sound.audio.isPlaying);
		Assert.False(c.timeTravelEffect.activeSelf);
		Animation rig = Camera.main.transform.parent.animation;
		Assert.False(rig.isPlaying);
		// A time at or past the length means the credits clip ran to its end within the twenty
		// seconds.
		Assert.True(rig["Camera_Credits"].time >= rig["Camera_Credits"].length);
		Assert.False(c.inFinalCutscene || c.inCutscene);

		// A second load, empty-handed, with PlayCutsceneDannyTT64a still 1 from the first use.
		// Entering Scene64 therefore plays that cutscene and sets the flag back to 0.
		Host.Load(c, DeadStates.DANNY, 1000);
		Assert.Contains("Scene64 plays CutsceneDannyTT64a", Log(() => Host.Enter(c, "Scene64")));
		Assert.Equal(new[] { 510, 0 }, Values("ClipTime", "PlayCutsceneDannyTT64a"));
		log = Choose("Hotspot_64_Eyes", "use");
		// Used again, the eyes skip Danny's line and go straight to the end cutscene.
		Assert.DoesNotContain("Danny...", log);
		Assert.Contains("Cutscene TheEnd ends", log);
	}

	[Theory]
	[InlineData(DeadStates.SARAH, "Hotspot_64_Corpse", "Ben: Ich liebe dich so sehr...")]
	[InlineData(DeadStates.DANNY, "Hotspot_64_Corpse", "Ben: Sarah hat ihm seinen Lieblingstiger mit in den Sarg gelegt.")]
	[InlineData(DeadStates.DANNY, "Hotspot_64_Eyes", "Ben: Als würde Danny nur schlafen.")]
	public void LookingAtTheDeadSaysOneLine(DeadStates dead, string hotspot, string line)
	{
		Load(dead, 1000);
		// The whole log is the echoed choice plus one line; nothing else is said or logged.
		Assert.Equal("> look " + hotspot + "\n" + line + "\n", Choose(hotspot, "look"));
		Assert.Equal((int)dead, c.GetValue("IsDead"));
	}

	[Theory]
	[InlineData(DeadStates.SARAH, "Hotspot_64_Eyes", "pickup")]
	[InlineData(DeadStates.SARAH, "Hotspot_64_Corpse", "use")]
	[InlineData(DeadStates.NONE, "Hotspot_64_Eyes", "look")]
	public void AnActionWithoutAnAnswerChangesNothing(DeadStates dead, string hotspot, string action)
	{
		Load(dead, 1000, "Rag");
		// Only the echo appears: no line and no cutscene.
		Assert.Equal("> " + action + " " + hotspot + "\n", Choose(hotspot, action));
		// IsDead as loaded and the two flags Load set to 1 are untouched.
		Assert.Equal(new[] { (int)dead, 1, 1 }, Values("IsDead", "progTV", "CoffinOpened"));
		Assert.Equal("Page6", c.panel.currentPage);
		Assert.Single(c.inventory);
	}

	[Fact]
	public void EnteringScene41PlaysCutscene41aOnlyTheFirstTime()
	{
		c = Host.Start();
		c.StartCoroutine(c.TransitPage("Page0", "Page4"));
		c.StartCoroutine(c.Transit(GameObject.Find("Scene41"), true));
		// One second in, the two-second Cutscene41a is still running with the buttons hidden. By
		// three seconds it is over and the buttons are back.
		Host.Run(1);
		Assert.True(c.inCutscene);
		Assert.False(c.guiControl.menuInvButtonThere);
		Host.Run(2);
		Assert.False(c.inCutscene);
		Assert.True(c.guiControl.menuInvButtonThere);
		Assert.Equal(new[] { 214, 1 }, Values("ClipTime", "playedCutscene41a"));
		// The second entry finds playedCutscene41a at 1 and plays nothing.
		Assert.DoesNotContain("Cutscene41a", Log(() => Host.Enter(c, "Scene41")));
	}

	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void APage1SceneBringsTheButtonsBackUnlessACutsceneRuns(bool cutsceneRunning, bool shown)
	{
		c = Host.Start();
		c.StartCoroutine(c.TransitPage("Page0", "Page1"));
		// The buttons are hidden and the bubble moved away first, so the test sees what entering
		// Scene11 restores.
		c.guiControl.ActivateButtons(false, false);
		c.inCutscene = cutsceneRunning;
		c.bubblePos = new Vector3(0, -3, 0);
		Assert.DoesNotContain("plays", Log(() => Host.Enter(c, "Scene11")));
		Assert.Equal(shown, c.guiControl.menuButton.activeSelf && c.guiControl.menuInvButtonThere);
		Assert.Equal(c.bubbleStart, c.bubblePos);
	}
}
