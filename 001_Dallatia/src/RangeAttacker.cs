/*
 * Drives a networked ranged enemy. Start waits for a Photon view id, registers the enemy with the
 * spawn controller on the master client, then sets Fuctional after half a second. From then on,
 * LateUpdate runs only on the master client or outside a room. It picks a Player within Range,
 * sends the target AddLock or RemoveLock messages, and starts RangeAttack, whose _Attacking flag
 * spaces out the shots. IsDead routes a death to the master client, which broadcasts DestroyAtNet
 * so that every client deactivates MainParent.
 */
using UnityEngine;
using System.Collections;
using Mad.Photon.Assets;
using Random = UnityEngine.Random;

public class RangeAttacker : Photon.MonoBehaviour
{
    #region References

    public string RangeAttackEffectName;

    public GameObject MainParent;

    #endregion

    #region Private Variables

    private bool Fuctional;


    #endregion

    #region Variables

    public float Range = 10;

    public float ByLevelModifier = 0.15F;

    public float WaitRangeTime = 2;

    #endregion

    #region Current State

    private GameObject _CurrentTarget;
    private bool _Attacking;

    #endregion



    [PunRPC]
    void IsDead()
    {
        if (photonView.viewID == 0) return;
        if (PhotonNetwork.isMasterClient)
        {
            // Only the master client broadcasts the removal; any other client forwards IsDead to
            // the master instead.
            photonView.RPC("DestroyAtNet", PhotonTargets.All);
        }
        else
            photonView.RPC("IsDead", PhotonTargets.MasterClient);
    }

    [PunRPC]
    void DestroyAtNet()
    {
        // Only the client that owns the target's view sends it RemoveLock.
        if (_CurrentTarget && _CurrentTarget.GetPhotonView().isMine)
        {
            _CurrentTarget.SendMessage("RemoveLock", transform.name, SendMessageOptions.DontRequireReceiver);
        }

        MainParent.SetActive(false);
    }

    IEnumerator ReadyForAction()
    {
        yield return new WaitForSeconds(0.5F);
        Fuctional = true;
    }

    IEnumerator Start()
    {
        if (gameObject.GetComponent<Health>())
            gameObject.GetComponent<Health>().CurHealth = 0.55F;

        // Polls every 0.1 s until a view id is assigned, so registration below only happens for a
        // networked object.
        do yield return new WaitForSeconds(0.1F); while (photonView.viewID == 0);
        if (PhotonNetwork.isMasterClient)
            EnemiesStatsController.EnemiesStats.gameObject.GetComponent<EnemiesSpawnController>().AddEnemy(gameObject);
        yield return new WaitForSeconds(0.5F);
        Fuctional = true;
        // This value replaces the inspector Range once the enemy becomes active.
        Range = 18;
    }

    void ChangeEnemyName(string newName)
    {
        // Every client, this one included, receives the rename.
        photonView.RPC("RenameEnemy", PhotonTargets.All, newName);
    }

    [PunRPC]
    void RenameEnemy(string newName)
    {
        gameObject.name = newName;
        SyncAllPositionsRotations.SyncObject.AddSyncObject(gameObject,false,true,0,0.15f);
    }

    void LateUpdate()
    {
        // Both conditions must hold; the non-short-circuit & evaluates both operands.
        if (!PhotonNetwork.isNonMasterClientInRoom & Fuctional)
        {
            

            if (_CurrentTarget == null)
            {
                // If no Player is within Range, the target stays null and the search repeats next
                // frame.
                _CurrentTarget = RandomTarget.Targets.RetTarget("Player", Range, transform);
                if (_CurrentTarget)
                    _CurrentTarget.SendMessage("AddLock", transform.name, SendMessageOptions.DontRequireReceiver);
            }
            else if(_CurrentTarget.tag=="Dead" || _CurrentTarget.tag=="Invisible")
            {
                if (_CurrentTarget)
                    _CurrentTarget.SendMessage("RemoveLock", transform.name, SendMessageOptions.DontRequireReceiver);                
                _CurrentTarget = null;
            }
            else
            {
                // While a RangeAttack coroutine runs, the current target is kept without a range
                // check or re-aim.
                if (!_Attacking)
                {
                    if (Vector3.Distance(_CurrentTarget.transform.position, transform.position) > Range)
                    {
                        _CurrentTarget = null;
                    }
                    else
                    {
                        // Aims 1.5 units above the target's pivot.
                        transform.LookAt(_CurrentTarget.transform.position + new Vector3(0, 1.5F, 0));
                        StartCoroutine("RangeAttack");
                    }
                }
            }
        }
    }

    IEnumerator RangeAttack()
    {
        _Attacking = true;
        yield return new WaitForSeconds(0.05F);
        var range = PhotonNetwork.Instantiate(RangeAttackEffectName, transform.position, transform.rotation, 0);
        // Damage scale is LevelId times ByLevelModifier times the PlayerMods entry for the current
        // player count, e.g. 4 × 0.15 × 1.2 = 0.72.
        range.BroadcastMessage("ChangeDamageByPer", EnemiesStatsController.EnemiesStats.LevelId * ByLevelModifier * EnemiesStatsController.EnemiesStats.PlayerMods[PhotonNetwork.playerList.Length]);
        // _Attacking stays true for WaitRangeTime after the shot, which sets the minimum gap
        // between shots.
        yield return new WaitForSeconds(WaitRangeTime);
        _Attacking = false;
    }
}
