// Stand-in for Wwise (AkBank, AkSoundEngine), a sound engine: nothing plays, and every event that
// the game posts is printed.
using UnityEngine;

public class AkBank : MonoBehaviour { }

public static class AkSoundEngine
{
    public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID)
    {
        System.Console.WriteLine("Sound: " + in_pszEventName);
        return 1;
    }
}
