/*
 * Turns off every child of this object and then turns on the one that matches an Id.
 */
using System;
using UnityEngine;

public class EnableItem : MonoBehaviour
{
	public MainCharacterSetupEquipment PlayerSetup;

	private void EnableOffHand(string Id)
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			base.transform.GetChild(i).gameObject.SetActive(false);
		}
		// The match uses the first three characters of the trimmed Id. Its position in OffHandID
		// is used as the child index, so the children must be in the same order as OffHandID.
		int offHandIndex = Array.IndexOf(PlayerSetup.OffHandID, Id.Trim().Substring(0, 3));
		base.transform.GetChild(offHandIndex).gameObject.SetActive(true);
	}
}
