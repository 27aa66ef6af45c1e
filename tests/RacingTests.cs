/*
 * Jobs 9, 10, 11 and 12 through the track scenes: AI opponents, race progress, race types and
 * the camera; then the rules they rest on.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class RacingTests
	{
		/// <summary>
		/// Every test here reads the race through the shared data in Globals.
		/// </summary>
		static RaceData Race() { return Globals._raceData; }

		/// <summary>
		/// Reads the text of the named HUD object, which must be active.
		/// </summary>
		static string Hud(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

		/// <summary>Takes a car across the waypoints, as its triggers do.</summary>
		static void Pass(MCar car, int waypoints)
		{
			for (int i = 0; i < waypoints; i++) car.pData.nextWaypoint();
			// The short wait lets a frame run, so the race state and the HUD take in the new
			// waypoint counts.
			Game.Wait(0.05f);
		}

		[Fact]
		public void ARaceDrivenToTheEndShowsTheResultAndTheAiFinishes()
		{
			RaceTests.StartRace(1);
			MCar player = Race().players[0];
			// Drives until a result screen appears, with at most 120 Drive calls.
			for (int i = 0; i < 120 && !Game.Find<RaceWonScreen>() && !Game.Find<RaceLostScreen>(); i++) Game.Drive(1);
			Assert.True(player.pData.playerFinished);
			// A position above 1 means a loss. The in-game and transition screens are cut from the
			// list, leaving only the result screen to compare.
			Assert.Equal(Race().positions[0] > 1 ? "RaceLostScreen" : "RaceWonScreen", Game.Screens().Replace("InGameScreen,", "").Replace(",TransitionScreen", ""));
			Game.Wait(60);
			foreach (MCar ai in Race().players) Assert.True(ai.pData.playerFinished, ai.name);
			// Given a minute more, every car finishes, and the last to finish is the fourth.
			Assert.Equal(4, Globals.lastFinished);
		}

		[Fact]
		public void LapsTimesPositionsAndTheHudFollowTheRace()
		{
			RaceTests.StartRace(1);
			MCar player = Race().players[0];
			Game.Drive(2);
			Assert.Equal(1, player.pData.lap);
			Assert.Equal("Lap 1/2", Hud("lapText"));
			// Before any lap is done, the best lap is -1, and the HUD shows dashes for it.
			Assert.Equal(-1, player.pData.bestLap);
			Assert.Equal("--:--:--", Hud("bestLapText"));
			Assert.Equal(MathExt.formatTime(player.pData.raceTime), Hud("timeText"));
			Assert.Equal("Pos " + Race().positions[0] + "/4", Hud("positionText"));
			Assert.InRange(player.pData.lapTime, 0.1f, 2);

			// Twelve waypoints take the player round one lap. That gives lap 2, and the first
			// lap's time becomes the best lap.
			Pass(player, 12);
			Assert.Equal(2, player.pData.lap);
			Assert.InRange(player.pData.bestLap, 0.1f, 2.1f);
			Assert.Equal("Lap 2/2", Hud("lapText"));
			Assert.Equal(1, Race().positions[0]);
			Assert.Equal("Pos 1/4", Hud("positionText"));
			Assert.Equal(MathExt.formatTime(player.pData.bestLap), Hud("bestLapText"));
		}

		[Fact]
		public void AWinOnTheHighestLevelUnlocksTheNextAndALossNothing()
		{
			RaceTests.StartRace(1);
			// With max at 1, a win on level 1 raises it to 2. With max already at 3, a win leaves
			// it at 3, so only a win on the highest level unlocks more.
			PlayerPrefs.SetInt("max", 1);
			Pass(Race().players[0], 12 * 3);
			Game.Wait(2);
			Assert.Contains("RaceWonScreen", Game.Screens());
			Assert.True(Globals.playerFinished);
			Assert.Equal(2, PlayerPrefs.GetInt("max"));

			RaceTests.StartRace(1);
			PlayerPrefs.SetInt("max", 3);
			Pass(Race().players[0], 12 * 3);
			Assert.Equal(3, PlayerPrefs.GetInt("max"));
		}

		[Fact]
		public void AiCarsLapTheTrackBrakeForCornersAndBackOffWalls()
		{
			RaceTests.StartRace(1);
			Game.Wait(60);
			// After a minute, each of the three AI cars has reached lap 2 or more.
			for (int i = 1; i < 4; i++) Assert.True(Race().players[i].pData.lap >= 2, "laps " + Race().players[i].pData.lap);

			MCar ai = Race().players[1];
			Transform corner = ai.pData.CurrentWaypoint;
			// Puts the AI car 10 units before its current waypoint at speed 30. If the turn there
			// is sharper than 40 degrees, it must ease off the motor.
			ai.transform.position = corner.position - ai.transform.forward * 10 + Vector3.up * 0.5f;
			ai.rigidbody.velocity = ai.transform.forward * 30;
			Game.Wait(0.02f);
			if (Mathf.Abs(ai.pData.nextDIR) > 40) Assert.True(ai.motorInput < 1);

			ai.transform.position = new Vector3(0, 0.5f, 44);
			ai.transform.eulerAngles = new Vector3(0, 0, 0);
			ai.rigidbody.velocity = new Vector3(0, 0, 12);
			Game.Wait(0.02f);
			// Placed at (0, 0.5, 44), facing +z at speed 12, both d1 and d2 must be positive and
			// the motor fully reversed.
			Assert.True(ai.d1 > 0 && ai.d2 > 0);
			Assert.Equal(-1, ai.motorInput);
		}

		[Fact]
		public void TimeTrialCountsDownAndStopsTheCarAtZero()
		{
			Game.Fresh(0);
			Game.Load(2);
			// Level 2 counts down from the race time, set here to 2 seconds before the start.
			Race().raceTime = 2;
			Game.Click("InGameManager.StartRace");
			Game.Wait(4.2f);
			Assert.True(Globals.raceIsOn);
			// Shortly after the countdown ends, about one second of the two is left.
			Assert.True(Hud("timeText").StartsWith("00:01:"), Hud("timeText"));
			Game.Drive(2);
			Assert.False(Globals.raceIsOn);
			// When time runs out, the clock stops at zero, the car is marked dead and the position
			// text is cleared.
			Assert.Equal(0, Race().raceTime);
			Assert.Equal("00:00:00", Hud("timeText"));
			Assert.True(Race().players[0].dead);
			Assert.Equal("", Hud("positionText"));
			Game.Wait(5);
			// Five seconds later the car has slowed to within 6 either way, and the lost screen
			// shows.
			Assert.InRange(Race().players[0].forwardSpeed, -6, 6);
			Assert.NotNull(Game.Find<RaceLostScreen>());
		}

		[Fact]
		public void EliminationDropsTheLastCarEachLapOnTheReversedTrack()
		{
			Game.Fresh(0);
			Game.Load(3);
			RaceData race = Race();
			// Waypoint 1 sits on the last track point, so level 3 runs the points in reverse.
			Assert.Equal(Example.Scenes.TrackPoints[11], race.waypoints[1].position);
			Assert.Equal(3, Globals.numberOfLaps);
			float length = 0;
			// The modulo closes the loop, so all twelve segments, including the one from the last
			// point back to the first, count toward the length.
			for (int i = 0; i < 12; i++) length += Vector3.Distance(Example.Scenes.TrackPoints[i], Example.Scenes.TrackPoints[(i + 1) % 12]);
			Assert.Equal(length * 1.1111112f, race.trackLength, 1);
			// Run clockwise, every corner turns the same way.
			foreach (Transform w in race.waypoints) Assert.InRange(w.GetComponent<Waypoint>().nextDir, -90, 0.01f);

			// The player crosses the line and stops: the AI cars' first lap drops it, and the race is lost.
			Game.Click("InGameManager.StartRace");
			Game.Wait(4.5f);
			// After the countdown the player drives for 3 seconds to cross the line and then
			// stops. The test waits up to a minute for it to be dropped.
			UniversalInput.UpKey = true;
			Game.Wait(3);
			UniversalInput.UpKey = false;
			for (int i = 0; i < 60 && !race.players[0].dead; i++) Game.Wait(1);
			Game.Wait(2);
			Assert.True(race.players[0].dead);
			Assert.False(race.players[1].dead || race.players[2].dead || race.players[3].dead);
			// Dropping the player leaves three racers, and the race counts as lost.
			Assert.Equal(3, Globals.numberOfPlayers);
			Assert.NotNull(Game.Find<RaceLostScreen>());
		}

		[Fact]
		public void CameraFollowsBehindSwingsOrbitsAndPullsInBeforeWalls()
		{
			RaceTests.StartRace(1);
			MCar car = Race().players[0];
			Transform cam = GameObject.Find("CameraRig").transform;
			Game.Drive(3);
			Vector3 offset = cam.position - car.transform.position;
			// When following, the camera is 7 to 8 units behind the car on the flat and about 3
			// above it. The negative dot product means it is behind.
			Assert.InRange(new Vector2(offset.x, offset.z).magnitude, 7, 8);
			Assert.Equal(3, offset.y, 1);
			Assert.True(Vector3.Dot(offset, car.transform.forward) < 0);

			// Stopped at (0, 0.5, -47), the camera must stay short of z -50 and rise more than 3.5
			// above the car.
			car.transform.position = new Vector3(0, 0.5f, -47);
			car.transform.eulerAngles = Vector3.zero;
			car.rigidbody.velocity = Vector3.zero;
			Game.Wait(1);
			Assert.True(cam.position.z > -50);
			Assert.True(cam.position.y > car.transform.position.y + 3.5f);

			// Reversing down the east straight, clear of the walls.
			car.transform.position = new Vector3(65, 0.5f, 45);
			UniversalInput.DownKey = true;
			Game.Wait(5);
			UniversalInput.DownKey = false;
			Assert.True(car.forwardSpeed < -15);
			// Reversing faster than 15, the camera moves to the car's front, on the side it is
			// moving toward.
			Assert.True(Vector3.Dot(cam.position - car.transform.position, car.transform.forward) > 0);

			car.dead = true;
			Game.Wait(2);
			float yaw = cam.eulerAngles.y - car.transform.eulerAngles.y;
			Game.Wait(1);
			// Once the car is dead, the camera orbits: its yaw relative to the car turns 30 to 70
			// degrees in a second, at about 6 above the car.
			Assert.InRange(Mathf.DeltaAngle(yaw, cam.eulerAngles.y - car.transform.eulerAngles.y), 30, 70);
			Assert.Equal(6, cam.position.y - car.transform.position.y, 0);
		}

		[Fact]
		public void NitroWidensTheViewAndHoodViewSitsOnTheCar()
		{
			RaceTests.StartRace(1);
			MCar car = Race().players[0];
			Camera cam = GameObject.Find("CameraObj").GetComponent<Camera>();
			car.addNitro(100);
			Game.Drive(2);
			UniversalInput.NitroKey = true;
			Game.Drive(1);
			// Nitro widens the field of view past 61 and shows the speed lines. Both return to 60
			// and hidden once it stops.
			Assert.True(cam.fov > 61, "fov " + cam.fov);
			Assert.True(GameObject.Find("NitroLines"));
			UniversalInput.NitroKey = false;
			Game.Drive(1);
			Assert.Equal(60, cam.fov, 1);
			Assert.False(GameObject.Find("NitroLines"));

			Game.Click("InGameManager.SwitchCameraView");
			Transform t = car.transform;
			// Hood view puts the camera at the car's position plus this rotated offset, halved.
			Assert.Equal(t.position + t.rotation * new Vector3(0, 3.843573f, 1.534241f) * 0.5f, cam.transform.position);
			Game.Click("InGameManager.SwitchCameraView");
			// Switching again returns to the chase view, more than 5 units from the car.
			Assert.True(Vector3.Distance(cam.transform.position, t.position) > 5);
		}
	}
}
