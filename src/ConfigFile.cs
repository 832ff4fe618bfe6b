/*
 * Settings asset holding the starting card pool size and the Firebase database base URL.
 */
using UnityEngine;

public class ConfigFile : ScriptableObject {
	[Header("Cantidad de cartas creadas al comenzar la partida")]
	public int CardPoolCount = 20;

	public string FirebaseUrl = "https://YOUR_FIREBASE_PROJECT_ID.firebaseio.com/";
}
