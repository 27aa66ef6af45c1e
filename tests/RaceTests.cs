/*
 * Jobs 6 and 13 through a track scene: the race start and the in-race buttons; then the rules
 * they rest on.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RaceTests
	{
		/// <summary>Starts the game on the menu, as the player does, then starts a race on the level.</summary>
		internal static void StartRace(int level)
		{
			Game.Fresh(0);
			Game.Load(level);
			Game.Click("InGameManager.StartRace");
			// Five seconds covers the countdown, which ends about 4.5 seconds after the click.
			Game.Wait(5);
		}

		[Fact]
		public void RaceStartsAfterTheReadyScreenAndCountdown()
		{
			Game.Fresh(1);
			Assert.Equal("ReadyScreen", Game.Screens());
			// Before the start, the scene shows the intro camera view.
			Assert.True(Globals.introCameraView);
			Game.Click("InGameManager.StartRace");
			Game.Wait(2);
			Assert.Equal("InGameScreen", Game.Screens());
			Transform camObj = GameObject.Find("CameraObj").transform;
			// Once racing, the camera object is back at its local origin with its intro animation
			// stopped. The countdown clip was the last one played.
			Assert.Equal(Vector3.zero, camObj.localPosition);
			Assert.False(camObj.GetComponent<Animation>().isPlaying);
			Assert.Equal("countdown", GameObject.Find("SoundEffects").GetComponent<AudioSource>().LastOneShot.name);
			Assert.True(Game.Find<MCar>().engineThrottleSource.isPlaying);
			// The engine sound runs during the countdown, but the race is only on after a further
			// 2.5 seconds.
			Assert.False(Globals.raceIsOn);
			Game.Wait(2.5f);
			Assert.True(Globals.raceIsOn);
		}

		[Fact]
		public void PauseStopsTimeAndShowsThePanel()
		{
			StartRace(1);
			Game.Click("InGameManager.TogglePause");
			Assert.True(Globals.paused());
			Assert.Equal(0, Time.timeScale);
			Assert.True(GameObject.Find("PausePanel"));
			// With time scale 0, Time.time stays still through a wait.
			float t = Time.time;
			Game.Wait(1);
			Assert.Equal(t, Time.time);
			Game.Click("InGameManager.TogglePause");
			Assert.False(Globals.paused());
			Assert.Equal(1, Time.timeScale);
			Assert.False(GameObject.Find("PausePanel"));
		}

		[Fact]
		public void MusicButtonMutesTheSongAndTheHudFollows()
		{
			StartRace(1);
			Game.Click("InGameManager.ToggleMusic");
			// The music button moves the song volume between 0 and 0.5, and the HUD text follows
			// it.
			Assert.Equal(0, GameObject.Find("Song(Clone)").GetComponent<AudioSource>().volume);
			Assert.Equal("Music: Off", GameObject.Find("musicText").GetComponent<UnityEngine.UI.Text>().text);
			Game.Click("InGameManager.ToggleMusic");
			Assert.Equal(0.5f, GameObject.Find("Song(Clone)").GetComponent<AudioSource>().volume);
			Assert.Equal("Music: On", GameObject.Find("musicText").GetComponent<UnityEngine.UI.Text>().text);
		}

		[Fact]
		public void RestartReloadsTheTrackWithAnInterstitialOnlyAfterALoss()
		{
			int shown = 0;
			// Counts interstitials through the agent's event. The finally block unhooks the
			// counter so no other test's ads are counted.
			System.Action count = () => shown++;
			AdmobAdAgent.OnPresentScreenInterstitial += count;
			try
			{
				StartRace(1);
				MCar player = Game.Find<MCar>();
				// Restarting mid-race shows no ad. It destroys the player car and reopens the
				// ready screen after a frame.
				Game.Click("InGameManager.RestartRace");
				Assert.Equal(0, shown);
				Game.Wait(0.1f);
				Assert.False(player);
				Assert.Equal("ReadyScreen", Game.Screens());

				StartRace(1);
				RaceData race = Game.Find<RaceData>();
				// Each loop runs one more waypoint than all the laps hold, so the AI car in slot 1
				// finishes first. The player finishing after it loses.
				for (int i = 0; i <= race.waypoints.Length * Globals.numberOfLaps; i++) race.players[1].pData.nextWaypoint();
				Game.Wait(0.1f);
				for (int i = 0; i <= race.waypoints.Length * Globals.numberOfLaps; i++) race.players[0].pData.nextWaypoint();
				Game.Wait(2);
				Assert.Equal("RaceLostScreen", Game.Screens());
				Game.Click("InGameManager.RestartRace");
				// Restarting after a loss shows one interstitial and has the next one loaded.
				Assert.Equal(1, shown);
				Assert.True(AdmobAd.Instance().InterstitialLoaded);
				Assert.False(Globals.raceIsOn);
			}
			finally { AdmobAdAgent.OnPresentScreenInterstitial -= count; }
		}
	}
}
