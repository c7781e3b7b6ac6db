/*
 * Drives each feature of the game end to end. Each test makes a prefs file with Prefs, seeded with
 * raw tab-separated entries and a bank from Bank, then hands Run a script of commands and asserts
 * on the text screens it returns. The tests read screen 0 as the start and screen k as the result
 * of the k-th command. A command is either a button call written as Class.Method with arguments,
 * or a harness step such as show, wait or key. Calling Run again on the same prefs file checks
 * what the next start reads back, and reading the file checks what was saved.
 */
using System.IO;
using Xunit;
using static Start;

/// <summary>One test for each job of the game, driven through the start as a player would drive it.</summary>
public class JobTests
{
	/// <summary>
	/// Car 2 costs 1,000, more than the 700 in the bank, so the garage offers Buy with the lock
	/// shown and no Play, and the start writes that price back into prefs as a float entry.
	/// </summary>
	[Fact]
	public void Job01_GarageOpensOnTheSavedCar()
	{
		var prefs = Prefs("i\tChoseCarInt\t2", Bank(700));
		var screen = Run(prefs)[0];
		Assert.Contains("Bank: BANK: 700 ₺", screen);
		Assert.Contains("Price: 1,000\n", screen);
		Assert.Contains("Buy", Shown(screen));
		Assert.Contains("Lock", Shown(screen));
		Assert.DoesNotContain("Play", Shown(screen));
		Assert.Contains("f\tCar2\t1000", File.ReadAllText(prefs));
	}

	/// <summary>
	/// Starting on car 0, Geri wraps back to car 2 (1,000) and Ileri wraps forward to car 0, whose
	/// empty price and Play button mark it as owned. A second Ileri moves on to car 1 (500), and a
	/// fresh start opens on car 1 again.
	/// </summary>
	[Fact]
	public void Job02_BrowseCarsWrapsAndIsSaved()
	{
		var prefs = Prefs();
		var s = Run(prefs, "Modify.Geri", "Modify.Ileri", "Modify.Ileri");
		Assert.Contains("Price: 1,000\n", s[1]);
		Assert.Contains("Price: \n", s[2]);
		Assert.Contains("Play", Shown(s[2]));
		Assert.Contains("Price: 500\n", s[3]);
		Assert.Contains("Price: 500\n", Run(prefs)[0]);
	}

	/// <summary>
	/// Buying car 1 for 500 leaves 1,800 - 500 = 1,300 and swaps Lock for Play; buying car 2 for
	/// 1,000 then leaves 300.
	/// </summary>
	[Fact]
	public void Job03_BuyACar()
	{
		var prefs = Prefs(Bank(1800));
		var s = Run(prefs, "Modify.Ileri", "SelectCar.UnLockCar", "Modify.Ileri", "SelectCar.UnLockCar");
		Assert.Contains("BANK: 1,300 ₺", s[2]);
		Assert.Contains("Play", Shown(s[2]));
		Assert.DoesNotContain("Lock", Shown(s[2]));
		Assert.Contains("BANK: 300 ₺", s[4]);
		// With every car bought, the next start keeps them all unlocked.
		Assert.Contains("Play", Shown(Run(prefs)[0]));
	}

	/// <summary>
	/// Choosing SPOILER moves the camera to (2, 2, -5). Spoiler 1 costs 500, so the Modify
	/// UnLockCar call takes the bank from 600 to 100, shows the part at once and keeps it shown
	/// after a restart.
	/// </summary>
	[Fact]
	public void Job04_ModifyAPartBuyItAndKeepIt()
	{
		var prefs = Prefs(Bank(600));
		var s = Run(prefs, "Modify.SwitchPanel", "Modify.WhatIsChange SPOILER", "show Camera", "Modify.Ileri", "Modify.UnLockCar", "show Spoiler1");
		Assert.Contains("position (2.00, 2.00, -5.00)", s[3]);
		Assert.Contains("PartPrice: 500 ₺", s[4]);
		Assert.Contains("PartBuy", Shown(s[4]));
		Assert.Contains("BANK: 100 ₺", s[5]);
		Assert.DoesNotContain("PartLock", Shown(s[5]));
		Assert.Contains("Spoiler1: active True", s[6]);
		Assert.Contains("Spoiler1: active True", Run(prefs, "show Spoiler1")[1]);
	}

	/// <summary>
	/// Three presses give the wheel colliders 345 degrees about z and 0.05 of suspension, raise the
	/// body to 0.4, shrink the pivots to 0.9 and grow the rims to 1.2; the suspension is still 0.05
	/// on the next start.
	/// </summary>
	[Fact]
	public void Job05_DriveTypeChangesTheCarAtOnceAndIsKept()
	{
		var prefs = Prefs();
		var s = Run(prefs, "ModifyScript.ChangeDriveType", "ModifyScript.ChangeDriveType", "ModifyScript.ChangeDriveType",
			"show WheelCollider0", "show Body", "show Pivot0", "show Rim0");
		Assert.Contains("rotation (0.00, 0.00, 345.00)", s[4]);
		Assert.Contains("suspensionDistance 0.05", s[4]);
		Assert.Contains("position (0.00, 0.40, 0.00)", s[5]);
		Assert.Contains("scale (0.90, 0.90, 0.90)", s[6]);
		Assert.Contains("scale (1.20, 1.20, 1.20)", s[7]);
		Assert.Contains("suspensionDistance 0.05", Run(prefs, "show WheelCollider0")[1]);
	}

	/// <summary>
	/// Each switch shows its panel and hides the one before, and passing false to SwitchModifyPanel
	/// hides the modify panel again.
	/// </summary>
	[Fact]
	public void Job06_Panels()
	{
		var s = Run(Prefs(), "SelectCar.SwitchGaragePanel", "Modify.SwitchPanel", "Modify.SwitchModifyPanel false");
		Assert.Contains("GaragePanel", Shown(s[1]));
		Assert.DoesNotContain("MenuPanel", Shown(s[1]));
		Assert.Contains("ModifyPanel", Shown(s[2]));
		Assert.DoesNotContain("ModifyPanel", Shown(s[3]));
	}

	/// <summary>
	/// Play first drives the car off within the menu: at 1.8 s it is still there with a speed above
	/// 5, and by 2 s an AdMob interstitial has run and the drift scene is loaded.
	/// </summary>
	[Fact]
	public void Job07_PlayDrivesOffThenLoadsTheDriftSceneThroughAnAd()
	{
		var s = Run(Prefs(), "SelectCar.Play", "wait 1.8", "show Car0", "wait 0.2");
		Assert.Contains("== menu ==", s[2]);
		Assert.True(Number(s[3], "speed ") > 5);
		Assert.Contains("AdMob: interstitial shown", s[4]);
		Assert.Contains("== drift ==", s[4]);
	}

	/// <summary>
	/// With no bank entry in prefs the bank starts empty, so one rewarded video gives exactly
	/// 10,000.
	/// </summary>
	[Fact]
	public void Job08_RewardedVideoFillsTheBank()
	{
		Assert.Contains("BANK: 10,000 ₺", Run(Prefs(), "SelectCar.ShowRewardedAd")[1]);
	}

	[Fact]
	public void Job09_SettingsMenuInBothScenes()
	{
		var s = Run(Prefs(), "SelectCar.ShowSettingMenu", "LoadLevel.LL drift", "GameManager.ShowSettingMenu");
		Assert.Contains("Options menu shown", s[1]);
		Assert.Contains("Options menu shown", s[3]);
	}

	/// <summary>
	/// Commands after the program ends add no screen. The first run gives two screens for two
	/// commands. In the second, Escape leaves drift for the menu, a second Escape in the menu ends
	/// the program, and the last command adds nothing, giving five screens for five commands.
	/// </summary>
	[Fact]
	public void Job10_ExitAndEscapeEndTheProgram()
	{
		Assert.Equal(2, Run(Prefs(), "SelectCar.ExitGame", "SelectCar.ShowRewardedAd").Length);
		var s = Run(Prefs(), "SelectCar.Play", "wait 2.5", "key Escape", "key Escape", "SelectCar.ShowRewardedAd");
		Assert.Equal(5, s.Length);
		Assert.Contains("== menu ==", s[3]);
		Assert.Contains("== menu ==", s[4]);
		Assert.DoesNotContain("== drift ==", s[4]);
	}

	[Fact]
	public void Job11_LoadLevelLoadsTheNamedScene()
	{
		Assert.Contains("== drift ==", Run(Prefs(), "LoadLevel.LL drift")[1]);
	}

	/// <summary>
	/// The start connects to Play Games. With 300 in the bank the first submit sends 300, and the
	/// second sends nothing because the score has not risen.
	/// </summary>
	[Fact]
	public void Job12_Leaderboard()
	{
		var s = Run(Prefs(Bank(300)), "LeaderboardManager.ShowLeaderboard", "LeaderboardManager.SubmitScores", "LeaderboardManager.SubmitScores");
		Assert.Contains("Play Games: connected", s[0]);
		Assert.Contains("leaderboard leaderboard_drift_kings shown", s[1]);
		Assert.Contains("score 300 submitted", s[2]);
		Assert.DoesNotContain("submitted", s[3]);
	}

	/// <summary>
	/// Over one second the spotlight's y rotation grows by 20 degrees, to one decimal place. The
	/// cloud's pingpong value lies between 0.01 and 3, and its x equals that value minus 3, to two
	/// places. The menu music is still active after the drift scene loads.
	/// </summary>
	[Fact]
	public void Job13_MenuScenery()
	{
		var s = Run(Prefs(), "show Spotlight", "show Cloud", "wait 1", "show Spotlight", "show Cloud", "show Coin_Gold", "LoadLevel.LL drift", "show MenuMusic");
		Assert.Equal(20, Number(s[4], "rotation (0.00, ") - Number(s[1], "rotation (0.00, "), 1);
		Assert.InRange(Number(s[2], "Cycle: pingpong "), 0.01f, 3);
		Assert.Equal(-3 + Number(s[5], "Cycle: pingpong "), Number(s[5], "position ("), 2);
		Assert.Contains("sprite Coin_Gold", s[6]);
		Assert.Contains("MenuMusic: active True", s[8]);
	}

	/// <summary>
	/// Entering drift hides the banner, and Escape back to the menu shows a StartApp ad and the
	/// banner again. A rewarded AdMob video, once shown, is reported as loaded again.
	/// </summary>
	[Fact]
	public void Job14_AdManagerFollowsTheScenes()
	{
		var s = Run(Prefs(), "LoadLevel.LL drift", "key Escape", "AdManager.Reload", "AdManager.ShowAdmobRewardedVideoAd");
		Assert.Contains("banner hidden", s[1]);
		Assert.Contains("StartApp: ad shown", s[2]);
		Assert.Contains("banner shown", s[2]);
		Assert.Contains("== menu ==", s[2]);
		Assert.Contains("Reloaded Level", s[3]);
		Assert.Contains("AdMob: rewarded video shown", s[4]);
		Assert.Contains("AdMob: rewarded video loaded", s[4]);
	}

	/// <summary>
	/// With car 2 saved, the drift scene spawns a clone of it at (0, 0, 5), and the camera rig
	/// follows it from (0, 3, -5), 3 up and 10 behind. The AI manager holds one cloned AI car.
	/// </summary>
	[Fact]
	public void Job15_DriftSceneSpawnsTheChosenCarAndFollowsIt()
	{
		var s = Run(Prefs("i\tChoseCarInt\t2"), "LoadLevel.LL drift", "show Car2", "show CameraRig", "show AIManager");
		Assert.Contains("Car2(Clone): active True, position (0.00, 0.00, 5.00)", s[2]);
		Assert.Contains("target Car2(Clone)", s[3]);
		Assert.Contains("position (0.00, 3.00, -5.00)", s[3]);
		Assert.Contains("vehicles [AICar(Clone)]", s[4]);
	}

	/// <summary>
	/// Half steer gives a 17.5 degree wheel angle, so full lock is 35; gas and handbrake reach the
	/// car's inputs as given.
	/// </summary>
	[Fact]
	public void Job16_ControlsDriveTheCar()
	{
		var s = Run(Prefs(), "LoadLevel.LL drift", "GameManager.Gas 1", "GameManager.Steer 0.5", "GameManager.HandBrake 1", "show Car0");
		Assert.Contains("throttleInput 1, brakeInput 0, handbrakeInput 1", s[5]);
		Assert.Contains("steerAngle 17.5", s[5]);
		Assert.True(Number(s[5], "speed ") > 0);
	}

	/// <summary>
	/// With 100 in the bank, three seconds of gas and then a second at full steer score a drift,
	/// shown in yellow. After braking and four idle seconds the max score text still reads 100,
	/// while the saved maxScore gains the total; the 200 of headroom covers points scored after the
	/// total was read.
	/// </summary>
	[Fact]
	public void Job17_DriftScoresAndIsBanked()
	{
		var prefs = Prefs(Bank(100));
		var s = Run(prefs, "LoadLevel.LL drift", "GameManager.Gas 1", "wait 3", "GameManager.Steer 1", "wait 1", "show TotalScore",
			"GameManager.Steer 0", "GameManager.Gas 0", "GameManager.Fren 1", "wait 4");
		Assert.True(Number(s[5], "Drift Score: ") > 0);
		var total = Number(s[5], "TotalScore: ");
		Assert.Contains("m. drift", s[5]);
		Assert.Contains("color RGBA(1.000, 0.920, 0.016, 1.000)", s[6]);
		Assert.Contains("Max Score: 100m. drift", s[10]);
		Assert.InRange(Number(File.ReadAllText(prefs), "maxScore\t"), 100 + total, 100 + total + 200);
	}

	/// <summary>
	/// One second of full gas from rest reaches a shown speed of 7 to 9.
	/// </summary>
	[Fact]
	public void Job18_SpeedIsShown()
	{
		var s = Run(Prefs(), "LoadLevel.LL drift", "GameManager.Gas 1", "wait 1");
		Assert.InRange(Number(s[3], "Speed: "), 7, 9);
	}

	/// <summary>
	/// Mode 3 is the mouse orbit. Two zooms set its distance and both limits to 20, and the camera
	/// turns orthographic with size 10 and a near plane of 0.01.
	/// </summary>
	[Fact]
	public void Job19_CameraModesAndZoom()
	{
		var s = Run(Prefs(), "LoadLevel.LL drift", "GameManager.ChangeCameraMode 3", "GameManager.Zoom", "GameManager.Zoom", "show CameraRig", "show Camera");
		Assert.Contains("mode MouseOrbit", s[5]);
		Assert.Contains("mouseOrbit distance 20, min 20, max 20", s[5]);
		Assert.Contains("nearClipPlane 0.01, farClipPlane 1000, orthographicSize 10, orthographic True", s[6]);
	}

	/// <summary>
	/// Turning off smoke, music and AI cars deactivates their objects, and Home returns to the
	/// menu.
	/// </summary>
	[Fact]
	public void Job20_TogglesAndHome()
	{
		var s = Run(Prefs(), "LoadLevel.LL drift", "GameManager.Smoke false", "GameManager.Music false", "GameManager.ActiveAICars false",
			"GameManager.OpenSettings", "show Smoke", "show Music", "show AICar1", "GameManager.Home");
		Assert.Contains("SettingsPanel", Shown(s[5]));
		Assert.Contains("Smoke: active False", s[6]);
		Assert.Contains("Music: active False", s[7]);
		Assert.Contains("AICar1: active False", s[8]);
		Assert.Contains("== menu ==", s[9]);
	}

	/// <summary>
	/// AI cars start at full throttle, aimed at the object named Cube, with a positive steer input.
	/// </summary>
	[Fact]
	public void Job21_AICarsChaseTheCube()
	{
		var s = Run(Prefs(), "LoadLevel.LL drift", "show AICar1");
		Assert.Contains("throttleInput 1", s[2]);
		Assert.Contains("mainCarObj Cube", s[2]);
		Assert.True(Number(s[2], "steerInput ") > 0);
	}

	/// <summary>
	/// At the default frame rate the counter reads 60, labelled High and coloured green. At High,
	/// colour correction stays on, with no (off) after its name, while antialiasing and ambient
	/// occlusion are off.
	/// </summary>
	[Fact]
	public void Job22_FramesPerSecond()
	{
		var s = Run(Prefs(), "LoadLevel.LL drift", "wait 1", "show FPSText", "show Camera");
		Assert.Contains("FPSText: 60FPS (High)", s[2]);
		Assert.Contains("RGBA(0.000, 1.000, 0.000, 1.000)", s[3]);
		Assert.Contains("ColorCorrectionCurves:", s[4]);
		Assert.Contains("Antialiasing (off)", s[4]);
		Assert.Contains("ScreenSpaceAmbientOcclusion (off)", s[4]);
	}

	/// <summary>
	/// Full steer turns the cockpit wheel to 150 degrees about z.
	/// </summary>
	[Fact]
	public void Job23_SteeringWheelTurnsWithTheCar()
	{
		var s = Run(Prefs(), "LoadLevel.LL drift", "GameManager.Steer 1", "show CockpitWheel");
		Assert.Contains("rotation (0.00, 0.00, 150.00)", s[3]);
	}
}
