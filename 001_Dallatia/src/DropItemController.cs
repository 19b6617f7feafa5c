/*
 * Spawns a copy of one randomly picked DropItems prefab at the given prop's position, named after
 * its prefab.
 */
using UnityEngine;

public class DropItemController : MonoBehaviour
{
	public GameObject[] DropItems;

	

	void DropItem(GameObject Prop)
	{
		int index = Random.Range(0, DropItems.Length);
		GameObject item = Instantiate(DropItems[index], Prop.transform.position, Quaternion.identity) as GameObject;
		item.name = DropItems[index].name;
	}

	void Start()
	{

	}


	void Update()
	{

	}
	
}
