/*
 * Returns the stat string stored at the same index as the id in parallel lists.
 */
using UnityEngine;
using System.Collections.Generic;


public class CrystalsStats : MonoBehaviour
{
	public List<string> CrystalId = new List<string>();
	public List<string> CrystalStat = new List<string>();

	public string RetStat(string id)
	{
		return CrystalStat[CrystalId.IndexOf(id)];

	}
}
