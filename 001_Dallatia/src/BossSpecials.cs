/*
 * Chooses and runs a random boss special from MySpecial each time UseSpecial is messaged. Some
 * specials rewrite their own slot after running, so the boss's pool changes over the fight. Summon
 * specials spawn scene objects at a random shield pillar taken from Exit.MyExit. The firestorm
 * special runs as a coroutine: it waits for the current attack to end, claims the attack flag,
 * fills a spell-time bar, and spawns firestorms once the bar's wait time has passed. Spell-time
 * bar updates started on the master client are relayed to the other clients by RPC.
 */
using System;
using System.Collections;
using UnityEngine;

public class BossSpecials : Photon.MonoBehaviour
{
    public enum SpecialOptions
    {
        None,
        SummonCannon,
        SpawnGroundCrystals,
        ShieldPillars,
        FireStorms,
        SummonKamikaze,
        ShieldPillarsMagma,
        SummonMagesHeavy,
        SummonMissiles
    }

    /// <summary>
    /// Must hold at least one entry, because UseSpecial indexes it directly.
    /// </summary>
    public BossSpecials.SpecialOptions[] MySpecial;

    public string SpecialMessageValue;

    private void OnEnable()
    {
        // The tick count is narrowed to int, keeping its low 32 bits; reseeding happens on every
        // enable.
        UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
    }

    private void UseSpecial()
    {
        // The upper bound is exclusive, so a length of 4 yields slots 0 to 3; with {None,
        // SummonCannon}, half of all calls do nothing.
        int slot = UnityEngine.Random.Range(0, this.MySpecial.Length);
        if (this.MySpecial[slot] == BossSpecials.SpecialOptions.None)
        {
            return;
        }
        if (this.MySpecial[slot] == BossSpecials.SpecialOptions.SummonCannon)
        {
            this.SummonCannons();
        }
        else if (this.MySpecial[slot] == BossSpecials.SpecialOptions.SummonKamikaze)
        {
            this.SummonKamikazes();
        }
        else if (this.MySpecial[slot] == BossSpecials.SpecialOptions.SummonMagesHeavy)
        {
            this.SummonMagesHeavy();
        }
        else if (this.MySpecial[slot] == BossSpecials.SpecialOptions.SpawnGroundCrystals)
        {
            this.SpawnGroundCrystals();
        }
        else if (this.MySpecial[slot] == BossSpecials.SpecialOptions.ShieldPillars)
        {
            // The slot is rewritten first, so later picks of this slot cast firestorms and the
            // pillars are enabled only once per slot.
            this.MySpecial[slot] = BossSpecials.SpecialOptions.FireStorms;
            Exit.MyExit.SendMessage("EnablePillars");
        }
        else if (this.MySpecial[slot] == BossSpecials.SpecialOptions.ShieldPillarsMagma)
        {
            // The pillars come on after a 0.75 second delay, while the traps start at once.
            this.MySpecial[slot] = BossSpecials.SpecialOptions.SummonKamikaze;
            base.gameObject.SendMessage("IsRecharging");
            Exit.MyExit.Invoke("EnablePillars", 0.75f);
            Exit.MyExit.SendMessage("EnableTraps");
        }
        else if (this.MySpecial[slot] == BossSpecials.SpecialOptions.FireStorms)
        {
            // Starting the coroutine by name lets StopCoroutine("SpawnFirestorms") stop it.
            base.StartCoroutine("SpawnFirestorms");
        }
        else if (this.MySpecial[slot] == BossSpecials.SpecialOptions.SummonMissiles)
        {
            // Emptying the slot makes missiles a one-time special.
            this.SummonMissiles();
            this.MySpecial[slot] = BossSpecials.SpecialOptions.None;
        }
    }

    private void SummonMagesHeavy()
    {
        // ShieldsPillars must be non-empty, or the index fails.
        Transform pillar = Exit.MyExit.ShieldsPillars[UnityEngine.Random.Range(0, Exit.MyExit.ShieldsPillars.Count)].transform;
        GameObject spawner = PhotonNetwork.InstantiateSceneObject("Fire/Flying/SpawnMages 1", pillar.position, Quaternion.identity, 0, null);
        // The flag is set before the AutoSpawn message so the spawner sees it when it spawns.
        spawner.GetComponent<SpawnCertainEnemy>().BossSummonings = true;
        spawner.SendMessage("AutoSpawn");
    }

    private void SummonCannons()
    {
        Transform pillar = Exit.MyExit.ShieldsPillars[UnityEngine.Random.Range(0, Exit.MyExit.ShieldsPillars.Count)].transform;
        GameObject spawner = PhotonNetwork.InstantiateSceneObject("Fire/Light/SpawnMultipleCannon_Carrier 1", pillar.position, Quaternion.identity, 0, null);
        spawner.GetComponent<SpawnCertainEnemy>().BossSummonings = true;
        spawner.SendMessage("AutoSpawn");
    }

    private void SummonKamikazes()
    {
        Transform pillar = Exit.MyExit.ShieldsPillars[UnityEngine.Random.Range(0, Exit.MyExit.ShieldsPillars.Count)].transform;
        GameObject spawner = PhotonNetwork.InstantiateSceneObject("Fire/Light/SpawnMultipleCannon_Carrier (Explosion)", pillar.position, Quaternion.identity, 0, null);
        spawner.GetComponent<SpawnCertainEnemy>().BossSummonings = true;
        spawner.SendMessage("AutoSpawn");
    }

    private void SummonMissiles()
    {
        for (int i = 0; i < Exit.MyExit.ShieldsPillars.Count; i++)
        {
            // AllBuffered also delivers EnableIt to players who join later.
            Exit.MyExit.ShieldsPillars[i].GetComponent<PhotonView>().RPC("EnableIt", PhotonTargets.AllBuffered, new object[0]);
        }
    }

    [PunRPC]
    private void StartSpecialTimeAtNet(float SpellTime)
    {
        this.StartSpecialTime(SpellTime);
    }

    private void StartSpecialTime(float SpellTime)
    {
        if (PhotonNetwork.isMasterClient)
        {
            base.photonView.RPC("StartSpecialTimeAtNet", PhotonTargets.Others, new object[]
            {
                SpellTime
            });
        }
        // The bar is reset to 0, given a smoothing speed equal to SpellTime, and then set to 100,
        // so it animates its fill over the spell time.
        if (base.GetComponent<EnemyController>().UIBar)
        {
            base.GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 0;
            base.GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChangeSpeed = SpellTime;
            base.GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 100;
        }
    }

    private IEnumerator SpawnFirestorms()
    {
        // Needs a scene object with this name; every one of its children is a possible target.
        GameObject SpawnFirestormMain = GameObject.Find("FirestormTargets");
        var Targets = new System.Collections.Generic.List<GameObject>();
        for (int i = 0; i < SpawnFirestormMain.transform.childCount; i++)
        {
            Targets.Add(SpawnFirestormMain.transform.GetChild(i).gameObject);
        }
        // Random targets are removed until 10 remain, so 14 children lose 4; fewer than 10 are all
        // kept.
        while (Targets.Count > 10)
        {
            int RandomId = UnityEngine.Random.Range(0, Targets.Count);
            Targets.RemoveAt(RandomId);
        }
        // The do-while always waits at least one step, then polls until no attack is running.
        do
        {
            yield return new WaitForSeconds(0.01f);
        }
        while (base.GetComponent<EnemyController>()._animAttack);
        base.gameObject.GetComponent<EnemyController>().anim.SetFloat("AttackStyle", 1f);
        // Claiming the flag makes any other coroutine that polls this flag wait until it is
        // released below.
        base.GetComponent<EnemyController>()._animAttack = true;
        this.StartSpecialTime(base.GetComponent<SpellCaster>().BoostSpellTimeWaitTime);
        // This wait matches the bar's fill duration set by StartSpecialTime.
        yield return new WaitForSeconds(base.GetComponent<SpellCaster>().BoostSpellTimeWaitTime);
        for (int j = 0; j < Targets.Count; j++)
        {
            GameObject SpawnFirestrom = PhotonNetwork.Instantiate("Firestorm", Targets[j].transform.position, Quaternion.identity, 0);
        }
        yield return new WaitForSeconds(0.5f);
        // The flag is released half a second after spawning, and the spell bar is emptied.
        base.GetComponent<EnemyController>()._animAttack = false;
        base.GetComponent<EnemyController>().UIBar.transform.FindChild("SpellTime").GetComponent<EnergyBar>().valueCurrent = 0;
    }

    private void SpawnGroundCrystals()
    {
        // A scene marker with this name provides the spawn position.
        GameObject marker = GameObject.Find("Boss_Ground_Crystals");
        PhotonNetwork.Instantiate("Boss_Ground_Crystals", marker.transform.position, Quaternion.identity, 0);
    }
}
