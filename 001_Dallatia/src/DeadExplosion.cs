/*
 * Each frame, once this object's Health is zero or below, it asks the main camera to shake, spawns
 * Explosion here and destroys itself.
 */
using UnityEngine;

public class DeadExplosion : MonoBehaviour {

    public GameObject Explosion;
	// Update is called once per frame
	void Update () 
    {
        if (gameObject.GetComponent<Health>().CurHealth <= 0) 
        {
            GameObject.Find("Main Camera Holder").transform.FindChild("Main Camera").SendMessage("doShake", SendMessageOptions.DontRequireReceiver);
            Instantiate(Explosion, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
	}
}
