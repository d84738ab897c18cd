/*
 * Drives one entry in a multiplayer match list. Start writes the prize, entry fee, surface, rules
 * and a lock overlay into fixed child objects by index, and Again keeps a random online-player
 * count refreshed. Press is the click handler: it stops on a locked entry and works out the entry
 * fee the same way Start does. It sends the player to the shop if cash falls short, and otherwise
 * copies the match settings into MultiplayerManager and starts the search. Press2vs2 is a shorter
 * path that always searches a 2vs2 match, and the transform's child order must match the indices
 * used throughout.
 */
using UnityEngine;
using UnityEngine.UI;
public class MultiplayerButton : MonoBehaviour
{
    /// <summary>
    /// Passed to MultiplayerManager as typeMatch when the entry is pressed.
    /// </summary>
    public int index;
    /// <summary>
    /// The entry is locked while this exceeds the saved expLevel; Start shows the lock overlay and
    /// both press handlers return early.
    /// </summary>
    public int levelToUnlock;
    /// <summary>
    /// Shown as the prize and divided to get the entry fee; integer division drops any remainder,
    /// so 1000 split twelve ways gives 83.
    /// </summary>
    public int totalPrize;

    public MatchFormat format;

    // what is the name of tour
    public string name;

    public string city;
    public Country country;

    public Surface surface;

    public bool is2vs2;

    // range of online players shown
    public int minPlayers;
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so 100 to 200 shows 100 through 199.
    /// </summary>
    public int maxPlayers;

    public bool isTournament;

    /// <summary>
    /// Only 3 versus any other value changes the tournament fee share; the value also appears in
    /// the rules text.
    /// </summary>
    public int round;

    /// <summary>
    /// Builds the digits right to left and puts a comma before every fourth one: for 1234567, i
    /// counts 1, 2, 3, then resets to 1 at each comma, giving 1,234,567. Zero or a negative amount
    /// skips the loop and returns an empty string.
    /// </summary>
    string FormatMoneyPrize(int s)
    {
        string kq = "";
        int i = 0;
        while (s > 0)
        {
            i++;

            if (i > 3)
            {
                kq = "," + kq;

                i = 1;
            }

            kq = s % 10 + kq;
            s /= 10;
        }
        return kq;
    }

    /// <summary>
    /// Shows a random count in child 2 and schedules itself again in 120 seconds, so once Start
    /// calls it the number keeps changing every two minutes.
    /// </summary>
    public void Again()
    {
        if (!GameManager.instance.inTest)
        {
            transform.GetChild(2).GetComponent<Text>().text = "Online Players: " + UnityEngine.Random.Range(minPlayers, maxPlayers);
        }
        else
        {
            // In test mode the count is 0 or 1, since the bound 2 is excluded.
            transform.GetChild(2).GetComponent<Text>().text = "Online Players: " + UnityEngine.Random.Range(0, 2);
        }

        Invoke("Again", 120);
    }

    public void Start()
    {
        // The text is built as format, then mode, then rounds, so a best-of-3 single tournament of
        // 4 rounds reads "BEST OF 3, Tournament Single 4 ROUND". A format other than the two
        // checked leaves the first part empty.
        string rule = "";

        if (format == MatchFormat.BestOf3)
        {
            rule = "BEST OF 3";
        }

        if (format == MatchFormat.BestOf5)
        {
            rule = "BEST OF 5";
        }

        if (!is2vs2)
        {
            if (!isTournament)
            {
                rule += ", 1VS1";
            }
            else
            {
                rule += ", Tournament Single";
            }
        }
        else
        {
            if (!isTournament)
            {
                rule += ", 2VS2";
            }
            else
            {
                rule += ", Tournament Double";
            }
        }

        if (isTournament)
        {
            rule += " " + round + " ROUND";
        }

        // prize
        transform.GetChild(1).GetComponent<Text>().text = "Prize: " + FormatMoneyPrize(totalPrize);

        // total online
        Again();

        // The fee is a fixed share of totalPrize. A plain match takes half. A tournament takes a
        // fifth or a twelfth for singles and a tenth or a twenty-fourth for doubles, with the
        // smaller share for any round count other than 3. For 12000 in a 3-round single tournament
        // the fee shows as 2,400. Press repeats this table, so both must change together.
        if (!isTournament)
        {
            transform.GetChild(3).GetComponent<Text>().text = "Entry Fee: " + FormatMoneyPrize(totalPrize / 2);
        }
        else
        {
            // tournament
            if (!is2vs2)
            {
                if (round == 3)
                {
                    transform.GetChild(3).GetComponent<Text>().text = "Entry Fee: " + FormatMoneyPrize(totalPrize / 5);
                }
                else
                {
                    transform.GetChild(3).GetComponent<Text>().text = "Entry Fee: " + FormatMoneyPrize(totalPrize / 12);
                }
            }
            else
            {
                if (round == 3)
                {
                    transform.GetChild(3).GetComponent<Text>().text = "Entry Fee: " + FormatMoneyPrize(totalPrize / 10);
                }
                else
                {
                    transform.GetChild(3).GetComponent<Text>().text = "Entry Fee: " + FormatMoneyPrize(totalPrize / 24);
                }
            }
        }

        // The label uses the enum's ToString, so it matches the member name.
        transform.GetChild(4).GetComponent<Text>().text = "Surface: " + surface.ToString();

        transform.GetChild(15).GetChild(0).GetComponent<Text>().text = "RULES: " + rule;

        // Child 5 gets the icon for the surface; a value outside these four keeps whatever sprite
        // is already set.
        if (surface == Surface.Hard)
            transform.GetChild(5).GetComponent<Image>().sprite = EventController.instance.iconHard;
        if (surface == Surface.Indoor)
            transform.GetChild(5).GetComponent<Image>().sprite = EventController.instance.iconIndoor;
        if (surface == Surface.Clay)
            transform.GetChild(5).GetComponent<Image>().sprite = EventController.instance.iconClay;
        if (surface == Surface.Grass)
            transform.GetChild(5).GetComponent<Image>().sprite = EventController.instance.iconGrass;

        // The lock is checked only when Start runs; children 16 to 18 form the overlay, and 18
        // carries the required-level text.
        if (levelToUnlock > GameManager.instance.gameData.expLevel)
        {
            transform.GetChild(16).gameObject.SetActive(true);
            transform.GetChild(17).gameObject.SetActive(true);
            transform.GetChild(18).gameObject.SetActive(true);
            transform.GetChild(18).GetComponent<Text>().text = "Required level " + levelToUnlock;
        }
        else
        {
            transform.GetChild(16).gameObject.SetActive(false);
            transform.GetChild(17).gameObject.SetActive(false);
            transform.GetChild(18).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The sound plays before the lock check, so a locked entry still clicks but nothing else
    /// happens.
    /// </summary>
    public void Press()
    {
        SoundController.instance.PlayPos();
        if (levelToUnlock > GameManager.instance.gameData.expLevel)
        {
            return;
        }
        // typeMatch, totalPrize and entryFee are written before the cash check, so they stay
        // changed even when the press ends at the shop.
        MultiplayerManager.instance.typeMatch = index;
        MultiplayerManager.instance.totalPrize = totalPrize;

        if (!isTournament)
        {
            MultiplayerManager.instance.entryFee = totalPrize / 2;
        }
        else
        {
            if (isTournament)
            {
                if (!is2vs2)
                {
                    if (round == 3)
                    {
                        MultiplayerManager.instance.entryFee = totalPrize / 5;
                    }
                    else if (round != 3)
                    {
                        MultiplayerManager.instance.entryFee = totalPrize / 12;
                    }
                }
                else
                {
                    if (round == 3)
                    {
                        MultiplayerManager.instance.entryFee = totalPrize / 10;
                    }
                    else if (round != 3)
                    {
                        MultiplayerManager.instance.entryFee = totalPrize / 24;
                    }
                }
            }
        }

        // When cash is short this opens the shop panel, passes 1 to UpdateShopPress, and returns
        // before any other match setting or the game mode changes.
        if (GameManager.instance.gameData.cash < MultiplayerManager.instance.entryFee)
        {
            EventController.instance.ShopPanelPress();
            EventController3.instance.UpdateShopPress(1);
            return;
        }

        GameManager.instance.matchSurface = surface;
        // Here name is this class's field, which hides the inherited Object.name, not the
        // GameObject's name.
        MultiplayerManager.instance.name = name;
        MultiplayerManager.instance.city = city;
        MultiplayerManager.instance.country = country.ToString();
        MultiplayerManager.instance.format = format;

        MultiplayerManager.instance.surface = surface;
        // Both win counters start at zero for the new match.
        MultiplayerManager.instance.p1Win = 0;
        MultiplayerManager.instance.p2Win = 0;
        // The icon is read from the first child of child 14 and reused on the waiting or rounds
        // panels below.
        MultiplayerManager.instance.icon = transform.GetChild(14).GetChild(0).GetComponent<Image>().sprite;

        MultiplayerManager.instance.totalRoundOnlineTournament = round;

        // Plain matches put the icon on the 1vs1 or 2vs2 waiting panel, then start that search.
        if (!isTournament)
        {
            if (!is2vs2)
            {
                MultiplayerManager.instance.in1vs1Panel.transform.GetChild(18).GetComponent<Image>().sprite = MultiplayerManager.instance.icon;

                MultiplayerManager.instance.Find1vs1();
            }
            else
            {
                MultiplayerManager.instance.in2vs2Panel.transform.GetChild(17).GetComponent<Image>().sprite = MultiplayerManager.instance.icon;

                MultiplayerManager.instance.Find2vs2();
            }
        }
        else
        {
            MultiplayerManager.instance.totalRoundOnlineTournament = round;

            // On the tournament path the icon is set, the single or double search starts, and the
            // rounds panel is shown with its status, name and location texts filled in.
            EventController.instance.onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(0).GetChild(4).GetComponent<Image>().sprite = MultiplayerManager.instance.icon;

            if (!is2vs2)
            {
                MultiplayerManager.instance.FindOnlineTournament();
            }
            else
            {
                MultiplayerManager.instance.FindOnlineDoubleTournament();
            }

            EventController.instance.onlineTournamentRoundsPanel.gameObject.SetActive(true);

            EventController.instance.onlineTournamentRoundsPanel.gameObject.transform.GetChild(0).GetChild(0).GetChild(5).GetComponent<Text>().text = " registing";

            EventController.instance.onlineTournamentRoundsPanel.gameObject.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = name;

            EventController.instance.onlineTournamentRoundsPanel.gameObject.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Text>().text = city + ", " + country;

            EventController.instance.onlineTournamentRoundsPanel.transform.GetChild(0).GetChild(1).GetChild(3).gameObject.SetActive(true);
        }

        // A running full tutorial is finished here and its sound clip cleared; otherwise all
        // tutorial items are deactivated. Both paths then set the game mode.
        if (TutorialController.instance.activing && (!GameManager.instance.shortTutorial))
        {
            TutorialController.instance.ActiveFinishTutorial();
            SoundController.instance.sFX.clip = null;
        }
        else
        {
            TutorialController.instance.DeactiveAll();
        }
        GameManager.instance.gameMode = GameMode.Multiplayer;
    }

    /// <summary>
    /// Skips the fee table and the cash check: the fee is always half the prize, the lock check
    /// runs before the click sound, and the icon comes from child 14 itself rather than its first
    /// child.
    /// </summary>
    public void Press2vs2()
    {
        if (levelToUnlock > GameManager.instance.gameData.expLevel)
        {
            return;
        }
        SoundController.instance.PlayPos();
        MultiplayerManager.instance.typeMatch = index;
        MultiplayerManager.instance.totalPrize = totalPrize;

        MultiplayerManager.instance.entryFee = totalPrize / 2;

        GameManager.instance.matchSurface = surface;
        MultiplayerManager.instance.name = name;
        MultiplayerManager.instance.city = city;
        MultiplayerManager.instance.country = country.ToString();
        MultiplayerManager.instance.format = format;

        MultiplayerManager.instance.surface = surface;
        MultiplayerManager.instance.p1Win = 0;
        MultiplayerManager.instance.p2Win = 0;
        MultiplayerManager.instance.icon = transform.GetChild(14).GetComponent<Image>().sprite;

        MultiplayerManager.instance.Find2vs2();
        GameManager.instance.gameMode = GameMode.Multiplayer;
    }

    void Update()
    {

    }
}
