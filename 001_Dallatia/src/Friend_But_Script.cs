/*
 * On pointer release, asks the "UI" object to join the game named by this button's object name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Friend_But_Script : UIBehaviour, IPointerUpHandler
{
    public void OnPointerUp(PointerEventData eventData)
    {
        GameObject.Find("UI").SendMessage("JoinGame", name);
    }
}
