/*
 * Jobs 1 to 5, 16 and 17 through the menu scene: menu flow, skin choice and unlock, level choice,
 * scene loading, banner and interstitial ads, the fly-through camera; then the rules they rest on.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		/// <summary>
		/// Starts from a fresh menu and waits 1.2 seconds for the transition into vehicle select to
		/// finish.
		/// </summary>
		static void OpenVehicleSelect()
		{
			Game.Fresh(0);
			Game.Click("MenuManager.ShowVehicleSelect");
			Game.Wait(1.2f);
		}

		/// <summary>
		/// GameObject.Find skips inactive objects, so this is true only while the unlock button is
		/// active.
		/// </summary>
		static bool UnlockShown() { return GameObject.Find("UnlockButton") != null; }

		[Fact]
		public void MenuFlowGoesThroughTheTransitionAndKeepsOneSong()
		{
			Game.Fresh(0);
			// Game.Screens joins the names of the active screens with commas. Contains therefore
			// checks for the transition among the screens shown at the same time.
			Assert.Equal("StartScreen", Game.Screens());
			Game.Click("MenuManager.ShowVehicleSelect");
			Assert.Contains("TransitionScreen", Game.Screens());
			Game.Wait(2);
			Assert.Equal("VehicleSelectScreen", Game.Screens());
			Game.Click("MenuManager.ShowLevelSelect");
			Game.Wait(2);
			Assert.Equal("LevelSelectScreen", Game.Screens());

			// Going to a track and back must not add a second song object. Exactly one may exist,
			// and it must be playing.
			Game.Load(1);
			Game.Load(0);
			int songs = 0;
			foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>())
				if (a.name == "Song(Clone)") { songs++; Assert.True(a.isPlaying); }
			Assert.Equal(1, songs);
		}

		[Fact]
		public void SkinChoiceWrapsShowsAndSavesUnlockedSkins()
		{
			OpenVehicleSelect();
			Assert.True(GameObject.Find("ShowroomCamera").GetComponent<Camera>().enabled);
			Assert.Equal("Enter", GameObject.Find("ShowroomCar").GetComponent<Animator>().State);
			Assert.False(AdmobAd.Instance().BannerShown);

			// Skins 0 and 1 show no unlock button, while 2 and 3 do. Next from 0 gives 1.
			Game.Click("VehicleSelectScreen.NextTexture");
			Assert.Same(Example.Scenes.Skins.Skins[1].Texture2D, Example.Scenes.CarMaterial.mainTexture);
			Assert.False(UnlockShown());
			Game.Click("VehicleSelectScreen.PreviousTexture");
			// Previous twice from 1 goes to 0 and then wraps to 3, the last skin. Next twice from
			// 3 wraps through 0 to 1.
			Game.Click("VehicleSelectScreen.PreviousTexture");
			Assert.Same(Example.Scenes.Skins.Skins[3].Texture2D, Example.Scenes.CarMaterial.mainTexture);
			Assert.True(UnlockShown());
			Game.Click("VehicleSelectScreen.NextTexture");
			Game.Click("VehicleSelectScreen.NextTexture");
			Assert.Same(Example.Scenes.Skins.Skins[1].Texture2D, Example.Scenes.CarMaterial.mainTexture);

			Game.Click("MenuManager.ShowLevelSelect");
			Game.Wait(2);
			// Leaving on the unlocked skin 1 saves its index and turns the showroom camera off.
			Assert.Equal(1, PlayerPrefs.GetInt("skin-index", -1));
			Assert.False(GameObject.Find("ShowroomCamera").GetComponent<Camera>().enabled);
		}

		[Fact]
		public void LeavingOnALockedSkinSavesNothingAndPutsTheSkinBack()
		{
			OpenVehicleSelect();
			Game.Click("VehicleSelectScreen.NextTexture");
			Game.Click("VehicleSelectScreen.NextTexture");
			Assert.Same(Example.Scenes.Skins.Skins[2].Texture2D, Example.Scenes.CarMaterial.mainTexture);
			Game.Click("MenuManager.ShowLevelSelect");
			Game.Wait(2);
			// Skin 2 is locked, so nothing is saved. With no saved index, the car is put back to
			// skin 0.
			Assert.False(PlayerPrefs.HasKey("skin-index"));
			Assert.Same(Example.Scenes.Skins.Skins[0].Texture2D, Example.Scenes.CarMaterial.mainTexture);

			// Back on the screen, the next skin follows the one put back; later the skin saved last is put back.
			Game.Click("MenuManager.ShowVehicleSelect");
			Game.Wait(2);
			Game.Click("VehicleSelectScreen.NextTexture");
			Assert.Same(Example.Scenes.Skins.Skins[1].Texture2D, Example.Scenes.CarMaterial.mainTexture);
			Game.Click("MenuManager.ShowLevelSelect");
			Game.Wait(2);
			Game.Click("MenuManager.ShowVehicleSelect");
			Game.Wait(2);
			// Next from the saved skin 1 gives the locked skin 2. Leaving keeps the saved 1 and
			// puts skin 1 back on the car.
			Game.Click("VehicleSelectScreen.NextTexture");
			Game.Click("MenuManager.ShowLevelSelect");
			Game.Wait(2);
			Assert.Equal(1, PlayerPrefs.GetInt("skin-index"));
			Assert.Same(Example.Scenes.Skins.Skins[1].Texture2D, Example.Scenes.CarMaterial.mainTexture);
		}

		[Fact]
		public void AWatchedAdUnlocksTheShownSkin()
		{
			OpenVehicleSelect();
			Game.Click("VehicleSelectScreen.NextTexture");
			Game.Click("VehicleSelectScreen.NextTexture");
			Assert.True(UnlockShown());
			// With the ad result left as it is, the click unlocks skin 2 and hides the button.
			// Leaving then saves index 2.
			Game.Click("VehicleSelectScreen.UnlockTexture");
			Assert.False(Example.Scenes.Skins.Skins[2].Locked);
			Assert.False(UnlockShown());
			Game.Click("MenuManager.ShowLevelSelect");
			Game.Wait(2);
			Assert.Equal(2, PlayerPrefs.GetInt("skin-index"));
		}

		[Fact]
		public void SkippedFailedOrOtherScreensAdsUnlockNothing()
		{
			OpenVehicleSelect();
			Game.Click("VehicleSelectScreen.NextTexture");
			Game.Click("VehicleSelectScreen.NextTexture");
			// Skipped and failed results must not unlock the skin. A finished ad shown for the
			// start screen, whose private field Game.Get reads, must not unlock it either.
			Advertisement.Result = ShowResult.Skipped;
			Game.Click("VehicleSelectScreen.UnlockTexture");
			Advertisement.Result = ShowResult.Failed;
			Game.Click("VehicleSelectScreen.UnlockTexture");
			Advertisement.Result = ShowResult.Finished;
			AdvertManager.Instance.ShowUnityAdvertisement(Game.Get<StartScreen>(Game.Find<MenuManager>(), "_startScreen"), "rewardedVideo");
			Assert.True(Example.Scenes.Skins.Skins[2].Locked);
			Assert.True(UnlockShown());
		}

		[Fact]
		public void OnlyUnlockedLevelsCanBeChosenAndTheTrackLoads()
		{
			Game.Fresh(0);
			Game.Click("MenuManager.ShowLevelSelect");
			Game.Wait(1.2f);
			// A fresh game stores max 1, so only the first of the three level buttons can be
			// pressed.
			Assert.Equal(1, PlayerPrefs.GetInt("max"));
			Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(Game.Find<LevelSelectScreen>().GetComponentsInChildren<Button>(), b => b.interactable));
			// Level 2 is above max, so the click changes nothing: scene 0 stays loaded and the
			// level stays 1.
			Game.Click("LevelSelectScreen.SelectLevel", 2);
			Game.Wait(2);
			Assert.Equal(0, Application.loadedLevel);
			Assert.Equal("LevelSelectScreen", Game.Screens());
			Assert.Equal(1, Globals.level);

			PlayerPrefs.SetInt("max", 3);
			// Once max is 3, the choice takes effect at once. The track scene is loaded after the
			// wait, and its ready screen shows.
			Game.Click("LevelSelectScreen.SelectLevel", 3);
			Assert.Equal(3, Globals.level);
			Game.Wait(3);
			Assert.Equal(3, Application.loadedLevel);
			Assert.Equal("ReadyScreen", Game.Screens());
		}

		[Fact]
		public void TheLoadingScreenPicksTheMenuOrTheTrack()
		{
			Game.Fresh(1);
			// Both buttons pass through a loading screen, hence the 3 second waits. Next track
			// from scene 1 loads scene 2, and the main menu loads scene 0 at its start screen.
			Game.Click("InGameManager.NextTrack");
			Game.Wait(3);
			Assert.Equal(2, Application.loadedLevel);
			Game.Click("InGameManager.MainMenu");
			Game.Wait(3);
			Assert.Equal(0, Application.loadedLevel);
			Assert.Equal("StartScreen", Game.Screens());
		}

		[Fact]
		public void BannerShowsAndFailedOrDismissedAdsLoadAgain()
		{
			Game.Fresh(0);
			// One failing load is queued. The count dropping to 0 while the banner shows means the
			// load was retried.
			AdmobAd.FailingLoads = 1;
			Game.Click("MenuManager.ShowLevelSelect");
			Game.Wait(1.2f);
			Assert.True(AdmobAd.Instance().BannerShown);
			Assert.Equal(0, AdmobAd.FailingLoads);

			AdmobAd.FailingLoads = 1;
			AdmobAd.Instance().LoadInterstitialAd(true);
			Assert.True(AdmobAd.Instance().InterstitialLoaded);
			// Showing the interstitial uses it up, and a new one is expected to be loaded straight
			// away.
			AdvertManager.Instance.ShowAdmobInterstitial();
			Assert.True(AdmobAd.Instance().InterstitialLoaded);

			Game.Load(1);
			Game.Load(0);
			Game.Wait(0.1f);
			// After a round trip through a track, only one listener may remain.
			Assert.Single(Object.FindObjectsOfType<AdmobAdListener>());
		}

		[Fact]
		public void TheMenuCameraFliesRoundThePathAndLoops()
		{
			Game.Fresh(0);
			Transform cam = Game.Find<FlyCam>().transform;
			Vector3 start = cam.position;
			int last = 0, laps = 0;
			// Runs at most 3600 frames of 1/60 second, a minute of play, or until two laps are
			// done. A drop in the private waypoint index marks a wrap back to the start.
			for (int i = 0; i < 60 * 60 && laps < 2; i++)
			{
				Game.Wait(1f / 60f);
				int wp = Game.Get<int>(Game.Find<FlyCam>(), "currentWaypoint");
				if (wp < last) laps++;
				last = wp;
			}
			Assert.Equal(2, laps);
			Assert.True(Vector3.Distance(start, cam.position) > 1);
		}
	}
}
