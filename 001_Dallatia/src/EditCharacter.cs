/*
 * Shows an in-game loot browser. Start groups every loot name from a new LootStats by its
 * ItemSelected value. While editing is on, OnGUI shows one button per group with its count, plus
 * the names in the chosen group. StartEditing and StopEditing switch the edit camera and the flag
 * that OnGUI checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditCharacter : MonoBehaviour {

    public GameObject EditCamera;
    LootStats Loots;
    bool _Editing;
    List<string> TypesOfLoots = new List<string>();
    List<List<string>> LootsNamesByType = new List<List<string>>();
    int Selected = -1;
    public GUISkin Skin;
    GameObject Head;
    GameObject Body;
    GameObject LShoulder;
    GameObject RShoulder;
    GameObject Legs;
    GameObject LeftWeapon;
    GameObject RightWeapon;
    public List<GameObject> LightParts = new List<GameObject>();
    public List<GameObject> HeavyParts = new List<GameObject>();
	void Start () 
    {
        EditCamera = transform.FindChild("Camera").gameObject;

        Loots = new LootStats();

        // Builds TypesOfLoots in first-seen order, with a parallel list of names per type, reading
        // ItemSelected and Name at the same index. For ItemSelected [Sword, Helm, Sword] and Name
        // [A, B, C], this gives types [Sword, Helm] and names [[A, C], [B]].
        for (int i = 0; i < Loots.ItemSelected.Count; i++)
        {
            if (!TypesOfLoots.Contains(Loots.ItemSelected[i]))
            {
                TypesOfLoots.Add(Loots.ItemSelected[i]);

                List<string> NewSingleListOfLoots = new List<string>();

                LootsNamesByType.Add(NewSingleListOfLoots);
            }


            LootsNamesByType[TypesOfLoots.IndexOf(Loots.ItemSelected[i])].Add(Loots.Name[i]);
        }
	}

    void StartEditing()
    {
        EditCamera.SetActive(true);

        _Editing = true;
    }

    void StopEditing()
    {
        EditCamera.SetActive(false);

        _Editing = false;
    }

    void OnGUI()
    {
        GUI.skin = Skin;

        if (_Editing)
        {
            // Going back turns the selection room's camera on again before turning this one off.
            if (GUI.Button(new Rect(Screen.width - 210, 10, 200, 20), "BACK"))
            {
                GameObject.Find("_SelectRoom").GetComponent<SelectChar>().SelectionCamera.SetActive(true);

                StopEditing();
            }


            GUILayout.BeginHorizontal();

            GUILayout.BeginVertical();

            for (int i = 0; i < TypesOfLoots.Count; i++)
            {
                if (GUILayout.Button(TypesOfLoots[i] + " x " + LootsNamesByType[i].Count))
                {
                    Selected = i;
                }

            }
            
            GUILayout.EndVertical();

            // Selected stays -1 until a type button is pressed, so no name column is drawn before
            // then.
            if (Selected >= 0)
            {
                GUILayout.BeginVertical();

                for (int i = 0; i < LootsNamesByType[Selected].Count; i++)
                {
                    GUILayout.Label(LootsNamesByType[Selected][i]);
                }
                
                GUILayout.EndVertical();
            }

            GUILayout.EndHorizontal();

            GUILayout.Space(30);
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
	    
	}
}
