/*
 * Handles the pause menu and the end-of-game dimming. A menu input toggles pause by switching
 * Time.timeScale between 0 and 1 and tinting the global light. When the player signals death, menu
 * input and subscriptions are dropped, and two seconds later the light is tinted for the end
 * screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;

public class InterfaceControls : MonoBehaviour
{
    PlayerInputSystem interfaceInputSystem;
    GameObject LightSystem;
    GameObject PlayerObject;

    void Awake() {
        interfaceInputSystem = new PlayerInputSystem();
        interfaceInputSystem.Enable();

        LightSystem = GameObject.FindGameObjectWithTag("GlobalLight");
        PlayerObject = GameObject.FindGameObjectWithTag("Player");
    }
    void OnEnable() {
        interfaceInputSystem.Enable();
        interfaceInputSystem.UI.Menu.performed += ToggleMenu;
        if(PlayerObject != null) {
            PlayerObject.GetComponent<PlayerControls>().PlayerIsDead += HandlePlayerObjectDeath;
        }
        

    }
    void OnDisable() {
        interfaceInputSystem.UI.Menu.performed -= ToggleMenu;
        interfaceInputSystem.Disable();
        if (PlayerObject != null) {
            PlayerObject.GetComponent<PlayerControls>().PlayerIsDead -= HandlePlayerObjectDeath;
        }
    }

    void ToggleMenu(InputAction.CallbackContext ctx) {
        // Only a timescale of exactly 0 counts as paused, so any other value, including slowed
        // time, leads to pausing.
        if (Time.timeScale == 0) {
            LightSystem.GetComponent<Light2D>().color = Color.white;
            Time.timeScale = 1f;
        }
        else {
            LightSystem.GetComponent<Light2D>().color = Color.darkSlateBlue;
            Time.timeScale = 0f;
        }
    }
    void HandlePlayerObjectDeath(){
        OnDisable();
        PlayerObject = null;
        // Invoke runs on scaled time, so if the game is paused the end screen waits until it is
        // unpaused.
        Invoke("GameEndScreen", 2f);
    }
    void GameEndScreen() {
        OnDisable();
        LightSystem.GetComponent<Light2D>().color = Color.darkSlateBlue;
    }
}
