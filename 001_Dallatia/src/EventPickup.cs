/*
 * Sets up an objective object for the dungeon's chosen exit event and plays its release sequence
 * when it is freed. For a networked object, Start polls every 0.1 s until an exit event is chosen,
 * the server manager has started and the level is ready. It then registers the object as a main
 * target if its event matches, turns an EnableGenerators object into a destructible target when
 * the event is DestroyGenerators, or else strips its interaction, minimap item and trigger. An
 * object with view ID 0 is stripped at once. FreeHim and FreeAtNet run the same timed release, and
 * GotFree makes it happen only once per object. FreeHim also sends FreeAtNet to the other clients,
 * while DisableHim and IsDead are RPCs that only the master relays.
 */
using UnityEngine;
using System.Collections;
public class EventPickup : Photon.MonoBehaviour {
    /// <summary>
    /// The exit event this object serves. It is compared against EventsController's chosen event,
    /// and Start can rewrite it to DestroyGenerators.
    /// </summary>
    public EventsController.ExitEvent SelectedExitEvent;

    public bool SaveSolders;

    public bool SaveCrystals;

    /// <summary>
    /// Set on the first release, so AddExitEventGone and the release animation run once per object
    /// even if both FreeHim and FreeAtNet reach it.
    /// </summary>
    private bool GotFree;

    private IEnumerator Start()
    {
        // A view ID of 0 means no network view ID is assigned. Such objects skip the wait and go
        // straight to the stripping code at the end.
        if (photonView.viewID != 0)
        {
            do
            {
                yield return new WaitForSeconds(0.1f);
            }
            while (EventsController.Events.MyExitEvent == EventsController.ExitEvent.None || !PhotonServerManager.MyServerManager.Started || !DungeonStats.DunStats.LevelReady);
            // A generator placed for EnableGenerators becomes an attack target when the chosen
            // event is DestroyGenerators. Its interaction is removed, its collider turns solid,
            // and it gets Health, enemy stats and full health. Its event is then rewritten so that
            // the match check below succeeds.
            if (SelectedExitEvent == EventsController.ExitEvent.EnableGenerators && EventsController.Events.MyExitEvent == EventsController.ExitEvent.DestroyGenerators)
            {
                if ((bool)base.GetComponent<PlayerActionItem>())
                {
                    base.GetComponent<PlayerActionItem>().enabled = false;
                    base.GetComponent<PlayerActionItem>().CheckingDistance = false;
                    base.GetComponent<PlayerActionItem>().PlayersIn = new System.Collections.Generic.List<GameObject>();
                    Object.Destroy(base.GetComponent<PlayerActionItem>());
                }
                base.gameObject.GetComponent<SphereCollider>().isTrigger = false;
                if (!base.gameObject.GetComponent<Health>())
                {
                    base.gameObject.AddComponent<Health>();
                }
                base.gameObject.GetComponent<Health>().CurHealth = 3.2f;
                base.gameObject.GetComponent<Health>().DestroyAtDeath = true;
                EnemiesStatsController.EnemiesStats.AssignStats(base.gameObject);
                base.gameObject.SendMessage("FullHealth");
                SelectedExitEvent = EventsController.ExitEvent.DestroyGenerators;
            }
            // OffScreen is cleared here and is set again only for an object that matches the
            // chosen event.
            if ((bool)base.GetComponent<bl_MiniMapItem>())
            {
                base.GetComponent<bl_MiniMapItem>().OffScreen = false;
            }
            // A matching object is handed to EventsController as a main target and keeps its
            // minimap item. A non-matching object continues below and loses its minimap item,
            // interaction and trigger.
            if (EventsController.Events.MyExitEvent == SelectedExitEvent)
            {
                EventsController.Events.SendMessage("AddMainTarget", base.gameObject);
                if ((bool)base.GetComponent<bl_MiniMapItem>())
                {
                    base.GetComponent<bl_MiniMapItem>().OffScreen = true;
                }
                yield break;
            }
            if ((bool)base.GetComponent<bl_MiniMapItem>())
            {
                base.GetComponent<bl_MiniMapItem>().DestroyItem(true);
            }
            if ((bool)base.GetComponent<PlayerActionItem>())
            {
                base.GetComponent<PlayerActionItem>().enabled = false;
                base.GetComponent<PlayerActionItem>().CheckingDistance = false;
                base.GetComponent<PlayerActionItem>().PlayersIn = new System.Collections.Generic.List<GameObject>();
                Object.Destroy(base.GetComponent<PlayerActionItem>());
            }
            // With the sphere collider off, the object no longer reacts to contact.
            base.gameObject.GetComponent<SphereCollider>().enabled = false;
            yield break;
        }
        // Reached only by objects with view ID 0.
        if ((bool)base.GetComponent<PlayerActionItem>())
        {
            base.GetComponent<PlayerActionItem>().enabled = false;
            base.GetComponent<PlayerActionItem>().CheckingDistance = false;
            base.GetComponent<PlayerActionItem>().PlayersIn = new System.Collections.Generic.List<GameObject>();
            Object.Destroy(base.GetComponent<PlayerActionItem>());
        }
        base.gameObject.GetComponent<SphereCollider>().enabled = false;
    }

    [PunRPC]
    private void DisableHim()
    {
        if ((bool)base.GetComponent<PlayerActionItem>())
        {
            base.GetComponent<PlayerActionItem>().enabled = false;
            base.GetComponent<PlayerActionItem>().CheckingDistance = false;
            base.GetComponent<PlayerActionItem>().PlayersIn = new System.Collections.Generic.List<GameObject>();
            Object.Destroy(base.GetComponent<PlayerActionItem>());
        }
        if ((bool)base.GetComponent<bl_MiniMapItem>())
        {
            base.GetComponent<bl_MiniMapItem>().DestroyItem(true);
        }
        if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("DisableHim", PhotonTargets.Others);
        }
    }

    [PunRPC]
    private void IsDead()
    {
        if ((bool)base.GetComponent<PlayerActionItem>())
        {
            base.GetComponent<PlayerActionItem>().enabled = false;
            base.GetComponent<PlayerActionItem>().CheckingDistance = false;
            base.GetComponent<PlayerActionItem>().PlayersIn = new System.Collections.Generic.List<GameObject>();
            Object.Destroy(base.GetComponent<PlayerActionItem>());
        }
        base.gameObject.GetComponent<SphereCollider>().enabled = false;
        if (photonView.viewID != 0 && PhotonNetwork.isMasterClient)
        {
            photonView.RPC("IsDead", PhotonTargets.Others);
        }
    }

    /// <summary>
    /// Runs the release on the client that frees the object. The PlayerActionItem is only disabled
    /// at first; each branch after the 0.1 s wait decides whether to destroy it.
    /// </summary>
    private IEnumerator FreeHim()
    {
        if (!GotFree)
        {
            GotFree = true;
            EventsController.Events.AddExitEventGone();
            if (photonView.viewID != 0)
            {
                // Sent only for networked objects. Receivers run FreeAtNet, which does not send
                // again.
                photonView.RPC("FreeAtNet", PhotonTargets.Others);
            }
            base.gameObject.GetComponent<SphereCollider>().enabled = false;
            if ((bool)base.GetComponent<PlayerActionItem>())
            {
                base.GetComponent<PlayerActionItem>().enabled = false;
                base.GetComponent<PlayerActionItem>().CheckingDistance = false;
                base.GetComponent<PlayerActionItem>().PlayersIn = new System.Collections.Generic.List<GameObject>();
            }
            yield return new WaitForSeconds(0.1f);
            if (SelectedExitEvent == EventsController.ExitEvent.SaveMiners)
            {
                Object.Destroy(base.GetComponent<PlayerActionItem>());
                // Timed steps after the open animation starts: 1.3 s later the shield hides, 0.5 s
                // after that the spawn child appears, and 0.3 s later the rescue character hides.
                // That is 2.1 s after the first 0.1 s wait.
                base.transform.FindChild("trigger").GetComponent<Animator>().SetBool("open", true);
                yield return new WaitForSeconds(1.3f);
                base.transform.FindChild("ForceShieldMobile").gameObject.SetActive(false);
                yield return new WaitForSeconds(0.5f);
                base.transform.FindChild("CharacterSpawn_v2").gameObject.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                base.transform.FindChild("RescueCharacter").gameObject.SetActive(false);
                base.tag = "Untagged";
                base.GetComponent<bl_MiniMapItem>().DestroyItem(true);
                // This stat is raised only here and not in FreeAtNet, so only the client that
                // frees the miners counts it.
                GameStats.AllTheStats.IncreaseStat("SecondMission1", 1);
                yield break;
            }
            // Same timed sequence as the miners branch, except that it hides TheCrystal and raises
            // no stat.
            if (SelectedExitEvent == EventsController.ExitEvent.CollectCrystals)
            {
                Object.Destroy(base.GetComponent<PlayerActionItem>());
                base.transform.FindChild("trigger").GetComponent<Animator>().SetBool("open", true);
                yield return new WaitForSeconds(1.3f);
                base.transform.FindChild("ForceShieldMobile").gameObject.SetActive(false);
                yield return new WaitForSeconds(0.5f);
                base.transform.FindChild("CharacterSpawn_v2").gameObject.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                base.transform.FindChild("TheCrystal").gameObject.SetActive(false);
                base.GetComponent<bl_MiniMapItem>().DestroyItem(true);
                base.tag = "Untagged";
                yield break;
            }
            // Both generator events stop here. The collider stays off, the PlayerActionItem stays
            // disabled but is not destroyed, and the minimap item is kept.
            if (SelectedExitEvent == EventsController.ExitEvent.EnableGenerators)
            {
                yield break;
            }
            if (SelectedExitEvent == EventsController.ExitEvent.DestroyGenerators)
            {
                yield break;
            }
            if (SelectedExitEvent == EventsController.ExitEvent.DataCollector)
            {
                // The child count is checked first because GetChild(0) throws when there are no
                // children. The animation gets 5 s before EnableAll is sent, and
                // DontRequireReceiver avoids an error when nothing handles that message.
                if ((base.transform.childCount > 0) && (bool)base.transform.GetChild(0).gameObject.GetComponent<Animation>())
                {
                    base.transform.GetChild(0).gameObject.GetComponent<Animation>().Play();
                }
                yield return new WaitForSeconds(5f);
                base.gameObject.SendMessage("EnableAll", SendMessageOptions.DontRequireReceiver);
                base.GetComponent<bl_MiniMapItem>().DestroyItem(true);
                yield break;
            }
            // Any other event removes the minimap item and the interaction, then deactivates the
            // whole object.
            base.GetComponent<bl_MiniMapItem>().DestroyItem(true);
            Object.Destroy(base.GetComponent<PlayerActionItem>());
            base.gameObject.SetActive(false);
        }
    }

    [PunRPC]
    private IEnumerator FreeAtNet()
    {
        if (!GotFree)
        {
            // If FreeHim already ran on this client, GotFree is true and the incoming call does
            // nothing.
            GotFree = true;
            EventsController.Events.AddExitEventGone();
            base.gameObject.GetComponent<SphereCollider>().enabled = false;
            if ((bool)base.GetComponent<PlayerActionItem>())
            {
                base.GetComponent<PlayerActionItem>().enabled = false;
                base.GetComponent<PlayerActionItem>().CheckingDistance = false;
                base.GetComponent<PlayerActionItem>().PlayersIn = new System.Collections.Generic.List<GameObject>();
            }
            yield return new WaitForSeconds(0.1f);
            if (SelectedExitEvent == EventsController.ExitEvent.SaveMiners)
            {
                Object.Destroy(base.GetComponent<PlayerActionItem>());
                base.transform.FindChild("trigger").GetComponent<Animator>().SetBool("open", true);
                yield return new WaitForSeconds(1.3f);
                base.transform.FindChild("ForceShieldMobile").gameObject.SetActive(false);
                yield return new WaitForSeconds(0.5f);
                base.transform.FindChild("CharacterSpawn_v2").gameObject.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                base.transform.FindChild("RescueCharacter").gameObject.SetActive(false);
                base.GetComponent<bl_MiniMapItem>().DestroyItem(true);
                base.tag = "Untagged";
                yield break;
            }
            if (SelectedExitEvent == EventsController.ExitEvent.CollectCrystals)
            {
                Object.Destroy(base.GetComponent<PlayerActionItem>());
                base.transform.FindChild("trigger").GetComponent<Animator>().SetBool("open", true);
                yield return new WaitForSeconds(1.3f);
                base.transform.FindChild("ForceShieldMobile").gameObject.SetActive(false);
                yield return new WaitForSeconds(0.5f);
                base.transform.FindChild("CharacterSpawn_v2").gameObject.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                base.transform.FindChild("TheCrystal").gameObject.SetActive(false);
                base.GetComponent<bl_MiniMapItem>().DestroyItem(true);
                base.tag = "Untagged";
                yield break;
            }
            if (SelectedExitEvent == EventsController.ExitEvent.EnableGenerators)
            {
                yield break;
            }
            if (SelectedExitEvent == EventsController.ExitEvent.DestroyGenerators)
            {
                yield break;
            }
            if (SelectedExitEvent == EventsController.ExitEvent.DataCollector)
            {
                if ((base.transform.childCount > 0) && (bool)base.transform.GetChild(0).gameObject.GetComponent<Animation>())
                {
                    base.transform.GetChild(0).gameObject.GetComponent<Animation>().Play();
                }
                yield return new WaitForSeconds(5f);
                base.gameObject.SendMessage("EnableAll", SendMessageOptions.DontRequireReceiver);
                base.GetComponent<bl_MiniMapItem>().DestroyItem(true);
                yield break;
            }
            base.GetComponent<bl_MiniMapItem>().DestroyItem(true);
            Object.Destroy(base.GetComponent<PlayerActionItem>());
            base.gameObject.SetActive(false);
        }
    }
}
