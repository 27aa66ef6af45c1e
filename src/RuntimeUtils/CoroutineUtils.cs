/*
 * Yields one frame at a time until delay seconds of real time have passed, so Time.timeScale does
 * not affect it.
 */
using System.Collections;
using UnityEngine;

namespace RuntimeUtils
{
	public static class CoroutineUtils 
	{
		public static IEnumerator WaitForRealSeconds( float delay )
		{
			float start = Time.realtimeSinceStartup;
			while( Time.realtimeSinceStartup < start + delay )
			{
				yield return null;
			}
		}
	}
}
