/*
 * Once shown, loads the menu scene (level 0) when Globals.loadingFrontScreen is set, otherwise the
 * track of Globals.level.
 */
using UnityEngine;

public class LoadingScreen : BaseScreen
{
	protected override void FinishTransitionIn()
	{
		base.FinishTransitionIn();
		Application.LoadLevel(Globals.loadingFrontScreen ? 0 : Globals.level);
	}
}
