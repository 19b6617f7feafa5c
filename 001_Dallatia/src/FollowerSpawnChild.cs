/*
 * Attaches the escort model on SpawnChild and draws a line from the follower to the player it
 * follows. The line's length gates the AI's speed: the follower moves only while the player stays
 * within twice the follow distance.
 */
using UnityEngine;

public class FollowerSpawnChild : Photon.MonoBehaviour {

    public GameObject CystalSpawn;
    public GameObject CaptainEscort;
    public GameObject Target;
    public float SizeLine;
    public BreadcrumbAi.Ai MyAI;
    float _normalSpeed;

    void SpawnChild()
    {
        GameObject MyChild = null;
        // Picks the crystal prefab for Escort and the captain prefab for EscortCaptain.
        if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.Escort)
        {
            MyChild = Instantiate(CystalSpawn, gameObject.transform.position, Quaternion.identity) as GameObject;
        }
        else if (EventsController.Events.MyExitEvent == EventsController.ExitEvent.EscortCaptain)
        {
            MyChild = Instantiate(CaptainEscort, gameObject.transform.position, Quaternion.identity) as GameObject;
        }
        MyChild.transform.SetParent(gameObject.transform, false);
        MyChild.transform.localPosition = new Vector3(0, 0, 0);
        _normalSpeed = 10f;
        // Keeps the AI's current follow speed, replacing the 10 just assigned.
        _normalSpeed = MyAI.followSpeed;
    }

    private float Distance;
    private float propMult;
    public void LateUpdate()
    {
        if (Target != null)
        {
            GetComponent<LineRenderer>().SetPosition(0, transform.position);
            // The line ends 1.5 units above the target along this object's up axis.
            GetComponent<LineRenderer>().SetPosition(1, Target.transform.position + transform.up * 1.5f);
            GetComponent<LineRenderer>().SetWidth(SizeLine, SizeLine);
            Distance = Vector3.Distance(transform.position, Target.transform.position + transform.up * 1.5f);
            // Scrolls the texture in step with length and width, so a longer line moves faster.
            propMult = Distance * (SizeLine / 10f);
            GetComponent<LineRenderer>().material.SetTextureOffset("_MainTex", GetComponent<LineRenderer>().material.mainTextureOffset + new Vector2(propMult, 0f));
            // Example: followDistance 3 gives a threshold of 6; a target 7 away turns the line red
            // and stops the AI.
            if (Distance < MyAI.followDistance * 2)
            {
                GetComponent<LineRenderer>().material.color = Color.green;
                MyAI.followSpeed = 10f;
            }
            else
            {
                GetComponent<LineRenderer>().material.color = Color.red;
                MyAI.followSpeed = 0f;
            }
        }
        else
        { 
        	GetComponent<LineRenderer>().SetPosition(0, transform.position);
       		GetComponent<LineRenderer>().SetPosition(1, transform.position);
       		GetComponent<LineRenderer>().SetWidth(0, 0);
        }
        
        // Refreshes the AI reference and target from the AI's followed player; the new target
        // takes effect next frame.
        if (GetComponent<BreadcrumbAi.Ai>())
        {
        	MyAI = GetComponent<BreadcrumbAi.Ai>();
        	if (MyAI.FollowingPlayer != null)
        	{
        		Target = MyAI.FollowingPlayer.gameObject;
        	}
        	else
        	{
        		Target = null;
        	}
        }
    }

    public FollowerSpawnChild() : base()
    {
    }
}
