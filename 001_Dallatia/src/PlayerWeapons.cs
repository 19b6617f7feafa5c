/*
 * Drives a networked weapon that either fires pooled bullets or toggles a continuous effect. Start
 * makes only the owner's or scene copy functional, so only that copy's Update acts each frame. For
 * linear weapons, Update enables BulletOrEffect while Attacking and disables it otherwise, through
 * Photon RPCs to all players in a room and by direct calls offline. StartAttack and StopAttack
 * flip Attacking. Shooting reuses the Bullets array as a ring, and AskForBullets sets the
 * Damager's damage from the equipped item.
 */
using UnityEngine;
using System.Collections;

public class PlayerWeapons : Photon.MonoBehaviour {

    /// <summary>
    /// Update tests Bullet before Linear, so a weapon with both set follows the bullet path.
    /// Shooting returns at once unless Bullet is set.
    /// </summary>
    public bool Bullet;
    public bool Linear;

    //The object that contains the effects or the bullets
    public GameObject BulletOrEffect;

    //The local player that contains the stats of damaging
    public GameObject Player;

    //Assing the Damager script on the weapon
    public GameObject Damager; 

    //The audio source that plays the shooting sounds
    public AudioSource ShootingSoundSource;

    //The sounds played when shooting
    public AudioClip[] ShootingSound;

    //The bullet that spawn
    public GameObject ShootingObj;

    //Check if this guns is functional
    public bool Fuctional;

    /// <summary>
    /// This bullets will check use when check if the skill is linear
    /// </summary>
    public GameObject[] Bullets;

    /// <summary>
    /// This int say wich bullet using now
    /// </summary>
    int bulletid = 0;

	//Check if is attacking
	public bool Attacking;

    //If attacking send a rpc to start or desactivate a object
    public GameObject SendMessObj;

    /// <summary>
    /// Names of methods sent to SendMessObj by SendMessage. An empty string skips the call.
    /// </summary>
    public string EnabledFuction, DisabledFuction;

    float Damage;
	
    /// <summary>
    /// Stores damage scaled by the DealsDamage component's DamageRepeatTime, so damage 10 with
    /// DamageRepeatTime 0.5 stores 5. Without a Damager or its DealsDamage, nothing changes.
    /// </summary>
    void AssingDamageToDamager(float damage)
    {
        if (Damager != null && Damager.GetComponent<DealsDamage>())
        {
            Damager.GetComponent<DealsDamage>().Damage = damage * Damager.GetComponent<DealsDamage>().DamageRepeatTime;
        }
    }

    void Start()
    {
        // Other clients' copies stay non-functional and follow the effect only through the RPCs
        // sent from the functional copy.
        if(photonView.isMine || photonView.isSceneView)
        {
            Fuctional = true;
        }
    }

    /// <summary>
    /// Uses the left weapon when parent's name ends in L and the right one otherwise. It finds the
    /// equipped item's index by UID in Item_Unigue_ID, parses Item_Base_Primary at that index and
    /// adds PlayerAttackMod percent, so base 20 with mod 25 gives 20 + 5 = 25. A UID missing from
    /// the list makes IndexOf return -1 and the lookup throw.
    /// </summary>
    void AskForBullets(GameObject parent)
    {
        if (Damager)
        {
            CharacterData data = CharacterData.Data;
            float damageCopy;
            //If the gun is the left gun
            if (parent.name[parent.name.Length-1] == 'L')
            {
                //Get the damage of the left weapon item
                damageCopy = float.Parse(data.Inv_Items.Item_Base_Primary[data.Inv_Items.Item_Unigue_ID.IndexOf(data.chara.Equiped_L_Weapon_Item_UID)]);
                
                //Apply the Modification if have any
                damageCopy += (damageCopy * (data.chara.PlayerAttackMod / 100.0f));
                
                //Asignate the damage to the Damager script
                AssingDamageToDamager(damageCopy);
            }
            //Else if the gun is the right gun
            else
            {
                //Get the damage of the right weapon item
                damageCopy = float.Parse(data.Inv_Items.Item_Base_Primary[data.Inv_Items.Item_Unigue_ID.IndexOf(data.chara.Equiped_R_Weapon_Item_UID)]);

                //Apply the Modification if have any
                damageCopy += (damageCopy * (data.chara.PlayerAttackMod / 100.0f));

                //Asignate the damage to the Damager script
                AssingDamageToDamager(damageCopy);
            }
        }
    }

    //Works as a delay to not spawn the bullets so fast
    IEnumerator IsReady()
    {
        // After half a second the weapon is functional again, letting Update resume driving the
        // effect.
        yield return new WaitForSeconds(0.5f);
        Fuctional = true;
    }

    void OnEnable()
    {
        // Reseeds Unity's shared Random from the clock each time the weapon is enabled, with the
        // tick count truncated to int.
        UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
    }

    /// <summary>
    /// The bullets of the bag are used in a cicle
    /// </summary>
    /// <param name="RotationBulletSpawn">a static value of the rotation we want</param> 
    void Shooting(Vector3 RotationBulletSpawn)
    {
        if (!Bullet)
        return;
        
        if (ShootingSound.Length > 0)
        {
            // Range with int bounds excludes the maximum, so any clip index from 0 to Length-1 can
            // be picked.
            int soundRandom = UnityEngine.Random.Range(0, ShootingSound.Length);
            ShootingSoundSource.PlayOneShot(ShootingSound[soundRandom]);
        }
        //Set the new bullet of the bullets bag
        GameObject CurrentBullet = Bullets[bulletid];

        // An empty slot is skipped but still advances bulletid, so with three bullets the indices
        // cycle 0, 1, 2, 0. Bullets needs at least one entry or the indexing above throws.
        if (CurrentBullet)
        {
            //Assign the spawn object is at the bullet in use
            CurrentBullet.transform.position = ShootingObj.transform.position;
            //Rotate the bullet as the shooting object is
            CurrentBullet.transform.rotation = ShootingObj.transform.rotation;
            //If this bullet need an extra rotation, give to them
            CurrentBullet.transform.eulerAngles += RotationBulletSpawn;
            //Tell the bullet to enable itself
            CurrentBullet.SendMessage("EnableIt");
        }

        //Check if the bullet is the max
        bulletid++;
        //set the bullet who we want to spawn when we call this method
        if (bulletid >= Bullets.Length)
            bulletid = 0;
    }

    
    
    /// <summary>
    /// RPC handler that activates BulletOrEffect only when inactive. It sends EnabledFuction with
    /// the default options, so Unity logs an error if nothing on SendMessObj receives it.
    /// </summary>
    [PunRPC]
    void EnableEffect()
    {
        if (BulletOrEffect != null && !BulletOrEffect.activeSelf)
            BulletOrEffect.SetActive(true);

        if (SendMessObj != null && EnabledFuction != string.Empty)
        {
            SendMessObj.SendMessage(EnabledFuction);
        }
    }

    [PunRPC]
    void DisableEffect()
    {
        // The message goes out only while SendMessObj is active and tolerates a missing receiver.
        // BulletOrEffect is deactivated unconditionally, so it must be assigned.
        if (SendMessObj != null && SendMessObj.activeSelf && DisabledFuction != string.Empty)
        {
            SendMessObj.SendMessage(DisabledFuction, SendMessageOptions.DontRequireReceiver);
        }

        BulletOrEffect.SetActive(false);
    }

    void StartAttack()
    {
        Debug.LogWarning(gameObject.name + " ATTACKING");

        Attacking = true;
    }

    void StopAttack()
    {
        Debug.LogWarning(gameObject.name + " STOP ATTACKING");
        Attacking = false;

        if (Linear)
        //Disable all effect
        {
            // Uses AllViaServer, so the sender gets the call back from the server in the same
            // order as others. Update uses All, which runs the call locally at once.
            if (PhotonNetwork.inRoom)                                                                                                 
                photonView.RPC("DisableEffect", PhotonTargets.AllViaServer);
            else
                DisableEffect();
        }
    }

    void Update()
    {
        // Only the functional copy runs this. For linear weapons it sends an RPC on every frame
        // while the attack state holds.
        if (Fuctional)
        {
            if (!Attacking)
            {
                //Check if is a bullet
                if (Bullet)
                {
                       
                    // An idle bullet weapon tells SendMessObj to run DisabledFuction every frame,
                    // with the default options that expect a receiver.
                    if (SendMessObj != null && DisabledFuction != string.Empty)
                    {
                        SendMessObj.SendMessage(DisabledFuction);
                    }
                }
                else if (Linear)
                //If it's a linear effect, disable the effect
                {
                    if (PhotonNetwork.inRoom)
                        photonView.RPC("DisableEffect", PhotonTargets.All);
                    else
                        DisableEffect();
                }
            }
            else
            {
                // An attacking bullet weapon does nothing here; its shots come only from Shooting.
                if (Bullet)
                {
                }
                else if (Linear)
                {
                    if (PhotonNetwork.inRoom)
                        photonView.RPC("EnableEffect", PhotonTargets.All);
                    else
                        EnableEffect();
                }
            }
        }
    }
}
