/*
 * Marks this object to survive scene loads once its Start runs.
 */
using UnityEngine;

public class DontDestroyHelper : MonoBehaviour
{
	private void Start()
	{
		DontDestroyOnLoad(this);
	}
}
