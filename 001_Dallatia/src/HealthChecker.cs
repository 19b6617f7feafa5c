/*
 * Each late frame, reads current and maximum health from either the EnemyController's UI bar or
 * the Health component. When current health first falls to or below the next fraction in
 * CheckMods, it moves to the following fraction and sends the named message to this object. Once
 * every fraction has been passed, the component removes itself. Non-master clients in a room skip
 * all of this.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// health checking script
/// </summary>
public class HealthChecker : MonoBehaviour
{
    public enum HealthOptions
    {
        GeneralHealth,
        EnemyHealth
    }

    public HealthOptions HealthOption;

    /// <summary>
    /// Index of the next fraction in CheckMods; it rises by one per crossing, so a large drop
    /// passes only one fraction per frame.
    /// </summary>
    public int ModLastChecked;
    /// <summary>
    /// Fractions of MaxHealth, read in list order: with MaxHealth 10 and {0.5, 0.25}, messages go
    /// out at health 5 or less, then 2.5 or less.
    /// </summary>
    public List<float> CheckMods = new List<float>();

    public float MaxHealth = 10;
    public bool Change;

    /// <summary>
    /// Set once current health equals MaxHealth; no fraction is checked before that.
    /// </summary>
    public bool Begin;
    public bool BroadcastMessage;
    public string SendMessage;

    void LateUpdate()
    {
        if (PhotonNetwork.isNonMasterClientInRoom)
        {
            return;
        }

        if (HealthOption == HealthOptions.EnemyHealth)
        {
            if (gameObject.GetComponent<EnemyController>().UIBar != null)
            {
                if (gameObject.GetComponent<EnemyController>().UIBar.valueMax * 1 != MaxHealth)
                    MaxHealth = gameObject.GetComponent<EnemyController>().UIBar.valueMax * 1;

                if (gameObject.GetComponent<EnemyController>().UIBar.valueCurrent == MaxHealth)
                    Begin = true;

                if (gameObject.GetComponent<EnemyController>().UIBar.valueCurrent <= MaxHealth * CheckMods[ModLastChecked] && Begin)
                {
                    ModLastChecked++;
                    
                    if (ModLastChecked >= CheckMods.Count)
                    {
                        // Destroy takes effect after this frame, so the message below is still
                        // sent for the last fraction.
                        Destroy(GetComponent<HealthChecker>());
                    }
                    Change = true;
                }
            }
        }
        else
        {
            if (gameObject.GetComponent<Health>().MaxHealth != MaxHealth)
                MaxHealth = gameObject.GetComponent<Health>().MaxHealth;

            if (gameObject.GetComponent<Health>().CurHealth == MaxHealth)
                Begin = true;

            if (gameObject.GetComponent<Health>().CurHealth <= MaxHealth * CheckMods[ModLastChecked] && Begin)
            {
                ModLastChecked++;
                if (ModLastChecked >= CheckMods.Count)
                {
                    Destroy(GetComponent<HealthChecker>());
                }
                Change = true;
            }
        }

        // if health changed send message
        if (Change)
        {
            if (BroadcastMessage)
                gameObject.BroadcastMessage(SendMessage, SendMessageOptions.DontRequireReceiver);
            else
                gameObject.SendMessage(SendMessage, SendMessageOptions.DontRequireReceiver);

            Change = false;
        }
    }
}
