/*
 * Shows the nitro boost effect (a serialized object) while the camera reports a boost.
 */
using UnityEngine;

public class NitroEffect : MonoBehaviour
{
	[SerializeField]
	private GameObject _effect;

	public void UpdateEffect()
	{
		_effect.SetActive(true);
	}

	public void HideEffect()
	{
		_effect.SetActive(false);
	}
}
