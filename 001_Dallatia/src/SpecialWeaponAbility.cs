using UnityEngine;

/// <summary>
/// Put on a weapon's projectile, beam or area by the pool: on a hit, the weapon's special effect
/// is passed to the target as the message of the effect's name, with the caster.
/// </summary>
public class SpecialWeaponAbility : MonoBehaviour {

	public F3DFXController.SpecialEffects CurEffect;

	public void EnableEffect (GameObject target, GameObject caster, float value = 0) {
		if (target == null || CurEffect == F3DFXController.SpecialEffects.None)
			return;
		target.SendMessage (CurEffect.ToString (), caster, SendMessageOptions.DontRequireReceiver);
	}
}
