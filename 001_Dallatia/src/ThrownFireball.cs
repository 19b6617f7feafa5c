using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the whole object in a straight line to the target while ChildFireball rises and falls on Z
/// on top of it, so the child traces an arc. Other players replay the same tweens through
/// ThrowFireballNet.
/// </summary>
public class ThrownFireball : Photon.MonoBehaviour {
    public float lobTimeUp; //The amount of time spent rising up on the Z axis
    public float lobtimeDown;   //The amount of time spent falling down on the Z axis
    public GameObject ChildFireball;    //This is the fireball traveling on the arc. It later explodes.
    public GameObject ExplosionFireball;    //The explosion fireball
    public float DelayToExplosion;  //The amount of time that passes between when the arc traveling object falls to the ground
    //and the explosion happens.

    public bool imediateDrop;

    void ThrowFireball(Vector3 ToPosition) {

        if (imediateDrop == false) {

            iTween.MoveAdd(ChildFireball, iTween.Hash("z", 4.5f, "time", lobTimeUp, "easeType", iTween.EaseType.easeOutQuad)); //Move up.
            // The delay equals lobTimeUp, so the fall starts exactly when the rise ends. The +4.5
            // and -4.5 cancel, so the child lands back at its starting height. For example, with
            // 0.5 up and 0.7 down it lands at 1.2s, just as the parent's MoveTo ends.
            iTween.MoveAdd(ChildFireball, iTween.Hash("z", -4.5f, "time", lobtimeDown, "delay", lobTimeUp, "easeType", iTween.EaseType.easeInCubic)); //Move down.        
            // "DestroyIt" must match the method name, because iTween calls it by name.
            iTween.MoveTo(gameObject, iTween.Hash("position", ToPosition, "time", lobTimeUp + lobtimeDown, "easeType", iTween.EaseType.linear, "oncomplete", "DestroyIt")); //Move forward in the XY Plane over time.
        } else {

            // With no arc, the travel time is still the sum of both lob times.
            iTween.MoveTo(gameObject, iTween.Hash("position", ToPosition, "time", lobTimeUp + lobtimeDown, "easeType", iTween.EaseType.linear, "oncomplete", "DestroyIt")); //Move forward in the XY Plane over time.

        }


        // Only the thrower sends this. ThrowFireballNet never resends, so there is no echo between
        // clients.
        if(PhotonNetwork.connected)
        photonView.RPC("ThrowFireballNet", PhotonTargets.Others, ToPosition);

    }

    /// <summary>
    /// Same tweens as ThrowFireball, with no further RPC.
    /// </summary>
    [PunRPC]
    void ThrowFireballNet(Vector3 ToPosition) {

        if (imediateDrop == false) {

            iTween.MoveAdd(ChildFireball, iTween.Hash("z", 4.5f, "time", lobTimeUp, "easeType", iTween.EaseType.easeOutQuad)); //Move up.
            iTween.MoveAdd(ChildFireball, iTween.Hash("z", -4.5f, "time", lobtimeDown, "delay", lobTimeUp, "easeType", iTween.EaseType.easeInCubic)); //Move down.        
            iTween.MoveTo(gameObject, iTween.Hash("position", ToPosition, "time", lobTimeUp + lobtimeDown, "easeType", iTween.EaseType.linear, "oncomplete", "DestroyIt")); //Move forward in the XY Plane over time.
        } else {

            iTween.MoveTo(gameObject, iTween.Hash("position", ToPosition, "time", lobTimeUp + lobtimeDown, "easeType", iTween.EaseType.linear, "oncomplete", "DestroyIt")); //Move forward in the XY Plane over time.

        }
    }

    IEnumerator DestroyIt() {

        yield return new WaitForSeconds(DelayToExplosion);

        //Give the Explosion the Damage value of the Falling Death Fireball. 

        GameObject Clone = Instantiate(ExplosionFireball, transform.position, Quaternion.identity) as GameObject;
        // Damage is copied only when the child carries DealsDamage. The explosion prefab is
        // expected to have AreaDamage.
        if (ChildFireball && Clone) {
            if (ChildFireball.GetComponent<DealsDamage>()) {
                Clone.GetComponent<AreaDamage>().AssignDamage(ChildFireball.GetComponent<DealsDamage>().Damage);                
            }
        }

        // Removes the child fireball too. This runs after its damage has been read.
        Destroy(gameObject);
    }
}
