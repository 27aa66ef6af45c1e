/*
 * Drives the in-race UI flow through a chain of screen transitions: ready screen, race screen,
 * then a won or lost screen. Start shows the ready screen, finds the CameraFollowAlt and wires the
 * race screen's events. Public methods, meant as button targets, flip Globals and UniversalInput
 * flags or move on through the transition screen. Each transition clears the transition screen's
 * listeners first, so only the current chain runs.
 */
using UnityEngine;

public class InGameManager : MonoBehaviour
{
    [SerializeField]
    private ReadyScreen _readyScreen;

    [SerializeField]
    private InGameScreen _inGameScreen;

    [SerializeField]
    private RaceWonScreen _raceWonScreen;

    [SerializeField]
    private RaceLostScreen _raceLostScreen;

    [SerializeField]
    private LoadingScreen _loadingScreen;

	[SerializeField]
	private TransitionScreen _transitionScreen;

	private CameraFollowAlt _cameraFollowAlt;

	private void Start()
	{
        // Stays true until StartRace clears it.
        Globals.introCameraView = true;
		_readyScreen.Show ();

		_cameraFollowAlt = FindObjectOfType<CameraFollowAlt> ();

		// The scene camera is set each time the race screen finishes its transition in.
		_inGameScreen.OnFinishTransitionIn.AddListener (_cameraFollowAlt.SetSceneCamera);
		// A race result from the race screen is routed through the same transition as any other
		// screen change.
		_inGameScreen.RaceWon += () => DoTransitionForScreen(_raceWonScreen);
		_inGameScreen.RaceLost += () => DoTransitionForScreen(_raceLostScreen);
	}

	public void StartRace()
	{
        Globals.introCameraView = false;
		DoTransitionForScreen(_inGameScreen);
	}

	public void SwitchCameraView()
	{
		_cameraFollowAlt.SwitchViews();
	}

	public void TogglePause()
	{
		UniversalInput.PauseKey = true;
	}

	public void Respawn()
	{
		UniversalInput.ResetKey = true;
	}

	public void RestartRace()
	{
        // An interstitial is shown only when restarting from the lost screen, not from a win or a
        // pause.
        if (_raceLostScreen.IsActive) {
            Singleton<AdvertManager>.Instance.ShowAdmobInterstitial();
        }
		Globals.restartRace();
	}

	public void MainMenu()
	{
		Globals.loadingFrontScreen = true;

		ShowLoadingScreen();

		Globals.unpause(true);
	}

	public void NextTrack()
	{
		// The false value marks this load as the next track, while MainMenu sets it to true; the
		// level is incremented before the loading screen appears.
		Globals.loadingFrontScreen = false;
        Globals.level += 1;
        ShowLoadingScreen();
	}

	public void ToggleMusic()
	{
		Globals.musicEnabled = !Globals.musicEnabled;

		// The music object is found by its instance name; if it is absent, the function returns
		// before the race screen's music text is updated.
		var bgMusic = GameObject.Find ("Song(Clone)");
        if (bgMusic == null) return;
		// The volume is 0.5 when music is on and 0 when it is off.
		bgMusic.audio.volume = Globals.musicEnabled ? 0.5f : 0.0f;

		if (_inGameScreen.IsActive)
		{
			_inGameScreen.UpdateMusicText ();
		}

	}

	/// <summary>
	/// The transition screen covers the view, then shows the loading screen, and hides itself once
	/// loading has transitioned in.
	/// </summary>
	private void ShowLoadingScreen()
	{
		_transitionScreen.OnFinishTransitionIn.RemoveAllListeners ();
		_transitionScreen.OnBeginTransitionOut.RemoveAllListeners ();

		_transitionScreen.OnFinishTransitionIn.AddListener (_loadingScreen.Show);
		_loadingScreen.OnFinishTransitionIn.AddListener (_transitionScreen.Hide);

		_transitionScreen.Show ();
	}

	/// <summary>
	/// Example: from the ready screen to the race screen, the transition screen covers the view,
	/// then hides the ready screen, then shows the race screen, and hides itself when the race
	/// screen finishes its transition in. Hide listeners are added only for the screens that are
	/// active at the moment of the call.
	/// </summary>
	private void DoTransitionForScreen(BaseScreen newScreen)
	{
		_transitionScreen.OnFinishTransitionIn.RemoveAllListeners ();
		_transitionScreen.OnBeginTransitionOut.RemoveAllListeners ();
		
		if (_readyScreen.IsActive)
		{
			_transitionScreen.OnFinishTransitionIn.AddListener (_readyScreen.Hide);
		}
		
		if (_inGameScreen.IsActive)
		{
            _transitionScreen.OnFinishTransitionIn.AddListener(_inGameScreen.Hide);
		}

		_transitionScreen.OnFinishTransitionIn.AddListener (newScreen.Show);
		newScreen.OnFinishTransitionIn.AddListener (_transitionScreen.Hide);

		_transitionScreen.Show ();
	}

}
