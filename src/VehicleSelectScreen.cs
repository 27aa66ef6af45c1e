/*
 * Lets the player cycle through the skins of a collection, puts each skin's texture on a shared
 * material, and fires one of two UnityEvents depending on whether the shown skin is locked. The
 * chosen index is read from PlayerPrefs in Awake. On disable it is saved only if the shown skin is
 * unlocked; otherwise the material reverts to the skin last loaded or saved. UnlockTexture asks
 * AdvertManager for a rewarded ad, and the OnAdShown handler, subscribed only while enabled,
 * unlocks the current skin. The transition overrides turn the scene camera on and off, hide the
 * banner and play the "Enter" animation around the base transitions.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The VehicleSelectScreen deals with the animations, logic and events being registed by the screen's elements.
/// </summary>
public class VehicleSelectScreen : BaseScreen
{
    [SerializeField] private Camera _sceneCamera;
	[SerializeField] private Animator _sceneAnimator;
    [SerializeField] private Material _materialToChange;
    [SerializeField]private SkinCollection _skinCollection;
    [SerializeField] private UnityEvent _selectedLockedTexture;
    [SerializeField] private UnityEvent _selectedUnlockedTexture;
    
    /// <summary>
    /// _index is the skin now on display; _initialIndex is the one loaded in Awake or last saved,
    /// kept so the material can be restored if the player leaves on a locked skin.
    /// </summary>
    private int _index;
    private int _initialIndex;

    private void Awake()
    {
        // With no saved key the first skin, index 0, is used.
        _initialIndex = _index = PlayerPrefs.GetInt("skin-index",0);
        _materialToChange.mainTexture = _skinCollection.Skins[_initialIndex].Texture2D;
    }

    /// <summary>
    /// Subscribes to events
    /// </summary>
    private void OnEnable()
    {
        AdvertManager.Instance.OnAdShown += HandleOnAdShown;
        AdvertManager.Instance.OnAdFailed += HandleOnAdFailed;
    }

    /// <summary>
    /// Unsubscribes from events, and saves the selected skin if it is unlocked.
    /// </summary>
    private void OnDisable()
    {
        if (AdvertManager.Instance != null)
        {
            AdvertManager.Instance.OnAdShown -= HandleOnAdShown;
            AdvertManager.Instance.OnAdFailed -= HandleOnAdFailed;
        }

        // Leaving on a locked skin restores the saved texture and skips saving, so a locked
        // skin is never stored as the selection.
        if (_skinCollection.Skins[_index].Locked)
        {
            _index = _initialIndex;
            _materialToChange.mainTexture = _skinCollection.Skins[_initialIndex].Texture2D;
            return;
        }

        PlayerPrefs.SetInt("skin-index",_index);
        PlayerPrefs.Save();
        _initialIndex = _index;
    }

    /// <summary>
    /// Begins the transition in.
    /// </summary>
    protected override void BeginTransitionIn()
    {
        // The camera is turned on here and off again only in FinishTransitionOut.
        _sceneCamera.enabled = true;
        AdvertManager.Instance.HideAdmobBanner();
        base.BeginTransitionIn();
    }

    /// <summary>
    /// Finishes the transition in.
    /// </summary>
    protected override void FinishTransitionIn()
    {
        if (_sceneAnimator != null)
        {
            _sceneAnimator.Play("Enter");
        }
        
        base.FinishTransitionIn();
    }

    /// <summary>
    /// Finishes the transition out.
    /// </summary>
    protected override void FinishTransitionOut()
    {
        _sceneCamera.enabled = false;
        base.FinishTransitionOut();
    }

    /// <summary>
    /// Shows the next skin
    /// </summary>
    public void NextTexture()
    {
        // Wraps at the end: with five skins, stepping forward from 4 gives 5, which WrapToRange
        // turns into 0.
        _index = WrapToRange(++_index,0, _skinCollection.Skins.Length - 1);
        SetTexture();
    }

    /// <summary>
    /// Shows the previous skin
    /// </summary>
    public void PreviousTexture()
    {
        // Wraps at the start: with five skins, stepping back from 0 gives -1, which WrapToRange
        // turns into 4.
        _index = WrapToRange(--_index,0, _skinCollection.Skins.Length - 1);
        SetTexture();
    }


    /// <summary>
    /// Displays the advert that unlocks the skins
    /// </summary>
    public void UnlockTexture()
    {
        // Passing this as the sender lets the ad handlers ignore results meant for other screens.
        AdvertManager.Instance.ShowUnityAdvertisement(this, "rewardedVideo");
    }


    /// <summary>
    /// Refreshes the display image based on the current index.
    /// </summary>
    private void SetTexture()
    {
        /*If the Unity Advertisement service is not supported we give the
        user the skin for free*/
        if (AdvertManager.Instance.IsUnityAdSupported)
        {
            if (_skinCollection.Skins[_index].Locked)
            {
                _selectedLockedTexture.Invoke();
            }
            else
            {
                _selectedUnlockedTexture.Invoke();
            }
        }
        else
        {
            // Without ad support there is no way to unlock a skin, so each skin is unlocked as it
            // is shown.
            _skinCollection.Skins[_index].Locked = false;
            _selectedUnlockedTexture.Invoke();
        }

        _materialToChange.mainTexture = _skinCollection.Skins[_index].Texture2D;
    }

    /// <summary>
    /// Gets called if the advert is shown.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="adSuccessMessage"></param>
    private void HandleOnAdShown(object sender, AdSuccessMessage adSuccessMessage)
    {
        // The AdvertManager events reach every subscriber, so only ads this screen asked for
        // count, and a skipped ad unlocks nothing.
        if ((BaseScreen)sender != this || adSuccessMessage.WasAdSkipped)
        {
            return;
        }

        // Unlocks whichever skin is shown when the result arrives.
        _skinCollection.Skins[_index].Locked = false;
        _selectedUnlockedTexture.Invoke();
    }

    /// <summary>
    /// Gets called if the advert shown has failed;
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="adErroMessage"></param>
    private void HandleOnAdFailed(object sender, AdErroMessage adErroMessage)
    {
        if ((BaseScreen)sender != this)
        {
            return;
        }
    }

    /// <summary>
    /// Wraps the value into the range from min to max
    /// </summary>
    /// <param name="currentValue"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    private static int WrapToRange(int currentValue, int min, int max)
    {
        // Trace with min 0 and max 4 (range 5): -1 gives distance 1 and returns 4+1-1 = 4; 5 gives
        // distance |5-4| = 1 and returns 0-1+1 = 0.
        var range = max - min + 1;

        if (currentValue < min)
        {
            var distance = Math.Abs(currentValue) - Math.Abs(min);
            distance %= range;
            currentValue = max + 1 - distance;
        }
        else if (currentValue > max)
        {
            var distance = Math.Abs( Math.Abs(currentValue) - Math.Abs(max));
            distance %= range;
            currentValue = min - 1 + distance;
        }

        return currentValue;
    }
}
