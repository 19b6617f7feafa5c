using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialAttack : MonoBehaviour 
{
    //In this script, set Your Enemy Standard Attack, its Type, radius(if used), method(if used)
    //use a combination of lists in order to set all the attacks as you want
    //this way you don't need to change anything in your character's controller script, just add this to your enemy 

    //YES it works only in MP, in SP just get out, do your SP enemies and then go back, or do a custom script
    //(which, by the way, is not very hard...)

    public enum SpecialType
    {
        Instantiate,
        SendMessage,
        BroadCastMassage
    }
    public enum SpecialTarget
    {
        Players,
        Enemies
    }
    private GameObject SpecialAttackObj;

    public int LastUseSpecialId;
    public List<float> SpecialAttackAnimationIds = new List<float>();
    public List<float> SpecialAttackAnimationDelay = new List<float>();

    public List<GameObject> SpecialAttackEffect = new List<GameObject>();
    public List<Transform> SpecialAttackEffectSource = new List<Transform>();

    public List<float> SpecialAttackRange = new List<float>();

    public List<SpecialType> SpecialAttackType = new List<SpecialType>();
    public List<SpecialTarget> SpecialTargetType = new List<SpecialTarget>();
    public List<string> SpecialAttackMethod = new List<string>();

    /// <summary>
    /// Every list is indexed in parallel by LastUseSpecialId. Each list needs at least as many
    /// entries as SpecialAttackAnimationIds. An empty id list does nothing.
    /// </summary>
    IEnumerator UseSpecial()
    {
        if (SpecialAttackAnimationIds.Count > 0)
        {
            // The index is picked uniformly from 0 to Count - 1.
            LastUseSpecialId = new System.Random().Next(0,SpecialAttackAnimationIds.Count);
            GetComponent<EnemyController>().anim.SetFloat("AttackStyle", SpecialAttackAnimationIds[LastUseSpecialId]);
            GetComponent<EnemyController>()._animAttack = true;

            yield return new WaitForSeconds(SpecialAttackAnimationDelay[LastUseSpecialId]);

            if (SpecialAttackType[LastUseSpecialId] == SpecialType.Instantiate)
            {
                // PhotonNetwork.Instantiate loads by prefab name, so the effect prefab must be
                // reachable in Resources under that name. The effect spawns at its source
                // transform and uses group 0.
                SpecialAttackObj = PhotonNetwork.Instantiate(SpecialAttackEffect[LastUseSpecialId].name, SpecialAttackEffectSource[LastUseSpecialId].position, SpecialAttackEffectSource[LastUseSpecialId].rotation, 0);
            }
            else if (SpecialAttackType[LastUseSpecialId] == SpecialType.SendMessage)
            {
                Collider[] AllColliders;
                // The sphere is centered on this enemy, and its radius is the chosen attack's
                // range.
                AllColliders = Physics.OverlapSphere(gameObject.transform.position, SpecialAttackRange[LastUseSpecialId]);
                string LookingTag = "Player";
                if (SpecialTargetType[LastUseSpecialId] == SpecialTarget.Players)
                {
                    LookingTag = "Player";
                }
                else
                {
                    LookingTag = "Enemy";
                }
       
                for (int i = 0; i < AllColliders.Length; i++)
                {
                    if (AllColliders[i].gameObject.tag == LookingTag)
                    {
                        // The method goes to each target in range.
                        AllColliders[i].gameObject.SendMessage(SpecialAttackMethod[LastUseSpecialId], SendMessageOptions.DontRequireReceiver);
                    }  

                }
            }
            else if (SpecialAttackType[LastUseSpecialId] == SpecialType.BroadCastMassage)
            {
                Collider[] AllColliders;
                AllColliders = Physics.OverlapSphere(gameObject.transform.position, SpecialAttackRange[LastUseSpecialId]);
                string LookingTag = "Player";
                if (SpecialTargetType[LastUseSpecialId] == SpecialTarget.Players)
                {
                    LookingTag = "Player";
                }
                else
                {
                    LookingTag = "Enemy";
                }

                for (int i = 0; i < AllColliders.Length; i++)
                {
                    if (AllColliders[i].gameObject.tag == LookingTag)
                    {
                        // This reaches each target in range and all its children.
                        AllColliders[i].gameObject.BroadcastMessage(SpecialAttackMethod[LastUseSpecialId], SendMessageOptions.DontRequireReceiver);
                    }

                }
            }
        }
    }
}
