/*
 * Runs a regenerator on the owning client. While it has Energy and players exist, it draws a
 * scrolling line to each player within PlayerMaxDistance and, every half second, spends 1 Energy
 * per nearby player below max health. When Energy runs out it stops those ticks and, once, hides
 * its lights, collapses the line, notifies its parent and plays its animation backwards from the
 * end.
 */
using UnityEngine;

public class RegeneratorLinesConnect : Photon.MonoBehaviour {

	public float PlayerMaxDistance;
	private float CalcDistance;
	public float scrollUVSpeed;
	public float UVTileX;
	public float UVTileY;
	
	
	private LineRenderer line_rend;

	public GameObject LightsObj;
	
	public float Energy;
	public GameObject AnimationHolder;
	
	public bool finished;
	
	public bool EnergyRegenerator;
	public bool HealthRegenerator;
	
	GameObject[] Players;
	// Use this for initialization
	void Start () {
		// Only the client owning the parent's PhotonView keeps this enabled, so Update and the
		// ticks run just there.
		if(!transform.parent.gameObject.GetPhotonView().isMine){
		this.enabled=false;
		}
		line_rend = GetComponent<LineRenderer>();
		
	}
	// Update is called once per frame
	void Update () {
		
		
		
		
		
		
		
			if(Energy>0 && GameObject.FindGameObjectsWithTag("Player").Length>0)
			{
			
Players = GameObject.FindGameObjectsWithTag("Player");


				// IsInvoking keeps the repeating ticks from restarting each frame; with both flags
				// set both ticks run, each spending Energy.
				if(HealthRegenerator && !IsInvoking("HealCalc")){InvokeRepeating("HealCalc",0,0.5f);}
					if(EnergyRegenerator && !IsInvoking("EnergyCalc")){InvokeRepeating("EnergyCalc",0,0.5f);}
			
			
			
			
			
			for(var i=0;i<Players.Length;i++){
			
			
			
			float dist = Vector3.Distance(transform.position, Players[i].transform.position);
			
			if(dist<PlayerMaxDistance){
			 LightsObj.SetActive(true);
			 
			
    	
          // Example: scrollUVSpeed 2 at Time.time 5 gives offset (10, -1).
          float offset = Time.time * scrollUVSpeed;
		
			 line_rend.material.SetTextureScale ("_MainTex", new Vector2(UVTileX,UVTileY));
    line_rend.material.SetTextureOffset ("_MainTex", new Vector2(offset,offset/-10));
				
					
					
				// With several players in range the line ends on the last one in array order, as
				// each overwrites the endpoints.
				line_rend.SetPosition(1,transform.position);	
				line_rend.SetPosition(0,Players[i].transform.position);
				
				
			
				
				
			}
			}
			
			}else{
				
				CancelInvoke("HealCalc");
				CancelInvoke("EnergyCalc");
				
				// finished makes the shutdown run once, though this branch repeats every frame.
				if(!finished){
				transform.parent.SendMessage("Disableobs");
				
				LightsObj.SetActive(false);
				
				line_rend.SetPosition(1,transform.position);	
				line_rend.SetPosition(0,transform.position);
			
			
			AnimationHolder.GetComponent<Animation>()["Take 001"].speed = -1;
				AnimationHolder.GetComponent<Animation>()["Take 001"].time = AnimationHolder.GetComponent<Animation>()["Take 001"].length;
			AnimationHolder.GetComponent<Animation>().Play("Take 001");
			
			finished=true;
				}
		
				
				
			}
		
		
		
		
		
		
		
		
		
		
		
		
	}
	
	
	
	void HealCalc(){
		
		
		for(var i=0;i<Players.Length;i++){
			
			
			
			float dist = Vector3.Distance(transform.position, Players[i].transform.position);
			
			if(dist<PlayerMaxDistance && Players[i].GetComponent<Health>().CurHealth<Players[i].GetComponent<Health>().MaxHealth){
				
				
			 // Energy can dip below zero when several players qualify in one tick, e.g. Energy 1
			 // with two players gives -1; Update then stops further ticks.
			 Energy-=1;
			 
			CallHealthEverySecond(Players[i]);
			 
			
}else{
			
			
			 LightsObj.SetActive(false);
    	
			line_rend.SetPosition(1,transform.position);	
				line_rend.SetPosition(0,transform.position);
			
			
			}
			
		
		
	}
		
	}
	
	void EnergyCalc(){
		
		
		for(var i=0;i<Players.Length;i++){
			
			
			
			float dist = Vector3.Distance(transform.position, Players[i].transform.position);
			
			if(dist<PlayerMaxDistance && Players[i].GetComponent<Health>().CurHealth<Players[i].GetComponent<Health>().MaxHealth){
				
				
			 Energy-=1;
				CallEnergyEverySecond(Players[i]);
			}else{
				
				 LightsObj.SetActive(false);
    	
			line_rend.SetPosition(1,transform.position);	
				line_rend.SetPosition(0,transform.position);
			}
		}
	}
			
			
		void CallHealthEverySecond(GameObject Player){
			Player.SendMessage("Heal",2);
			transform.parent.gameObject.GetComponent<Equipment>().RetPlayer().SendMessage("GiveHeal",2);
		}
		void CallEnergyEverySecond(GameObject Player){
			
		}
}
