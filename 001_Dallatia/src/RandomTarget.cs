/*
 * Finds tagged objects around a given transform: one random object in range, the nearest, those in
 * range with a clear line, those in range at or below 60% health, or whether any is near. Each
 * query searches all tagged objects afresh, and range is inclusive at MaxDis. Line of sight uses a
 * linecast that ignores layer 15 and counts as blocked when it hits another object's collider.
 */
using UnityEngine;
using System.Collections.Generic;
public class RandomTarget : MonoBehaviour {
/// <summary>
/// Set to this instance in Start so other code reaches it through the class; it stays null until an
/// instance starts, and the last one to start wins.
/// </summary>
public static RandomTarget  Targets;

	void Start () {
		Targets = this;
	}
		
	/// <summary>
	/// Collects tagged objects within MaxDis and returns one chosen uniformly, or null when none
	/// qualify.
	/// </summary>
	public GameObject RetTarget (string TargetsTag,float MaxDis,Transform MyTransform) {
		
		GameObject[] GameObjects = GameObject.FindGameObjectsWithTag(TargetsTag);
		List<GameObject> Targets = new List<GameObject>();
		for(var i =0;i<GameObjects.Length;i++){
		if ( GameObjects[i] != null) {
			int layerMask = 1 << 15;
			// Collide against everything except layer 15.
			layerMask = ~layerMask;
		
        	RaycastHit Hit;
          bool CanSee = true;
        
		  Physics.Linecast(MyTransform.position, GameObjects[i].transform.position, out Hit, layerMask);
          if(Hit.collider!=null && Hit.collider.gameObject !=GameObjects[i]){
		  }
		float dist = Vector3.Distance(MyTransform.position, GameObjects[i].transform.position);
	
				
    if(dist<=MaxDis){
			Targets.Add(GameObjects[i]);
			}
		}
	}	
		if(Targets.Count>0){
		var rand = Random.Range(0,Targets.Count);
			return Targets[rand];
	}else{
		     return null;
    }
		
		
		
		
	}
	
	
	
	
	
		/// <summary>
		/// Returns a list, never null, of tagged objects within MaxDis whose current health is at
		/// most 60% of max.
		/// </summary>
		public List<GameObject> RetTargetForHeal (string TargetsTag,float MaxDis,Transform MyTransform) {
		
		GameObject[] GameObjects = GameObject.FindGameObjectsWithTag(TargetsTag);
		List<GameObject> Targets = new List<GameObject>();
		for(var i =0;i<GameObjects.Length;i++){
		if ( GameObjects[i] != null) {
			int layerMask = 1 << 15;
			// Collide against everything except layer 15.
			layerMask = ~layerMask;
		
        	RaycastHit Hit;
          bool CanSee = true;
        
		  Physics.Linecast(MyTransform.position, GameObjects[i].transform.position, out Hit, layerMask);
          if(Hit.collider!=null && Hit.collider.gameObject !=GameObjects[i]){
		  }
		float dist = Vector3.Distance(MyTransform.position, GameObjects[i].transform.position);
	
				
    if(dist<=MaxDis){
			// EnemyController health is used when present, otherwise Health; objects with neither
			// are left out. Example: MaxHealth 100 admits CurHealth 60 but not 61.
			if(GameObjects[i].GetComponent<EnemyController>()){
				if(GameObjects[i].GetComponent<EnemyController>().CurHealth<=GameObjects[i].GetComponent<EnemyController>().MaxHealth*0.6f){
					Targets.Add(GameObjects[i]);
				}
			}else if(GameObjects[i].GetComponent<Health>()){
				
							if(GameObjects[i].GetComponent<Health>().CurHealth<=GameObjects[i].GetComponent<Health>().MaxHealth*0.6f){
					Targets.Add(GameObjects[i]);
				}
			}
			
			}
		}
	}	
		
		return Targets;
		
		
		
		
		
	}
	
	
	/// <summary>
	/// Returns null when nothing is in range, else the closest object.
	/// </summary>
	public GameObject RetNearestTarget (string TargetsTag,float MaxDis,Transform MyTransform) {
		
		GameObject[] GameObjects = GameObject.FindGameObjectsWithTag(TargetsTag);
		List<GameObject> Targets = new List<GameObject>();
		for(var i =0;i<GameObjects.Length;i++){
		if ( GameObjects[i] != null) {
			int layerMask = 1 << 15;
			// Collide against everything except layer 15.
			layerMask = ~layerMask;
		
        	RaycastHit Hit;
        
		  Physics.Linecast(MyTransform.position, GameObjects[i].transform.position, out Hit, layerMask);
          if(Hit.collider!=null && Hit.collider.gameObject !=GameObjects[i]){
		  }
		float dist = Vector3.Distance(MyTransform.position, GameObjects[i].transform.position);
	
				
    if(dist<=MaxDis){
			Targets.Add(GameObjects[i]);
			}
		}
	}	
		if(Targets.Count>0){
		var nearest =Targets[0];
		
		// Linear scan from the first candidate; only a strictly smaller distance replaces it, so
		// ties keep the earlier object. Example: distances 5, 3, 4 give the object at 3.
		for (int i=1; i<Targets.Count; i++)
		{
			float candidateDistance = Vector3.Distance(MyTransform.position, Targets[i].transform.position);
			float bestDistance = Vector3.Distance(MyTransform.position, nearest.transform.position);
			if(candidateDistance<bestDistance){
			nearest=Targets[i];
			}
		}
		
			return nearest;
	}else{
		     return null;
    }
		
		
		
		
	}
	
	
	
		/// <summary>
		/// Keeps an object only if it is within MaxDis and the linecast reaches it unblocked; the
		/// list is empty, not null, when none pass.
		/// </summary>
		public List<GameObject> RetTargets (string TargetsTag,float MaxDis,Transform MyTransform) {
		
		GameObject[] GameObjects = GameObject.FindGameObjectsWithTag(TargetsTag);
		List<GameObject> Targets = new List<GameObject>();
		for(var i =0;i<GameObjects.Length;i++){
		if ( GameObjects[i] != null) {
			int layerMask = 1 << 15;
			// Collide against everything except layer 15.
			layerMask = ~layerMask;
		
        	RaycastHit Hit;
          bool CanSee = true;
        
		  Physics.Linecast(MyTransform.position, GameObjects[i].transform.position, out Hit, layerMask);
          // A linecast that hits nothing leaves CanSee true; hitting any other object's collider,
          // such as a wall between, marks the target hidden.
          if(Hit.collider!=null && Hit.collider.gameObject !=GameObjects[i]){
			  CanSee=false;
		  }
		float dist = Vector3.Distance(MyTransform.position, GameObjects[i].transform.position);
	
				
    if(dist<=MaxDis && CanSee){
			Targets.Add(GameObjects[i]);
			}
		}
	}	
		
				return Targets;
	
	
	}
	
	
	
	
	/// <summary>
	/// Stops at the first tagged object within MaxDis. With See set, that object must also pass the
	/// line-of-sight test; otherwise distance alone decides.
	/// </summary>
	public bool IsAnyTargetNear(string TargetsTag,float MaxDis,Transform MyTransform,bool See=false){
		GameObject[] GameObjects = GameObject.FindGameObjectsWithTag(TargetsTag);
		
		bool RetTarg= false;
		for(var i =0;i<GameObjects.Length;i++){
		if ( GameObjects[i] != null) {
		
			if(See){
			
				int layerMask = 1 << 15;
				// Collide against everything except layer 15.
				layerMask = ~layerMask;
		
        	RaycastHit Hit;
          bool CanSee = true;
		   Physics.Linecast(MyTransform.position, GameObjects[i].transform.position, out Hit, layerMask);
          if(Hit.collider!=null && Hit.collider.gameObject !=GameObjects[i]){
			  CanSee=false;
		  }
				 float dist = Vector3.Distance(MyTransform.position, GameObjects[i].transform.position);
					if(dist<=MaxDis &&  CanSee){
						RetTarg= true;
						break;
					}
			}else{
						float dist = Vector3.Distance(MyTransform.position, GameObjects[i].transform.position);
					if(dist<=MaxDis){
						RetTarg= true;
						break;
					}
				
			}
			}
		}
		
		return RetTarg;
		
	}
}
