using UnityEngine;
using UnityEngine.UI;

public class GuildMember : MonoBehaviour {
    public Text Level;
    public Text Name;
    public Text Points;
    public Text Status;
    public Button PromoteButton;
    public Button KickButton;
    public Button DemoteButton;


    //Assign stats to button (Called when we refresh values from server);
    public void AssignStats(string LevelValue, string NameValue, string PointsValue, string StatusValue)
    {
        Level.text = LevelValue;
        Name.text = NameValue;
        Points.text = PointsValue;
        Status.text = StatusValue;
    }

    //Call server to promote player from member to leader
    public void PromoteHim()
    {
        // The target is taken from the displayed name, so AssignStats must run before any of these
        // buttons can act.
        SocketManagerV2.ZENRELORSockets.SendMessage("PromoteToLeader", Name.text);

        // The button is hidden right away, so the same request cannot be sent twice before the
        // next member refresh.
        PromoteButton.gameObject.SetActive(false);
    }

    //Call server to demote player from leader to member
    public void DemoteHim()
    {
        SocketManagerV2.ZENRELORSockets.SendMessage("DemoteToMember", Name.text);

        DemoteButton.gameObject.SetActive(false);
    }

    //Call server to kick player from game and guild
    public void KickHim()
    {
        SocketManagerV2.ZENRELORSockets.SendMessage("KickPlayer", Name.text);

        KickButton.gameObject.SetActive(false);
    }
}
