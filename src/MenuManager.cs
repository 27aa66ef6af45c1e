/*
 * Runs the front-end menu as screen changes through a shared transition screen, and makes sure one
 * music object exists. Start unpauses, clears the loading flag, shows the start screen, and reuses
 * or creates the song. Each public Show method funnels into DoTransitionForScreen.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    [SerializeField]
    private StartScreen _startScreen;

    [SerializeField]
    private VehicleSelectScreen _vehicleSelectScreen;

    [SerializeField]
    private LevelSelectScreen _levelSelectScreen;

	[SerializeField]
	private LoadingScreen _loadingScreen;

	[SerializeField]
	private TransitionScreen _transitionScreen;

	[SerializeField]
	private GameObject _songPrefab;
	private GameObject _songInstance;

	private void Start()
	{
		Globals.unpause (true);
		Globals.loadingFrontScreen = false;

		_startScreen.Show ();

		// An existing "Song(Clone)" is reused, so returning to the menu does not create a second
		// song.
		_songInstance = GameObject.Find ("Song(Clone)") ?? Instantiate(_songPrefab) as GameObject;
	}

	public void ShowVehicleSelect()
	{
		DoTransitionForScreen (_vehicleSelectScreen);
	}

	public void ShowLevelSelect()
	{
		DoTransitionForScreen (_levelSelectScreen);
	}

	public void ShowLoadingScreen()
	{
		DoTransitionForScreen (_loadingScreen);
	}

	private void DoTransitionForScreen(BaseScreen newScreen)
	{
		_transitionScreen.OnFinishTransitionIn.RemoveAllListeners ();
		_transitionScreen.OnBeginTransitionOut.RemoveAllListeners ();

		if (_startScreen.IsActive)
		{
			_transitionScreen.OnFinishTransitionIn.AddListener (_startScreen.Hide);
		}

		if (_levelSelectScreen.IsActive)
		{
            // The banner is hidden whenever the level-select screen is left.
            AdmobAd.Instance().HideBannerAd();
			_transitionScreen.OnFinishTransitionIn.AddListener (_levelSelectScreen.Hide);
		}

		if (_vehicleSelectScreen.IsActive)
		{
			_transitionScreen.OnFinishTransitionIn.AddListener (_vehicleSelectScreen.Hide);
		}

		if (_loadingScreen.IsActive)
		{
			_transitionScreen.OnFinishTransitionIn.AddListener (_loadingScreen.Hide);
		}

		_transitionScreen.OnFinishTransitionIn.AddListener (newScreen.Show);
		// Removing before adding keeps exactly one Hide listener on a screen that is shown several
		// times.
		newScreen.OnFinishTransitionIn.RemoveListener (_transitionScreen.Hide);
		newScreen.OnFinishTransitionIn.AddListener (_transitionScreen.Hide);

		_transitionScreen.Show ();
	}
}
