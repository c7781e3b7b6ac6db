/*
 * Checks the edge cases the jobs rest on: prices that override stale prefs, short banks,
 * wrap-around in both directions, drift scoring thresholds and resets, and each controller, camera
 * and quality mode. It also covers the order of ads, the network switch and commands the harness
 * cannot parse. Harness steps such as collide, leave, wheel, fps and network on or off stand in
 * for the player's device, with the same screen indexing as the job tests.
 */
using System.IO;
using Xunit;
using static Start;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	/// <summary>
	/// The prefs file says car 1 costs 300, but the garage shows and saves 500; with only 400, the
	/// buy leaves both the bank and the price unchanged.
	/// </summary>
	[Fact]
	public void CarPricesFollowTheRuleAndAShortBankBuysNothing()
	{
		var prefs = Prefs("f\tCar1\t300", Bank(400));
		var s = Run(prefs, "Modify.Ileri", "SelectCar.UnLockCar");
		Assert.Contains("Price: 500\n", s[1]);
		Assert.Contains("BANK: 400 ₺", s[2]);
		Assert.Contains("Price: 500\n", s[2]);
		Assert.Contains("f\tCar1\t500", File.ReadAllText(prefs));
	}

	/// <summary>
	/// Geri from hood 0 wraps to hood 2 at 1,000 and previews it on the car. Two Ileri presses wrap
	/// to the owned hood 0 and on to hood 1 at 500, which 400 cannot buy.
	/// </summary>
	[Fact]
	public void PartsWrapBothWaysAndAShortBankBuysNothing()
	{
		var s = Run(Prefs(Bank(400)), "Modify.SwitchPanel", "Modify.WhatIsChange HOOD", "Modify.Geri", "show Hood2",
			"Modify.Ileri", "Modify.Ileri", "Modify.UnLockCar");
		Assert.Contains("PartPrice: 1,000 ₺", s[3]);
		Assert.Contains("Hood2: active True", s[4]);
		Assert.Contains("PartPrice: \n", s[5]);
		Assert.Contains("BANK: 400 ₺", s[7]);
		Assert.Contains("PartPrice: 500 ₺", s[7]);
	}

	/// <summary>
	/// The next wheel is cloned onto the car at (-0.8, 0.3, 1.3), and the next decal shows as
	/// Car0Decal textured with Decal1. The next exhaust swaps the audio clip, COLOR shows the
	/// colour panel in place of the navigators, and SpoilerColorSwitch moves the camera to the
	/// spoiler spot (2, 2, -5).
	/// </summary>
	[Fact]
	public void EachPartKindSwitchesItsOwnThing()
	{
		var s = Run(Prefs(), "Modify.SwitchPanel", "Modify.WhatIsChange WHEEL", "Modify.Ileri", "show Wheel1(Clone)",
			"Modify.WhatIsChange DECAL", "Modify.Ileri", "Modify.WhatIsChange EXHAUST", "Modify.Ileri", "show Car0",
			"Modify.WhatIsChange COLOR", "Modify.SpoilerColorSwitch", "show Camera");
		Assert.Contains("position (-0.80, 0.30, 1.30)", s[4]);
		Assert.Contains("decalMaterial Car0Decal (Decal1)", s[9]);
		Assert.Contains("clip ExhaustSound1", s[9]);
		Assert.Contains("ColorPanel", Shown(s[10]));
		Assert.DoesNotContain("Navigators", Shown(s[10]));
		Assert.Contains("position (2.00, 2.00, -5.00)", s[12]);
	}

	/// <summary>
	/// With a locked car showing, the second Ileri lands on the 1,000 car rather than on a spoiler,
	/// and Spoiler1 stays hidden.
	/// </summary>
	[Fact]
	public void PartsOfALockedCarCannotBeChosen()
	{
		var s = Run(Prefs(), "Modify.SwitchPanel", "Modify.Ileri", "Modify.WhatIsChange SPOILER", "Modify.Ileri", "show Spoiler1");
		Assert.Contains("Price: 1,000\n", s[4]);
		Assert.Contains("Spoiler1: active False", s[5]);
	}

	/// <summary>
	/// The fourth press returns to 0.2 of suspension and no rotation, so drive types cycle through
	/// four states. Suspension part 1 costs 500 and sets 0.1 with 10 degrees about z.
	/// </summary>
	[Fact]
	public void DriveTypesCycleAndTheSuspensionPartSetsOne()
	{
		var s = Run(Prefs(), "ModifyScript.ChangeDriveType", "ModifyScript.ChangeDriveType", "ModifyScript.ChangeDriveType",
			"ModifyScript.ChangeDriveType", "show WheelCollider0", "Modify.SwitchPanel", "Modify.WhatIsChange SUSPENSION", "Modify.Ileri", "show WheelCollider1");
		Assert.Contains("suspensionDistance 0.2", s[5]);
		Assert.Contains("rotation (0.00, 0.00, 0.00)", s[5]);
		Assert.Contains("PartPrice: 500 ₺", s[8]);
		Assert.Contains("suspensionDistance 0.1", s[9]);
		Assert.Contains("rotation (0.00, 0.00, 10.00)", s[9]);
	}

	/// <summary>
	/// After only one second of gas, steering scores nothing and the total stays white, unlike the
	/// three seconds of gas in Job17.
	/// </summary>
	[Fact]
	public void SlipBelowTheThresholdScoresNothing()
	{
		var s = Run(Prefs(), "LoadLevel.LL drift", "GameManager.Gas 1", "wait 1", "GameManager.Steer 1", "show TotalScore");
		Assert.Contains("Drift Score: 0\n", s[4]);
		Assert.Contains("TotalScore: 0m. drift", s[4]);
		Assert.Contains("RGBA(1.000, 1.000, 1.000, 1.000)", s[5]);
	}

	/// <summary>
	/// A collision turns the text red and wipes the total. After the contact ends the total starts
	/// again, so it is at least 1 but no more than a quarter of the total on the collision screen,
	/// and the colour is yellow again.
	/// </summary>
	[Fact]
	public void AHitWipesTheTotalUntilTheContactEnds()
	{
		var s = Run(Prefs(), "LoadLevel.LL drift", "GameManager.Gas 1", "wait 3", "GameManager.Steer 1", "wait 1", "collide Car0", "show TotalScore",
			"leave Car0", "show TotalScore");
		Assert.Contains("RGBA(1.000, 0.000, 0.000, 1.000)", s[7]);
		Assert.InRange(Number(s[8], "TotalScore: "), 1, Number(s[6], "TotalScore: ") / 4);
		Assert.Contains("RGBA(1.000, 0.920, 0.016, 1.000)", s[9]);
	}

	/// <summary>
	/// The total is banked only after two idle seconds: at 1.5 s the MaxScore text is still empty,
	/// and half a second later it shows the max score.
	/// </summary>
	[Fact]
	public void TheTotalIsBankedOnlyAfterTheIdleSpell()
	{
		var prefs = Prefs(Bank(100));
		var s = Run(prefs, "LoadLevel.LL drift", "GameManager.Gas 1", "wait 3", "GameManager.Steer 1", "wait 1", "GameManager.Steer 0", "wait 1.5", "wait 0.5");
		Assert.Contains("MaxScore: \n", s[7]);
		Assert.Contains("MaxScore: Max Score: 100m. drift", s[8]);
		Assert.Contains("maxScore\t100\n", File.ReadAllText(prefs));
	}

	/// <summary>
	/// Mode 1 shows only Left and Right2 and applies full throttle by itself. Mode 2 shows no
	/// buttons (Shown gives one empty entry) and steers from the wheel step, 90 giving -0.5 even
	/// after a Steer 1 press. Mode 7 gives the same empty list, and mode 0 shows the full set.
	/// </summary>
	[Fact]
	public void ControllerModes()
	{
		var s = Run(Prefs(), "LoadLevel.LL drift", "GameManager.ChangeController 1", "show Car0", "GameManager.ChangeController 2",
			"wheel 90", "GameManager.Steer 1", "show Car0", "GameManager.ChangeController 7", "GameManager.ChangeController 1", "GameManager.ChangeController 0");
		Assert.Equal(new[] { "Left", "Right2" }, Shown(s[2]));
		Assert.Contains("throttleInput 1", s[3]);
		Assert.Equal(new[] { "" }, Shown(s[4]));
		Assert.Contains("steerInput -0.5, throttleInput 0,", s[7]);
		Assert.Equal(new[] { "" }, Shown(s[8]));
		Assert.Equal(new[] { "Left", "Right2" }, Shown(s[9]));
		Assert.Equal(new[] { "Gas", "Brake", "Right", "Left", "HandBrake" }, Shown(s[10]));
	}

	/// <summary>
	/// Mode 0 sets near 2.5 and far 37 on a perspective camera, mode 1 is SmoothFollow, and mode 2
	/// is LookAt with near 0.01 and far 1000. From there three zooms reach 30, and a fourth wraps
	/// to 10, which also becomes the car's viewDistance.
	/// </summary>
	[Fact]
	public void CameraModesAndTheZoomCycle()
	{
		var s = Run(Prefs(), "LoadLevel.LL drift", "GameManager.ChangeCameraMode 0", "show Camera", "GameManager.ChangeCameraMode 1", "show CameraRig",
			"GameManager.ChangeCameraMode 2", "show CameraRig", "show Camera",
			"GameManager.Zoom", "GameManager.Zoom", "GameManager.Zoom", "show CameraRig", "GameManager.Zoom", "show CameraRig", "show Car0");
		Assert.Contains("nearClipPlane 2.5, farClipPlane 37, orthographicSize 5, orthographic False", s[3]);
		Assert.Contains("mode SmoothFollow", s[5]);
		Assert.Contains("mode LookAt", s[7]);
		Assert.Contains("nearClipPlane 0.01, farClipPlane 1000", s[8]);
		Assert.Contains("distance 30, min 30, max 30", s[12]);
		Assert.Contains("distance 10, min 10, max 10", s[14]);
		Assert.Contains("viewDistance 10,", s[15]);
	}

	/// <summary>
	/// At 15 fps the counter is red and at 25 yellow. Quality 2 is labelled Medium and turns off
	/// colour correction and vignette; quality 5 is labelled Ultra, with antialiasing and ambient
	/// occlusion off.
	/// </summary>
	[Fact]
	public void FrameRateColoursAndQualityLevels()
	{
		var s = Run(Prefs(), "LoadLevel.LL drift", "fps 15", "wait 1", "show FPSText", "fps 25", "wait 1", "show FPSText",
			"Options.SetQuality 2", "show Camera", "Options.SetQuality 5", "show Camera");
		Assert.Contains("FPSText: 15FPS (High)", s[3]);
		Assert.Contains("RGBA(1.000, 0.000, 0.000, 1.000)", s[4]);
		Assert.Contains("RGBA(1.000, 0.920, 0.016, 1.000)", s[7]);
		Assert.Contains("FPSText: 25FPS (Medium)", s[8]);
		Assert.Contains("ColorCorrectionCurves (off)", s[9]);
		Assert.Contains("VignetteAndChromaticAberration (off)", s[9]);
		Assert.Contains("FPSText: 25FPS (Ultra)", s[10]);
		Assert.Contains("Antialiasing (off)", s[11]);
		Assert.Contains("ScreenSpaceAmbientOcclusion (off)", s[11]);
	}

	/// <summary>
	/// AdCircle rotates through AdMob, StartApp and Unity Ads and back to AdMob, and the direct
	/// call shows a Unity video and loads drift. With the network off, Play still reaches drift
	/// after two seconds with no ad shown.
	/// </summary>
	[Fact]
	public void AdOrder()
	{
		var s = Run(Prefs(), "AdManager.AdCircle", "AdManager.AdCircle", "AdManager.AdCircle", "AdManager.AdCircle", "AdManager.AdmobAndUnityAds drift 1 true");
		Assert.Contains("AdMob: interstitial shown", s[1]);
		Assert.Contains("StartApp: ad shown", s[2]);
		Assert.Contains("Unity Ads: video ad shown", s[3]);
		Assert.Contains("AdMob: interstitial shown", s[4]);
		Assert.Contains("Unity Ads: video ad shown", s[5]);
		Assert.Contains("== drift ==", s[5]);
		s = Run(Prefs(), "network off", "SelectCar.Play", "wait 2");
		Assert.Contains("== drift ==", s[3]);
		Assert.DoesNotContain(" shown", s[3]);
	}

	/// <summary>
	/// With the network off the menu makes no Play Games call at all. Once it is back on, the first
	/// submit sends the bank's 300, and after a 10,000 reward the next sends 10,300.
	/// </summary>
	[Fact]
	public void LeaderboardNeedsTheConnectionAndARise()
	{
		var s = Run(Prefs(Bank(300)), "network off", "LoadLevel.LL menu", "LeaderboardManager.ShowLeaderboard", "LeaderboardManager.SubmitScores",
			"network on", "LoadLevel.LL menu", "LeaderboardManager.SubmitScores", "SelectCar.ShowRewardedAd", "LeaderboardManager.SubmitScores");
		Assert.DoesNotContain("Play Games", s[3] + s[4]);
		Assert.Contains("score 300 submitted", s[7]);
		Assert.Contains("score 10300 submitted", s[9]);
	}

	/// <summary>
	/// An unknown method, class or object, an unreadable wait, an unknown command and a missing
	/// argument each still give a screen, eight for seven commands, and the last command still pays
	/// the reward.
	/// </summary>
	[Fact]
	public void MistypedCommandsLeaveTheGameRunning()
	{
		var s = Run(Prefs(), "Modify.Nothing", "Nothing.Ileri", "show Nothing", "wait soon", "fly", "Modify.WhatIsChange", "SelectCar.ShowRewardedAd");
		Assert.Equal(8, s.Length);
		Assert.Contains("BANK: 10,000 ₺", s[7]);
	}
}
