/*
 * Holds inspector-assigned UI references: a parent transform, an Image and three Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurifyWindowsResults : MonoBehaviour {

    /// <summary>
    /// When asigned purify this is a Scroll View Parent
    /// </summary>
    public Transform purifiesParent;
    public Image Icon;
    public Text Name, value, Stat;
	
}
