/*
 * Static button state shared across the game. Any code can set or read these flags without holding
 * an instance. Each property only stores and returns its backing field; nothing in this class ever
 * clears a flag. InGameManager, for example, sets PauseKey and ResetKey to true.
 */
using UnityEngine;

public class UniversalInput
{
    /// <summary>
    /// Static fields default to false, so this initializer and the bare declarations below start in
    /// the same state.
    /// </summary>
    private static bool leftKey = false;

    public static bool LeftKey { 
        get { return leftKey;} 
        set { leftKey = value; } 
    }
	private static bool rightKey;

	public static bool RightKey { 
		get { return rightKey;} 
		set { rightKey = value; } 
	}


	private static bool upKey;

	public static bool UpKey { 
		get { return upKey;} 
		set { upKey = value; } 
	}

	private static bool downKey;

	public static bool DownKey { 
		get { return downKey;} 
		set { downKey = value; } 
	}

	private static bool nitroKey;

	public static bool NitroKey { 
		get { return nitroKey;} 
		set { nitroKey = value; } 
	}

	private static bool prevKey;

	public static bool PrevKey { 
		get { return prevKey;} 
		set { prevKey = value; } 
	}

	private static bool skipKey;

	public static bool SkipKey { 
		get { return skipKey;} 
		set { skipKey = value; } 
	}

	private static bool pauseKey;

	public static bool PauseKey { 
		get { return pauseKey;} 
		set { pauseKey = value; } 
	}

	private static bool resetKey;

	public static bool ResetKey { 
		get { return resetKey;} 
		set { resetKey = value; } 
	}

}
