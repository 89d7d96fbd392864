/*
 * Drives the menus through the host: boot and loading, back navigation and the quit dialog, a
 * dialog holding an object, the volume sliders, credits and instructions, sign-in and
 * leaderboards, and the tester reward fetched over HTTP. Most tests act by tapping named buttons
 * or pressing back, then read the screen as text from host.Describe. Several boot a second time in
 * the same data folder to check what was saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Issue 3's jobs: boot, navigation, options, credits and instructions, sign-in, tester rewards.
public class MenuTests : HostTest
{
	[Fact]
	public void BootShowsLoadingThenLocalizedMainMenuAndKeepsTheDefaultBall()
	{
		host = new Host();
		float progress = -1;
		// The callback checks the loading screen's description during boot, and progress becomes 1
		// only if it ever read "Progress: 1".
		host.Boot(() => { if(host.Describe("LoadingScreen").Contains("Progress: 1")) progress = 1; });
		string menu = host.Describe();
		Assert.Equal(1, progress);
		Assert.StartsWith("== MainMenuView ==", menu);
		Assert.DoesNotContain("LoadingScreen", menu);
		Assert.DoesNotContain("*str_", menu);
		BallItemData ball = ItemManager.instance.GetSelectedBall();
		// A new save holds a single item, the default ball.
		Assert.Single(SaveLoadManager.instance.inventory);
		// Quitting writes the save file into the data folder that HostTest set up.
		Application.Quit();
		Assert.True(File.Exists(Path.Combine(folder, SaveLoad.SAVE_LOAD_FILENAME)));

		// The second boot uses the same folder, so it keeps the same generated ball and adds no
		// other item.
		Boot();
		Assert.Equal(ball.generatedID, ItemManager.instance.GetSelectedBall().generatedID);
		Assert.Single(SaveLoadManager.instance.inventory);
	}

	[Fact]
	public void BackOnTheMainMenuAsksToQuitAndYesQuitsSaving()
	{
		Boot();
		// Each entry is a button name, followed by ':' and the view's name when the two differ:
		// "Cabinets:CabinetSelect" taps Cabinets and expects "== CabinetSelectView ==", while
		// "Options" expects OptionsView.
		foreach(string screen in new[] { "Options", "Cabinets:CabinetSelect", "Modes:ModeSelect", "Layouts:LayoutSelect", "Balls:BallSelect", "Inventory", "Store" })
		{
			Tap(screen.Split(':')[0]);
			Assert.StartsWith("== " + screen.Split(':').Last() + "View ==", host.Describe());
			host.Back();
			Assert.StartsWith("== MainMenuView ==", host.Describe());
		}

		// Pressing back on the main menu opens a Yes/No dialog rather than quitting.
		host.Back();
		string dialog = host.Describe();
		Assert.Contains("[OK] Yes", dialog);
		Assert.Contains("[Cancel] No", dialog);
		Tap("Cancel");
		Assert.DoesNotContain("DialogView", host.Describe());
		Assert.False(host.quit);

		// A distinctive currency value shows after the reboot that quitting through the dialog
		// saved it.
		SaveLoadManager.instance.currency = 4321;
		host.Back();
		Tap("OK");
		Assert.True(host.quit);
		Boot();
		Assert.Equal(4321, SaveLoadManager.instance.currency);
	}

	[Fact]
	public void ADialogHoldsAnObjectPassedOverUntilItCloses()
	{
		Boot();
		Transform play = EngineHost.AllObjects.First(o => o.name == "Play").transform, parent = play.parent;
		// The Play button is handed to the dialog, which reparents it under itself while open;
		// pressing back closes the dialog and returns the button to its old parent.
		ConfirmDialogModel.instance.ShowScreen(false, play);
		host.Wait(1);
		Assert.True(ConfirmDialogModel.instance._isActive);
		Assert.Same(ConfirmDialogModel.instance.transform, play.parent);
		host.Back();
		Assert.Same(parent, play.parent);
	}

	[Fact]
	public void VolumeSlidersSetTheAudioAndAreKeptAcrossARestart()
	{
		Boot();
		Tap("Options");
		Assert.True(host.Slide("MusicVolume", 0.25f));
		Assert.True(host.Slide("SoundVolume", 0.5f));
		// The sound slider's 0.5 reaches the first sound-effect handler's base volume.
		Assert.Equal(0.5f, Build.Get<AudioHandler[]>(AudioManager.instance, "_sfxHandlers")[0].baseNormalizedVolume);

		// The values set above must come back after a fresh boot in the same data folder.
		Boot();
		Tap("Options");
		Assert.Contains("MusicVolume: 0.25", host.Describe());
		Assert.Contains("SoundVolume: 0.5", host.Describe());
	}

	[Fact]
	public void CreditsShowTheCreditsTextAndInstructionsTheDefaultBall()
	{
		Boot();
		Tap("Options", "Credits");
		Assert.Contains("Thanks for playing!", host.Describe());
		host.Back();
		Tap("Instructions");
		// The instructions show the localized name of the default ball.
		string ballName = LocalizationManager.GetLocalizedString(ItemManager.instance.GetDefaultBall().stringNameID);
		Assert.Contains(ballName, host.Describe());
	}

	[Fact]
	public void SignInTogglesTheLabelAndTheBoardsShowWhatWasReported()
	{
		Boot();
		Tap("Social");
		Assert.Contains("[SignIn] Sign In", host.Describe());
		Tap("SignIn");
		Assert.Contains("[SignIn] Sign Out", host.Describe());

		SocialPlatforms.instance.ReportScore(42, "lb_total_score");
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		// The captured console output must hold the reported score, and the finally block restores
		// Console.Out even if a tap fails.
		try { Tap("Leaderboards", "Achievements"); }
		finally { Console.SetOut(console); }
		Assert.Contains("lb_total_score", output.ToString());
		Assert.Contains("42", output.ToString());

		Tap("SignIn");
		Assert.Contains("[SignIn] Sign In", host.Describe());
	}

	[Theory]
	[InlineData("LocalPlayer,Someone", true)]
	[InlineData("Someone", false)]
	[InlineData(null, false)]
	public void TesterBallIsGivenOnceToAListedPlayer(string testers, bool rewarded)
	{
		using var server = new HttpListener();
		// Binding a TcpListener to port 0 gets a free port; it is released at once so that the
		// HttpListener can take it.
		var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint) probe.LocalEndpoint).Port;
		probe.Stop();
		server.Prefixes.Add($"http://127.0.0.1:{port}/");
		server.Start();
		// Points every WWW request at this server, replacing the closed port that HostTest set.
		Environment.SetEnvironmentVariable("WWW_HOST", $"127.0.0.1:{port}");
		new Thread(() =>
		{
			while(server.IsListening)
				try
				{
					HttpListenerContext context = server.GetContext();
					// The body is the list reversed and then Base64-encoded; with no list the
					// server answers 404 with an empty body.
					byte[] body = testers == null ? new byte[0] : Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(new string(testers.Reverse().ToArray()))));
					context.Response.StatusCode = testers == null ? 404 : 200;
					context.Response.OutputStream.Write(body);
					context.Response.Close();
				}
				catch(Exception) { return; }
		}) { IsBackground = true }.Start();

		// Two boots in the same folder: a listed player gets the tester ball and the award view
		// only in the first, and still holds exactly one such ball in the second; SaveData carries
		// the reward over.
		for(int run = 0; run < 2; run++)
		{
			Boot();
			Tap("Social", "SignIn");
			int testerBalls = SaveLoadManager.instance.inventory.Count(i => i.itemId == "ball_tester");
			Assert.Equal(rewarded ? 1 : 0, testerBalls);
			Assert.Equal(rewarded && run == 0, host.Describe().Contains("AwardView"));
			SaveLoadManager.instance.SaveData();
		}
	}
}
