// Stand-in for Microlight.MicroBar.MicroBar: a health bar that keeps its maximum and current value; nothing is drawn or animated.
using UnityEngine;

namespace Microlight.MicroBar
{
    public class MicroBar : MonoBehaviour
    {
        public float MaxHealth { get; private set; }
        public float CurrentValue { get; private set; }

        // The bar starts full.
        public void Initialize(float maxHealth)
        {
            MaxHealth = maxHealth;
            CurrentValue = maxHealth;
        }

        // With no animation, skipAnimation changes nothing: the value is set at once either way.
        public void UpdateHealthBar(float value, bool skipAnimation = false)
        {
            CurrentValue = Mathf.Clamp(value, 0f, MaxHealth);
        }
    }
}
