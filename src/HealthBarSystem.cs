/*
 * Mirrors the player's health on a UI slider. The maximum is read once at startup, the value is
 * rewritten on each health change, and the bar deactivates itself when the player dies.
 */
using UnityEngine;
using UnityEngine.UI;
using Pathfinding;

public class HealthBarSystem : MonoBehaviour
{
    HealthSystem playerHealthSystem;
    Slider HealthSlider;
    void Awake()
    {
        playerHealthSystem = GameObject.FindGameObjectWithTag("Player").GetComponent<HealthSystem>();

        HealthSlider = GetComponent<Slider>();
        if (playerHealthSystem != null) {
            // The health at Awake becomes the slider ceiling, and any later value above it is
            // clamped by the slider.
            HealthSlider.maxValue = playerHealthSystem.getHealth();
        }
    }
    private void OnEnable() {
        if (playerHealthSystem != null) {
            playerHealthSystem.HealthPointsChanged += ChangeSlider;
            playerHealthSystem.EntityIsDead += DisableHealthBar;
        }
       
    }

    private void OnDisable() {
        if (playerHealthSystem != null) {
            playerHealthSystem.HealthPointsChanged -= ChangeSlider;
            playerHealthSystem.EntityIsDead -= DisableHealthBar;
        }
    }

    void ChangeSlider() {
        HealthSlider.value = playerHealthSystem.getHealth();
    }
    void DisableHealthBar() {
        gameObject.SetActive(false);
    }
}
