/*
 * Drains health by 5 every 2 seconds from full and shows the fraction on the bar, so 100 reaches
 * empty after 20 drops.
 */
using UnityEngine;
using UnityEngine.UI;
public class HealthScript : MonoBehaviour
{

    public Image healthBar;
    public float CurrentHealth;
    public float MaxHealth = 100;
    // Use this for initialization
    void Start()
    {
        CurrentHealth = MaxHealth;
        InvokeRepeating("decreaseHealth", 0f, 2f);
    }

    void decreaseHealth()
    {
        CurrentHealth -= 5;
        SetHealth(CurrentHealth / MaxHealth);
    }
    void SetHealth(float myhealth)
    {
        healthBar.fillAmount = myhealth;
    }
}
