/*
 * Binds the settings screen's music, sound effect and vibration toggles to PlayerPrefs flags, and
 * the exit button to loading the Start scene. Each toggle's listener stores 1 or 0. For music and
 * sound effects it also sends a mute or unmute event to SoundManager. Listeners are added before
 * the stored flag is applied, so restoring a toggle's state can also fire its listener.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingsController : MonoBehaviour {
	public GameObject musicControl;
	public GameObject sfxControl;
	public GameObject vibrationControl;
	public Button     exitButton;

	void Start () {
		setMusicControlEvents();
		setSfxControlEvents();
		setVibrationControlEvents();
		setExitButtonEvent();
	}

	void setMusicControlEvents(){
		Toggle toggle = musicControl.GetComponentInChildren<Toggle>();
		Slider slider = musicControl.GetComponentInChildren<Slider>();
		toggle.onValueChanged.AddListener(
				(bool newValue) => {
					PlayerPrefs.SetInt("music", newValue ? 1 : 0);
					if (newValue)
					{
						SoundManager.sendEvent("music_unmute");
					}else
					{
						SoundManager.sendEvent("music_mute");
					}
				});

		// An unset key reads as 0, so music shows as off until the toggle is first switched on.
		if (PlayerPrefs.GetInt("music") == 0){
			toggle.isOn = false;
		}else{
			toggle.isOn = true;
		}
	}

	void setSfxControlEvents(){
		Toggle toggle = sfxControl.GetComponentInChildren<Toggle>();
		Slider slider = sfxControl.GetComponentInChildren<Slider>();
		toggle.onValueChanged.AddListener(
             (bool newValue) => {
                 PlayerPrefs.SetInt("sfx", newValue ? 1 : 0);
                 if (newValue)
                 {
                     SoundManager.sendEvent("sounds_unmute");
                 }
                 else
                 {
                     SoundManager.sendEvent("sounds_mute");
                 }
             });

		if (PlayerPrefs.GetInt("sfx") == 0){
			toggle.isOn = false;
		}else{
			toggle.isOn = true;
		}
	}

	void setVibrationControlEvents(){
		Toggle toggle = vibrationControl.GetComponentInChildren<Toggle>();
		toggle.onValueChanged.AddListener(
             (bool newValue) => {
                 // Only the flag is stored; no sound event is sent.
                 PlayerPrefs.SetInt("vibrate", newValue ? 1 : 0);
             });

		if (PlayerPrefs.GetInt("vibrate") == 0){
			toggle.isOn = false;
		}else{
			toggle.isOn = true;
		}
	}

	void setExitButtonEvent(){
		exitButton.onClick.AddListener(() => {
			SceneManager.LoadScene("Start");
		});
	}


}
