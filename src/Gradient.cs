/*
 * Recolours a UI element's mesh vertices with a two-colour gradient based on where each vertex
 * sits. A first pass finds the mesh's extent along the chosen axis, and a second pass maps each
 * vertex to 0–1 across that extent, minus Offset. It then blends between the two colours. Vertical
 * runs from EndColor at the bottom to StartColor at the top; Horizontal runs from StartColor at
 * the left to EndColor at the right.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Simple gradient modifier. Attach this script as a child of any UI2D element that you want to be affected by a gradient.
/// </summary>
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseVertexEffect
{
	[SerializeField] public Gradient.Type GradientType = Gradient.Type.Vertical;
	[SerializeField] private Color32 StartColor = Color.white;
	[SerializeField] private Color32 EndColor = Color.black;
	[SerializeField][Range(-1.5f, 1.5f)] public float Offset = 0;
	

	public enum Type
	{
		Vertical,
		Horizontal
	}


	public override void ModifyVertices(List<UIVertex> vertexList)
	{
		if (!IsActive() || vertexList.Count == 0)
			return;

		var count = vertexList.Count;
		switch (GradientType)
		{
		case Type.Vertical:
			var bottomY = vertexList [0].position.y;
			var topY = vertexList [0].position.y;
			var y = 0f;

			// Vertex 0 seeds both bounds, so the scan starts at index 1.
			for (var i = count - 1; i >= 1; --i) {
				y = vertexList [i].position.y;
				if (y > topY) {
					topY = y;
				} else if (y < bottomY) {
					bottomY = y;
				}
			}

			// The reciprocal of the extent, so each vertex only needs a multiply.
			var uiElementHeight = 1f / (topY - bottomY);

			for (var i = count - 1; i >= 0; --i) {
				var uiVertex = vertexList [i];
				// Color32.Lerp clamps t to 0–1. For example, with a height of 0–100, a vertex at y
				// 50 and Offset 0.25, t is 0.25.
				uiVertex.color = Color32.Lerp (EndColor, StartColor, ((uiVertex.position.y - bottomY) * uiElementHeight) - Offset);
				vertexList [i] = uiVertex;
			}
			break;
		case Type.Horizontal:
			var leftX = vertexList [0].position.x;
			var rightX = vertexList [0].position.x;
			var x = 0f;

			for (var i = count - 1; i >= 1; --i) {
				x = vertexList [i].position.x;
				if (x > rightX) {
					rightX = x;
				} else if (x < leftX) {
					leftX = x;
				}
			}

			var uiElementWidth = 1f / (rightX - leftX);

			for (var i = count - 1; i >= 0; --i) {
				var uiVertex = vertexList [i];
				// In this direction the lerp runs from StartColor to EndColor, the reverse of the
				// vertical case.
				uiVertex.color = Color32.Lerp (StartColor, EndColor, ((uiVertex.position.x - leftX) * uiElementWidth) - Offset);
				vertexList [i] = uiVertex;
			}
			break;
		}
	}
}
