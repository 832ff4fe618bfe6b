/*
 * Opens the settings window on click, unless the scene's PlayerHand has reported through its
 * change event that input is disabled.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
  private bool InputDisabled;

  void OnInputDisabledChanged(bool value) {
    InputDisabled = value;
  }

  public void Start() {
    PlayerHand playerHand = FindObjectOfType(typeof(PlayerHand)) as PlayerHand;

    playerHand.OnInputDisabledChanged += OnInputDisabledChanged;
  }

  public void OpenSettings() {
    if (!InputDisabled) {
      ModalWindowController modalWindow = ModalWindowController.instance;
      modalWindow.ShowSettingsWindow();
    }
  }
}
