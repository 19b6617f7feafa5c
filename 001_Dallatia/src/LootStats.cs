/*
 * Holds loot item data as separate public lists, one list per attribute, with most values kept as
 * strings. Nothing in this class fills or reads the lists. That is left to the code that uses it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootStats
{
    public List<int> UniqueItemID = new List<int>();

    public List<string> ItemID = new List<string>();
    public List<string> Name = new List<string>();
    public List<string> Primary = new List<string>();
    public List<string> ArmorType=new List<string>();
    public List<string> RarityType=new List<string>();
    public List<string> Slots = new List<string>();
    public List<string> ItemSelected = new List<string>();
    public List<string> StatAddItem = new List<string>();
    /// <summary>
    /// Each entry of these two fields is itself a list of strings, so one item can carry any number
    /// of extra stat values.
    /// </summary>
    public List<List<string>> ExtraStatAddItem= new List<List<string>>();
    public List<List<string>> ExtraStatAddPower = new List<List<string>>();
    public List<string> ItemElementSelected = new List<string>();
    public List<string> ItemDamageSelected = new List<string>();
    public List<string> Secondary = new List<string>();
    public List<string> IconName = new List<string>();
    public List<string> EnergyCost = new List<string>();
    public List<string> FireRate = new List<string>();
    public List<string> Weight = new List<string>();
}
