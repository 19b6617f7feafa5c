/*
 * Converts short attribute codes into display labels, and on application quit closes the socket,
 * clears the in-game flag and releases the cursor.
 */
using SocketIO;
using UnityEngine;

public partial class SocketManagerV2 : MonoBehaviour
{
    public enum GamePlatforms
    {
        Steam,
        NonSteam,
        ios,
        Xbox
    }

    /// <summary>
    /// Matching is exact and case-sensitive: "HEA" and "Hp" both become "HEALTH", while "hea" or
    /// any unlisted code comes back unchanged.
    /// </summary>
    public string AttributeChange(string attr)
    {
        if (attr == "ATT")
        {
            attr = "DAMAGE";
        }
        else if (attr == "DEF")
        {
            attr = "DEFENSE";
        }
        else if (attr == "ENE")
        {
            attr = "ENERGY";
        }
        else if (attr == "HEA" || attr == "Hp")
        {
            attr = "HEALTH";
        }
        else if (attr == "SPE")
        {
            attr = "SPEED";
        }
        else if (attr == "REG")
        {
            attr = "REGEN";
        }
        else if (attr == "EXP")
        {
            attr = "EXPERIENCE";
        }
        else if (attr == "FIR")
        {
            attr = "ATTACK SPEED";
        }
        else if (attr == "LUC")
        {
            attr = "LUCKY";
        }
        return attr;
    }

    private void OnApplicationQuit()
    {
        // Close is only called when the socket reference tests true.
        if (socket)
        {
            socket.Close();
        }
        inGame = false;

        // Leaves the cursor visible and unlocked once the game stops.
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }
}
