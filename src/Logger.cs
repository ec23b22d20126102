/*
 * Passes each message unchanged to Unity's console through Debug.Log.
 */
using UnityEngine;

public static class Logger {

	public static void Log(string message) {
		Debug.Log(message);
	}
}
