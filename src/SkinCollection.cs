/*
 * An asset listing the car skins: each skin's texture and whether it is still locked.
 */
using System;
using UnityEngine;

public class SkinCollection : ScriptableObject
{
	[Serializable]
	public class Skin
	{
		public Texture2D Texture2D;
		public bool Locked;
	}

	public Skin[] Skins;
}
