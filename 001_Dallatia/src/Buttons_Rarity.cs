/// <summary>
/// Category index into Inventory's [category][subcategory] lists; purified crystals sit with the
/// gems (category 2).
/// </summary>
public enum Buttons_Rarity
{
	Purifies = 2
}
