/*
 * A generic base that gives each component type T one shared instance, found in the scene or
 * created on first access to Instance. Awake keeps the first instance, destroys any duplicate's
 * GameObject, marks the root object persistent and calls Initialise. When the live instance is
 * destroyed, OnDestroy calls CleanUp and sets a disposed flag, and from then on Instance returns
 * null.
 */
using UnityEngine;

/// <summary>
/// Be aware this will not prevent a non singleton constructor
///   such as `T myT = new T();`
/// To prevent that, add `protected T () {}` to your singleton class.
/// 
/// As a note, this is made as MonoBehaviour because we need Coroutines.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// Static fields are separate for each closed type T. Nothing here clears _isDisposed once it
	/// is set.
	/// </summary>
	private static bool _isDisposed;
	private static T _instance;

	public static T Instance
	{
		get
		{
			if ( _isDisposed )
			{
				return null;
			}

			if ( _instance != null )
			{
				return _instance;
			}

			var instance = FindObjectOfType<T>(); 
			if( instance == null )
			{
				// Creates a GameObject named after T; AddComponent runs Awake, which records the
				// instance and calls Initialise.
				instance = new GameObject ( typeof( T ).ToString () ).AddComponent<T>();
			}

			_instance = instance;

			return _instance;
		}
	}

	private void Awake()
	{
		// A second copy removes its whole GameObject, not just this component.
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}

		// Get the top most object due to possible file structure hierarchy in world space
		DontDestroyOnLoad(transform.root);

		_instance = GetComponent<T>();
		Initialise();
	}

	private void OnDestroy()
	{
		if ( _instance != null && _instance != this ) 
		{
			return;
		}
		
		CleanUp();
		_instance = null;
		_isDisposed = true;
	}

	protected virtual void Initialise() { }
	protected virtual void CleanUp() { }
	

}
