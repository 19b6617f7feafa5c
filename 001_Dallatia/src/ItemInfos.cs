/*
 * Holds inspector references to the item details panel's icon, gem slots, texts and slot colours.
 * It exposes them through the static TheInfos so other code can fill in the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInfos : MonoBehaviour {

	//Rarity color is based on this OBJ
	public GameObject EquipedIcon; 
	public GameObject RarityColorObj;

	public Image Icon; 
	public Image[] GemSlots;

	//Text
	public Text Rarity;
	public Text ItemLevel;
	public Text PickUpLvl;
	public Text ItemName; 
	public Text CrystalSlotsNum;
	public Text SkillSlots;
	public Text[] BasicStats;
	public Text[] RarityStats;
	public Text[] CrystalSlots;

	public Color AvailableSlotColor;
	public Color UnAvailableSlotColor; 

	public static  ItemInfos TheInfos;


	void Awake()
	{
		// The last instance to run Awake becomes TheInfos.
		TheInfos = this;
	}
}
