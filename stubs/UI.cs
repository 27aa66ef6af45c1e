/*
 * Stand-in for Unity's UI and event types: UnityEvent and UnityAction; UIBehaviour, Graphic (makes
 * a quad over its rect when enabled or rebuilt and passes it through each BaseVertexEffect on its
 * object), Text and Button.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void RemoveListener(UnityAction call) { _listeners.Remove(call); }
		public void RemoveAllListeners() { _listeners.Clear(); }
		public void Invoke() { foreach (UnityAction a in _listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}

	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void OnEnable() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public abstract class BaseVertexEffect : UIBehaviour
	{
		protected override void OnEnable()
		{
			Graphic g = GetComponent<Graphic>();
			if (g != null) g.Rebuild();
		}
		public abstract void ModifyVertices(List<UIVertex> verts);
	}

	public class Graphic : UIBehaviour
	{
		public Rect rect = new Rect(0, 0, 100, 100);
		public Color color = Color.white;
		/// <summary>The vertices of the last rebuild, kept to be read.</summary>
		public List<UIVertex> Vertices { get; private set; }

		protected override void OnEnable() { Rebuild(); }

		/// <summary>Makes the quad over rect and passes it through the object's vertex effects.</summary>
		public void Rebuild()
		{
			List<UIVertex> verts = new List<UIVertex>();
			float[,] corners = { { rect.x, rect.y }, { rect.x, rect.y + rect.height }, { rect.x + rect.width, rect.y + rect.height }, { rect.x + rect.width, rect.y } };
			for (int i = 0; i < 4; i++)
				verts.Add(new UIVertex { position = new Vector3(corners[i, 0], corners[i, 1], 0), color = color });
			foreach (BaseVertexEffect effect in GetComponents<BaseVertexEffect>()) effect.ModifyVertices(verts);
			Vertices = verts;
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Button : UIBehaviour
	{
		public bool interactable = true;
	}
}
