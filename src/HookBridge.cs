/*
 * Static hooks ReturnString and Share; both bodies are empty.
 */
using UnityEngine;

public class HookBridge {

	public static void ReturnString()
	{
	}

	public static void Share()
	{
	}

}
