using UnityEngine;

/// <summary>
/// An enemy's extra effect on a hit: the chance in percent per room difficulty (difficultValue,
/// index difficulty - 1) and the effect's value (bleeding time, push force).
/// </summary>
public class EnemySpecialAbility : MonoBehaviour {

	public enum SpecialEnemyAbilities {
		Stun,
		Bleed,
		Push
	}

	public SpecialEnemyAbilities SpecialEnemyAbility;
	public float[] difficultValue = new float[] { 10, 20, 30 };
	public float value;
}
