/*
 * Jobs 7, 8, 14 and 15 through a track scene: driving with nitro, respawn and the automatic
 * resets, car and race sounds, power-ups; then the rules they rest on.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class DrivingTests
	{
		static MCar Player() { return Globals._raceData.players[0]; }

		static AudioSource Source(MCar car, int index) { return car.transform.FindChild("CarSounds").GetComponents<AudioSource>()[index]; }

		[Fact]
		public void TouchControlsAccelerateTurnBrakeAndReverse()
		{
			RaceTests.StartRace(1);
			MCar car = Player();
			Assert.Null(Example.Program.Execute("hold Up"));
			Game.Wait(3);
			float speed = car.forwardSpeed;
			Assert.True(speed > 6, "speed " + speed);
			Assert.Equal(0.1f + 0.2f * speed, car.engineThrottleSource.volume, 1);
			Assert.Equal(0.02f * speed, car.engineThrottleSource.pitch, 1);
			Assert.Equal(0, car.engineNoThrottleSource.volume);

			float heading = car.transform.eulerAngles.y;
			Assert.Null(Example.Program.Execute("hold Left"));
			Game.Wait(1);
			Assert.Null(Example.Program.Execute("release Left"));
			Assert.True(Mathf.DeltaAngle(heading, car.transform.eulerAngles.y) < -10);

			Assert.Null(Example.Program.Execute("release Up"));
			Assert.Null(Example.Program.Execute("hold Down"));
			Game.Wait(1.5f);
			Assert.True(car.forwardSpeed < speed - 3);
			Game.Wait(2);
			Assert.True(car.forwardSpeed < -1, "speed " + car.forwardSpeed);
			Assert.Null(Example.Program.Execute("release Down"));
		}

		[Fact]
		public void NitroBoostsDrainsShowsFlamesAndSoundsEmptyOnce()
		{
			RaceTests.StartRace(1);
			MCar car = Player();
			car.addNitro(15);
			UniversalInput.UpKey = true;
			Game.Wait(2);
			UniversalInput.NitroKey = true;
			Game.Wait(1);
			Assert.Equal(48 * 1.3f, car.maxMotorSpeed, 1);
			Assert.True(car.nitroUsing > 0);
			Assert.Equal(5, car.nitro, 0);
			Assert.True(car.transform.FindChild("NitroFlameL").localScale.x > 1);
			Assert.True(Source(car, 2).isPlaying);
			Game.Wait(0.6f);
			Assert.Equal(0, car.nitro);
			Assert.Equal(48, car.maxMotorSpeed, 1);
			Assert.Equal(Vector3.zero, car.transform.FindChild("NitroFlameR").localScale);
			Assert.False(Source(car, 2).isPlaying);
			Assert.Equal("nitroStop", Source(car, 2).LastOneShot.name);
			UniversalInput.NitroKey = UniversalInput.UpKey = false;
		}

		[Fact]
		public void RespawnPutsTheCarBackAtMostOnceASecond()
		{
			RaceTests.StartRace(1);
			MCar car = Player();
			Game.Drive(4);
			Transform last = car.pData.getPrevWP(), next = car.pData.CurrentWaypoint;
			Vector3 was = car.transform.position;
			Game.Click("InGameManager.Respawn");
			Vector3 at = car.transform.position;
			Assert.True(OnLine(at, last, next));
			Assert.True(Vector3.Distance(was, at) < 5, "from " + was + " to " + at);
			float facing = MathExt.Atan2Deg(next.position.x - last.position.x, next.position.z - last.position.z);
			Assert.Equal(0, Mathf.DeltaAngle(facing, car.transform.eulerAngles.y), 0);
			Assert.Equal(Vector3.zero, car.rigidbody.velocity);
			Assert.Equal(0, car.motorSpeed);
			Game.Drive(0.5f);
			at = car.transform.position;
			Game.Click("InGameManager.Respawn");
			Assert.False(UniversalInput.ResetKey);
			Assert.True(Vector3.Distance(at, car.transform.position) < 1);
			Game.Wait(0.5f);
			car.transform.position -= car.transform.right * 3;
			at = car.transform.position;
			Game.Click("InGameManager.Respawn");
			Assert.True(Vector3.Distance(at, car.transform.position) > 1);
		}

		/// <summary>On the track: on the line from the last waypoint to the next.</summary>
		static bool OnLine(Vector3 p, Transform from, Transform to)
		{
			return MathExt.DistanceFromLine(p.x, p.z, from.position.x, from.position.z, to.position.x, to.position.z) < 1;
		}

		[Fact]
		public void UpsideDownFallenOrWaterCarsComeBackOnTheTrack()
		{
			RaceTests.StartRace(1);
			MCar car = Player();
			Game.Drive(4);
			Transform last = car.pData.getPrevWP(), next = car.pData.CurrentWaypoint;
			car.transform.position = new Vector3(10, 0.5f, -46);
			car.transform.eulerAngles = new Vector3(0, 90, 180);
			car.rigidbody.velocity = car.rigidbody.angularVelocity = Vector3.zero;
			Game.Wait(2);
			Assert.False(OnLine(car.transform.position, last, next));
			Game.Wait(1);
			Assert.True(OnLine(car.transform.position, last, next));
			Assert.True(car.transform.up.y > 0.9f);

			last = car.pData.getPrevWP();
			next = car.pData.CurrentWaypoint;
			car.transform.position = new Vector3(10, -31, -50);
			Game.Wait(0.05f);
			Assert.True(OnLine(car.transform.position, last, next));

			car.transform.position = GameObject.Find("Water").transform.position;
			car.rigidbody.velocity = Vector3.zero;
			Game.Wait(0.1f);
			Assert.True(car.rigidbody.isKinematic);
			Transform after = car.pData.getNextWP();
			Game.Wait(2.5f);
			Assert.False(car.rigidbody.isKinematic);
			Assert.Equal(after.position.x, car.transform.position.x, 0);
			Assert.Equal(after.position.z, car.transform.position.z, 0);
		}

		[Fact]
		public void CrashSkidAndEffectSounds()
		{
			RaceTests.StartRace(1);
			MCar car = Player();
			CarCrashSnd sounds = car.transform.FindChild("CarSounds").GetComponent<CarCrashSnd>();
			AudioSource skid = Source(car, 1);
			UniversalInput.UpKey = true;
			Game.Wait(5);
			Assert.False(skid.isPlaying);
			UniversalInput.LeftKey = true;
			Game.Wait(0.5f);
			Assert.True(skid.isPlaying);
			Assert.InRange(skid.volume, 0.05f, 0.25f);
			Game.Wait(0.4f);
			Assert.True(skid.isPlaying);
			Assert.InRange(skid.volume, 0.4f, 0.5f);
			UniversalInput.LeftKey = UniversalInput.UpKey = false;
			Game.Wait(0.5f);
			Assert.False(skid.isPlaying);

			car.transform.position = new Vector3(0, 0.5f, -31);
			car.transform.eulerAngles = new Vector3(0, 0, 0);
			car.rigidbody.velocity = new Vector3(0, 0, 12);
			Game.Wait(0.1f);
			AudioSource crash = Source(car, 0);
			Assert.True(crash.isPlaying);
			Assert.Equal("crashLow", crash.clip.name);
			Assert.InRange(crash.volume, 0.5f, 1f);

			Game.Wait(1.1f);
			sounds.playCrashSnd(45);
			Assert.Equal("crashHigh", crash.clip.name);
			Assert.Equal(0.4f + 15 / 60f, crash.volume, 3);
			sounds.playCrashSnd(10);
			Assert.Equal("crashHigh", crash.clip.name);
		}

		[Fact]
		public void NitroPowerUpGivesTwentyFiveUpToAHundredAndComesBack()
		{
			RaceTests.StartRace(1);
			MCar car = Player();
			Transform pickup = GameObject.Find("NitroPowerup").transform;
			Transform sphere = pickup.FindChild("Sphere");
			Vector3 home = pickup.position;
			float spin = sphere.eulerAngles.y;
			UniversalInput.UpKey = true;
			Game.Wait(5);
			UniversalInput.UpKey = false;
			Assert.Equal(25, car.nitro);
			Assert.Equal(-1000, pickup.position.y);
			Assert.Equal("nitroPickup", GameObject.Find("SoundEffects").GetComponent<AudioSource>().LastOneShot.name);
			Assert.NotEqual(spin, sphere.eulerAngles.y);
			Game.Wait(15);
			Assert.Equal(home, pickup.position);

			car.addNitro(75);
			car.transform.position = home;
			Game.Wait(0.1f);
			Assert.Equal(home, pickup.position);
			Assert.Equal(100, car.nitro);
			car.nitro = 90;
			car.transform.position = home + Vector3.forward * 10;
			Game.Wait(0.1f);
			car.transform.position = home;
			Game.Wait(0.1f);
			Assert.Equal(100, car.nitro);
			Assert.Equal(-1000, pickup.position.y);
		}
	}
}
