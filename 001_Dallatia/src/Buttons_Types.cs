/// <summary>
/// Subcategory index into Inventory's [category][subcategory] lists.
/// </summary>
public enum Buttons_Types
{
	Item = 0
}
