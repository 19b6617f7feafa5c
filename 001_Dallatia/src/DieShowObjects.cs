using UnityEngine;

/// <summary>
/// shows objects when enemy is dead - works with Health (needs a Health component on the object)
/// </summary>

[RequireComponent(typeof(Health))]
public class DieShowObjects : MonoBehaviour {

	//*Public
	public GameObject[] ShowObjAfterDeathLocal;	//array of objects which become shown when the enemy is dead

    /// <summary>
    /// Hide every listed object at start so they only appear once this enemy dies or is destroyed;
    /// a null entry in the array throws here.
    /// </summary>
    void Start()
    {
        for (int q = 0; q < ShowObjAfterDeathLocal.Length; q++)
        {
            ShowObjAfterDeathLocal[q].SetActive(false);
        }

    }


	/// <summary>
	/// Destroying the enemy also reveals the objects, even if its health never reached zero.
	/// </summary>
	void OnDestroy () {
		//Show the objects which are added into the array ShowObjAfterDeathLocal
		for (int q = 0; q < ShowObjAfterDeathLocal.Length; q++) {
			ShowObjAfterDeathLocal[q].SetActive(true);
		}
		//disable script
		enabled = false;
	}

    private void Update()
    {
        // Death is detected by polling health each frame; zero or below counts as dead, and
        // disabling the script stops the objects being re-shown every frame.
        if (GetComponent<Health>() && GetComponent<Health>().CurHealth <= 0)
        {
            //Show the objects which are added into the array ShowObjAfterDeathLocal
            for (int q = 0; q < ShowObjAfterDeathLocal.Length; q++) { 
                ShowObjAfterDeathLocal[q].SetActive(true);
            }
            //disable script
            enabled = false;
        }

    }
}
