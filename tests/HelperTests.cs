/*
 * Jobs 18 and 19: the UI gradient through a Graphic rebuild, and the shared helpers.
 */
using System.Collections;
using RuntimeUtils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test sets up its own scene through Game.Load or Game.Fresh, so the tests do not depend
	/// on the order they run in.
	/// </summary>
	public class HelperTests
	{
		/// <summary>
		/// Loads scene 0 and sets the gradient on the Title text. It then calls Rebuild, so the
		/// vertex colours that the callers read were made with the new type and offset.
		/// </summary>
		static Graphic GradientGraphic(Gradient.Type type, float offset)
		{
			Game.Load(0);
			Text title = GameObject.Find("Title").GetComponent<Text>();
			Gradient gradient = title.GetComponent<Gradient>();
			gradient.GradientType = type;
			gradient.Offset = offset;
			title.Rebuild();
			return title;
		}

		[Fact]
		public void GradientColoursTopToBottom()
		{
			Graphic g = GradientGraphic(Gradient.Type.Vertical, 0);
			// Quad: bottom-left, top-left, top-right, bottom-right; white at the top, black at the bottom.
			Assert.Equal(255, g.Vertices[1].color.r);
			Assert.Equal(255, g.Vertices[2].color.g);
			Assert.Equal(0, g.Vertices[0].color.r);
			Assert.Equal(0, g.Vertices[3].color.b);
			// An element with no vertices, such as an empty text, has nothing to colour.
			g.GetComponent<Gradient>().ModifyVertices(new System.Collections.Generic.List<UIVertex>());
		}

		[Fact]
		public void GradientRunsLeftToRightWithOffset()
		{
			Graphic g = GradientGraphic(Gradient.Type.Horizontal, 0);
			Assert.Equal(255, g.Vertices[0].color.r);
			Assert.Equal(0, g.Vertices[2].color.r);
			g = GradientGraphic(Gradient.Type.Horizontal, 0.5f);
			// The right edge's t of 1 less the offset is 0.5: half way to black.
			Assert.Equal(127, g.Vertices[2].color.r);
			Assert.Equal(255, g.Vertices[1].color.r);
			g = GradientGraphic(Gradient.Type.Vertical, -0.5f);
			// The bottom edge's t of 0 plus 0.5: half way to white.
			Assert.Equal(127, g.Vertices[0].color.r);
		}

		[Fact]
		public void MathHelpersFormatMeasureAndFind()
		{
			// 65.25 seconds is one minute, five seconds and 25 hundredths, so it formats as
			// "01:05:25". A negative time gives dashes instead of digits.
			Assert.Equal("01:05:25", MathExt.formatTime(65.25f));
			Assert.Equal("--:--:--", MathExt.formatTime(-1));
			// The point (1, 3) lies 3 above the line through (0, 0) and (5, 0). The second call
			// passes the same points as six floats.
			Assert.Equal(3f, MathExt.DistanceFromLine(new Vector2(1, 3), new Vector2(0, 0), new Vector2(5, 0)), 4);
			Assert.Equal(3f, MathExt.DistanceFromLine(1, 3, 0, 0, 5, 0), 4);
			// The expected result is 270 rather than -90, so the angle must come back in the 0 to
			// 360 range.
			Assert.Equal(270f, MathExt.Atan2Deg(-1, 0), 3);
			Game.Load(0);
			Object[] objs = { Game.Find<MenuManager>(), Game.Find<FlyCam>() };
			Assert.Equal(1, MathExt.IndexOf(objs, objs[1]));
			Assert.Equal(-1, MathExt.IndexOf(objs, Game.Find<Camera>()));
			// A shadow of 2 adds 2 to all four fields, so (1, 2, 3, 4) becomes (3, 4, 5, 6).
			Rect shadow = MathExt.ShadowRect(new Rect(1, 2, 3, 4), 2);
			Assert.Equal(new[] { 3f, 4f, 5f, 6f }, new[] { shadow.x, shadow.y, shadow.width, shadow.height });
		}

		[Fact]
		public void GlobalsPauseVolumeAndRestart()
		{
			Game.Fresh(1);
			Globals.setVolume(0);
			Assert.True(Globals.getMuted());
			Globals.setVolume(0.5f);
			Assert.False(Globals.getMuted());
			Assert.Equal(0.5f, Globals.getVolume());
			Globals.pause();
			// Time scale is changed while paused, and unpause must keep 0.5 rather than force 1.
			Time.timeScale = 0.5f;
			Globals.unpause();
			Assert.False(Globals.paused());
			Assert.Equal(0.5f, Time.timeScale);
			Globals.startRace();
			Globals.playerFinishedRace();
			// The car is taken before the restart. After the reload, Unity's bool test on the
			// destroyed object gives false.
			MCar car = Game.Find<MCar>();
			Globals.restartRace();
			Assert.Equal(1, Time.timeScale);
			Assert.False(Globals.raceIsOn || Globals.playerFinished);
			Game.Wait(0.1f);
			Assert.False(car);
			Assert.Equal(1, Application.loadedLevel);
		}

		/// <summary>
		/// The count lives in an array cell because an iterator cannot take a ref parameter. Each
		/// of the three steps adds one and then yields a frame.
		/// </summary>
		static IEnumerator Count(int[] ticks)
		{
			for (int i = 0; i < 3; i++) { ticks[0]++; yield return null; }
		}

		[Fact]
		public void RunCallsBackWhenDoneAndNotWhenStopped()
		{
			Game.Load(0);
			int[] ticks = { 0 };
			bool done = false;
			Run.Coroutine(Count(ticks), () => done = true);
			// The first step runs as soon as the coroutine starts, so the count is already 1
			// before any wait.
			Assert.Equal(1, ticks[0]);
			Game.Wait(0.1f);
			Assert.True(done);
			Assert.Equal(3, ticks[0]);

			done = false;
			// Stop must cancel the callback as well as the wait.
			Run.Coroutine(CoroutineUtils.WaitForRealSeconds(0.5f), () => done = true).Stop();
			Game.Wait(1);
			Assert.False(done);

			// With time scale at 0 the wait still ends, because it counts real seconds: not done
			// at 0.4, done at 0.6.
			Time.timeScale = 0;
			Run.Coroutine(CoroutineUtils.WaitForRealSeconds(0.5f), () => done = true);
			Game.Wait(0.4f);
			Assert.False(done);
			Game.Wait(0.2f);
			Time.timeScale = 1;
			Assert.True(done);
		}

		[Fact]
		public void SingletonKeepsOneInstanceAcrossLoads()
		{
			Game.Load(0);
			AdvertManager first = AdvertManager.Instance;
			// A second AdvertManager must have its GameObject removed after a frame. The first
			// instance must survive a scene load.
			new GameObject("Second").AddComponent<AdvertManager>();
			Game.Wait(0.1f);
			Assert.Null(GameObject.Find("Second"));
			Game.Load(1);
			Assert.Same(first, Singleton<AdvertManager>.Instance);
			Assert.True(first);
		}
	}
}
