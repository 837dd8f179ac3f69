/*
 * Keeps an entity's health points and reports changes and death through events.
 */
using System;
using System.Dynamic;
using UnityEngine;
public class HealthSystem : MonoBehaviour
{
    [SerializeField]
    private int MaxHealthPoints = 5;
    [SerializeField]
    private int HealthPoints = 5;
    public float deathAnimLength = 1;

    public event System.Action EntityIsDead;
    public event System.Action HealthPointsChanged;

    public void AddHealthPoints(int points)
    {
        HealthPoints += points;
        // Clamps to the range 0 to MaxHealthPoints. Example: 4 + 3 with a maximum of 5 gives 5.
        HealthPoints = Math.Clamp(HealthPoints, 0, MaxHealthPoints);
        HealthPointsChanged?.Invoke();
    }

    public void SubHealthPoints(int points){
        HealthPoints -= points;
        // Reaching zero or below raises EntityIsDead instead of HealthPointsChanged. Health then
        // stays at zero, and each later call raises the death event again.
        if(HealthPoints <= 0){
            EntityIsDead?.Invoke();
            HealthPoints = 0;
            return;
        }
        HealthPointsChanged?.Invoke();
    }

    public int getHealth(){
        return HealthPoints;
    }
}
