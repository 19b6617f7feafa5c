/*
 * Picks one direct child carrying PartOfDungeon at random to receive CreateCollidor, and sends
 * CreateDeadend to every other such child. With no such children, nothing is sent, because
 * Random.Range(0, 0) returns 0 and the loop does not run.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestMultibleExits : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        List<GameObject> Children = new List<GameObject>();
        for(int i = 0; i < transform.childCount;i++)
        {
            if(transform.GetChild(i).gameObject.GetComponent<PartOfDungeon>() != null)
            {
                Children.Add(transform.GetChild(i).gameObject);
            }
        }

        int Collidor = Random.Range(0, Children.Count);

        for (int i = 0; i < Children.Count; i++)
        {
            if (i == Collidor)
            {
                Children[i].SendMessage("CreateCollidor");
            }
            else
            {
                Children[i].SendMessage("CreateDeadend");
            }
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
