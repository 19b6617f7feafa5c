/*
 * Holds an enemy's category and the damage its melee hits deal.
 */
using UnityEngine;

public class EnemyStats : MonoBehaviour 
{

    public enum Types {Small, Heavy, Mage}

    public Types Type;
    public float Damage = 5;

    void ChangeDamage(float NewDamage)
    {
        Damage = NewDamage;
    }
	
    void ChangeDamageByPer(float DamagePerBoost)
    {
        // The boost is truncated to a whole number: 5 with 0.3 adds 1, giving 6.
        Damage += (int)(Damage * DamagePerBoost) * 1.0f;
        

    }
}
