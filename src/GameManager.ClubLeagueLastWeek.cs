/*
 * Fills the last-week club league leaderboard from a Firebase snapshot, pays the player's club a
 * one-off gold prize per board when it ranked in the top 50, and manages Firebase chat
 * subscriptions for the shared rooms and the club channel. UpdateRankTeamTrophiesLeagueLastWeek
 * picks one of seven boards by showWhichLeagueLastWeek: 0 ranks against Country.International, 1
 * against the club's own region, and 2 to 6 against one continent, which must match the club's. It
 * ranks the club with RankClubOverDataSnapshotLeagueLastWeek and grants the prize behind a
 * per-board flag in gameData. It then shows a pinned rank bar and writes the snapshot's clubs into
 * a pool of 100 rows in reverse order. The chat methods attach and detach ValueChanged handlers on
 * queries built from gameData, so the detaching call must run before languageChat, roomChat or the
 * club id change.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Firebase.Database;
using UnityEngine.Purchasing;
using UnityEngine.Networking;
using TMPro;


public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Runs in order: hide both rank bars, reset the list padding, run at most one league branch
    /// (reward, rank bar, padding), rebuild the layout, grow the row pool to 100, number the rows,
    /// and fill them from the snapshot. content must have a VerticalLayoutGroup, a RectTransform
    /// and at least one row child to clone. Each row needs a Text at child 4 and a ListClub
    /// component. The content's parent needs a second child.
    /// </summary>
    public void UpdateRankTeamTrophiesLeagueLastWeek(GameObject content, DataSnapshot dataSnapShot)
    {
        Debug.Log(content.name);


        // Logs the club's continent next to the content name; it is only read when the player is
        // in a club, because gameData.club is used.
        if (gameData.joinedClubs)
        {
            Debug.Log(content.name + " " + EventController.instance.FindContinent(gameData.club.region) + " LL Club");
        }

        // Both bars are hidden first, so a bar left from an earlier call or another board doesn't
        // stay on screen. Only the club bar is turned back on below, and only by a branch that
        // runs.
        EventController2.instance.rankMeGlobalLeagueLastWeek.gameObject.SetActive(false);
        EventController2.instance.RankMeClubLeagueGlobalLastWeek.gameObject.SetActive(false);

        // Base padding of 30 applies when no branch runs. A branch that runs raises it so the last
        // rows can scroll clear of the pinned bar.
        content.GetComponent<VerticalLayoutGroup>().padding.bottom = 30;

        if (gameData.joinedClubs)
        {


            // The club's avatar index picks the sprite from Generation.instance.clubSprites, so it
            // must lie inside that array.
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(1).GetComponent<Image>().sprite = Generation.instance.clubSprites[gameData.club.avatar];
        }
        // The seven branches differ only in showWhichLeagueLastWeek, the Country passed for
        // ranking, the reward flag and the label text. Since the value is a single number, at most
        // one branch runs per call.
        if (gameData.joinedClubs && showWhichLeagueLastWeek == 0)
        {
            // A rank of -1 from the ranking method means the club was not found on this board.
            // Ranks are 1-based, so 50 means fiftieth place.
            int rank = RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.International);
            // The flag is persisted in gameData and is set at the end of this block whatever the
            // rank. That makes the prize check run once per board until something else clears the
            // flag.
            if (!instance.gameData.gotClubGlobalRewarded)
            {
                 // Fixed path into the reward panel. Its children are used as 0 (hidden here), 1
                 // (Text for the prize amount) and 2 (shown here).
                 GameObject reward = EventController2.instance.leagueRewardPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;

                    // A rank of -1 is treated as "not ranked". Only ranks 1 to 50 compute a new
                    // prize from PrizeLeague and are paid it.
                    if (rank <= 50 && rank != -1)
                    {
                        EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                        // The prize comes from PrizeLeague, given the board index, false and the
                        // rank. It is kept in EventController2.prizeLeague, and the next line adds
                        // that same value to gold.
                        EventController2.instance.prizeLeague = PrizeLeague(showWhichLeagueLastWeek, false, rank);
                        EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                        instance.gameData.gold += EventController2.instance.prizeLeague;
                        // Gold is changed directly in gameData, so the on-screen gold and cash
                        // display is refreshed right after.
                        EventController.instance.UpdateGoldCash();
                    }
                    // The texts are written for any rank, but the panel is only activated inside
                    // the rank check. When the rank is -1 or above 50, the prize label shows
                    // whatever prizeLeague already holds.
                    EventController2.instance.textDetailPrize.text = "Congratulation! Your clan have finished rank " +  rank + " Global in the last week, Here is your reward!";
                    reward.transform.GetChild(1).GetComponent<Text>().text = FormatPrize(EventController2.instance.prizeLeague);
                    reward.transform.GetChild(0).gameObject.SetActive(false);
                    reward.transform.GetChild(2).gameObject.SetActive(true);

                    // Set after the labels so the prize is granted at most once for this board. A
                    // later call with the same board takes the else branch and only logs.
                    instance.gameData.gotClubGlobalRewarded = true;
                
               
            }
            else
            {
                Debug.Log("GOT REWARD ALREADY!");
            }
            
            


            

            EventController2.instance.RankMeClubLeagueGlobalLastWeek.gameObject.SetActive(true);

            // The rank is looked up again for the label. -1 shows as "---"; otherwise the number,
            // e.g. 7 gives "Your Clan Last Week Global Rank:7".
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(0).GetComponent<Text>().text = "Your Clan Last Week Global Rank:" + (RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.International) == -1 ? "---" : RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.International).ToString());
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(2).GetComponent<Text>().text = gameData.club.name;
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(3).GetComponent<Text>().text = "Total winning:" + gameData.club.lW;
            // The bar's ListClub gets a fresh Club holding only the player's club id; the other
            // Club fields stay at their defaults.
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<ListClub>().club = new Club();
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<ListClub>().club.id = gameData.club.id;


            // Padding becomes bar height plus 30. A bar 120 units tall gives 150, so the last list
            // row can scroll above the pinned bar.
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<RectTransform>().rect.height + 30);
        }


        if (gameData.joinedClubs && showWhichLeagueLastWeek == 1)
        {
            // The local board ranks by the club's own region instead of a fixed Country value. Its
            // reward flag is gotClubLocalRewarded.
            int rank = RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, gameData.club.region);
            if (!instance.gameData.gotClubLocalRewarded)
            {
                 GameObject reward = EventController2.instance.leagueRewardPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;

                    if (rank <= 50 && rank != -1)
                    {
                        EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                        EventController2.instance.prizeLeague = PrizeLeague(showWhichLeagueLastWeek, false, rank);
                        EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                        instance.gameData.gold += EventController2.instance.prizeLeague;
                        EventController.instance.UpdateGoldCash();
                    }
                    EventController2.instance.textDetailPrize.text = "Congratulation! Your clan have finished rank " +  rank + " Local in the last week, Here is your reward!";
                    reward.transform.GetChild(1).GetComponent<Text>().text = FormatPrize(EventController2.instance.prizeLeague);
                    reward.transform.GetChild(0).gameObject.SetActive(false);
                    reward.transform.GetChild(2).gameObject.SetActive(true);

                    instance.gameData.gotClubLocalRewarded = true;
                
            }
            else
            {
                Debug.Log("GOT REWARD ALREADY!");
            }

            EventController2.instance.RankMeClubLeagueGlobalLastWeek.gameObject.SetActive(true);

            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(0).GetComponent<Text>().text = "Your Clan Last Week Local Rank:" + (RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, gameData.club.region) == -1 ? "---" : RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, gameData.club.region).ToString());
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(2).GetComponent<Text>().text = gameData.club.name;
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(3).GetComponent<Text>().text = "Total winning:" + gameData.club.lW;
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<ListClub>().club = new Club();
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<ListClub>().club.id = gameData.club.id;
           


            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<RectTransform>().rect.height + 30);
        }

        // For boards 2 to 6, the club's continent from FindContinent must match the board. Viewing
        // another continent's board leaves the bar hidden and grants nothing.
        if (gameData.joinedClubs && showWhichLeagueLastWeek == 2 && EventController.instance.FindContinent(gameData.club.region) == Continent.America)
        {


            int rank = RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.America);
            if (!instance.gameData.gotClubAmericaRewared)
            {
                 GameObject reward = EventController2.instance.leagueRewardPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;

                    if (rank <= 50 && rank != -1)
                    {
                        EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                        EventController2.instance.prizeLeague = PrizeLeague(showWhichLeagueLastWeek, false, rank);
                        EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                        instance.gameData.gold += EventController2.instance.prizeLeague;
                        EventController.instance.UpdateGoldCash();
                    }
                    EventController2.instance.textDetailPrize.text = "Congratulation! Your clan have finished rank " +  rank + " America in the last week, Here is your reward!";
                    reward.transform.GetChild(1).GetComponent<Text>().text = FormatPrize(EventController2.instance.prizeLeague);
                    reward.transform.GetChild(0).gameObject.SetActive(false);
                    reward.transform.GetChild(2).gameObject.SetActive(true);

                    instance.gameData.gotClubAmericaRewared = true;
               
            }
            else
            {
                Debug.Log("GOT REWARD ALREADY!");
            }



            EventController2.instance.RankMeClubLeagueGlobalLastWeek.gameObject.SetActive(true);

            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(0).GetComponent<Text>().text = "Your Clan Last Week America Rank:" + (RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.America) == -1 ? "---" : RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.America).ToString());
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(2).GetComponent<Text>().text = gameData.club.name;
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(3).GetComponent<Text>().text = "Total winning:" + gameData.club.lW;
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<ListClub>().club = new Club();
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<ListClub>().club.id = gameData.club.id;
            

            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<RectTransform>().rect.height + 30);
        }
        // The Asia board ranks with Country.Asian and uses gotClubAsiaRewarded.
        if (gameData.joinedClubs && showWhichLeagueLastWeek == 3 && EventController.instance.FindContinent(gameData.club.region) == Continent.Asia)
        {

            int rank = RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.Asian);
            if (!instance.gameData.gotClubAsiaRewarded)
            {
                 GameObject reward = EventController2.instance.leagueRewardPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;

                    if (rank <= 50 && rank != -1)
                    {
                        EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                        EventController2.instance.prizeLeague = PrizeLeague(showWhichLeagueLastWeek, false, rank);
                        EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                        instance.gameData.gold += EventController2.instance.prizeLeague;
                        EventController.instance.UpdateGoldCash();
                    }
                    EventController2.instance.textDetailPrize.text = "Congratulation! Your clan have finished rank " +  rank + " Asia in the last week, Here is your reward!";
                    reward.transform.GetChild(1).GetComponent<Text>().text = FormatPrize(EventController2.instance.prizeLeague);
                    reward.transform.GetChild(0).gameObject.SetActive(false);
                    reward.transform.GetChild(2).gameObject.SetActive(true);

                    instance.gameData.gotClubAsiaRewarded = true;
                
            }
            else
            {
                Debug.Log("GOT REWARD ALREADY!");
            }


            EventController2.instance.RankMeClubLeagueGlobalLastWeek.gameObject.SetActive(true);

            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(0).GetComponent<Text>().text = "Your Clan Last Week Asia Rank:" + (RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.Asian) == -1 ? "---" : RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.Asian).ToString());
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(2).GetComponent<Text>().text = gameData.club.name;
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(3).GetComponent<Text>().text = "Total winning:" + gameData.club.lW;
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<ListClub>().club = new Club();
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<ListClub>().club.id = gameData.club.id;
           

            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<RectTransform>().rect.height + 30);
        }
        // The Europe board ranks with Country.Europe and uses gotClubEuropeRewarded.
        if (gameData.joinedClubs && showWhichLeagueLastWeek == 4 && EventController.instance.FindContinent(gameData.club.region) == Continent.Europe)
        {


            int rank = RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.Europe);
            if (!instance.gameData.gotClubEuropeRewarded)
            {
                 GameObject reward = EventController2.instance.leagueRewardPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;

                    if (rank <= 50 && rank != -1)
                    {
                        EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                        EventController2.instance.prizeLeague = PrizeLeague(showWhichLeagueLastWeek, false, rank);
                        EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                        instance.gameData.gold += EventController2.instance.prizeLeague;
                        EventController.instance.UpdateGoldCash();
                    }
                    EventController2.instance.textDetailPrize.text = "Congratulation! Your clan have finished rank " +  rank + " Europe in the last week, Here is your reward!";
                    reward.transform.GetChild(1).GetComponent<Text>().text = FormatPrize(EventController2.instance.prizeLeague);
                    reward.transform.GetChild(0).gameObject.SetActive(false);
                    reward.transform.GetChild(2).gameObject.SetActive(true);

                    instance.gameData.gotClubEuropeRewarded = true;
               
            }
            else
            {
                Debug.Log("GOT REWARD ALREADY!");
            }



            EventController2.instance.RankMeClubLeagueGlobalLastWeek.gameObject.SetActive(true);

            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(0).GetComponent<Text>().text = "Your Clan Last Week Europe Rank:" + (RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.Europe) == -1 ? "---" : RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.Europe).ToString());
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(2).GetComponent<Text>().text = gameData.club.name;
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(3).GetComponent<Text>().text = "Total winning:" + gameData.club.lW;
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<ListClub>().club = new Club();
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<ListClub>().club.id = gameData.club.id;
            
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<RectTransform>().rect.height + 30);
        }
        // The Oceania board ranks with Country.Oceania and uses gotClubOceanaRewarded. Its label
        // text reads "Oceana".
        if (gameData.joinedClubs && showWhichLeagueLastWeek == 5 && EventController.instance.FindContinent(gameData.club.region) == Continent.Oceania)
        {


            int rank = RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.Oceania);
            if (!instance.gameData.gotClubOceanaRewarded)
            {
                 GameObject reward = EventController2.instance.leagueRewardPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;

                   if (rank <= 50 && rank != -1)
                    {
                        EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                        EventController2.instance.prizeLeague = PrizeLeague(showWhichLeagueLastWeek, false, rank);
                        EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                        instance.gameData.gold += EventController2.instance.prizeLeague;
                        EventController.instance.UpdateGoldCash();
                    }
                    EventController2.instance.textDetailPrize.text = "Congratulation! Your clan have finished rank " +  rank + " Oceana in the last week, Here is your reward!";
                    reward.transform.GetChild(1).GetComponent<Text>().text = FormatPrize(EventController2.instance.prizeLeague);
                    reward.transform.GetChild(0).gameObject.SetActive(false);
                    reward.transform.GetChild(2).gameObject.SetActive(true);

                    instance.gameData.gotClubOceanaRewarded = true;
                
            }
            else
            {
                Debug.Log("GOT REWARD ALREADY!");
            }

            EventController2.instance.RankMeClubLeagueGlobalLastWeek.gameObject.SetActive(true);

            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(0).GetComponent<Text>().text = "Your Clan Last Week Oceana Rank:" + (RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.Oceania) == -1 ? "---" : RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.Oceania).ToString());
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(2).GetComponent<Text>().text = gameData.club.name;
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(3).GetComponent<Text>().text = "Total winning:" + gameData.club.lW;
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<ListClub>().club = new Club();
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<ListClub>().club.id = gameData.club.id;
           

            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<RectTransform>().rect.height + 30);
        }


        // The Africa board ranks with Country.Africa and uses gotClubAfricaRewarded.
        if (gameData.joinedClubs && showWhichLeagueLastWeek == 6 && EventController.instance.FindContinent(gameData.club.region) == Continent.Africa)
        {


            int rank = RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.Africa);
            if (!instance.gameData.gotClubAfricaRewarded)
            {
                 GameObject reward = EventController2.instance.leagueRewardPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;

                    if (rank <= 50 && rank != -1)
                    {
                        EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                        EventController2.instance.prizeLeague = PrizeLeague(showWhichLeagueLastWeek, false, rank);
                        EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                        instance.gameData.gold += EventController2.instance.prizeLeague;
                        EventController.instance.UpdateGoldCash();
                    }
                    EventController2.instance.textDetailPrize.text = "Congratulation! Your clan have finished rank " +  rank + " Africa in the last week, Here is your reward!";
                    reward.transform.GetChild(1).GetComponent<Text>().text = FormatPrize(EventController2.instance.prizeLeague);
                    reward.transform.GetChild(0).gameObject.SetActive(false);
                    reward.transform.GetChild(2).gameObject.SetActive(true);

                    instance.gameData.gotClubAfricaRewarded = true;
                
            }
            else
            {
                Debug.Log("GOT REWARD ALREADY!");
            }




            EventController2.instance.RankMeClubLeagueGlobalLastWeek.gameObject.SetActive(true);

            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(0).GetComponent<Text>().text = "Your Clan Last Week Africa Rank:" + (RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.Africa) == -1 ? "---" : RankClubOverDataSnapshotLeagueLastWeek(dataSnapShot, Country.Africa).ToString());
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(2).GetComponent<Text>().text = gameData.club.name;
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.transform.GetChild(3).GetComponent<Text>().text = "Total winning:" + gameData.club.lW;
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<ListClub>().club = new Club();
            EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<ListClub>().club.id = gameData.club.id;


            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeClubLeagueGlobalLastWeek.GetComponent<RectTransform>().rect.height + 30);
        }

        // Forces the new padding and child sizes to apply now instead of at the next layout pass,
        // before rows are cloned and filled.
        LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());



        // Child 0 is the template for the clones below.
        content.transform.GetChild(0).gameObject.SetActive(true);
        // Passes the second child of the content's parent, with the argument 1, to
        // EventController.DeactiveObjectAfter.
        EventController.instance.DeactiveObjectAfter(content.transform.parent.GetChild(1).gameObject, 1);

        //Adjust LIST


        while (content.transform.childCount < 100)
        {
            // Clones the template until content has 100 children, so the fill and hide loops below
            // can index rows 0 to 99. If content already has 100 or more, nothing is cloned.
            GameObject tmp = InstantiateGameObjectUI(content.transform.GetChild(0).gameObject);
            tmp.transform.SetAsLastSibling();
            tmp.gameObject.SetActive(true);
        }

        for (int i = 0; i < content.transform.childCount; i++)
        {
            // Every row shows its 1-based position, so row 0 reads "1" and row 99 reads "100",
            // whatever club is later written into it.
            content.transform.GetChild(i).GetChild(4).GetComponent<Text>().text = (i + 1).ToString();
        }




        int j = 0;




        // A null or empty snapshot hides all 100 rows through the else branch.
        if (dataSnapShot != null && dataSnapShot.ChildrenCount > 0)
        {
            // total is the snapshot's child count and fixes where the first child lands. Each
            // child is placed counting down from row total-1.
            int total = (int)dataSnapShot.ChildrenCount;
            foreach (DataSnapshot data in dataSnapShot.Children)
            {
                Club club = new Club();
                // Each child must have a "data" child whose value is a JSON string for
                // ClubInfoSimple. The short fields av and ttW map to avatar and t.
                ClubInfoSimple info = JsonUtility.FromJson<ClubInfoSimple>(data.Child("data").Value.ToString());
                club.name = info.name;
                club.id = info.id;
                club.score = info.score;
                club.leader = info.leader;
                club.avatar = info.av;
                club.t = info.ttW;


                // Reverses the snapshot order. With total = 3, j = 0 fills row 2, j = 1 fills row
                // 1 and j = 2 fills row 0, so the snapshot's last child becomes the top row.
                GameObject tmp = content.transform.GetChild(total - j - 1).gameObject;
                tmp.gameObject.SetActive(true);
                // Type 2 and the parsed club are set on the row's ListClub before UpdateDisplay is
                // called on it.
                tmp.GetComponent<ListClub>().type = 2;
                tmp.GetComponent<ListClub>().club = club;
                tmp.GetComponent<ListClub>().UpdateDisplay();
                j++;
            }


            // Rows from j upward are hidden. With 30 clubs, rows 0 to 29 stay filled and rows 30
            // to 99 are turned off.
            for (int i = j; i < 100; i++)
            {
                content.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < 100; i++)
            {
                content.transform.GetChild(i).gameObject.SetActive(false);

            }
        }   
    }

    public void UpdateRankAlliences(DataSnapshot dataSnapShot)
    {
    }

    public void UpdateRankTeamTrophies(DataSnapshot data)
    {
    }

    /// <summary>
    /// Maps a language index to a label. Only 9 gives "INTERNATIONAL"; any other value gives an
    /// empty string.
    /// </summary>
    string LanguageChat(int i)
    {
        switch (i)
        {
            case 9: return "INTERNATIONAL";
            default: return "";
        }
    }
    /// <summary>
    /// Maps gameData.roomChat values 0 to 3 to room titles; any other value gives an empty string.
    /// </summary>
    string RoomChat(int i)
    {
        switch (i)
        {
            case 0: return  "GENERAL";
            case 1: return "PEER SUPPORT";
            case 2: return "CLAN RECUIREMENT";
            case 3: return "OFF-TOPIC";
            default: return "";
        }
    }


    /// <summary>
    /// Sets the chat header labels, then subscribes HandleValueChangedInter to the last 100 entries
    /// under Chat/{languageChat}/{roomChat}.
    /// </summary>
    public void AddHandleInternational()
    {
        EventController.instance.internationalChatPanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Country:";
        // The flag sprite is taken from the room chooser's list item at index languageChat, so
        // that index must exist among those children.
        EventController.instance.internationalChatPanel.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = EventController2.instance.chooseChatRoomPanel.transform.GetChild(0).GetChild(6).GetChild(0).GetChild(0).GetChild(gameData.languageChat).GetChild(1).GetComponent<Image>().sprite;
        EventController.instance.internationalChatPanel.transform.GetChild(1).GetChild(3).GetComponent<Text>().text = RoomChat(gameData.roomChat);
        getDBRmessage().Child("Chat").Child(gameData.languageChat.ToString()).Child(gameData.roomChat.ToString()).LimitToLast(100).ValueChanged += HandleValueChangedInter;
    }
    /// <summary>
    /// Builds the same Chat/{languageChat}/{roomChat} query as AddHandleInternational to detach its
    /// handler, so it has to run before either gameData value changes.
    /// </summary>
    public void SubtractHandleInternational()
    {
        getDBRmessage().Child("Chat").Child(gameData.languageChat.ToString()).Child(gameData.roomChat.ToString()).LimitToLast(100).ValueChanged -= HandleValueChangedInter;
    }

    /// <summary>
    /// Detaches the two-entry preview handler from the room the gameData values currently point to.
    /// </summary>
    public void SubHandleLastestChat()
    {
        getDBRmessage().Child("Chat").Child(gameData.languageChat.ToString()).Child(gameData.roomChat.ToString()).LimitToLast(2).ValueChanged -= HandleValueLastedChatChangedInter;
    }
    public void AddHandleLastestChat()
    {
        DatabaseReference reference = getDBRmessage();
        // The handler is removed before it is added, so a repeated call aims to leave a single
        // preview subscription on the two newest entries.
        reference.Child("Chat").Child(gameData.languageChat.ToString()).Child(gameData.roomChat.ToString()).LimitToLast(2).ValueChanged -= HandleValueLastedChatChangedInter;
        reference.Child("Chat").Child(gameData.languageChat.ToString()).Child(gameData.roomChat.ToString()).LimitToLast(2).ValueChanged += HandleValueLastedChatChangedInter;
    }
    public void AddHandleLastestChatClub()
    {
        // The club's message preview only exists for players in a club. Without one this method
        // does nothing.
        if (gameData.joinedClubs)
        {
            DatabaseReference reference = getDBRmessage();
            // Same remove-then-add pattern as the room preview, here on the last 3 entries of
            // clubID/{id}/messages.
            reference.Child("clubID").Child(gameData.club.id).Child("messages").LimitToLast(3).ValueChanged -= HandleValueLastedChatChangedClub;
            reference.Child("clubID").Child(gameData.club.id).Child("messages").LimitToLast(3).ValueChanged += HandleValueLastedChatChangedClub;
        }
    }
    public void AddHandleClub()
    {
        DatabaseReference reference = getDBRmessage();
       // DestroyImmediate removes the child at once, so childCount drops each pass and the loop
       // ends. A deferred Destroy would leave the count unchanged within this loop.
       while (EventController.instance.contentClubMessage.transform.childCount > 0)
        {
            DestroyImmediate(EventController.instance.contentClubMessage.transform.GetChild(0).gameObject);
        }
        if (gameData.joinedClubs)
        {
            // Subscribes to the last 100 club messages only after the old message objects are
            // cleared.
            reference.Child("clubID").Child(gameData.club.id).Child("messages").LimitToLast(100).ValueChanged += HandleValueChangedClub;

        }
    }
    public void AddHandleTotalMessage()
    {
        DatabaseReference reference = getDBRmessage();
        // Clears the same club message container as AddHandleClub before subscribing.
        while (EventController.instance.contentClubMessage.transform.childCount > 0)
        {
            DestroyImmediate(EventController.instance.contentClubMessage.transform.GetChild(0).gameObject);
        }
        if (gameData.joinedClubs)
        {
            // Watches the club's totalMsg node, not the message list.
            reference.Child("clubID").Child(gameData.club.id).Child("totalMsg").ValueChanged += HandleTotalMsgValueChangedClub ;

        }
    }
    public void SubtractHandleClub()
    {
        DatabaseReference reference = getDBRmessage();
        if (gameData.joinedClubs)
        {
            // Uses the same clubID/{id}/messages query with LimitToLast(100) as AddHandleClub, so
            // it must run while gameData.club.id still matches.
            reference.Child("clubID").Child(gameData.club.id).Child("messages").LimitToLast(100).ValueChanged -= HandleValueChangedClub;

        }
    }
    public void GoToChatInClub()
    {
        
    }
    public void GoToChatInternational()
    {
       
    }

    public void CloseChat()
    {
        // While a club match search or a friendly match created by the player is pending, closing
        // only deletes that request and clears both flags. The chat panel stays open.
        if (isLookingForMatchInClub || iCreatedMatchFriendly)
        {
            instance.DeleteMatchRequest();
            isLookingForMatchInClub = false;
            iCreatedMatchFriendly = false;
        }
        else
        {
            
            // The unread counter is cleared only when the club chat panel is the one visible.
            if (EventController.instance.clubChatPanel.activeInHierarchy)
            {
                EventController3.instance.newMsg = 0;
                EventController3.instance.UpdateNewMsg();
            }
            EventController.instance.chatPanel.gameObject.SetActive(false);
            EventController.instance.mainCanvas.gameObject.SetActive(true);
            // Both flags are cleared so the club and shared message lists are treated as not yet
            // listed when chat opens again.
            instance.didListMessageClub = false;
            instance.didListMessageInter = false;
        }
    }

    public void ChangChatRoom(string s)
    {
    }

    /// <summary>
    /// Replaces the match whose keyMsg equals key with tmp. The replacement goes to the end of
    /// gameData.matchesClub, so the list order changes.
    /// </summary>
    public void UpdateMatch(string key, MessageMatch tmp)
    {
        int index=0;
        // Stops at the first match on key. If several entries share a key, only the first is
        // replaced.
        foreach (MessageMatch item in gameData.matchesClub)
        {
            if (item.keyMsg==key)
            {
                break;
            }
            index++;
        }

        // The key is expected to be present. With no match, index equals the list count and
        // RemoveAt throws ArgumentOutOfRangeException.
        gameData.matchesClub.RemoveAt(index);
        gameData.matchesClub.Add(tmp);
    }
}
