using UnityEngine;

/**
 * A simple debug class Just to append a speciic tag to all
 * debug traces when the user prefers.
 **/
public class SSHDebug {
	
	/// <summary>
	/// Put in front of every message, e.g. Log("Saved") prints "[Screenshot Helper] Saved".
	/// </summary>
	static private string tag = "[Screenshot Helper] ";
	
	public static void Log( string message )
	{
		Debug.Log(tag+message);
	}
	
	public static void LogWarning( string message )
	{
		Debug.LogWarning(tag+message);
	}
	
	public static void LogError( string message )
	{
		Debug.LogError(tag+message);
	}
	
}
