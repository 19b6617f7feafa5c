/*
 * When R is released, rerolls a character's look. For heads, left and right weapons, legs and
 * torso it hides the whole group and shows one random member, then puts a random MidGraphics
 * texture on MidGraphicsobj's material.
 */
using UnityEngine;

public class RandomParts : MonoBehaviour {
	public GameObject[] Heads;
	public GameObject[] WeaponsLeft;
	public GameObject[] WeaponsRight;
	public GameObject[] Legs;
	public GameObject[] Torso;
	public Texture[] MidGraphics;
	public GameObject MidGraphicsobj;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


		if(Input.GetKeyUp(KeyCode.R)){




			for(var i=0;i<Heads.Length;i++)
			{
				Heads[i].SetActive(false);
				
			}
			
			// Integer Random.Range excludes its upper bound, so the pick is 0..Length-1. An empty
			// array yields 0 and the index throws, so these groups need at least one entry.
			var HeadIndex =Random.Range(0,Heads.Length);
			Heads[HeadIndex].SetActive(true);
			
			
			for(var i3=0;i3<WeaponsLeft.Length;i3++)
			{
				WeaponsLeft[i3].SetActive(false);
				
			}
			var WeaponsLeftIndex =Random.Range(0,WeaponsLeft.Length);
			WeaponsLeft[WeaponsLeftIndex].SetActive(true);
			
			
			
			
			
			for(var i4=0;i4<WeaponsRight.Length;i4++)
			{
				WeaponsRight[i4].SetActive(false);
				
			}
			var WeaponsRightIndex =Random.Range(0,WeaponsRight.Length);
			WeaponsRight[WeaponsRightIndex].SetActive(true);
			
			
			
			
			
			
			
			
			
			for(var i2=0;i2<Legs.Length;i2++)
			{
				Legs[i2].SetActive(false);
				
			}
			
			var LegsIndex =Random.Range(0,Legs.Length);
			Legs[LegsIndex].SetActive(true);
			
			
			// Torso alone may be empty; the group is then left as it is.
			if(Torso.Length>0)
			{
			
			
				
			for(var i5=0;i5<Torso.Length;i5++)
			{
				Torso[i5].SetActive(false);
				
			}
			
			var TorsoIndex =Random.Range(0,Torso.Length);
			Torso[TorsoIndex].SetActive(true);
			
			}
			
			
			var MidGraphicsIndex =Random.Range(0,MidGraphics.Length);
			MidGraphicsobj.GetComponent<Renderer>().material.SetTexture("_MainTex",MidGraphics[MidGraphicsIndex]);
			
		
		
	}
	
		
	}
}
