/*
 * Fills two club leaderboards in the Unity UI from a Firebase Realtime Database snapshot: one
 * shows club score, the other league total winnings. Each method grows a content list to 100 rows
 * by cloning its first row and numbers the rows 1 to 100. It then writes one club per snapshot
 * child, in reverse snapshot order, and hides the rows left over. Both methods also reset, then
 * maybe show, a separate panel for the player's own club and its rank. The panel is picked by
 * showWhich or showWhichLeague (0 global, 1 the club's region, 2 to 6 a continent) and shown only
 * when the player has joined a club. While that panel shows, the list's bottom padding grows by
 * the panel's height.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Database;

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// Score board. content needs at least one child row to act as the clone template, and every
    /// row needs a Text at child index 4 and a ListClub component. A null dataSnapShot is accepted:
    /// no club is written and all 100 rows end up hidden.
    /// </summary>
    public void UpdateRankTeamTrophies(GameObject content , DataSnapshot dataSnapShot)
    {
        Debug.Log(content.name + " club ");

        // Row 0 is the template every clone copies, and it can hold a club itself. The loop adds
        // clones until there are exactly 100 rows, so GetChild calls for indices up to 99 below
        // always find a row. If content already has 100 or more children, nothing is added.
        content.transform.GetChild(0).gameObject.SetActive(true);
        //create
        while (content.transform.childCount < 100)
        {
            GameObject instantiatedObj = InstantiateGameObjectUI((content.transform.GetChild(0).gameObject));
            // Each clone goes to the bottom, so sibling order stays the order in which ranks are
            // numbered.
            instantiatedObj.transform.SetAsLastSibling();
            instantiatedObj.gameObject.SetActive(true);
        }

        //set all rank
        for (int i = 0; i < content.transform.childCount; i++)
        {
            // Rank labels come from sibling position, not from the data: row i always reads i+1,
            // so the fourth child reads 4 whatever club later lands there.
            content.transform.GetChild(i).GetChild(4).GetComponent<Text>().text = (i + 1) + "";
        }

        // a counts the clubs written so far. After the loop it equals the number of snapshot
        // children, and it is the index of the first row to hide.
        int a = 0;
        if (dataSnapShot != null)
        {
            a = 0;
            // b, the total number of children, lets rows be filled from the bottom of the used
            // range upward.
            int b = (int)dataSnapShot.ChildrenCount;
            foreach (DataSnapshot data in dataSnapShot.Children)
            {
                Club club = new Club();
                // Each child must carry a "data" field whose value is a JSON string in the
                // ClubInfoSimple shape. JsonUtility.FromJson throws on malformed JSON.
                ClubInfoSimple clubData =
                            JsonUtility.FromJson<ClubInfoSimple>(data.Child("data").Value.ToString());

                club.name = clubData.name;
                club.id = clubData.id;

                club.score = clubData.score;
                club.leader = clubData.leader;
                // The short JSON fields av and ttW are copied into the Club's avatar and t.
                club.avatar = clubData.av;
                club.t = clubData.ttW;

                GameObject globalPanelRanking;
                // Index b - a - 1 reverses the snapshot order. With b = 3, the first child goes to
                // row 2, the second to row 1 and the third to row 0, so the snapshot's last child
                // gets rank 1.
                globalPanelRanking = content.transform.GetChild(b - a - 1).gameObject;
                globalPanelRanking.gameObject.SetActive(true);
                // type 1 marks a row of the score board; the league method sets 2. UpdateDisplay
                // runs only after both type and club are assigned.
                globalPanelRanking.GetComponent<ListClub>().type = 1;
                globalPanelRanking.GetComponent<ListClub>().club = club;
                globalPanelRanking.GetComponent<ListClub>().UpdateDisplay();
                a += 1;
            }

        }
        //find rest and disable
        for (int i = a; i < 100; i++)
        {
            // Rows from a to 99 are hidden, so with 3 clubs rows 3 to 99 go off. Rows beyond index
            // 99, if content ever held more, are left as they were.
            content.transform.GetChild(i).gameObject.SetActive(false);
        }
        
        // Both own-club panels start hidden on every call. Only rankClubGlobalPanelRanking is
        // turned on again below, and only when the player has joined a club and the selected tab
        // matches, so a panel from an earlier tab does not stay visible.
        rankMeGlobalPanelRanking.gameObject.SetActive(false);
        rankClubGlobalPanelRanking.gameObject.SetActive(false);
       
        // Padding goes back to the base of 30 first, so the panel height added below never piles
        // up across calls.
        content.GetComponent<VerticalLayoutGroup>().padding.bottom = 30;
        if (gameData.joinedClubs)
        {
            // gameData.club.avatar must be a valid index into clubSprites. The local and continent
            // branches set no sprite of their own and rely on this line.
            rankClubGlobalPanelRanking.transform.GetChild(1).GetComponent<Image>().sprite = 
                Generation.instance.clubSprites[gameData.club.avatar];

        }
        //if rank is valid virtually set display true
        //Global
        if (gameData.joinedClubs && showWhich == 0)
        {
            rankClubGlobalPanelRanking.gameObject.SetActive(true);
            // The global tab passes Country.International as the filter, and the result of
            // RankClubOverDataSnapshot is appended to the label as it comes.
            rankClubGlobalPanelRanking.transform.GetChild(0).GetComponent<Text>().text
                = "Your Clan Global Rank:" + RankClubOverDataSnapshot(dataSnapShot, Country.International);
            rankClubGlobalPanelRanking.transform.GetChild(1).GetComponent<Image>().sprite = 
                Generation.instance.clubSprites[gameData.club.avatar];
            rankClubGlobalPanelRanking.transform.GetChild(2).GetComponent<Text>().text
                = gameData.club.name;
            rankClubGlobalPanelRanking.transform.GetChild(3).GetComponent<Text>().text
                = "score:"+gameData.club.score;
            // The panel's ListClub gets a fresh Club that holds only the id; every other field
            // keeps its default.
            rankClubGlobalPanelRanking.GetComponent<ListClub>().club = new Club();
            rankClubGlobalPanelRanking.GetComponent<ListClub>().club.id = gameData.club.id;
            // Padding becomes the panel height plus 30, so a panel 120 units tall gives a bottom
            // padding of 150.
            content.GetComponent<VerticalLayoutGroup>().padding.bottom  
                = (int) (rankClubGlobalPanelRanking.GetComponent<RectTransform>().rect.height + 30);

        }
        //Local
        if (gameData.joinedClubs && showWhich == 1)
        {
            rankClubGlobalPanelRanking.gameObject.SetActive(true);
            // The local tab filters by the club's own region instead of a fixed Country value.
            rankClubGlobalPanelRanking.transform.GetChild(0).GetComponent<Text>().text
                = "Your Clan Local Rank:" + RankClubOverDataSnapshot(dataSnapShot, gameData.club.region);
            rankClubGlobalPanelRanking.transform.GetChild(2).GetComponent<Text>().text
                = gameData.club.name;
            rankClubGlobalPanelRanking.transform.GetChild(3).GetComponent<Text>().text
                = "score:" + gameData.club.score;
            rankClubGlobalPanelRanking.GetComponent<ListClub>().club = new Club();
            rankClubGlobalPanelRanking.GetComponent<ListClub>().club.id = gameData.club.id;
            content.GetComponent<VerticalLayoutGroup>().padding.bottom
                = (int) (rankClubGlobalPanelRanking.GetComponent<RectTransform>().rect.height + 30);

        }
        //America
        if (gameData.joinedClubs && showWhich == 2 &&
            EventController.instance.FindContinent(gameData.club.region) == Continent.America)
        {
            Debug.Log(EventController.instance.FindContinent(gameData.club.region) + " MY CLUB REGION");
            // Each continent tab shows the panel only when FindContinent places the club's region
            // on that continent. Otherwise the panel stays hidden and the padding stays at 30.
            rankClubGlobalPanelRanking.gameObject.SetActive(true);
            rankClubGlobalPanelRanking.transform.GetChild(0).GetComponent<Text>().text
                = "Your Clan America Rank:" + RankClubOverDataSnapshot(dataSnapShot, Country.America);
            rankClubGlobalPanelRanking.transform.GetChild(2).GetComponent<Text>().text
                = gameData.club.name;
            rankClubGlobalPanelRanking.transform.GetChild(3).GetComponent<Text>().text
                = "score:" + gameData.club.score;
            rankClubGlobalPanelRanking.GetComponent<ListClub>().club = new Club();
            rankClubGlobalPanelRanking.GetComponent<ListClub>().club.id = gameData.club.id;
            content.GetComponent<VerticalLayoutGroup>().padding.bottom
                = (int) (rankClubGlobalPanelRanking.GetComponent<RectTransform>().rect.height + 30);

        }
        //Asia
        if (gameData.joinedClubs && showWhich == 3
            && EventController.instance.FindContinent(gameData.club.region) == Continent.Asia)
        {
            rankClubGlobalPanelRanking.gameObject.SetActive(true);
            rankClubGlobalPanelRanking.transform.GetChild(0).GetComponent<Text>().text
                = "Your Clan Asia Rank:" + RankClubOverDataSnapshot(dataSnapShot, Country.Asian);
            rankClubGlobalPanelRanking.transform.GetChild(2).GetComponent<Text>().text
                = gameData.club.name;
            rankClubGlobalPanelRanking.transform.GetChild(3).GetComponent<Text>().text
                = "score:" + gameData.club.score;
            rankClubGlobalPanelRanking.GetComponent<ListClub>().club = new Club();
            rankClubGlobalPanelRanking.GetComponent<ListClub>().club.id = gameData.club.id;
            content.GetComponent<VerticalLayoutGroup>().padding.bottom
                = (int) (rankClubGlobalPanelRanking.GetComponent<RectTransform>().rect.height + 30);

        }
        //Europe
        if (gameData.joinedClubs && showWhich == 4
            &&  EventController.instance.FindContinent(gameData.club.region) == Continent.Europe)
        {
            rankClubGlobalPanelRanking.gameObject.SetActive(true);
            rankClubGlobalPanelRanking.transform.GetChild(0).GetComponent<Text>().text
                = "Your Clan Europe Rank:" + RankClubOverDataSnapshot(dataSnapShot, Country.Europe);
            rankClubGlobalPanelRanking.transform.GetChild(2).GetComponent<Text>().text
                = gameData.club.name;
            rankClubGlobalPanelRanking.transform.GetChild(3).GetComponent<Text>().text
                = "score:" + gameData.club.score;
            rankClubGlobalPanelRanking.GetComponent<ListClub>().club = new Club();
            rankClubGlobalPanelRanking.GetComponent<ListClub>().club.id = gameData.club.id;
            content.GetComponent<VerticalLayoutGroup>().padding.bottom
                = (int) (rankClubGlobalPanelRanking.GetComponent<RectTransform>().rect.height + 30);

        }
        //Oceania
        if (gameData.joinedClubs && showWhich == 5 &&
            EventController.instance.FindContinent(gameData.club.region) == Continent.Oceania)
        {
            rankClubGlobalPanelRanking.gameObject.SetActive(true);
            rankClubGlobalPanelRanking.transform.GetChild(0).GetComponent<Text>().text
                = "Your Clan Oceana Rank:" + RankClubOverDataSnapshot(dataSnapShot, Country.Oceania);
            rankClubGlobalPanelRanking.transform.GetChild(2).GetComponent<Text>().text
                = gameData.club.name;
            rankClubGlobalPanelRanking.transform.GetChild(3).GetComponent<Text>().text
                = "score:" + gameData.club.score;

            rankClubGlobalPanelRanking.GetComponent<ListClub>().club = new Club();
            rankClubGlobalPanelRanking.GetComponent<ListClub>().club.id = gameData.club.id;
            content.GetComponent<VerticalLayoutGroup>().padding.bottom
                = (int) (rankClubGlobalPanelRanking.GetComponent<RectTransform>().rect.height + 30);

        }
        //Africa
        if (gameData.joinedClubs && showWhich == 6
            && EventController.instance.FindContinent(gameData.club.region) == Continent.Africa)
        {
            rankClubGlobalPanelRanking.gameObject.SetActive(true);
            rankClubGlobalPanelRanking.transform.GetChild(0).GetComponent<Text>().text
                = "Your Clan Africa Rank:" + RankClubOverDataSnapshot(dataSnapShot, Country.Africa);
            rankClubGlobalPanelRanking.transform.GetChild(2).GetComponent<Text>().text
                = gameData.club.name;
            rankClubGlobalPanelRanking.transform.GetChild(3).GetComponent<Text>().text
                = "score:" + gameData.club.score;
            rankClubGlobalPanelRanking.GetComponent<ListClub>().club = new Club();
            rankClubGlobalPanelRanking.GetComponent<ListClub>().club.id = gameData.club.id;
            content.GetComponent<VerticalLayoutGroup>().padding.bottom
                = (int) (rankClubGlobalPanelRanking.GetComponent<RectTransform>().rect.height + 30);

        }

        // The layout is rebuilt at once, so the new padding and row visibility apply immediately
        // instead of waiting for the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        // Once the list is filled, the second child of content's parent is hidden straight away.
        content.transform.parent.GetChild(1).gameObject.SetActive(false);

    }

    /// <summary>
    /// League board, following the same row scheme as the score board. Here the own-club panel
    /// comes from EventController2 and is filled before the rows, it shows
    /// gameData.clubTotalWinningValue instead of score, and rows get ListClub type 2.
    /// </summary>
    public void UpdateRankTeamTrophiesLeague(GameObject content, DataSnapshot dataSnapShot)
    {
        Debug.Log(content.name + " LL");


        if (gameData.joinedClubs)
        {
            // Logged only for a player in a club, since the continent lookup reads
            // gameData.club.region.
            Debug.Log(content.name + " " +
                           EventController.instance.FindContinent(gameData.club.region) + " LL Club");
        }


        // Both league panels are hidden first. Whatever the tab, only RankMeClubLeagueGlobal is
        // shown again below.
        EventController2.instance.rankMeGlobalLeague.gameObject.SetActive(false);
        EventController2.instance.RankMeClubLeagueGlobal.gameObject.SetActive(false);

        // Padding is reset to 30 so repeated calls do not keep adding the panel height.
        content.GetComponent<VerticalLayoutGroup>().padding.bottom = 30;

        //if me join
        if (gameData.joinedClubs)
        {
            // This single sprite assignment serves every tab branch below; none of them sets child
            // 1 again.
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(1).GetComponent<Image>().sprite =
                Generation.instance.clubSprites[gameData.club.avatar];
        }

        //if rank is valid virtually set display true
        //Global
        if (gameData.joinedClubs && showWhichLeague == 0)
        {
            EventController2.instance.RankMeClubLeagueGlobal.gameObject.SetActive(true);
            // A rank of -1 is shown as "---". RankClubOverDataSnapshotLeague is called twice, once
            // for the test and once for the text, both with the same snapshot and filter.
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(0).GetComponent<Text>().text
                = "Your Clan Global Rank:" + (RankClubOverDataSnapshotLeague(dataSnapShot, Country.International) == -1
                      ? "---"
                      : RankClubOverDataSnapshotLeague(dataSnapShot, Country.International).ToString());
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(2).GetComponent<Text>().text
                = gameData.club.name;
            // The line under the club name shows the total winning value held in gameData, not the
            // club's score.
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(3).GetComponent<Text>().text
                = "Total winning:" + gameData.clubTotalWinningValue;
            EventController2.instance.RankMeClubLeagueGlobal.GetComponent<ListClub>().club = new Club();
            EventController2.instance.RankMeClubLeagueGlobal.GetComponent<ListClub>().club.id = gameData.club.id;
            // Padding becomes the panel height plus 30, as on the score board, so the rows keep
            // room beside the shown panel.
            content.GetComponent<VerticalLayoutGroup>().padding.bottom
                = (int) (EventController2.instance.RankMeClubLeagueGlobal.GetComponent<RectTransform>().rect.height +
                         30);
        }

        //Local
        if (gameData.joinedClubs && showWhichLeague == 1)
        {
            EventController2.instance.RankMeClubLeagueGlobal.gameObject.SetActive(true);
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(0).GetComponent<Text>().text
                = "Your Clan Local Rank:" + (RankClubOverDataSnapshotLeague(dataSnapShot, gameData.club.region) == -1
                      ? "---"
                      : RankClubOverDataSnapshotLeague(dataSnapShot, gameData.club.region).ToString());
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(2).GetComponent<Text>().text
                = gameData.club.name;
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(3).GetComponent<Text>().text
                = "Total winning:" + gameData.clubTotalWinningValue;
            EventController2.instance.RankMeClubLeagueGlobal.GetComponent<ListClub>().club = new Club();
            EventController2.instance.RankMeClubLeagueGlobal.GetComponent<ListClub>().club.id = gameData.club.id;
            content.GetComponent<VerticalLayoutGroup>().padding.bottom
                = (int) (EventController2.instance.RankMeClubLeagueGlobal.GetComponent<RectTransform>().rect.height +
                         30);
        }


        //America
        if (gameData.joinedClubs && showWhichLeague == 2 &&
            EventController.instance.FindContinent(gameData.club.region) == Continent.America)
        {
            EventController2.instance.RankMeClubLeagueGlobal.gameObject.SetActive(true);
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(0).GetComponent<Text>().text
                = "Your Clan America Rank:" + (RankClubOverDataSnapshotLeague(dataSnapShot, Country.America) == -1
                      ? "---"
                      : RankClubOverDataSnapshotLeague(dataSnapShot, Country.America).ToString());
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(2).GetComponent<Text>().text
                = gameData.club.name;
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(3).GetComponent<Text>().text
                = "Total winning:" + gameData.clubTotalWinningValue;
            EventController2.instance.RankMeClubLeagueGlobal.GetComponent<ListClub>().club = new Club();
            EventController2.instance.RankMeClubLeagueGlobal.GetComponent<ListClub>().club.id = gameData.club.id;
            content.GetComponent<VerticalLayoutGroup>().padding.bottom
                = (int) (EventController2.instance.RankMeClubLeagueGlobal.GetComponent<RectTransform>().rect.height +
                         30);
        }

        //Asia
        if (gameData.joinedClubs && showWhichLeague == 3 &&
            EventController.instance.FindContinent(gameData.club.region) == Continent.Asia)
        {
            EventController2.instance.RankMeClubLeagueGlobal.gameObject.SetActive(true);
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(0).GetComponent<Text>().text
                = "Your Clan Asia Rank:" + (RankClubOverDataSnapshotLeague(dataSnapShot, Country.Asian) == -1
                      ? "---"
                      : RankClubOverDataSnapshotLeague(dataSnapShot, Country.Asian).ToString());
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(2).GetComponent<Text>().text
                = gameData.club.name;
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(3).GetComponent<Text>().text
                = "Total winning:" + gameData.clubTotalWinningValue;
            EventController2.instance.RankMeClubLeagueGlobal.GetComponent<ListClub>().club = new Club();
            EventController2.instance.RankMeClubLeagueGlobal.GetComponent<ListClub>().club.id = gameData.club.id;
            content.GetComponent<VerticalLayoutGroup>().padding.bottom
                = (int) (EventController2.instance.RankMeClubLeagueGlobal.GetComponent<RectTransform>().rect.height +
                         30);
        }

        //Europe
        if (gameData.joinedClubs && showWhichLeague == 4 &&
            EventController.instance.FindContinent(gameData.club.region) == Continent.Europe)
        {
            EventController2.instance.RankMeClubLeagueGlobal.gameObject.SetActive(true);
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(0).GetComponent<Text>().text
                = "Your Clan Europe Rank:" + (RankClubOverDataSnapshotLeague(dataSnapShot, Country.Europe) == -1
                      ? "---"
                      : RankClubOverDataSnapshotLeague(dataSnapShot, Country.Europe).ToString());
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(2).GetComponent<Text>().text
                = gameData.club.name;
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(3).GetComponent<Text>().text
                = "Total winning:" + gameData.clubTotalWinningValue;
            EventController2.instance.RankMeClubLeagueGlobal.GetComponent<ListClub>().club = new Club();
            EventController2.instance.RankMeClubLeagueGlobal.GetComponent<ListClub>().club.id = gameData.club.id;
            content.GetComponent<VerticalLayoutGroup>().padding.bottom
                = (int) (EventController2.instance.RankMeClubLeagueGlobal.GetComponent<RectTransform>().rect.height +
                         30);
        }

        //Oceania
        if (gameData.joinedClubs && showWhichLeague == 5 &&
            EventController.instance.FindContinent(gameData.club.region) == Continent.Oceania)
        {
            EventController2.instance.RankMeClubLeagueGlobal.gameObject.SetActive(true);
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(0).GetComponent<Text>().text
                = "Your Clan Oceana Rank:" + (RankClubOverDataSnapshotLeague(dataSnapShot, Country.Oceania) == -1
                      ? "---"
                      : RankClubOverDataSnapshotLeague(dataSnapShot, Country.Oceania).ToString());
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(2).GetComponent<Text>().text
                = gameData.club.name;
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(3).GetComponent<Text>().text
                = "Total winning:" + gameData.clubTotalWinningValue;
            EventController2.instance.RankMeClubLeagueGlobal.GetComponent<ListClub>().club = new Club();
            EventController2.instance.RankMeClubLeagueGlobal.GetComponent<ListClub>().club.id = gameData.club.id;
            content.GetComponent<VerticalLayoutGroup>().padding.bottom
                = (int) (EventController2.instance.RankMeClubLeagueGlobal.GetComponent<RectTransform>().rect.height +
                         30);
        }

        //Africa
        if (gameData.joinedClubs && showWhichLeague == 6 &&
            EventController.instance.FindContinent(gameData.club.region) == Continent.Africa)
        {
            EventController2.instance.RankMeClubLeagueGlobal.gameObject.SetActive(true);
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(0).GetComponent<Text>().text
                = "Your Clan Africa Rank:" + (RankClubOverDataSnapshotLeague(dataSnapShot, Country.Africa) == -1
                      ? "---"
                      : RankClubOverDataSnapshotLeague(dataSnapShot, Country.Africa).ToString());
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(2).GetComponent<Text>().text
                = gameData.club.name;
            EventController2.instance.RankMeClubLeagueGlobal.transform.GetChild(3).GetComponent<Text>().text
                = "Total winning:" + gameData.clubTotalWinningValue;
            EventController2.instance.RankMeClubLeagueGlobal.GetComponent<ListClub>().club = new Club();
            EventController2.instance.RankMeClubLeagueGlobal.GetComponent<ListClub>().club.id = gameData.club.id;
            content.GetComponent<VerticalLayoutGroup>().padding.bottom
                = (int) (EventController2.instance.RankMeClubLeagueGlobal.GetComponent<RectTransform>().rect.height +
                         30);
        }

        // The rebuild happens here, before the rows below are cloned and filled. The row changes
        // made after this point are laid out by Unity's regular layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        // Row 0 is switched on to serve as the clone template, as on the score board.
        content.transform.GetChild(0).gameObject.SetActive(true);
        // The second child of content's parent is handed to DeactiveObjectAfter with 1f, whereas
        // the score board hides it at once.
        EventController.instance.DeactiveObjectAfter(content.transform.parent.GetChild(1).gameObject, 1f);

        //create
        while (content.transform.childCount < 100)
        {
            // Clones are added until content holds exactly 100 rows, so every index up to 99 used
            // below exists.
            GameObject instantiatedObj = InstantiateGameObjectUI((content.transform.GetChild(0).gameObject));
            instantiatedObj.transform.SetAsLastSibling();
            instantiatedObj.gameObject.SetActive(true);
        }

        //set all rank
        for (int i = 0; i < content.transform.childCount; i++)
        {
            // Labels again follow sibling position: row i reads i+1, whatever club it later shows.
            content.transform.GetChild(i).GetChild(4).GetComponent<Text>().text = (i + 1) + "";
        }

        //display filtered
        int a = 0;
        // A null snapshot leaves a at 0, so the loop below hides all 100 rows.
        if (dataSnapShot != null)
        {
            a = 0;
            int b = (int) dataSnapShot.ChildrenCount;
            foreach (DataSnapshot data in dataSnapShot.Children)
            {
                Club club = new Club();
                ClubInfoSimple clubData =
                    JsonUtility.FromJson<ClubInfoSimple>(data.Child("data").Value.ToString());

                club.name = clubData.name;
                club.id = clubData.id;

                club.score = clubData.score;
                club.leader = clubData.leader;
                club.avatar = clubData.av;
                club.t = clubData.ttW;

                GameObject globalPanelRanking;
                // As on the score board, b - a - 1 writes the snapshot in reverse, so with 5
                // children the first goes to row 4 and the last to row 0.
                globalPanelRanking = content.transform.GetChild(b - a - 1).gameObject;
                globalPanelRanking.gameObject.SetActive(true);
                // type 2 marks a league row, and it is set before UpdateDisplay runs.
                globalPanelRanking.GetComponent<ListClub>().type = 2;
                globalPanelRanking.GetComponent<ListClub>().club = club;
                globalPanelRanking.GetComponent<ListClub>().UpdateDisplay();

                a += 1;
            }
        }

        //find rest and disable
        for (int i = a; i < 100; i++)
        {
            // Rows from a to 99 are hidden, leaving exactly the rows written above visible.
            content.transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
