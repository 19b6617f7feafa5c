/*
 * On pointer release, passes this object's name to the scene object named Tradehouse: category
 * buttons start its AddItems coroutine, other buttons call SetStats.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TradehouseButton : UIBehaviour, IPointerUpHandler
{
    public bool Category;

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        if (Category)
        {
            GameObject.Find("Tradehouse").GetComponent<TradeHouse>().StartCoroutine("AddItems", gameObject.name);
        }
        else
        {
            GameObject.Find("Tradehouse").GetComponent<TradeHouse>().SetStats(gameObject.name);
        }
    }
}
