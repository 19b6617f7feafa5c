/*
 * Hides GO on Awake, then on each enable shows it after TimeDelay seconds; disabling cancels the
 * pending show and hides it.
 */
using UnityEngine;



public class LazyLoad : MonoBehaviour {

    public GameObject GO;
    public float TimeDelay = 0.3f;

    void Awake()
    {        
        this.GO.SetActive(false);
        
    }

    void LazyEnable()
    {
        this.GO.SetActive(true);
    }

    void OnEnable()
    {        
        Invoke("LazyEnable", TimeDelay);
    }

    void OnDisable()
    {
        CancelInvoke("LazyEnable");        
        GO.SetActive(false);
    }
}
