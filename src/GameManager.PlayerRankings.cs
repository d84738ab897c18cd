/*
 * Fills two ranking screens from Firebase Realtime Database snapshots: a league list showing
 * weekly winnings and a trophies list. Each coroutine first sets up a pinned panel for the local
 * player. The view index (showWhichLeague or showWhich) picks the label, and a continental view
 * counts only when the player's own continent matches; a rank lookup over the snapshot supplies
 * the number. Each one then reads every child's "data" JSON into an array in reverse snapshot
 * order, fills up to 100 rows under content by reusing or cloning the first row, hides leftover
 * rows and rebuilds the layout. Both coroutines store the list they fill in tmpRankingContent, and
 * UpdateRankTrophies starts the trophies one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Database;

public partial class GameManager : MonoBehaviour
{
    //League ranking: top players by weekly winnings
    IEnumerator UpdateRankLeaguePlayerCR(GameObject content, DataSnapshot dataSnapShot)
    {
        // Builds the league view in two stages: the pinned panel on RankMeLeagueGlobal, then the
        // rows under content taken from dataSnapShot. When the snapshot is not null, content must
        // have a row at index 0 carrying SimplePlayerInfo to serve as the template. The log line
        // prints the content's name and the continent reported for the player.
        Debug.Log(content.name + " " + EventController.instance.FindMyContinent());


        // The player's country flag goes on child 1 of the panel's first child. It is set once
        // here because every branch below shows the same flag.
        EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Generation.SpriteCountry(gameData.myCountry);


        // Both pinned panels start hidden and each branch below re-shows only the league panel. A
        // view with no matching branch therefore leaves no panel visible, and the club panel stays
        // hidden for the whole method.
        EventController2.instance.RankMeLeagueGlobal.gameObject.SetActive(false);
        EventController2.instance.RankMeClubLeagueGlobal.gameObject.SetActive(false);

        // Padding of 5 is the value kept when no panel is shown; a branch that shows the panel
        // replaces it.
        content.GetComponent<VerticalLayoutGroup>().padding.bottom = 5;
        // View 0 is global, 1 is the player's own country and 2 to 6 are continents. In the league
        // order, 3 is Asia and 4 is Europe. A continental view shows the panel only if
        // FindMyContinent matches, so showWhichLeague 4 for a player placed in Asia leaves the
        // panel hidden.
        if (showWhichLeague == 0) //international
        {
            EventController2.instance.RankMeLeagueGlobal.gameObject.SetActive(true);
            // RankLeagueOverDataSnapshot is called once to test for -1, which means no rank and
            // prints "---", and again to print the number.
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Global Rank: " + (RankLeagueOverDataSnapshot(dataSnapShot, Country.International) != -1 ? RankLeagueOverDataSnapshot(dataSnapShot, Country.International) + "" : "---");
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.weeklyTotalWinning.ToString();
            EventController.instance.ApplyAvatarToImage(EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            // The bottom padding becomes the panel's height plus 5, truncated to int; a 120.6-unit
            // panel gives 125. This leaves room the size of the panel below the last row.
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeLeagueGlobal.GetComponent<RectTransform>().rect.height + 5);
        }
        if (showWhichLeague == 1) //local
        {
            EventController2.instance.RankMeLeagueGlobal.gameObject.SetActive(true);
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Local Rank: " + (RankLeagueOverDataSnapshot(dataSnapShot, gameData.myCountry) != -1 ? RankLeagueOverDataSnapshot(dataSnapShot, gameData.myCountry) + "" : "---");
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.weeklyTotalWinning.ToString();
            EventController.instance.ApplyAvatarToImage(EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeLeagueGlobal.GetComponent<RectTransform>().rect.height + 5);
        }
        // Each continental branch repeats the same panel fill with only the label and the region
        // passed to the rank lookup changing.
        if (showWhichLeague == 2 && EventController.instance.FindMyContinent() == Continent.America) //America
        {
            EventController2.instance.RankMeLeagueGlobal.gameObject.SetActive(true);
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Rank In America: " + (RankLeagueOverDataSnapshot(dataSnapShot, Country.America) != -1 ? RankLeagueOverDataSnapshot(dataSnapShot, Country.America) + "" : "---");
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.weeklyTotalWinning.ToString();
            EventController.instance.ApplyAvatarToImage(EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeLeagueGlobal.GetComponent<RectTransform>().rect.height + 5);
        }
        if (showWhichLeague == 4 && EventController.instance.FindMyContinent() == Continent.Europe) //Europe
        {
            EventController2.instance.RankMeLeagueGlobal.gameObject.SetActive(true);
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Rank In Europe: " + (RankLeagueOverDataSnapshot(dataSnapShot, Country.Europe) != -1 ? RankLeagueOverDataSnapshot(dataSnapShot, Country.Europe) + "" : "---");
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.weeklyTotalWinning.ToString();
            EventController.instance.ApplyAvatarToImage(EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeLeagueGlobal.GetComponent<RectTransform>().rect.height + 5);
        }
        if (showWhichLeague == 3 && EventController.instance.FindMyContinent() == Continent.Asia) //Asia
        {
            EventController2.instance.RankMeLeagueGlobal.gameObject.SetActive(true);
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Rank In Asia: " + (RankLeagueOverDataSnapshot(dataSnapShot, Country.Asian) != -1 ? RankLeagueOverDataSnapshot(dataSnapShot, Country.Asian) + "" : "---");
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.weeklyTotalWinning.ToString();
            EventController.instance.ApplyAvatarToImage(EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeLeagueGlobal.GetComponent<RectTransform>().rect.height + 5);
        }
        if (showWhichLeague == 5 && EventController.instance.FindMyContinent() == Continent.Oceania) //Oceania
        {
            EventController2.instance.RankMeLeagueGlobal.gameObject.SetActive(true);
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Rank In Ocenia and Australia: " + (RankLeagueOverDataSnapshot(dataSnapShot, Country.Oceania) != -1 ? RankLeagueOverDataSnapshot(dataSnapShot, Country.Oceania) + "" : "---");
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.weeklyTotalWinning.ToString();
            EventController.instance.ApplyAvatarToImage(EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeLeagueGlobal.GetComponent<RectTransform>().rect.height + 5);
        }
        if (showWhichLeague == 6 && EventController.instance.FindMyContinent() == Continent.Africa) //Africa
        {
            EventController2.instance.RankMeLeagueGlobal.gameObject.SetActive(true);
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Rank In Africa: " + (RankLeagueOverDataSnapshot(dataSnapShot, Country.Africa) != -1 ? RankLeagueOverDataSnapshot(dataSnapShot, Country.Africa) + "" : "---");
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.weeklyTotalWinning.ToString();
            EventController.instance.ApplyAvatarToImage(EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            EventController2.instance.RankMeLeagueGlobal.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeLeagueGlobal.GetComponent<RectTransform>().rect.height + 5);
        }


        // count serves first as the parse index and then as the number of rows shown. It stays 0
        // on a null snapshot, so the final loop hides every row.
        int count = 0;
        if (dataSnapShot != null)
        {
            // ChildrenCount is a long; the cast to int sizes the array to one slot per child.
            int size = (int)dataSnapShot.ChildrenCount;
            PlayerWinning[] ranks = new PlayerWinning[size];
            foreach (var child in dataSnapShot.Children)
            {
                // Each child needs a "data" child whose value is JSON for PlayerWinning. Without
                // it, Value would be null and the ToString call would throw.
                PlayerWinning tmp = JsonUtility.FromJson<PlayerWinning>(child.Child("data").Value.ToString());
                // Slots are filled from the back. With children A, B and C in snapshot order, A
                // goes to index 2, B to 1 and C to 0, so ranks reads C, B, A and the last snapshot
                // child is shown as rank 1.
                ranks[(size - count - 1)] = tmp;

                count++;   
            }

            // The template row is switched on because it becomes row 1 itself whenever there is at
            // least one entry.
            content.transform.GetChild(0).gameObject.SetActive(true);
            // tmpRankingContent records the list last filled and is shared with the trophies
            // coroutine.
            tmpRankingContent = content;

            // count is reset here so it now counts rows placed rather than children parsed.
            count = 0;
            // The rows are built on the next frame, after the panel and parsing work above.
            yield return null;
            // The list is capped at 100 rows. The loop also stops once count reaches
            // ChildrenCount, so a snapshot of 30 entries gives 30 rows and one of 250 gives 100.
            for (int i = 0; i < 100; i++)
            {
                if (i > count || dataSnapShot.ChildrenCount <= count)
                    break;
                GameObject simpleInfo;
                // A row index past the last existing child gets a clone of the template through
                // InstantiateGameObjectUI, moved to the last sibling slot. Lower indices reuse the
                // child already there, so refreshing does not recreate rows.
                if (i > content.transform.childCount - 1)
                {
                    simpleInfo = InstantiateGameObjectUI(content.transform.GetChild(0).gameObject);
                    simpleInfo.transform.SetAsLastSibling();
                }
                else
                {
                    simpleInfo = content.transform.GetChild(i).gameObject;
                }



                simpleInfo.gameObject.SetActive(true);
                // League rows set playerWinning and type 2, where trophy rows set simpleInfo and
                // type 1. nr is the 1-based position, so ranks[0] shows as 1.
                simpleInfo.GetComponent<SimplePlayerInfo>().playerWinning = ranks[count];

                simpleInfo.GetComponent<SimplePlayerInfo>().type = 2;
                simpleInfo.GetComponent<SimplePlayerInfo>().nr = (count + 1);

                // UpdateDisplay runs after every field is assigned, so the row draws from the
                // values set just above.
                simpleInfo.GetComponent<SimplePlayerInfo>().UpdateDisplay();

                count++;
            }
        }
        // Every child from index count onward is hidden. This covers rows left over from a longer
        // earlier list, or all rows including the template when nothing was placed.
        for (int i = count; i < content.transform.childCount; i++)
        {
            content.transform.GetChild(i).gameObject.SetActive(false);
        }

        // The second immediate rebuild lets elements whose size depends on the first pass settle
        // within the same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        // Once the list is filled, the second child of content's parent is turned off.
        content.transform.parent.GetChild(1).gameObject.SetActive(false);

    }

    //SHOW-RANKINGS LIST ON RANKPANEL, Overall Rank -> Top 100 player
    IEnumerator UpdateRankTrophiesCR(GameObject content, DataSnapshot dataSnapShot)
    {
        // Builds the trophies view the same way as the league view, but uses
        // rankMeGlobalPanelRanking, showWhich and RankOverDataSnapshot. Rows are filled from
        // SimpleInfo records with type 1.
        rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Generation.SpriteCountry(gameData.myCountry);


        // Both trophies panels start hidden. Only rankMeGlobalPanelRanking is re-shown below, and
        // only by a branch whose view applies.
        rankMeGlobalPanelRanking.gameObject.SetActive(false);
        rankClubGlobalPanelRanking.gameObject.SetActive(false);

        // Padding of 5 stays when no branch shows the panel.
        content.GetComponent<VerticalLayoutGroup>().padding.bottom = 5;
        //RANKMEGLOBALPANELRANKING
        if (showWhich == 0) //international
        {
            rankMeGlobalPanelRanking.gameObject.SetActive(true);
            // RankOverDataSnapshot returning -1 prints "---"; any other value is printed after the
            // label.
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Global Rank: " + (RankOverDataSnapshot(dataSnapShot, Country.International) != -1 ? RankOverDataSnapshot(dataSnapShot, Country.International) + "" : "---");
            // When celebratingGamesRemaining is 0 or less, the score reads "x " plus mmr, e.g. "x
            // 1500". Otherwise it reads "---" with the remaining count in parentheses, e.g.
            // "---(3)".
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.celebratingGamesRemaining <= 0 ? "x " + gameData.mmr : "---(" + gameData.celebratingGamesRemaining + ")";
            EventController.instance.ApplyAvatarToImage(rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            // The bottom padding becomes the panel height plus 5, truncated to int, as in the
            // league view.
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(rankMeGlobalPanelRanking.GetComponent<RectTransform>().rect.height + 5);
        }
        if (showWhich == 1) //local
        {
            rankMeGlobalPanelRanking.gameObject.SetActive(true);
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Local Rank: " + (RankOverDataSnapshot(dataSnapShot, gameData.myCountry) != -1 ? RankOverDataSnapshot(dataSnapShot, gameData.myCountry) + "" : "---");
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.celebratingGamesRemaining <= 0 ? "x " + gameData.mmr : "---(" + gameData.celebratingGamesRemaining + ")";
            EventController.instance.ApplyAvatarToImage(rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(rankMeGlobalPanelRanking.GetComponent<RectTransform>().rect.height + 5);
        }
        // Continental branches need both the chosen view and FindMyContinent to match, using the
        // same numbering as the league view.
        if (showWhich == 2 && EventController.instance.FindMyContinent() == Continent.America) //America
        {
            rankMeGlobalPanelRanking.gameObject.SetActive(true);
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Rank In America: " + (RankOverDataSnapshot(dataSnapShot, Country.America) != -1 ? RankOverDataSnapshot(dataSnapShot, Country.America) + "" : "---");
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.celebratingGamesRemaining <= 0 ? "x " + gameData.mmr : "---(" + gameData.celebratingGamesRemaining + ")";
            EventController.instance.ApplyAvatarToImage(rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(rankMeGlobalPanelRanking.GetComponent<RectTransform>().rect.height + 5);
        }
        if (showWhich == 4 && EventController.instance.FindMyContinent() == Continent.Europe) //Europe
        {
            rankMeGlobalPanelRanking.gameObject.SetActive(true);
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Rank In Europe: " + (RankOverDataSnapshot(dataSnapShot, Country.Europe) != -1 ? RankOverDataSnapshot(dataSnapShot, Country.Europe) + "" : "---");
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.celebratingGamesRemaining <= 0 ? "x " + gameData.mmr : "---(" + gameData.celebratingGamesRemaining + ")";
            EventController.instance.ApplyAvatarToImage(rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(rankMeGlobalPanelRanking.GetComponent<RectTransform>().rect.height + 5);
        }
        if (showWhich == 5 && EventController.instance.FindMyContinent() == Continent.Oceania) //Oceania
        {
            rankMeGlobalPanelRanking.gameObject.SetActive(true);
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Rank In Ocenia and Australia: " + (RankOverDataSnapshot(dataSnapShot, Country.Oceania) != -1 ? RankOverDataSnapshot(dataSnapShot, Country.Oceania) + "" : "---");
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.celebratingGamesRemaining <= 0 ? "x " + gameData.mmr : "---(" + gameData.celebratingGamesRemaining + ")";
            EventController.instance.ApplyAvatarToImage(rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(rankMeGlobalPanelRanking.GetComponent<RectTransform>().rect.height + 5);
        }
        if (showWhich == 6 && EventController.instance.FindMyContinent() == Continent.Africa) //Africa
        {
            rankMeGlobalPanelRanking.gameObject.SetActive(true);
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Rank In Africa: " + (RankOverDataSnapshot(dataSnapShot, Country.Africa) != -1 ? RankOverDataSnapshot(dataSnapShot, Country.Africa) + "" : "---");
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.celebratingGamesRemaining <= 0 ? "x " + gameData.mmr : "---(" + gameData.celebratingGamesRemaining + ")";
            EventController.instance.ApplyAvatarToImage(rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            rankMeGlobalPanelRanking.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(rankMeGlobalPanelRanking.GetComponent<RectTransform>().rect.height + 5);
        }
        //ScrollView
        yield return null;
        // count stays 0 on a null snapshot, so every row is hidden at the end.
        int count = 0;
        if (dataSnapShot != null)
        {
            int size = (int)dataSnapShot.ChildrenCount;
            SimpleInfo[] ranks = new SimpleInfo[size];
            foreach (var child in dataSnapShot.Children)
            {
                // Each child's "data" value must be JSON for SimpleInfo.
                SimpleInfo tmp = JsonUtility.FromJson<SimpleInfo>(child.Child("data").Value.ToString());
                // The reversed fill puts the last snapshot child at index 0, so it is shown as
                // rank 1.
                ranks[(size - count - 1)] = tmp;

                count++;   
                
            }

            content.transform.GetChild(0).gameObject.SetActive(true);
            tmpRankingContent = content;
            // count is reset to count placed rows. Unlike the league view, the frame wait came
            // before parsing, so the rows are built in the same frame as the parse.
            count = 0;

            // Stops at 100 rows or when every snapshot entry has been placed, whichever comes
            // first.
            for (int i = 0; i < 100; i++)
            {
                if (i > count || dataSnapShot.ChildrenCount <= count)
                    break;
                GameObject simpleInfo;
                // Missing rows are cloned from the template and moved to the last sibling slot,
                // and existing children are reused.
                if (i > content.transform.childCount - 1)
                {
                    simpleInfo = InstantiateGameObjectUI(content.transform.GetChild(0).gameObject);
                    simpleInfo.transform.SetAsLastSibling();
                }
                else
                {
                    simpleInfo = content.transform.GetChild(i).gameObject;
                }

                simpleInfo.gameObject.SetActive(true);
                // Trophy rows carry simpleInfo with type 1, and nr is the 1-based position.
                simpleInfo.GetComponent<SimplePlayerInfo>().simpleInfo = ranks[count];
                

                simpleInfo.GetComponent<SimplePlayerInfo>().type = 1;
                simpleInfo.GetComponent<SimplePlayerInfo>().nr = (count + 1);

                simpleInfo.GetComponent<SimplePlayerInfo>().UpdateDisplay();




                count++;
            }
        }
        // Hides rows beyond the placed count, including the template when no entry was placed.
        for (int i = count; i < content.transform.childCount; i++)
        {
            content.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Two immediate rebuilds let nested layout sizes settle in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        content.transform.parent.GetChild(1).gameObject.SetActive(false);
        // The coroutine waits one more frame before it ends.
        yield return null;

    }

    /// <summary>
    /// Entry point for the trophies list. It returns at once, and the list is filled over the
    /// following frames by the coroutine it starts on this MonoBehaviour.
    /// </summary>
    public void UpdateRankTrophies(GameObject content, DataSnapshot dataSnapShot)
    {
        StartCoroutine(UpdateRankTrophiesCR(content, dataSnapShot));
    }
}
