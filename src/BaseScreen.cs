/*
 * The base of every menu and race screen. Show activates the object and begins the transition in;
 * Hide begins the transition out and deactivates the object when it ends. Each transition lasts
 * _transitionTime seconds of real time, so it also runs while the game is paused. Subclasses may
 * override the four transition steps; this class declares no engine messages (Awake, OnEnable...)
 * so that subclasses can declare their own.
 */
using RuntimeUtils;
using UnityEngine;
using UnityEngine.Events;

public class BaseScreen : MonoBehaviour
{
	public UnityEvent OnFinishTransitionIn = new UnityEvent();
	public UnityEvent OnBeginTransitionOut = new UnityEvent();

	[SerializeField]
	private float _transitionTime = 0.5f;

	public bool IsActive
	{
		get { return gameObject.activeSelf; }
	}

	public void Show()
	{
		gameObject.SetActive(true);
		BeginTransitionIn();
	}

	public void Hide()
	{
		BeginTransitionOut();
	}

	protected virtual void BeginTransitionIn()
	{
		Run.Coroutine(CoroutineUtils.WaitForRealSeconds(_transitionTime), FinishTransitionIn);
	}

	protected virtual void FinishTransitionIn()
	{
		OnFinishTransitionIn.Invoke();
	}

	protected virtual void BeginTransitionOut()
	{
		OnBeginTransitionOut.Invoke();
		Run.Coroutine(CoroutineUtils.WaitForRealSeconds(_transitionTime), FinishTransitionOut);
	}

	protected virtual void FinishTransitionOut()
	{
		gameObject.SetActive(false);
	}
}
