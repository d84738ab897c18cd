/*
 * Represents one player slot in a match, holding its team, online player id, stats and the
 * MatchData object that shares its id. GettingStarted binds the slot to a player id, draws that
 * player's avatar and rating from the online player list, and finds the matching MatchData among
 * objects tagged "Player". Press turns a tap into an energy request only when the tap belongs to
 * this device's player.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerInGame : MonoBehaviour {
    public int team;
    public int id;
    public MatchData mineMatchData;
    public float energy;
    public float tennisLevel;
    public float bonus;
    public bool isLegend;
    public void StartLegendCoach () {
        isLegend = true;
    }
    // Start is called before the first frame update
    void Start () {
    }
    /// <summary>
    /// The click sound plays before the ownership checks. In single player, taps on team 2 are
    /// ignored, and in multiplayer only the slot whose id equals the local id passes.
    /// </summary>
    public void Press () {
        SoundController.instance.PlayPos();
        if (GameManager.instance.gameMode == GameMode.Singleplayer) {
            if (team == 2) {
                return;
            }
        } else if (id != MultiplayerManager.instance.id) {
            return;
        }
        EventController.instance.GetMoreEnergy();
    }
    public void GettingStarted (int id_) {
        isLegend = false;
        id = id_;
        // The player record is found by converting the id to a list position. That lookup is
        // repeated below for the rating.
        AvatarInfo avatarInfo = GameManager.instance.DecodeAvatar(MultiplayerManager.instance.playersOnlineObject.playersInfos[MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(id)].encodedAvt);
        EventController.instance.ApplyAvatarToImage(transform.GetChild(0).GetChild(0).gameObject, avatarInfo, true);
        // Extra view info is applied only to other players' slots, not the local one.
        if (id_ != MultiplayerManager.instance.id) {
            GameManager.instance.ApplyViewInfoPlayerWithId(transform.GetChild(0).GetChild(0).gameObject, id_);
        }
        EventController.instance.ApplyRatingToImage(transform.GetChild(0).GetChild(0).gameObject, (int) MultiplayerManager.instance.playersOnlineObject.playersInfos[MultiplayerManager.instance.playersOnlineObject.PositionOfPlayerWithID(id)].tennisLevel, true);
        // Every object tagged "Player" must carry a MatchData. If several share this id, the last
        // one found is kept.
        foreach (GameObject ob in GameObject.FindGameObjectsWithTag("Player")) {
            if (ob.GetComponent<MatchData>().id == id) {
                mineMatchData = ob.GetComponent<MatchData>();
            }
        }
    }
    void Update () {
        if (GameManager.instance.gameMode == GameMode.Singleplayer) {
            if (Time.frameCount % 10 == 1 && team == 1) {
            }
        } else if (GameManager.instance.gameMode == GameMode.Multiplayer) {
            if (MultiplayerManager.instance.isLegendMatch) {
            }
        }
    }
}
