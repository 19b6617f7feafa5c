/*
 * Keeps a scene-wide spell catalogue that other code reaches through the static TheSpellList,
 * which Awake sets. Attack spells and boost spells are each stored as three index-aligned lists of
 * names, types and effect objects. Each Return method finds the name's index in the name list and
 * reads the same index from the matching list. AssignSpells draws a random set of distinct attack
 * names, then boost names, for a given level.
 */
using UnityEngine;
using System.Collections.Generic;
using Photon;

public class AllSpells : UnityEngine.MonoBehaviour
{
    public enum SpellTypes { None, Heal, Elemental, Summon, Teleport, Shape, Shield };

    public static AllSpells TheSpellList;

    public List<string> AttackSpellsNames = new List<string>();
    public List<string> BoostSpellsNames = new List<string>();

    public List<SpellTypes> TypeOfAttackSpell = new List<SpellTypes>();
    public List<SpellTypes> TypeOfBoostSpell = new List<SpellTypes>();

    public List<GameObject> AttackSpellsEffects = new List<GameObject>();
    public List<GameObject> BoostSpellsEffects = new List<GameObject>();

    void Awake()
    {
        TheSpellList = this;
    }

    /// <summary>
    /// The name must be in AttackSpellsNames; otherwise IndexOf gives -1 and the list indexer
    /// throws.
    /// </summary>
    public SpellTypes ReturnAttackType(string SpellName)
    {
        return TypeOfAttackSpell[AttackSpellsNames.IndexOf(SpellName)];
    }

    public SpellTypes ReturnBoostType(string SpellName)
    {
        return TypeOfBoostSpell[BoostSpellsNames.IndexOf(SpellName)];
    }

    public GameObject ReturnAttackEffect(string SpellName)
    {
        return AttackSpellsEffects[AttackSpellsNames.IndexOf(SpellName)];
    }
    public GameObject ReturnBoostEffect(string SpellName)
    {
        return BoostSpellsEffects[BoostSpellsNames.IndexOf(SpellName)];
    }

    void OnEnable()
    {
        // Seeds Unity's shared random generator from the clock tick count, so each enable gives a
        // different draw sequence.
        Random.InitState((int)System.DateTime.Now.Ticks);
    }

    public List<string> AssignSpells(int Level)
    {
        List<string> ReturningSpells = new List<string>();
        
        // Reused by both loops; cleared before boost spells are drawn, since the two lists are
        // indexed separately.
        List<int> IndexesAssigned = new List<int>();
        
        // Spells per category grow by one every three levels: Level 0 to 2 gives 1, and Level 7
        // gives 3.
        int NumberMAX = (Level / 3) + 1;
        
        if (NumberMAX > AttackSpellsNames.Count)
            NumberMAX = AttackSpellsNames.Count;

        do
        {
            int RandomSpell = Random.Range(0, AttackSpellsNames.Count);

            if (!IndexesAssigned.Contains(RandomSpell))
            {
                ReturningSpells.Add(AttackSpellsNames[RandomSpell]);

                IndexesAssigned.Add(RandomSpell);
            }
        }
        while (ReturningSpells.Count < NumberMAX);

        // This clamps the count already clamped for attacks, so boost spells number the smallest
        // of Level/3+1, the attack list size and the boost list size.
        if (NumberMAX > BoostSpellsNames.Count)
            NumberMAX = BoostSpellsNames.Count;

        IndexesAssigned.Clear();
        // Marks where boost names begin in the result, which holds the attack names first.
        int AttackCount = ReturningSpells.Count;

        do
        {
            int RandomSpell = Random.Range(0, BoostSpellsNames.Count);

            if (!IndexesAssigned.Contains(RandomSpell))
            {
                ReturningSpells.Add(BoostSpellsNames[RandomSpell]);

                IndexesAssigned.Add(RandomSpell);
            }
        }
        while (ReturningSpells.Count - AttackCount < NumberMAX);

        return ReturningSpells;
    }

	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
