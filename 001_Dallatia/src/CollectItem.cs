/*
 * Runs a collectable crystal pickup on a trigger collider. Players or vehicles entering the
 * trigger are either rewarded at once, with the item flying toward them (auto pickup), or added to
 * a list until one of them presses the action input. Rewards go to PointSystem crystal counts, the
 * EventsController secondary-event counter, or Health and PlayerScript percentage restores.
 * On-screen flashes and voice lines are mostly limited to the locally owned Photon player.
 * OnTriggerEnter fills PlayersIn and playerisin, Update reads them each frame, and OnTriggerExit
 * empties them. Each collection ends by scheduling the object's destruction.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectItem : MonoBehaviour {
    private ControllerInputsV2 Controls;

	/// <summary>
	/// The reward branches compare the selected value's ToString() against these literal names, so
	/// renaming a member silently disables its branches.
	/// </summary>
	public enum KindOfCollectItem {P_Crystal_1,P_Crystal_5,Ability_Crystal,DroppedCrystal,HealthCrystal,EnergyCrystal};
	public KindOfCollectItem KindOfCollectItem_Selected;
	
	/// <summary>
	/// An empty name makes a dropped crystal count toward "CollectCrystals". A name such as "Blue"
	/// counts toward the secondary event "CollectBlue" and is passed to AddCrystals as the
	/// crystal's name.
	/// </summary>
	public string CrystalName = string.Empty; // Dropped crystals have a name
	
	/// <summary>
	/// Set true when OnTriggerEnter takes the non-auto path, and reset only by OnTriggerExit once
	/// PlayersIn is empty. Update scans the list only while it is true.
	/// </summary>
	private bool playerisin;
	/// <summary>
	/// Holds player objects (or a vehicle's driver) that are inside the trigger and have had their
	/// react button enabled. Update rewards whichever of them presses the action input.
	/// </summary>
	public List<GameObject> PlayersIn = new List<GameObject>();
	public Color CollectColor = Color.white;
	
	public bool AutoPickUp;
	/// <summary>
	/// On entry, this is used as the iTween speed directly. In Update it multiplies the remaining
	/// distance, so the flight takes about 1/speedmove seconds: distance 4 with speedmove 2 gives
	/// speed 8, that is 0.5 s.
	/// </summary>
	public float speedmove;
	
	public float value; //Health or Energy Crystal < Value is a percentage, like 25; for 25% of maxhealth

	/// <summary>
	/// Set only on auto pickup, to the player or the vehicle driver. While iTween is moving the
	/// item, Update keeps re-aiming at this transform.
	/// </summary>
	private Transform player;
	/// <summary>
	/// The last position the iTween was aimed at. It is compared against the player's current
	/// position to decide when to re-target.
	/// </summary>
	private Vector3 playerPos;

	void Start(){
        Controls = GameObject.Find("_ControllerControls").GetComponent<ControllerInputsV2>();
	}
	
	void OnEnable(){
		// Reseeds Unity's global Random from the clock each time an item is enabled. The int cast
		// keeps only the low bits of the tick count. This affects every later Random call in the
		// game, not just this item.
		Random.InitState((int)System.DateTime.Now.Ticks);
	}
	
	void Update(){
	
        // Without a running server manager, the item is removed and nothing else in this frame
        // runs.
        if (!PhotonServerManager.MyServerManager.Started)
        {
            Destroy(this.gameObject);
            return;
        }

            // During auto pickup, the tween is restarted only once the player has moved more than
            // 0.5 units from the last target, rather than every frame.
            if (gameObject.GetComponent<iTween>() && player != null) // getting closer to player
            {
                float distance = Vector3.Distance(playerPos, player.transform.position);
                if (distance > 0.5f)
                {
                    playerPos = player.transform.position;
                    float speeditween = Vector3.Distance(playerPos, transform.position) * speedmove;
                    // When this tween completes, DestroyThis schedules removal 0.5 s later.
                    iTween.MoveTo(transform.gameObject, iTween.Hash("position", playerPos, "speed", speeditween, "onstarttarget", gameObject, "oncomplete", "DestroyThis"));
                }
            }


			if(playerisin){
				for(int i=0;i<PlayersIn.Count;i++){
				if (PlayersIn[i]==null) continue;
				if(PlayersIn[i] && (PlayersIn[i].GetComponent<PlayerScript>().PressAction()))
					{
                    if (PlayersIn[i].GetPhotonView().isMine)
						{
						// Random.Range with ints excludes the upper bound, so 0..9 gives a 1-in-10
						// chance of the voice line.
						int voiceRoll = Random.Range(0,10);
							if(voiceRoll==1){
								SoundManager.PlaySFX("Robot - This will surely Come in handy!");
							}
						}
										
					if (KindOfCollectItem_Selected.ToString() == "P_Crystal_1"){
						if (EventsController.Events.MySecondaryEvent.ToString() == "CollectCrystals"){
							EventsController.Events.AddToSecondaryEvent(1);
							}
						// Point and event rewards run on every client that sees the press, not
						// only the owner's. Health, energy and flash feedback are restricted by
						// isMine.
						PointSystem.Points.AddCrystals(1,System.String.Empty);
						
						
                        if (PlayersIn[i].GetPhotonView().isMine)
							{
							ScoreFlash.Push("+1 Pure Crystal",CollectColor);
							}
					}
					
					if (KindOfCollectItem_Selected.ToString() == "P_Crystal_5"){
						if (EventsController.Events.MySecondaryEvent.ToString() == "CollectCrystals"){
							EventsController.Events.AddToSecondaryEvent(5);
							}
						PointSystem.Points.AddCrystals(5,System.String.Empty);
					}
					
					if (KindOfCollectItem_Selected.ToString() == "HealthCrystal"){
                        if (PlayersIn[i].GetPhotonView().isMine)
							{
							PlayersIn[i].GetComponent<Health>().HealByPerAndShow(value);
							}
					}
					
					if (KindOfCollectItem_Selected.ToString() == "EnergyCrystal"){
                        if (PlayersIn[i].GetPhotonView().isMine)
							{
							PlayersIn[i].GetComponent<PlayerScript>().GiveEnergyByPerAndShow(value);
							}
					}
					
					if (KindOfCollectItem_Selected.ToString() == "Ability_Crystal"){
                        if (PlayersIn[i].GetPhotonView().isMine)
							{
							ScoreFlash.Push("Ability Crystal Obtained",CollectColor);
							}
					}

                    // After any press, the react button is removed, the collider is disabled so no
                    // further trigger events arrive, and the object is destroyed 0.2 s later.
                    PlayersIn[i].SendMessage("DisableReactButton", null, SendMessageOptions.DontRequireReceiver);
					GetComponent<Collider>().enabled=false;
					Destroy(this.gameObject, 0.2f);
				}

				float distance = Vector3.Distance(transform.position, PlayersIn[i].transform.position);
                // Players more than 5 units away lose the react button and are removed from the
                // list even if no exit event came.
                if (distance > 5) // send messages disable reaction if played leave the area
                {
                    PlayersIn[i].SendMessage("DisableReactButton", null, SendMessageOptions.DontRequireReceiver);
					PlayersIn.RemoveAt(i);
				}
				}
			}
	}
	
	void OnTriggerEnter(Collider other){
		// Ability crystals return before any check, so they are never added to PlayersIn or
		// auto-collected through this trigger.
		if(KindOfCollectItem_Selected.ToString()=="Ability_Crystal") {
			return;
		}
		try{
		// Accepts a player not tagged "Dead", or a vehicle, as long as that player or the
		// vehicle's driver is not already listed.
		if((other.tag!="Dead" && other.GetComponent<PlayerScript>() && !PlayersIn.Contains(other.gameObject)) || (other.GetComponent<VehicleScript>() && !PlayersIn.Contains(other.GetComponent<VehicleScript>().Driver))){
				if(AutoPickUp && other.GetComponent<PlayerScript>()){
                    // Only the local owner, or an object with no PhotonView, collects
                    // automatically. A remote player falls through to the final else, where
                    // AutoPickUp just destroys the item without a reward.
                    if (other.gameObject.GetComponent<PhotonView>()==null || other.gameObject.GetPhotonView().isMine)
					 {
					   	player = other.transform;
					   	playerPos=other.transform.position;
                        // The collider is disabled first so the same item cannot fire a second
                        // entry and be rewarded twice.
                        GetComponent<Collider>().enabled = false;
                        if (GetComponent<AudioSource>())
                        {
                            GetComponent<AudioSource>().Play();
                        }
                        if (other.gameObject.GetComponent<PhotonView>() == null || other.gameObject.GetPhotonView().isMine)
                        {
						// The auto-pickup voice chance is 1 in 5, twice the chance used for the
						// manual press.
						int voiceRoll = Random.Range(0,5);
							if(voiceRoll==1){
								SoundManager.PlaySFX("Robot - This will surely Come in handy!");
							}
						}
						if(KindOfCollectItem_Selected.ToString()=="P_Crystal_1"){
						PointSystem.Points.AddCrystals(1,System.String.Empty);
						if (EventsController.Events.MySecondaryEvent.ToString() == "CollectCrystals"){
							EventsController.Events.AddToSecondaryEvent(1);
						}
							// The "onstart" callback DestroyThis means the item is gone 0.5 s
							// after the flight begins, whether or not it has reached the player.
							iTween.MoveTo(this.transform.gameObject, iTween.Hash("position",other.gameObject.transform.position,"speed",speedmove,"onstarttarget",gameObject,"onstart","DestroyThis"));
						}
						
						
						else if (KindOfCollectItem_Selected.ToString() == "P_Crystal_5"){
						PointSystem.Points.AddCrystals(5,System.String.Empty);
						if (EventsController.Events.MySecondaryEvent.ToString() == "CollectCrystals"){
							EventsController.Events.AddToSecondaryEvent(5);
							}
							iTween.MoveTo(this.transform.gameObject, iTween.Hash("position",other.gameObject.transform.position,"speed",speedmove,"onstarttarget",gameObject,"onstart","DestroyThis"));
						}
						
						else if(KindOfCollectItem_Selected.ToString()=="HealthCrystal"){
                            if (other.gameObject.GetComponent<PhotonView>()==null || other.gameObject.GetPhotonView().isMine)
							{
							other.gameObject.GetComponent<Health>().HealByPerAndShow(value); // health crystal restores a small amount of health
							}
							iTween.MoveTo(this.transform.gameObject, iTween.Hash("position",other.gameObject.transform.position,"speed",speedmove,"onstarttarget",gameObject,"onstart","DestroyThis"));
						}
						else if(KindOfCollectItem_Selected.ToString()=="EnergyCrystal"){
                            if (other.gameObject.GetComponent<PhotonView>() == null || other.gameObject.GetPhotonView().isMine)
							{
							other.gameObject.GetComponent<PlayerScript>().GiveEnergyByPerAndShow(value);
							}
							iTween.MoveTo(this.transform.gameObject, iTween.Hash("position",other.gameObject.transform.position,"speed",speedmove,"onstarttarget",gameObject,"onstart","DestroyThis"));
						}
						else if(KindOfCollectItem_Selected.ToString()=="Ability_Crystal"){
							iTween.MoveTo(this.transform.gameObject, iTween.Hash("position",other.gameObject.transform.position,"speed",speedmove,"onstarttarget",gameObject,"onstart","DestroyThis"));
						}
						else{ // Dropped crystals
                        // The event check uses the untrimmed name, but the points call below trims
                        // it. So a name made only of spaces targets the "Collect " event yet is
                        // counted as an unnamed crystal.
                        if (CrystalName == System.String.Empty)
                        {
							if (EventsController.Events.MySecondaryEvent.ToString() == "CollectCrystals"){
								EventsController.Events.AddToSecondaryEvent(1);
							}
						}
						else if (EventsController.Events.MySecondaryEvent.ToString() == "Collect" + CrystalName){
								EventsController.Events.AddToSecondaryEvent(1);
						}
                        if (CrystalName.Trim() == System.String.Empty)
                        {
							PointSystem.Points.AddCrystals(1,System.String.Empty);
						}
                        else
                        {
							PointSystem.Points.AddCrystals(1,CrystalName);
						}
							iTween.MoveTo(this.transform.gameObject, iTween.Hash("position",other.gameObject.transform.position,"speed",speedmove,"onstarttarget",gameObject,"onstart","DestroyThis"));
						}
						return;
					  }
				}
				
				
				// Vehicle auto pickup needs the driver's PhotonView to be local. The flight
				// targets the driver, not the vehicle.
				if(AutoPickUp && other.GetComponent<VehicleScript>() && other.GetComponent<VehicleScript>().Driver.GetPhotonView().isMine){
				player = other.GetComponent<VehicleScript>().Driver.transform;
				playerPos=other.GetComponent<VehicleScript>().Driver.transform.position;
					GetComponent<Collider>().enabled = false;
                if (GetComponent<AudioSource>())
                {
                    GetComponent<AudioSource>().Play();
                }
					if(KindOfCollectItem_Selected.ToString()=="P_Crystal_1"){
					PointSystem.Points.AddCrystals(1,System.String.Empty);
						// Only the single-crystal branch repeats the ownership check here,
						// although the enclosing condition already requires it.
						if (other.GetComponent<VehicleScript>().Driver.gameObject.GetPhotonView().isMine){
						if (EventsController.Events.MySecondaryEvent.ToString() == "CollectCrystals"){
							EventsController.Events.AddToSecondaryEvent(1);
							}
						}
						iTween.MoveTo(this.transform.gameObject, iTween.Hash("position",other.GetComponent<VehicleScript>().Driver.gameObject.transform.position,"speed",speedmove,"onstarttarget",gameObject,"onstart","DestroyThis"));
					}
					
					else if(KindOfCollectItem_Selected.ToString()=="P_Crystal_5"){
					PointSystem.Points.AddCrystals(5,System.String.Empty);
						if (EventsController.Events.MySecondaryEvent.ToString() == "CollectCrystals"){
							EventsController.Events.AddToSecondaryEvent(5);
							}
						iTween.MoveTo(this.transform.gameObject, iTween.Hash("position",other.GetComponent<VehicleScript>().Driver.gameObject.transform.position,"speed",speedmove,"onstarttarget",gameObject,"onstart","DestroyThis"));
					}
					
					else if(KindOfCollectItem_Selected.ToString()=="Ability_Crystal"){
						iTween.MoveTo(this.transform.gameObject, iTween.Hash("position",other.GetComponent<VehicleScript>().Driver.gameObject.transform.position,"speed",speedmove,"onstarttarget",gameObject,"onstart","DestroyThis"));
					}
					else{ // Dropped crystals
                    if (CrystalName == System.String.Empty)
                    {
						if (EventsController.Events.MySecondaryEvent.ToString() == "CollectCrystals"){
							EventsController.Events.AddToSecondaryEvent(1);
							}
					}
					
						else if (EventsController.Events.MySecondaryEvent.ToString() == "Collect" + CrystalName){
								EventsController.Events.AddToSecondaryEvent(1);
						}
                    if (CrystalName.Trim() == System.String.Empty)
                    {
						PointSystem.Points.AddCrystals(1,System.String.Empty);
					}
                    else
                    {
						PointSystem.Points.AddCrystals(1,CrystalName);
					}
						iTween.MoveTo(this.transform.gameObject, iTween.Hash("position",other.GetComponent<VehicleScript>().Driver.gameObject.transform.position,"speed",speedmove,"onstarttarget",gameObject,"onstart","DestroyThis"));
					}
				}
				
				else{
                    if (AutoPickUp)
                    {
						DestroyThis();
						// Any auto-pickup item reaching this point, such as a remote player's
						// entry, is removed locally with no reward.
						return; // prevent annoying warning logs
					}
                    if (other.GetComponent<PlayerScript>())
                    {
                        // Only the local player, or an object without a PhotonView, is listed and
                        // shown the react button.
                        if (other.gameObject.GetPhotonView() == null || other.gameObject.GetPhotonView().isMine)
						 {
						PlayersIn.Add(other.gameObject);
						other.SendMessage("EnableReactButton", null, SendMessageOptions.DontRequireReceiver);
						}
					}
                    if (other.GetComponent<VehicleScript>())
                    {
                        if (other.gameObject.GetPhotonView() == null || other.gameObject.GetPhotonView().isMine)
						 {
						PlayersIn.Add(other.GetComponent<VehicleScript>().Driver);
						other.SendMessage("EnableReactButton", null, SendMessageOptions.DontRequireReceiver);
						}
					}	
					// This flag is set even when nothing was added, for example for a remote
					// player. Update then simply finds nothing to do.
					playerisin=true;
				}
			
			}
		}catch(System.Exception e){ Debug.LogWarning(e.ToString());}	
	}
	
	/// <summary>
	/// Removal is delayed 0.5 s so the flight and pickup sound have time to play. It is called
	/// through iTween callbacks and the remote auto-pickup path.
	/// </summary>
	public void DestroyThis(){
		Destroy(this.gameObject,0.5f);
	}
	
	
	void OnTriggerExit(Collider other){
		// A collider on a child object is mapped to its parent's collider, so the object that was
		// listed on entry can be matched and removed.
		if(other.transform.parent!=null && other.transform.parent.GetComponent<Collider>()!=null){
			other = other.transform.parent.GetComponent<Collider>();
		}
		
		if(PlayersIn.Contains(other.gameObject)){
			other.SendMessage("DisableReactButton", null, SendMessageOptions.DontRequireReceiver);
			PlayersIn.Remove(other.gameObject);
			// Clearing the flag only at zero keeps Update scanning while other players remain
			// inside.
			if(PlayersIn.Count==0){
				playerisin=false;
			}
		}
		
		
	}	
}
