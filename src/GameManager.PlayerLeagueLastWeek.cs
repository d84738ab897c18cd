/*
 * Fills the last-week league ranking screen and pays a one-time cash reward for the player's
 * placement. UpdateRankLeaguePlayerCRLastWeek is a coroutine. It picks one league by
 * showWhichLeagueLastWeek: 0 is global, 1 is national, and 2 to 6 are continental. For that league
 * it computes the player's rank from the snapshot, credits gameData.cash if that league's flag is
 * unset and the rank is 1 to 50, and fills the player's own rank bar. It then parses the snapshot
 * children, reverses their order, and writes up to 100 of them into reusable rows under content,
 * one row per frame, before hiding leftover rows and rebuilding the layout. State is shared
 * through gameData and the EventController and EventController2 singletons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;
using System.Collections.Generic;

using Firebase.Database;

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// Must be run with StartCoroutine, because it yields once per filled row. content is the
    /// scroll content holding the row objects, and its first child serves as the row template.
    /// dataSnapShot may be null, which skips the list and hides every row. A non-null snapshot is
    /// read both for the player's own rank and for the full list.
    /// </summary>
    private IEnumerator UpdateRankLeaguePlayerCRLastWeek(GameObject content, DataSnapshot dataSnapShot)
    {
        Debug.Log(content.name + " " + EventController.instance.FindMyContinent());

        // The country flag is set on the shared rank bar before any branch runs, so every league
        // view shows the same flag.
        EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Generation.SpriteCountry(gameData.myCountry);

        // Both rank bars start hidden, and at most one branch below re-enables
        // RankMeLeagueGlobalLastWeek. Nothing here re-enables RankMeClubLeagueGlobalLastWeek. If
        // the selected index is continental and does not match the player's continent, no bar is
        // shown at all.
        EventController2.instance.RankMeLeagueGlobalLastWeek.gameObject.SetActive(false);
        EventController2.instance.RankMeClubLeagueGlobalLastWeek.gameObject.SetActive(false);

        // This is the default bottom padding when no rank bar is shown. A branch that shows the
        // bar overwrites it with the bar's height plus 5.
        content.GetComponent<VerticalLayoutGroup>().padding.bottom = 5;

        // Global

        if (showWhichLeagueLastWeek == 0)
        {
            EventController2.instance.RankMeLeagueGlobalLastWeek.gameObject.SetActive(true);
            // A rank of -1 is treated as "no rank": it is never paid and is displayed as "---".
            int rank = RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.International);

            // Each league has its own reward flag. The flag is set at the end of this block, so it
            // runs once per flag. Opening the screen again only logs.
            if (!instance.gameData.gotGlobalRewarded)
            {
                // This is the prize display node inside the reward panel. Its child 1 receives the
                // prize text, child 0 is shown and child 2 is hidden.
                GameObject t = EventController2.instance.leagueRewardPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;

                // Only ranks 1 to 50 are counted as top 50 and paid, and -1 is excluded explicitly.
                if (rank <= 50 && rank != -1)
                {
                    EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                    // PrizeLeague receives the league index, so each league can price the same
                    // rank differently. The result is both added to cash and kept in prizeLeague,
                    // which the panel text reads below.
                    EventController2.instance.prizeLeague = PrizeLeague(showWhichLeagueLastWeek, true, rank);
                    EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                    // Cash is added before UpdateGoldCash is called, so the refresh sees the new
                    // total.
                    instance.gameData.cash += EventController2.instance.prizeLeague;
                    EventController.instance.UpdateGoldCash();
                }

                // The message and prize text are written whenever the flag was unset, even for a
                // rank outside 1 to 50 or -1. In that case prizeLeague keeps whatever value it
                // already held.
                EventController2.instance.textDetailPrize.text = "Congratulation! You have finished rank " + rank +
                                " Global in the last week, Here is your reward!";


                t.transform.GetChild(1).GetComponent<Text>().text = FormatPrize(EventController2.instance.prizeLeague);
                t.transform.GetChild(0).gameObject.SetActive(true);
                t.transform.GetChild(2).gameObject.SetActive(false);
                // The flag is set even when no cash was paid, so a league finished outside the top
                // 50 can never be paid later by reopening this screen.
                instance.gameData.gotGlobalRewarded = true;

            }
            else
            {
                UnityEngine.Debug.Log("GOT REWARD ALREADY!");
            }

            // The rank label uses the same rank rule as the reward check. For example, a result of
            // 7 shows "7" and a result of -1 shows "---".
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Last Week Global Rank: " + (RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.International) == -1 ? "---" : RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.International).ToString());
            // The winnings figure comes from gameData.lastWeekTotalWinning, not from the snapshot,
            // so it is the same in every league view.
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.lastWeekTotalWinning.ToString();
            EventController.instance.ApplyAvatarToImage(EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            // Players without a club get an empty club label, so a name from an earlier view
            // cannot remain visible.
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";

            // The bottom padding matches the rank bar's height plus 5, so the last rows can scroll
            // clear of the bar. For example, a bar 120 units tall gives a padding of 125 (the
            // float sum is truncated by the int cast).
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeLeagueGlobalLastWeek.GetComponent<RectTransform>().rect.height + 5.0f);
        }

        // National League
        if (showWhichLeagueLastWeek == 1)
        {
            // The national league ranks the player within gameData.myCountry rather than a fixed
            // region.
            int rank = RankLeagueOverDataSnapshotLastWeek(dataSnapShot, gameData.myCountry);

            // NATIONAL REWARD
            if (!instance.gameData.gotLocalRewarded)
            {
                // This uses the same reward flow as the global branch but with the separate
                // gotLocalRewarded flag. A national reward and a global reward can therefore both
                // be paid for the same week.
                GameObject t = EventController2.instance.leagueRewardPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;

                if (rank <= 50 && rank != -1)
                {
                    EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                    EventController2.instance.prizeLeague = PrizeLeague(showWhichLeagueLastWeek, true, rank);
                    EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                    instance.gameData.cash += EventController2.instance.prizeLeague;
                    EventController.instance.UpdateGoldCash();
                }

                EventController2.instance.textDetailPrize.text = "Congratulation! You have finished rank " + rank +
                                " Local in the last week, Here is your reward!";


                t.transform.GetChild(1).GetComponent<Text>().text = FormatPrize(EventController2.instance.prizeLeague);
                t.transform.GetChild(0).gameObject.SetActive(true);
                t.transform.GetChild(2).gameObject.SetActive(false);
               
               
                instance.gameData.gotLocalRewarded = true;
            }
            else
            {
                UnityEngine.Debug.Log("GOT REWARD ALREADY!");
            }

            // The national view reuses the global bar object and only changes its label text.
            EventController2.instance.RankMeLeagueGlobalLastWeek.gameObject.SetActive(true);
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Last Week Local Rank: " + (RankLeagueOverDataSnapshotLastWeek(dataSnapShot, gameData.myCountry) == -1 ? "---" : RankLeagueOverDataSnapshotLastWeek(dataSnapShot, gameData.myCountry).ToString());
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.lastWeekTotalWinning.ToString();
            EventController.instance.ApplyAvatarToImage(EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeLeagueGlobalLastWeek.GetComponent<RectTransform>().rect.height + 5.0f);
        }

        // AMERICA

        if (showWhichLeagueLastWeek == 2 && EventController.instance.FindMyContinent() == Continent.America)
        {
            // This branch runs only for index 2 when FindMyContinent returns America, so a player
            // from another continent gets neither a reward nor a rank bar here.
            int rank = RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.America);


            // The flag name gotAmericaRewared is used exactly as spelled, and this branch both
            // reads and writes it.
            if (!instance.gameData.gotAmericaRewared)
            {
                GameObject t = EventController2.instance.leagueRewardPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;

                if (rank <= 50 && rank != -1)
                {
                    EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                    EventController2.instance.prizeLeague = PrizeLeague(showWhichLeagueLastWeek, true, rank);
                    EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                    instance.gameData.cash += EventController2.instance.prizeLeague;
                    EventController.instance.UpdateGoldCash();
                }

                EventController2.instance.textDetailPrize.text = "Congratulation! You have finished rank " + rank +
                                " America in the last week, Here is your reward!";

                t.transform.GetChild(1).GetComponent<Text>().text = FormatPrize(EventController2.instance.prizeLeague);
                t.transform.GetChild(0).gameObject.SetActive(true);
                t.transform.GetChild(2).gameObject.SetActive(false);
                instance.gameData.gotAmericaRewared = true;

            }
            else
            {
                UnityEngine.Debug.Log("GOT REWARD ALREADY!");
            }

            EventController2.instance.RankMeLeagueGlobalLastWeek.gameObject.SetActive(true);
            // The rank lookup runs again for the label, so the text matches the rank used for the
            // reward only if the snapshot is unchanged, which holds within this call.
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Last Week League America Rank: " + (RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.America) == -1 ? "---" : RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.America).ToString());
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.lastWeekTotalWinning.ToString();
            EventController.instance.ApplyAvatarToImage(EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeLeagueGlobalLastWeek.GetComponent<RectTransform>().rect.height + 5.0f);
        }

        //EUROPE

        if (showWhichLeagueLastWeek == 4 && EventController.instance.FindMyContinent() == Continent.Europe)
        {
            // The index is 4 for Europe, while Asia uses 3. The numbering follows the checked
            // values, not the order of the blocks in the code.
            int rank = RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.Europe);


            if (!instance.gameData.gotEuropeRewarded)
            {
                GameObject t = EventController2.instance.leagueRewardPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;

                if (rank <= 50 && rank != -1)
                {
                    EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                    // The prize is priced with showWhichLeagueLastWeek, which is 4 inside this
                    // block.
                    EventController2.instance.prizeLeague = PrizeLeague(showWhichLeagueLastWeek, true, rank);
                    EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                    instance.gameData.cash += EventController2.instance.prizeLeague;
                    EventController.instance.UpdateGoldCash();
                }

                EventController2.instance.textDetailPrize.text = "Congratulation! You have finished rank " + rank +
                                " Europe in the last week, Here is your reward!";

                t.transform.GetChild(1).GetComponent<Text>().text = FormatPrize(EventController2.instance.prizeLeague);
                t.transform.GetChild(0).gameObject.SetActive(true);
                t.transform.GetChild(2).gameObject.SetActive(false);
                instance.gameData.gotEuropeRewarded = true;

            }
            else
            {
                UnityEngine.Debug.Log("GOT REWARD ALREADY!");
            }

            EventController2.instance.RankMeLeagueGlobalLastWeek.gameObject.SetActive(true);
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Last Week League Europe Rank: " + (RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.Europe) == -1 ? "---" : RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.Europe).ToString());
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.lastWeekTotalWinning.ToString();
            EventController.instance.ApplyAvatarToImage(EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeLeagueGlobalLastWeek.GetComponent<RectTransform>().rect.height + 5.0f);
        }

        //ASIA

        if (showWhichLeagueLastWeek == 3 && EventController.instance.FindMyContinent() == Continent.Asia)
        {
            // Asia is ranked against Country.Asian, and the branch runs only for index 3 with the
            // player's continent equal to Asia.
            int rank = RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.Asian);

            if (!instance.gameData.gotAsiaRewarded)
            {
                GameObject t = EventController2.instance.leagueRewardPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;

                if (rank <= 50 && rank != -1)
                {
                    EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                    EventController2.instance.prizeLeague = PrizeLeague(showWhichLeagueLastWeek, true, rank);
                    EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                    instance.gameData.cash += EventController2.instance.prizeLeague;
                    EventController.instance.UpdateGoldCash();
                }

                EventController2.instance.textDetailPrize.text = "Congratulation! You have finished rank " + rank +
                                " Asia in the last week, Here is your reward!";

                t.transform.GetChild(1).GetComponent<Text>().text = FormatPrize(EventController2.instance.prizeLeague);
                t.transform.GetChild(0).gameObject.SetActive(true);
                t.transform.GetChild(2).gameObject.SetActive(false);
                instance.gameData.gotAsiaRewarded = true;

            }
            else
            {
                UnityEngine.Debug.Log("GOT REWARD ALREADY!");
            }

            EventController2.instance.RankMeLeagueGlobalLastWeek.gameObject.SetActive(true);
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Last Week League Asia Rank: " + (RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.Asian) == -1 ? "---" : RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.Asian).ToString());
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.lastWeekTotalWinning.ToString();
            EventController.instance.ApplyAvatarToImage(EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeLeagueGlobalLastWeek.GetComponent<RectTransform>().rect.height + 5.0f);
        }

        // OCEANIA

        if (showWhichLeagueLastWeek == 5 && EventController.instance.FindMyContinent() == Continent.Oceania)
        {
            // Oceania uses index 5 and Country.Oceania. Its reward flag is gotOceanaRewarded.
            int rank = RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.Oceania);


            if (!instance.gameData.gotOceanaRewarded)
            {
                GameObject t = EventController2.instance.leagueRewardPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;

                if (rank <= 50 && rank != -1)
                {
                    EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                    EventController2.instance.prizeLeague = PrizeLeague(showWhichLeagueLastWeek, true, rank);
                    EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                    instance.gameData.cash += EventController2.instance.prizeLeague;
                    EventController.instance.UpdateGoldCash();
                }

                EventController2.instance.textDetailPrize.text = "Congratulation! You have finished rank " + rank +
                                " Oceana in the last week, Here is your reward!";

                t.transform.GetChild(1).GetComponent<Text>().text = FormatPrize(EventController2.instance.prizeLeague);
                t.transform.GetChild(0).gameObject.SetActive(true);
                t.transform.GetChild(2).gameObject.SetActive(false);
                instance.gameData.gotOceanaRewarded = true;

            }
            else
            {
                UnityEngine.Debug.Log("GOT REWARD ALREADY!");
            }

            EventController2.instance.RankMeLeagueGlobalLastWeek.gameObject.SetActive(true);
            // The label wording differs from the other views, but the rank rule is the same.
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Last Week Ocenia and Australia Rank: " + (RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.Oceania) == -1 ? "---" : RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.Oceania).ToString());
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.lastWeekTotalWinning.ToString();
            EventController.instance.ApplyAvatarToImage(EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeLeagueGlobalLastWeek.GetComponent<RectTransform>().rect.height + 5.0f);
        }

        // AFRICA
        if (showWhichLeagueLastWeek == 6 && EventController.instance.FindMyContinent() == Continent.Africa)
        {
            // Africa uses index 6. After this block at most one league's bar and reward has been
            // handled in this call.
            int rank = RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.Africa);

            if (!instance.gameData.gotAfricaRewarded)
            {
                GameObject t = EventController2.instance.leagueRewardPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;

                if (rank <= 50 && rank != -1)
                {
                    EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                    EventController2.instance.prizeLeague = PrizeLeague(showWhichLeagueLastWeek, true, rank);
                    EventController2.instance.leagueRewardPanel.gameObject.SetActive(true);
                    instance.gameData.cash += EventController2.instance.prizeLeague;
                    EventController.instance.UpdateGoldCash();
                }

                EventController2.instance.textDetailPrize.text = "Congratulation! You have finished rank " + rank +
                                " Africa in the last week, Here is your reward!";

                t.transform.GetChild(1).GetComponent<Text>().text = FormatPrize(EventController2.instance.prizeLeague);
                t.transform.GetChild(0).gameObject.SetActive(true);
                t.transform.GetChild(2).gameObject.SetActive(false);
                instance.gameData.gotAfricaRewarded = true;

            }
            else
            {
                UnityEngine.Debug.Log("GOT REWARD ALREADY!");
            }

            EventController2.instance.RankMeLeagueGlobalLastWeek.gameObject.SetActive(true);
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Your Last Week Africa Rank: " + (RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.Africa) == -1 ? "---" : RankLeagueOverDataSnapshotLastWeek(dataSnapShot, Country.Africa).ToString());
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = gameData.lastWeekTotalWinning.ToString();
            EventController.instance.ApplyAvatarToImage(EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(2).gameObject, gameData.avatar, true);
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = gameData.myNickName;
            EventController2.instance.RankMeLeagueGlobalLastWeek.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = gameData.joinedClubs ? gameData.club.name : "";
            content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int)(EventController2.instance.RankMeLeagueGlobalLastWeek.GetComponent<RectTransform>().rect.height + 5.0f);
        }

        // This runs with zero delay on the sibling at index 1 of content's parent, before the list
        // is filled.
        EventController.instance.DeactiveObjectAfter(content.transform.parent.GetChild(1).gameObject, 0.0f);
        // count is shared by the parse loop, the fill loop and the final hide loop. Its value
        // after the fill loop is the number of rows in use.
        int count = 0;

        if (dataSnapShot != null)
        {
            // ChildrenCount is a long and is cast to int to size the array.
            int tmpN = (int)dataSnapShot.ChildrenCount;
            PlayerWinning[] tmpPlayerWinnings = new PlayerWinning[tmpN];

            Debug.Log("n = " + tmpN);
            // Each child must have a "data" child whose value is a JSON string that JsonUtility
            // can map onto PlayerWinning.
            foreach (DataSnapshot obj in dataSnapShot.Children)
            {
                PlayerWinning playerWinning = JsonUtility.FromJson<PlayerWinning>(obj.Child("data").Value.ToString());
                // The children are stored in reverse, so the last child becomes row 1. With tmpN =
                // 3, the first child goes to index 2, the second to 1 and the third to 0.
                tmpPlayerWinnings[tmpN - count - 1] = playerWinning;
                count++;
            }

            // The template row is re-enabled because an earlier call may have hidden it in the
            // final hide loop.
            content.transform.GetChild(0).gameObject.SetActive(true);
            // content is kept in tmpRankingContent, a field outside this method, so other
            // GameManager code can reach the rows filled here.
            tmpRankingContent = content;
            // count is reset after parsing so it now counts filled rows, starting from the first
            // array entry.
            count = 0;


            // At most 100 rows are shown, and entries beyond the first 100 of the reversed array
            // are never displayed.
            for (int i = 0; i < 100; i++)
            {
                UnityEngine.Debug.Log(i);
                // The loop stops once every entry has a row. With 3 entries, rows 0 to 2 are
                // filled and the loop exits when count reaches 3.
                if (dataSnapShot.ChildrenCount <= count)
                {
                    break;
                }

                GameObject player;
                // Existing children are reused first, and new rows are cloned from the template
                // only when i runs past them. With 2 existing children and 5 entries, rows 0 and 1
                // are reused and rows 2 to 4 are cloned.
                if (i > content.transform.childCount - 1)
                {
                    player = InstantiateGameObjectUI(content.transform.GetChild(0).gameObject);
                    // Each clone is moved to the end so that child index i matches row i on the
                    // next call.
                    player.transform.SetAsLastSibling();
                }
                else
                {
                    player = content.transform.GetChild(i).gameObject;
                }

                player.gameObject.SetActive(true);
                // Prepare content
                player.GetComponent<SimplePlayerInfo>().playerWinning = tmpPlayerWinnings[count];
                player.GetComponent<SimplePlayerInfo>().type = 2;
                // nr is the 1-based position in the reversed list, so the first row shows 1.
                player.GetComponent<SimplePlayerInfo>().nr = count + 1;
                player.GetComponent<SimplePlayerInfo>().UpdateDisplay();

                count++;

                // Yielding after each row spreads the work over frames, so 100 rows take about 100
                // frames instead of one long frame.
                yield return null;
            }
        }
        // Rows beyond count are left over from an earlier, longer list and are hidden. When the
        // snapshot is null, count is 0 and every row is hidden, including the template.
        for (int i = count; i < content.transform.childCount; i++)
        {
            content.transform.GetChild(i).gameObject.SetActive(false);
        }
        // The layout is rebuilt at once so the new row set and bottom padding take effect in this
        // frame. The call is made twice in a row.
        LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
    }
}
