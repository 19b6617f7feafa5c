/*
 * Keeps ability data in four parallel lists, so one index in every list describes one ability. The
 * lookups find the name's index and read the entry at that index.
 */
using UnityEngine;
using System.Collections.Generic;
	public class AllDroidAbilities : MonoBehaviour {
	public List<string> AbilitiesName = new List<string>();
	public List<Targets> AbilitiesTarget = new List<Targets>();	
	public List<GameObject> AbilitiesEffect = new List<GameObject>();
	public List<Checking> AbilitiesCheck = new List<Checking>();
	public enum Targets
	{
		Master,
		MasterAndAllies,
		Enemies,
		Self
	}
	public enum Checking
	{
		Nothing,
		Health
	}
	/// <summary>
	/// A name that is not in the list gives index -1, so the list indexer throws.
	/// </summary>
	public Targets ReturnTarget(string AbilityName)
	{
		return AbilitiesTarget[AbilitiesName.IndexOf(AbilityName)];
	}
	public GameObject ReturnEffect(string AbilityName)
	{
		return AbilitiesEffect[AbilitiesName.IndexOf(AbilityName)];
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
