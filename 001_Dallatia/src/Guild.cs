using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the guild list (also used for the player's own season rows). The join button shows
/// while the guild is open, not full, and the player may join (ChangeJoinStatus).
/// </summary>
public class Guild : MonoBehaviour {
    public Text Level;
    public Text Name;
    public Text Points;
    public Text Members;
    public GameObject JoinButton;

    bool joinable;
    bool canJoin = true;

    //Assign stats to row (Called when we refresh values from server);
    public void AssignStats(string LevelValue, string NameValue, string PointsValue, string Xps, bool Joinable, int CurMembers, int MaxMembers)
    {
        Level.text = LevelValue;
        Name.text = NameValue;
        Points.text = PointsValue;
        if (Members)
            Members.text = CurMembers + "/" + MaxMembers;
        joinable = Joinable && CurMembers < MaxMembers;
        ShowJoin();
    }

    public void ChangeJoinStatus(bool CanJoin)
    {
        canJoin = CanJoin;
        ShowJoin();
    }

    //Call server to join this guild
    public void JoinHim()
    {
        SocketManagerV2.ZENRELORSockets.SendMessage("JoinGuild", Name.text);
    }

    void ShowJoin()
    {
        if (JoinButton)
            JoinButton.SetActive(joinable && canJoin);
    }
}
