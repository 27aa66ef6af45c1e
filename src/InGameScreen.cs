/*
 * The race HUD. It raises RaceWon or RaceLost when the player's PlayerData reports the finish,
 * and RaceLost once when the player's car is out of the race (dead) before it finished.
 * After its transition in it plays the countdown sound and starts the race when the countdown
 * ends. Each frame it handles a pending pause key (pausing stops time and shows the pause panel)
 * and writes lap, position (none in a time trial), race time (time left in a time trial) and best
 * lap to the HUD texts.
 */
using System;
using RuntimeUtils;
using UnityEngine;
using UnityEngine.UI;

public class InGameScreen : BaseScreen
{
	public event Action RaceWon;
	public event Action RaceLost;

	[SerializeField]
	private float _countdownTime = 3f;

	[SerializeField]
	private Text _lapText;

	[SerializeField]
	private Text _positionText;

	[SerializeField]
	private Text _timeText;

	[SerializeField]
	private Text _bestLapText;

	[SerializeField]
	private Text _musicText;

	[SerializeField]
	private GameObject _pausePanel;

	private RaceData _raceData;
	private PlayerData _playerData;
	private bool _outOfRaceRaised;

	private void Awake()
	{
		_raceData = FindObjectOfType<RaceData>();
		_playerData = _raceData.players[0].GetComponent<PlayerData>();
		_playerData.FinishedRace += HandleFinishedRace;
	}

	private void HandleFinishedRace(bool won)
	{
		var handler = won ? RaceWon : RaceLost;
		if (handler != null)
		{
			handler();
		}
	}

	protected override void FinishTransitionIn()
	{
		base.FinishTransitionIn();
		UpdateMusicText();
		FindObjectOfType<SoundEffectManager>().PlayCoundown();
		Run.Coroutine(CoroutineUtils.WaitForRealSeconds(_countdownTime), Globals.startRace);
	}

	private void Update()
	{
		if (UniversalInput.PauseKey)
		{
			UniversalInput.PauseKey = false;
			if (Globals.paused())
			{
				Globals.unpause(true);
				_pausePanel.SetActive(false);
			}
			else
			{
				Globals.pause();
				Time.timeScale = 0;
				_pausePanel.SetActive(true);
			}
		}

		if (!_outOfRaceRaised && _raceData.players[0].dead && !_playerData.playerFinished)
		{
			_outOfRaceRaised = true;
			HandleFinishedRace(false);
		}

		_lapText.text = "Lap " + Mathf.Clamp(_playerData.lap, 1, Globals.numberOfLaps) + "/" + Globals.numberOfLaps;
		_positionText.text = _raceData.raceType == RaceData.RaceType.TimeTrial ? "" : "Pos " + _raceData.positions[0] + "/" + _raceData.players.Length;
		_timeText.text = MathExt.formatTime(_raceData.raceType == RaceData.RaceType.TimeTrial ? _raceData.raceTime : _playerData.raceTime);
		_bestLapText.text = MathExt.formatTime(_playerData.bestLap);
	}

	public void UpdateMusicText()
	{
		_musicText.text = Globals.musicEnabled ? "Music: On" : "Music: Off";
	}
}
