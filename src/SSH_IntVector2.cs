using UnityEngine;

/**
 * This struct is necessary in lieu of using native Vector2s
 * as the window.Set command borks Angry when accepting floats.
 **/
public struct SSH_IntVector2 {
	
	public int width;
	public int height;
	
	/// <summary>
	/// Whole pixel sizes are stored as given, with no range check.
	/// </summary>
	public SSH_IntVector2( int w, int h )
	{
		width = w;
		height = h;
	}
}
