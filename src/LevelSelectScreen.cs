/*
 * Lets the player choose a track. PlayerPrefs "max" is the highest unlocked level (set to 1 when
 * missing); button i stands for level i + 1 and is interactable up to "max". SelectLevel refuses a
 * locked level, otherwise sets Globals.level and invokes _levelSelected, which the scene wires to
 * MenuManager.ShowLoadingScreen.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelSelectScreen : BaseScreen
{
	[SerializeField]
	private Button[] _levelButtons;

	[SerializeField]
	private UnityEvent _levelSelected;

	private void OnEnable()
	{
		if (!PlayerPrefs.HasKey("max"))
		{
			PlayerPrefs.SetInt("max", 1);
		}

		int max = PlayerPrefs.GetInt("max", 1);
		for (int i = 0; i < _levelButtons.Length; i++)
		{
			_levelButtons[i].interactable = i + 1 <= max;
		}
	}

	public void SelectLevel(int level)
	{
		if (level > PlayerPrefs.GetInt("max", 1))
		{
			Debug.Log("LevelSelectScreen - level " + level + " is locked.");
			return;
		}

		Globals.level = level;
		_levelSelected.Invoke();
	}
}
