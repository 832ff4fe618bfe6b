/*
 * Posts named Wwise sound events on the AkBank object found by the name "WwiseGlobal", which is
 * looked up again on every call. play ignores an empty event name, while sendEvent posts whatever
 * it is given.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;


public static class SoundManager {


	/**
	 * Returns the sound bank containing all AkSound events
	 **/
	static GameObject getSoundBank () {
		AkBank soundBank = GameObject.Find ("WwiseGlobal").GetComponent<AkBank> ();
		return soundBank.gameObject;
	}
	
	public static void play (string playEvent) {
		if ( playEvent != string.Empty ){
			AkSoundEngine.PostEvent (playEvent, getSoundBank ());
		}
	}

	public static void sendEvent (string sendEvent){
		AkSoundEngine.PostEvent (sendEvent, getSoundBank());
	}
	

}
