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
	public class HelperTests
	{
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
	}
}
