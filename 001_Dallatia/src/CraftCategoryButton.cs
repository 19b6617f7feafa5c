/*
 * Filters the crafting list by category. EnableCategory calls the CharacterData.Data method for
 * the first flag set, in the order Head, Body, Weapon, Gem, Offhand, All. If no flag is set or no
 * CharacterData exists, it does nothing.
 */
using UnityEngine;

public class CraftCategoryButton : MonoBehaviour 
{
    public bool Head;
    public bool Body;
    public bool Weapon;
    public bool Gem;
    public bool Offhand;
    public bool All;

    public void EnableCategory()
    {
        if (CharacterData.Data == null)
            return;

        // If several flags are set, only the first in this chain takes effect.
        if (Head)
            CharacterData.Data.EnableHeadsRecipes();
        else if (Body)
            CharacterData.Data.EnableBodiesRecipes();
        else if (Weapon)
            CharacterData.Data.EnableWeaponsRecipes();
        else if (Gem)
            CharacterData.Data.EnableGemsRecipes();
        else if (Offhand)
            CharacterData.Data.EnableOffhandsRecipes();
        else if (All)
            CharacterData.Data.EnableAllRecipes();
    }
}
