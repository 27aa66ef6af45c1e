/*
 * Holds race state that many scripts share, with no instance needed: chosen car, player and lap
 * counts, pause and volume, and flags for intro, finish and sound. Static fields outlive a scene
 * load, so restartRace clears the race flags before reloading the current scene. Pausing only sets
 * a flag; time scale is only touched by a forced unpause.
 */
using UnityEngine;

public static class Globals
{
    public static Material[] playerColors;
    public static Material[] playerDecals;

    public static int chosenColor;
    public static int chosenModel;

    public static bool raceIsOn = false;

    public static Transform mainCamera;

    public static RaceData _raceData;

    #region other
    static bool ispaused = false;
    static float VOLUME = 1.0f;

    public static bool playerFinished = false;

    public static int numberOfPlayers = 0;
    public static int numberOfLaps = 3;
    
    public static int lastFinished = 0;

    public static bool introCameraView = true;
    public static bool soundEnabled = true;
    public static bool musicEnabled = true;

    public static int level = 1;

    public static bool loadingFrontScreen = true;

    public static bool slomo = false;

    /// <summary>
    /// A layer mask that covers both the "City" and the "Track" layers.
    /// </summary>
    public static LayerMask _GroundLayer = (1 << LayerMask.NameToLayer("City")) | (1 << LayerMask.NameToLayer("Track"));

    public static string raceInfo = string.Empty;
    #endregion

    public static void setVolume(float volume)
    {
        VOLUME = volume;
    }

    public static bool getMuted()
    {
        // Only a volume of exactly zero counts as muted.
        return VOLUME == 0.0f;
    }

    public static float getVolume()
    {
        return VOLUME;
    }

    #region pause
    public static void pause()
    {
        ispaused = true;
    }

    /// <summary>
    /// With forceUnpause, time scale is also set back to 1, undoing any slow motion or frozen time
    /// set elsewhere.
    /// </summary>
    public static void unpause(bool forceUnpause = false)
    {
        ispaused = false;
        if (forceUnpause)
            Time.timeScale = 1.0f;
    }

    public static bool paused()
    {
        return ispaused;
    }

    #endregion

    #region Race struff

    public static void startRace()
    {
        raceIsOn = true;
    }
    public static void restartRace()
    {
        resetValues();
        Application.LoadLevel(Application.loadedLevel);

    }
    /// <summary>
    /// Only the race flags, the finish counter and the pause state are cleared. Player count, laps,
    /// level and car choices carry over.
    /// </summary>
    public static void resetValues()
    {
        raceIsOn = false;
        playerFinished = false;
        introCameraView = true;

        lastFinished = 0;

        unpause(true);
    }
    public static void playerFinishedRace()
    {
        playerFinished = true;
    }


    #endregion
}
