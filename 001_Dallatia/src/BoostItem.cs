/*
 * Applies a percentage stat boost to a parent object shared over Photon and reverses it when this
 * object is destroyed. The master client receives AssignParent first, finds the target by name,
 * attaches itself to it, and relays the call to the other clients. Each client applies the boost
 * only for its own target or on the master. ActivateBoost stores the amount it applied in
 * FinalChangeValue, and OnDestroy sends the opposite change using that stored amount. For this
 * reason FinalChangeValue must not be changed between those two calls.
 */
using System;
using UnityEngine;

public class BoostItem : Photon.MonoBehaviour
{
    public enum BoostStats
    {
        Defence,
        Speed,
        AttackSpeed
    }

    public BoostItem.BoostStats SelectedBoostStat;

    /// <summary>
    /// Chooses between the player messages and the enemy messages in both ActivateBoost and
    /// OnDestroy.
    /// </summary>
    public bool AffectingPlayers;

    public float BoostValuePercent;

    /// <summary>
    /// Records the applied amount so that the reversal uses the same number, even if the target's
    /// defence changes later.
    /// </summary>
    private float FinalChangeValue;

    public Sprite BoostIcon;

    private GameObject Icon;

    private GameObject Target;

    [PunRPC]
    private void AssignParent(string ParentName)
    {
        this.Target = GameObject.Find(ParentName);
        if (this.Target != null)
        {
            base.transform.parent = this.Target.transform;
            base.transform.localPosition = Vector3.zero;
            // The boost applies on the master for any target, and on other clients only when they
            // own the target and the boost affects players.
            if ((this.Target.GetPhotonView().isMine && this.AffectingPlayers) || PhotonNetwork.isMasterClient)
            {
                this.ActivateBoost();
                if ((bool)this.Target.GetComponent<BuffSkills>() && this.BoostIcon != null)
                {
                    // The returned icon is kept so OnDestroy can remove it.
                    this.Icon = this.Target.GetComponent<BuffSkills>().AddBuffIcon(this.BoostIcon);
                }
            }
        }
        // The relay runs even if the target was not found; receivers are not the master, so they
        // do not relay again.
        if (PhotonNetwork.isMasterClient)
        {
            base.photonView.RPC("AssignParent", PhotonTargets.Others, new object[]
            {
                ParentName
            });
        }
    }

    private void ActivateBoost()
    {
        if (!this.Target)
        {
            return;
        }
        if (this.SelectedBoostStat == BoostItem.BoostStats.AttackSpeed)
        {
            if (this.AffectingPlayers)
            {
                // Players get a negative fraction: 30 percent sends -0.3 to ChangeFirerate, while
                // enemies receive +0.3 through ChangeAttackSpeed.
                this.FinalChangeValue = -(this.BoostValuePercent / 100f);
                this.Target.SendMessage("ChangeFirerate", this.FinalChangeValue, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                this.FinalChangeValue = this.BoostValuePercent / 100f;
                this.Target.SendMessage("ChangeAttackSpeed", this.FinalChangeValue, SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (this.SelectedBoostStat == BoostItem.BoostStats.Defence)
        {
            if (this.AffectingPlayers && (bool)this.Target.GetComponent<Health>())
            {
                // This is a share of the current defence: 25 percent of a defence of 40 gives 10.
                this.FinalChangeValue = this.BoostValuePercent / 100f * this.Target.GetComponent<Health>().Defense;
                this.Target.SendMessage("AddDefensePenalty", this.FinalChangeValue, SendMessageOptions.DontRequireReceiver);
            }
            else if ((bool)this.Target.GetComponent<EnemyController>())
            {
                this.FinalChangeValue = this.BoostValuePercent / 100f * this.Target.GetComponent<EnemyController>().Defense;
                this.Target.SendMessage("RemoveDefensePenalty", this.FinalChangeValue, SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (this.SelectedBoostStat == BoostItem.BoostStats.Speed)
        {
            if (this.AffectingPlayers)
            {
                this.FinalChangeValue = this.BoostValuePercent;
                // The mod key joins the raw percent to the prefix, so 20 becomes "SPE20";
                // OnDestroy uses the same key.
                CharacterData.Data.RemoveMod("SPE" + this.FinalChangeValue);
            }
            else
            {
                this.FinalChangeValue = this.BoostValuePercent / 100f;
                this.Target.SendMessage("ChangeSpeed", this.BoostValuePercent / 100f, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void OnDestroy()
    {
        if (!this.Target)
        {
            return;
        }
        // The icon is destroyed only while the target still has BuffSkills.
        if ((bool)this.Target.GetComponent<BuffSkills>() && this.Icon != null)
        {
            UnityEngine.Object.Destroy(this.Icon);
        }
        // Each branch sends the change opposite to the one in ActivateBoost, using the stored
        // amount.
        if (this.SelectedBoostStat == BoostItem.BoostStats.AttackSpeed)
        {
            if (this.AffectingPlayers)
            {
                this.Target.SendMessage("ChangeFirerate", -this.FinalChangeValue, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                this.Target.SendMessage("ChangeAttackSpeed", -this.FinalChangeValue, SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (this.SelectedBoostStat == BoostItem.BoostStats.Defence)
        {
            if (this.AffectingPlayers && (bool)this.Target.GetComponent<Health>())
            {
                this.Target.SendMessage("RemoveDefensePenalty", this.FinalChangeValue, SendMessageOptions.DontRequireReceiver);
            }
            else if ((bool)this.Target.GetComponent<EnemyController>())
            {
                this.Target.SendMessage("AddDefensePenalty", this.FinalChangeValue, SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (this.SelectedBoostStat == BoostItem.BoostStats.Speed)
        {
            if (this.AffectingPlayers)
            {
                CharacterData.Data.AddMod("SPE" + this.FinalChangeValue, 0f);
            }
            else
            {
                this.Target.SendMessage("ChangeSpeed", -this.FinalChangeValue, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
