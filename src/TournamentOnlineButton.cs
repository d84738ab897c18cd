/*
 * Shows whether the player's experience level is high enough for this tournament entry and, when
 * pressed, copies the event's details into MultiplayerManager and starts matchmaking. Start sets
 * the lock overlay once and only for singles, while Press checks the level again for both types,
 * so a locked button never starts a search.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentOnlineButton : MonoBehaviour
{
    public TournamentOnlineType type;
    public int index;
    public int levelToUnlock;
    public int totalPrize;
    public MatchFormat format;

    public string name;
    public string city;
    public string country;
    public Surface surface;
    void Start()
    {
        if (type == TournamentOnlineType.Single)
        {
            // Locked only when the required level is strictly above the player's: levelToUnlock 5
            // with expLevel 5 counts as unlocked. Children 14 to 17 are found by index, so the
            // button's child order must not change.
            if (levelToUnlock > GameManager.instance.gameData.expLevel)
            {
                transform.GetChild(15).gameObject.SetActive(true);
                transform.GetChild(16).gameObject.SetActive(true);
                transform.GetChild(14).GetChild(0).gameObject.SetActive(true);
                transform.GetChild(17).gameObject.SetActive(true);
                transform.GetChild(17).GetComponent<Text>().text = "Required level " + levelToUnlock.ToString() + " to play ranked";
            }
            else
            {
                transform.GetChild(15).gameObject.SetActive(false);
                transform.GetChild(16).gameObject.SetActive(false);
                transform.GetChild(14).GetChild(0).gameObject.SetActive(false);
                transform.GetChild(17).gameObject.SetActive(false);
            }
        }
    }

    public void Press()
    {
        // Written before the level check, so even a locked button's press changes
        // onlineTypeTournament.
        MultiplayerManager.instance.onlineTypeTournament = type;

        if(type == TournamentOnlineType.Single)
        {
            if (levelToUnlock > GameManager.instance.gameData.expLevel)
            {
                return;
            }

            SoundController.instance.PlayPos();
            MultiplayerManager.instance.typeMatch = index;
            MultiplayerManager.instance.totalPrize = totalPrize;
            // Singles entry fee is a fifth of the prize by integer division: 1000 gives 200, 999
            // gives 199.
            MultiplayerManager.instance.entryFee = totalPrize / 5;
            GameManager.instance.matchSurface = surface;
            MultiplayerManager.instance.name = name;
            MultiplayerManager.instance.city = city;
            MultiplayerManager.instance.country = country;
            MultiplayerManager.instance.format = format;
            MultiplayerManager.instance.surface = surface;
            // Singles also clears both win counters and takes the icon from the same child image
            // that Start toggles.
            MultiplayerManager.instance.p1Win = 0;
            MultiplayerManager.instance.p2Win = 0;
            MultiplayerManager.instance.icon = transform.GetChild(14).GetChild(0).GetComponent<Image>().sprite;
            // If a singles tournament is already running, the settings above are still
            // overwritten, but no new search starts and the game mode stays as it is.
            if (MultiplayerManager.instance.isTournament)
            {
                return;
            }
            MultiplayerManager.instance.FindOnlineTournament();
            GameManager.instance.gameMode = GameMode.Multiplayer;
        }
        else
        {
            if (levelToUnlock > GameManager.instance.gameData.expLevel)
            {
                return;
            }

            SoundController.instance.PlayPos();
            MultiplayerManager.instance.typeMatch = index;
            MultiplayerManager.instance.totalPrize = totalPrize;
            // Doubles entry fee is a tenth of the prize, so 1000 gives 100; win counters and icon
            // are left as they were.
            MultiplayerManager.instance.entryFee = totalPrize / 10;
            GameManager.instance.matchSurface = surface;
            MultiplayerManager.instance.name = name;
            MultiplayerManager.instance.city = city;
            MultiplayerManager.instance.country = country;
            MultiplayerManager.instance.format = format;
            MultiplayerManager.instance.surface = surface;
            if (MultiplayerManager.instance.isTournament2vs2)
            {
                return;
            }
            MultiplayerManager.instance.FindOnlineDoubleTournament();
            GameManager.instance.gameMode = GameMode.Multiplayer;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
