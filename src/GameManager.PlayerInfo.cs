/*
 * Part of the GameManager singleton that drives the shop, donation and player-profile screens and
 * works out leaderboard ranks from Firebase snapshots. Item buying shares state across calls
 * through currentItembuying, amountItemBuy and multiply. Add and Sub change the amount and redraw
 * through UpdateBuyingItem, and BuyItem charges cash and credits gameData. The rank methods walk
 * an ordered DataSnapshot looking for the player or club, and fall back to CalculateRank when it
 * is absent. Viewing another player starts at ShowInfoPlayer, whose two asynchronous reads end in
 * UpdatePlayerInfo; that method stores the record in tmpPlayerInfo for the later kick, graph and
 * club-info calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Purchasing.Extension;
using UnityEngine;
using Facebook.Unity;

using Firebase.Database;
using Firebase.Extensions;

using UnityEngine.Analytics;
public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Opens the donation panel for item code i and shows how many the player holds. Codes below 10
    /// index craftAmount directly; codes 10 and up index materialAmount by i % 10, so code 13 reads
    /// materialAmount[3].
    /// </summary>
    public void DonateItem(int i)
    {
        // The flag and type are set before the panel is shown and refreshed, because UpdateDonate
        // and the count text read typeDonate.
        EventController2.instance.isDonateClub = true;
        EventController2.instance.typeDonate = i;
        EventController2.instance.donatePanel.gameObject.SetActive(true);
        EventController2.instance.donatePanel.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = "You have: x " + (EventController2.instance.typeDonate < 10 ? instance.gameData.craftAmount[EventController2.instance.typeDonate] : instance.gameData.materialAmount[EventController2.instance.typeDonate % 10]);

        // Resets the donation multiplier to 1 each time the panel opens, before the donate view is
        // refreshed.
        EventController3.instance.UpdateMultiplyDonate(1);
        EventController2.instance.UpdateDonate();
    }
    /// <summary>
    /// Does nothing when cash is short. Otherwise it deducts the price, credits amountItemBuy units
    /// to the pool chosen by currentItembuying, closes the buying panel's parent and refreshes the
    /// shop UI.
    /// </summary>
    public void BuyItem()
    {
        // The price is recomputed from amountItemBuy at each use. Buying 4 items needs and deducts
        // 20 cash; an amount of 0 costs 0 and adds nothing.
        if(instance.gameData.cash >= amountToBuyItem())
        {
            instance.gameData.cash -= amountToBuyItem();
            // Codes 10 and up are upgrade materials and codes below 10 are craft materials,
            // matching the split used in UpdateBuyingItem and DonateItem.
            if(currentItembuying >= 10)
            {
                instance.gameData.materialAmount[currentItembuying % 10] += amountItemBuy;
             
            }
            else
            {
                instance.gameData.craftAmount[currentItembuying % 10] += amountItemBuy;
            }
            buyingItemPanel.transform.parent.gameObject.SetActive(false);
            EventController.instance.UpdateShopPanelUIs();
        }
    }
   /// <summary>
   /// The price is a flat 5 cash per unit: an amount of 3 costs 15.
   /// </summary>
   public int amountToBuyItem()
    {
        return amountItemBuy * 5;
    }
    /// <summary>
    /// Redraws the buying panel from currentItembuying and amountItemBuy. Child 0 is the name, 1
    /// the icon, 3/0/1 the price, 4 the owned count and 5/0 the chosen amount. It has to be called
    /// after either field changes.
    /// </summary>
    public void UpdateBuyingItem()
    {
        if (currentItembuying >= 10)
        {
            // The enum name comes from casting currentItembuying % 10 to UpgradeMaterial, so code
            // 12 shows the third UpgradeMaterial value.
            buyingItemPanel.transform.GetChild(0).GetComponent<Text>().text = EventController.instance.FormatFromEnum(((UpgradeMaterial)(currentItembuying % 10)).ToString());
            buyingItemPanel.transform.GetChild(1).GetComponent<Image>().sprite = LoadSpriteUpgrade(currentItembuying % 10);
            buyingItemPanel.transform.GetChild(4).GetComponent<Text>().text = "You current have: <color=\"blue\">" + instance.gameData.materialAmount[currentItembuying%10] + "</color>";
            buyingItemPanel.transform.GetChild(3).GetChild(0).GetChild(1).GetComponent<Text>().text = amountToBuyItem().ToString();
            buyingItemPanel.transform.GetChild(5).GetChild(0).GetComponent<Text>().text = amountItemBuy.ToString();
          
        }
        else
        {
            buyingItemPanel.transform.GetChild(0).GetComponent<Text>().text = EventController.instance.FormatFromEnum(((CraftMaterial)(currentItembuying % 10)).ToString());
            buyingItemPanel.transform.GetChild(1).GetComponent<Image>().sprite = LoadSpriteCraft(currentItembuying % 10);
            // In this branch currentItembuying is below 10, so indexing craftAmount without % 10
            // reads the same slot as the % 10 used for the name and icon.
            buyingItemPanel.transform.GetChild(4).GetComponent<Text>().text = "You current have: <color=\"blue\">" + instance.gameData.craftAmount[currentItembuying] + "</color>";
            buyingItemPanel.transform.GetChild(3).GetChild(0).GetChild(1).GetComponent<Text>().text = amountToBuyItem().ToString() ;
            buyingItemPanel.transform.GetChild(5).GetChild(0).GetComponent<Text>().text = amountItemBuy.ToString();
           
        }

    }
    /// <summary>
    /// Each press raises the amount by the current multiply step with no upper limit, then redraws
    /// the panel so the price follows.
    /// </summary>
    public void Add()
    {
        amountItemBuy += multiply;
        UpdateBuyingItem();
    }
    /// <summary>
    /// Lowers the amount by the multiply step, clamped at 0. With an amount of 5 and a step of 10
    /// the amount becomes 0, not -5.
    /// </summary>
    public void Sub()
    {
        amountItemBuy -= multiply;
        if (amountItemBuy <= 0)
            amountItemBuy = 0;
        UpdateBuyingItem();
    }
    /// <summary>
    /// Selects tactic star i (0 to 6). It tells EventController3 the 1-based button number first.
    /// Then, only when that star is not already active in the hierarchy, it hides all seven stars
    /// and shows the chosen one. Pressing the star that is already shown changes nothing, and any i
    /// outside 0 to 6 only updates the button.
    /// </summary>
    public void PressTacticStar(int i)
    {
        EventController3.instance.UpdateTacticStarBttn(i + 1);
        if (i == 0)
        {
            if (!tactic1Star.activeInHierarchy)
            {

                tactic1Star.gameObject.SetActive(false);
                tactic2Star.gameObject.SetActive(false);
                tactic3Star.gameObject.SetActive(false);
                tactic4Star.gameObject.SetActive(false);
                tactic5Star.gameObject.SetActive(false);
                tactic6Star.gameObject.SetActive(false);
                tactic7Star.gameObject.SetActive(false);
                tactic1Star.gameObject.SetActive(true);
            }
        }
        if (i == 1)
        {
            if (!tactic2Star.activeInHierarchy)
            {
                tactic1Star.gameObject.SetActive(false);
                tactic2Star.gameObject.SetActive(false);
                tactic3Star.gameObject.SetActive(false);
                tactic4Star.gameObject.SetActive(false);
                tactic5Star.gameObject.SetActive(false);
                tactic6Star.gameObject.SetActive(false);
                tactic7Star.gameObject.SetActive(false);
                tactic2Star.gameObject.SetActive(true);
            }
        }
        if (i == 2)
        {
            if (!tactic3Star.activeInHierarchy)
            {
                tactic1Star.gameObject.SetActive(false);
                tactic2Star.gameObject.SetActive(false);
                tactic3Star.gameObject.SetActive(false);
                tactic4Star.gameObject.SetActive(false);
                tactic5Star.gameObject.SetActive(false);
                tactic6Star.gameObject.SetActive(false);
                tactic7Star.gameObject.SetActive(false);
                tactic3Star.gameObject.SetActive(true);
            }
        }
        if (i == 3)
        {
            if (!tactic4Star.activeInHierarchy)
            {
                tactic1Star.gameObject.SetActive(false);
                tactic2Star.gameObject.SetActive(false);
                tactic3Star.gameObject.SetActive(false);
                tactic4Star.gameObject.SetActive(false);
                tactic5Star.gameObject.SetActive(false);
                tactic6Star.gameObject.SetActive(false);
                tactic7Star.gameObject.SetActive(false);
                tactic4Star.gameObject.SetActive(true);
            }
        }

        if (i == 4)
        {
            if (!tactic5Star.activeInHierarchy)
            {
                tactic1Star.gameObject.SetActive(false);
                tactic2Star.gameObject.SetActive(false);
                tactic3Star.gameObject.SetActive(false);
                tactic4Star.gameObject.SetActive(false);
                tactic5Star.gameObject.SetActive(false);
                tactic6Star.gameObject.SetActive(false);
                tactic7Star.gameObject.SetActive(false);
                tactic5Star.gameObject.SetActive(true);
            }
        }
        if (i == 5)
        {
            if (!tactic6Star.activeInHierarchy)
            {
                tactic1Star.gameObject.SetActive(false);
                tactic2Star.gameObject.SetActive(false);
                tactic3Star.gameObject.SetActive(false);
                tactic4Star.gameObject.SetActive(false);
                tactic5Star.gameObject.SetActive(false);
                tactic6Star.gameObject.SetActive(false);
                tactic7Star.gameObject.SetActive(false);
                tactic6Star.gameObject.SetActive(true);
            }
        }
        if (i == 6)
        {
            if (!tactic7Star.activeInHierarchy)
            {
                tactic1Star.gameObject.SetActive(false);
                tactic2Star.gameObject.SetActive(false);
                tactic3Star.gameObject.SetActive(false);
                tactic4Star.gameObject.SetActive(false);
                tactic5Star.gameObject.SetActive(false);
                tactic6Star.gameObject.SetActive(false);
                tactic7Star.gameObject.SetActive(false);
                tactic7Star.gameObject.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Finds the local player's place in last week's league leaderboard. The snapshot children are
    /// read in order and the player at position j gets rank count - j. With 50 children, the last
    /// child (j = 49) is rank 1 and the first is rank 50. Returns -1 for a null snapshot.
    /// </summary>
    public int RankLeagueOverDataSnapshotLastWeek(DataSnapshot data, Country country)
    {
        long curRank = -1;
        if (data == null)
            return -1;
        DataSnapshot snapshot = data;
        long count = snapshot.ChildrenCount;

        PlayerWinning pll = new PlayerWinning();
        int j = 0;
        foreach (DataSnapshot childSnapshot in snapshot.Children)
        {
            // Each child stores its record as a JSON string under "data". A child without that key
            // would throw here, so every entry is expected to carry it.
            PlayerWinning plw = JsonUtility.FromJson<PlayerWinning>(childSnapshot.Child("data").Value.ToString());
            // If the same id appears more than once, the later match wins because curRank is
            // overwritten.
            if (plw.id == gameData.gameID)
            {
                curRank = count - j;
            }
            // Keeps the first child, the lowest-ranked entry in the snapshot, as the reference
            // point when the player is not listed.
            if (j == 0)
            {
                pll = plw;
            }
            j++;
        }
        // When the player is outside the snapshot, the rank is estimated by CalculateRank from the
        // first entry's total, the player's lastWeekTotalWinning and the league population for the
        // country. An empty snapshot passes a default PlayerWinning.
        if (curRank == -1)
        {
            curRank = (long)CalculateRank(pll.totalWining, gameData.lastWeekTotalWinning, NumUserLeague(country));
        }
        return (int)curRank;
    }
    /// <summary>
    /// Same walk as the last-week version, but the fallback uses the current totalWinning. For 20
    /// children with the player at j = 15, the rank is 5.
    /// </summary>
    public int RankLeagueOverDataSnapshot(DataSnapshot data, Country country)
    {
        long curRank = -1;
        if (data == null)
            return -1;
        DataSnapshot snapshot = data;
        long count = snapshot.ChildrenCount;

        PlayerWinning pll = new PlayerWinning();
        int j = 0;
        foreach (DataSnapshot childSnapshot in snapshot.Children)
        {
            PlayerWinning plw = JsonUtility.FromJson<PlayerWinning>(childSnapshot.Child("data").Value.ToString());
            if (plw.id == gameData.gameID) {
                curRank = count - j;
            }
            if (j == 0)
            {
                pll = plw;
            }
            j++;
        }
        if (curRank == -1)
        {
            curRank = (long)CalculateRank(pll.totalWining, gameData.totalWinning, NumUserLeague(country));
        }
        return (int)curRank;
    }
    /// <summary>
    /// Ranks the player's club in the club league by matching gameData.club.id. The position rule
    /// count - j is the same as for players. The fallback estimate uses the first entry's ttW
    /// against clubTotalWinningValue and NumClubLeague.
    /// </summary>
    public int RankClubOverDataSnapshotLeague(DataSnapshot data, Country country)
    {
        long curRank = -1;
        if (data == null)
            return -1;
        DataSnapshot snapshot = data;
        long count = snapshot.ChildrenCount;

        ClubInfoSimple pll = new ClubInfoSimple();
        int j = 0;
        foreach (DataSnapshot childSnapshot in snapshot.Children)
        {
            ClubInfoSimple plw = JsonUtility.FromJson<ClubInfoSimple>(childSnapshot.Child("data").Value.ToString());
            if (plw.id == gameData.club.id)
            {
                curRank = count - j;
            }
            if (j == 0)
            {
                pll = plw;
            }
            j++;
        }

        if (curRank == -1)
        {
            curRank = (long)CalculateRank(pll.ttW, gameData.clubTotalWinningValue, NumClubLeague(country));
        }
        return (int)curRank;
    }
    /// <summary>
    /// Last-week form of the club league rank. It differs only in the fallback, which compares the
    /// first entry's ttW with gameData.club.lW.
    /// </summary>
    public int RankClubOverDataSnapshotLeagueLastWeek(DataSnapshot data, Country country)
    {
        long curRank = -1;
        if (data == null)
            return -1;
        DataSnapshot snapshot = data;
        long count = snapshot.ChildrenCount;

        ClubInfoSimple pll = new ClubInfoSimple();
        int j = 0;
        foreach (DataSnapshot childSnapshot in snapshot.Children)
        {
            ClubInfoSimple plw = JsonUtility.FromJson<ClubInfoSimple>(childSnapshot.Child("data").Value.ToString());
            if (plw.id == gameData.club.id)
            {
                curRank = count - j;
            }
            if (j == 0)
            {
                pll = plw;
            }
            j++;
        }

        if (curRank == -1)
        {
            curRank = (long)CalculateRank(pll.ttW, gameData.club.lW, NumClubLeague(country));
        }
        return (int)curRank;
    }
    /// <summary>
    /// Ranks the local player by MMR. It matches SimpleInfo.gameID against gameData.gameID and
    /// falls back to CalculateRank with the first entry's MMR, the player's mmr and NumUser for the
    /// country.
    /// </summary>
    public int RankOverDataSnapshot(DataSnapshot data, Country country)
    {
        long curRank = -1;
        if (data == null)
            return -1;
        DataSnapshot snapshot = data;
        long count = snapshot.ChildrenCount;

        SimpleInfo pll = new SimpleInfo();
        int j = 0;
        foreach (DataSnapshot childSnapshot in snapshot.Children)
        {
            SimpleInfo plw = JsonUtility.FromJson<SimpleInfo>(childSnapshot.Child("data").Value.ToString());
            if (plw.gameID == gameData.gameID)
            {
                curRank = count - j;
            }
            if (j == 0)
            {
                pll = plw;
            }
            j++;
        }

        if (curRank == -1)
        {
            curRank = (long)CalculateRank(pll.MMR, gameData.mmr, NumUser(country));
        }
        return (int)curRank;
    }
    /// <summary>
    /// Ranks any player by gameID against the cached global snapshot, not a passed-in one. It
    /// returns -1 while userGlobalDataSnapshot is still null. The fallback always uses the
    /// International user count.
    /// </summary>
    public int RankGlobalUserOfMMR(int mmr, string gameID)
    {
        long curRank = -1;
        DataSnapshot snapshot = userGlobalDataSnapshot;
        if (snapshot == null)
            return -1;
        long count = snapshot.ChildrenCount;

        SimpleInfo pll = new SimpleInfo();
        int j = 0;
        foreach (DataSnapshot childSnapshot in snapshot.Children)
        {
            SimpleInfo plw = JsonUtility.FromJson<SimpleInfo>(childSnapshot.Child("data").Value.ToString());
            // The match is on the supplied gameID, not the local player's, so this can rank the
            // player being viewed in the profile panel.
            if (plw.gameID == gameID)
            {
                curRank = count - j;
            }
            if (j == 0)
            {
                pll = plw;
            }


            j++;
        }

        if (curRank == -1)
        {
            curRank = (long)CalculateRank(pll.MMR, mmr, NumUser(Country.International));
        }
        return (int)curRank;
    }
    /// <summary>
    /// Ranks the player's club by score in a country club list. The fallback estimate compares the
    /// first entry's score with gameData.club.score using NumClub for that country.
    /// </summary>
    public int RankClubOverDataSnapshot(DataSnapshot data, Country country)
    {
        long curRank = -1;
        if (data == null)
            return -1;
        DataSnapshot snapshot = data;
        long count = snapshot.ChildrenCount;

        ClubInfoSimple pll = new ClubInfoSimple();
        int j = 0;
        foreach (DataSnapshot childSnapshot in snapshot.Children)
        {
            ClubInfoSimple plw = JsonUtility.FromJson<ClubInfoSimple>(childSnapshot.Child("data").Value.ToString());
            if (plw.id == gameData.club.id)
            {
                curRank = count - j;
            }
            if (j == 0)
            {
                pll = plw;
            }
            j++;
        }

        if (curRank == -1)
        {
            curRank = (long)CalculateRank(pll.score, gameData.club.score, NumClub(country));
        }
        return (int)curRank;
    }
    /// <summary>
    /// Linear scan of gameData.bloPlayers by gameID. The first match returns true, and an empty
    /// list gives false.
    /// </summary>
    public bool IsInListBlo(string id)
    {
        foreach(SimpleInfo si in gameData.bloPlayers)
        {
            if (si.gameID == id)
                return true;
        }
        return false;
    }
    IEnumerator DeactiveLoad(GameObject tmp)
    {
        yield return new WaitForSeconds(1);

    }
    /// <summary>
    /// Hides the player panel before opening the club view for the club stored in the last fetched
    /// profile. It relies on UpdatePlayerInfo having set tmpPlayerInfo.
    /// </summary>
    public void ShowClubInfoOfPlayer()
    {
        infoPlayer.gameObject.SetActive(false);
        ShowClubInfo(tmpPlayerInfo.clubID);
    }
    /// <summary>
    /// Opens the profile panel for tmpINFOPlayer. Child 2 is a loading view and child 0 the
    /// content. The loading view shows first, and EventController swaps them after one second even
    /// if the reads have not returned. UpdatePlayerInfo also swaps them when data arrives.
    /// </summary>
    public void ShowInfoPlayer()
    {
        Debug.Log(1);
        infoPlayer.gameObject.SetActive(true);
        infoPlayer.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
        infoPlayer.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);

        EventController.instance.DeactiveObjectAfter(infoPlayer.transform.GetChild(0).GetChild(2).gameObject, 1);
        EventController.instance.ActiveObjectAfter(infoPlayer.transform.GetChild(0).GetChild(0).gameObject, 1);

        // Two independent reads are started on the same reference: the full profile under "gameID"
        // and the last-active stamp under "Active". Either may finish first.
        Firebase.Database.DatabaseReference dB = getDBRmessage();

        // ContinueWithOnMainThread runs the callback on Unity's main thread, so it can update UI
        // objects. A faulted read is ignored and leaves the loading view's timed swap as the only
        // change.
        dB.Child("gameID").Child(tmpINFOPlayer.gameID).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted) { }
            else if (task.IsCompleted)
            {
                // The stored value is a JSON string for PlayerInfo. It is kept in tmpPlayerInfo
                // before the UI is filled, so the kick, graph and club buttons act on this record.
                PlayerInfo pl = JsonUtility.FromJson<PlayerInfo>(task.Result.Value.ToString());
                tmpPlayerInfo = pl;
                Debug.Log("zzzz info");
                UpdatePlayerInfo(pl);

            }
        }
                );


        dB.Child("Active").Child(tmpINFOPlayer.gameID).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted) { }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                // The stamp is stored as a Windows file-time number in a string and is read as
                // UTC. A missing or non-numeric value makes long.Parse throw inside the callback.
                System.TimeSpan diff1 = System.DateTime.UtcNow.Subtract(System.DateTime.FromFileTimeUtc(long.Parse(snapshot.Value.ToString())));
                Debug.Log("zzzz info");
                GameObject lastActiveObject = (infoPlayer.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject);
                // Gaps under two minutes read as "now". Longer gaps have 60 seconds taken off
                // before formatting, so a 600-second gap is passed to FormatTimesRange as 540
                // seconds.
                if (diff1.TotalMinutes < 2)
                {
                    lastActiveObject.transform.GetChild(0).GetComponent<Text>().text = "Last active: now";
                }
                else
                {
                    lastActiveObject.transform.GetChild(0).GetComponent<Text>().text = "Last active: " + FormatTimesRange(System.TimeSpan.FromSeconds(diff1.TotalSeconds - 60));

                }

            }
        }
                );

    }
    /// <summary>
    /// Shows the ranking graph for the fetched player. pl and type (0 here) are set before Show, so
    /// Show draws from this player's data.
    /// </summary>
    public void ShowWTAPlayer()
    {

        graphRanking.gameObject.SetActive(true);
        graphRanking.GetComponent<GenerateGraphRanking>().pl = tmpPlayerInfo;
        graphRanking.GetComponent<GenerateGraphRanking>().type = 0;
        graphRanking.GetComponent<GenerateGraphRanking>().Show();
    }
    /// <summary>
    /// Removes the viewed player from the local club and saves the club first. It then posts a
    /// system message, marks the player's own record as not in a club and saves it to the cloud.
    /// The profile redraw after that hides the club section and role buttons.
    /// </summary>
    public void KickPlayer()
    {
        Firebase.Database.DatabaseReference reff;
        reff = Firebase.Database.FirebaseDatabase.DefaultInstance.GetReferenceFromUrl("https://game-database.example/");

        // Leave is called with the fetched record's gameId, while the message uses tmpINFOPlayer's
        // name. Both are expected to describe the same player.
        instance.gameData.club.Leave(tmpPlayerInfo.gameId);
        SaveClubInfo(instance.gameData.club);
        SendSystemMessage(instance.gameData.myNickName + " has kicked " + tmpINFOPlayer.name + " out of the club.");

        tmpPlayerInfo.joinedClub = false;
        EventController2.instance.clubInfoInInfoPanel.gameObject.SetActive(false);
        SaveAnyPlayerInfoOnCloud(tmpPlayerInfo);
        UpdatePlayerInfo(tmpPlayerInfo);
    }
    /// <summary>
    /// Same as ShowWTAPlayer, but it drives the multiplayer graph object with type 1.
    /// </summary>
    public void ShowTrophieslayer()
    {

        graphRankingMultiplayer.gameObject.SetActive(true);
        graphRankingMultiplayer.GetComponent<GenerateGraphRanking>().type = 1;
        graphRankingMultiplayer.GetComponent<GenerateGraphRanking>().pl = tmpPlayerInfo;
        graphRankingMultiplayer.GetComponent<GenerateGraphRanking>().Show();
    }
    /// <summary>
    /// Fills every section of the profile panel from pl and decides which club and invite buttons
    /// the local player sees. It swaps from the loading view to the content itself, so it can run
    /// straight from the async callback or after a kick.
    /// </summary>
    public void UpdatePlayerInfo(PlayerInfo pl)
    {
        infoPlayer.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        infoPlayer.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        tmpPlayerInfo = pl;
        Debug.Log("updatating info of player 1 + " + EventController2.instance.invitedBttn.name);
        EventController2.instance.invitedBttn.gameObject.SetActive(false);
        Debug.Log("updatating info of player 21");

       GameObject firstChild = infoPlayer.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
        Debug.Log("updatating info of player 22");


        firstChild.transform.GetChild(1).GetComponent<Text>().text = pl.name;


        Debug.Log("updatating info of player 2");
        firstChild.transform.GetChild(2).GetChild(2).GetComponent<Text>().text = pl.nickName;

        // Age, hand and style are stored as compact fields. The hand and style numbers are cast to
        // the MainHand and PlayingStyle enums and shown through FormatFromEnum.
        firstChild.transform.GetChild(2).GetChild(12).GetComponent<Text>().text = pl.ag.ToString()+" yo";



        firstChild.transform.GetChild(2).GetChild(13).GetComponent<Text>().text = EventController.instance.FormatFromEnum(((MainHand)pl.hd).ToString()) + "-Handed";

        firstChild.transform.GetChild(2).GetChild(14).GetComponent<Text>().text = EventController.instance.FormatFromEnum(((PlayingStyle)pl.st).ToString());





        EventController.instance.ApplyCountry(firstChild.transform.GetChild(2).GetChild(0).gameObject,pl.country);
        // tennisLevel is stored as tenths, so a stored 57 is shown as "5.7".
        firstChild.transform.GetChild(2).GetChild(3).GetComponent<Text>().text = (pl.tennisLevel * 0.1f).ToString("0.0");
        firstChild.transform.GetChild(2).GetChild(3).GetComponent<Text>().text = (pl.tennisLevel * 0.1f).ToString("0.0");

        firstChild.transform.GetChild(2).GetChild(4).GetComponent<Text>().text = pl.FTFRank.ToString();
        firstChild.transform.GetChild(2).GetChild(5).GetComponent<Text>().text =  " x "+pl.MMR.ToString();
        // RankGlobalUserOfMMR returns -1 when the global snapshot is not loaded yet, and that case
        // shows "---".
        firstChild.transform.GetChild(2).GetChild(6).GetComponent<Text>().text = "Global rank: "+( RankGlobalUserOfMMR(pl.MMR, pl.gameId) == -1 ? "---" : RankGlobalUserOfMMR(pl.MMR, pl.gameId).ToString())  ;
        EventController.instance.ApplyAvatarToImage(firstChild.transform.GetChild(2).GetChild(1).gameObject, DecodeAvatar(pl.encodedAvt), true);
        // The deck slots are children 1 + maxNumCardDesk up to 2 * maxNumCardDesk of the cards
        // container. The deck index is i - 7, so with maxNumCardDesk of 6, children 7 to 12 read
        // desk[0] to desk[5].
        for (int i = 1 + maxNumCardDesk; i < 1 + maxNumCardDesk * 2; i++)
        {
            infoPlayer.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetChild(i).GetChild(5).transform.GetComponent<TacticCard>().index = pl.desk[i - 7];
            infoPlayer.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetChild(i).GetChild(5).transform.GetComponent<TacticCard>().GetAvatar();
        }
        // update power items :
        for (int i = 1 ; i < 6; i++)
        {
            // Children 1 to 5 hold the power items and read powerItems[0] to [4]. Index is set
            // before GetAvatar, which draws from it.
            infoPlayer.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(5).GetChild(i).transform.GetComponent<PowerItem>().index = pl.powerItems[i-1];
            infoPlayer.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(5).GetChild(i).transform.GetComponent<PowerItem>().GetAvatar();
        }


        GameObject est = infoPlayer.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(6).gameObject;
        // The eight cup counters are laid out in reverse: child 0 shows cups[7] and child 7 shows
        // cups[0].
        for (int i = 0; i < 8; i++)
        {
            est.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = pl.cups[7-i].ToString();
        }
        // A lastedWin.i of -1 means no recorded win. The three detail children just before the
        // last are hidden and the last child, the empty-state entry, is shown.
        if (pl.lastedWin.i == -1)
        {
            est.transform.GetChild(est.transform.childCount - 2).gameObject.SetActive(false);
            est.transform.GetChild(est.transform.childCount - 3).gameObject.SetActive(false);
            est.transform.GetChild(est.transform.childCount - 4).gameObject.SetActive(false);
            est.transform.GetChild(est.transform.childCount - 1).gameObject.SetActive(true);

        }
        else
        {

            est.transform.GetChild(est.transform.childCount - 2).gameObject.SetActive(true);
            est.transform.GetChild(est.transform.childCount - 3).gameObject.SetActive(true);
            est.transform.GetChild(est.transform.childCount - 4).gameObject.SetActive(true);

            // Tournament name, city and country are read from the week panel at row i, column j.
            // Both must be valid indices there and in tournamentSprites.
            est.transform.GetChild(est.transform.childCount -2).GetChild(0).GetComponent<Text>().text = EventController.instance.tournamentWeekPanels.transform.GetChild(pl.lastedWin.i).GetChild(pl.lastedWin.j).GetComponent<TournamentEventDetail>().name + ", " + EventController.instance.tournamentWeekPanels.transform.GetChild(pl.lastedWin.i).GetChild(pl.lastedWin.j).GetComponent<TournamentEventDetail>().city + ", " + EventController.instance.tournamentWeekPanels.transform.GetChild(pl.lastedWin.i).GetChild(pl.lastedWin.j).GetComponent<TournamentEventDetail>().country;
            
            // The trophy image is copied from the cup counter for that type. Because the counters
            // are reversed, type t sits at child 7 - t.
            est.transform.GetChild(est.transform.childCount - 3).GetComponent<Image>().sprite = est.transform.GetChild(7 - (int)pl.lastedWin.type).GetComponent<Image>().sprite;
            est.transform.GetChild(est.transform.childCount - 4).GetComponent<Image>().sprite = EventController.instance.tournamentSprites[pl.lastedWin.i][pl.lastedWin.j];
            // The badge sprite is loaded from Resources under the name type + 1, so type 0 loads
            // the sprite named "1".
            est.transform.GetChild(est.transform.childCount -4).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>( ((int)pl.lastedWin.type+1).ToString());

            est.transform.GetChild(est.transform.childCount - 1).gameObject.SetActive(false);
        }

        // The season stats block is always the last child of the content container, so it is found
        // by childCount - 1 rather than a fixed index.
        GameObject timeSeasonStats = infoPlayer.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(infoPlayer.transform.GetChild(0).GetChild(0).GetChild(0).childCount - 1).gameObject;
        timeSeasonStats.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = pl.ttw.ToString();
        timeSeasonStats.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = pl.wttw.ToString();
        timeSeasonStats.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = pl.ws.ToString()+"(best "+pl.bws+")";
        // mss is shown as a count out of a fixed 126.
        timeSeasonStats.transform.GetChild(3).GetChild(1).GetComponent<Text>().text = pl.mss.ToString()+"/126";



       
        // The invite button is hidden first and then decided again at the end of this method from
        // the viewer's club and role.
        EventController2.instance.inviteBttn.gameObject.SetActive(false);
        if (!tmpPlayerInfo.joinedClub) {

            EventController2.instance.clubInfoInInfoPanel.gameObject.SetActive(false);
        }
        else
        {
            EventController2.instance.clubInfoInInfoPanel.gameObject.SetActive(true);
            // timeJoined is a file-time number stored as a string. It is turned into the time
            // elapsed since joining for the "Joined" label.
            EventController2.instance.clubInfoInInfoPanel.transform.GetChild(3).GetComponent<Text>().text = "Joined " + FormatTimesRange(System.DateTime.UtcNow.Subtract(System.DateTime.FromFileTimeUtc(long.Parse(pl.timeJoined))));
            EventController2.instance.clubInfoInInfoPanel.transform.GetChild(1).GetComponent<Text>().text = pl.nameClub;
            EventController2.instance.clubInfoInInfoPanel.transform.GetChild(0).GetComponent<Image>().sprite = Generation.instance.clubSprites[pl.avatarClub];
            
            EventController2.instance.clubInfoInInfoPanel.transform.GetChild(2).GetComponent<Text>().text = pl.role.ToString();
            // The last two children of the club section are the action buttons. They start hidden
            // and are only shown below when the viewer is in the same club as pl.
            EventController2.instance.clubInfoInInfoPanel.transform.GetChild(EventController2.instance.clubInfoInInfoPanel.transform.childCount-1).gameObject.SetActive(false);
            EventController2.instance.clubInfoInInfoPanel.transform.GetChild(EventController2.instance.clubInfoInInfoPanel.transform.childCount - 2).gameObject.SetActive(false);
            if (gameData.joinedClubs && gameData.club.id == pl.clubID)
            {
               // A leader sees both actions for anyone but themselves, with set-role options 0, 1
               // and 2 activated. The layout is rebuilt at once so the panel sizes to the visible
               // options.
               if (gameData.role == RoleClub.Leader && gameData.gameID != pl.gameId)
                {
                    EventController2.instance.clubInfoInInfoPanel.transform.GetChild(EventController2.instance.clubInfoInInfoPanel.transform.childCount - 1).gameObject.SetActive(true);
                    EventController2.instance.clubInfoInInfoPanel.transform.GetChild(EventController2.instance.clubInfoInInfoPanel.transform.childCount - 2).gameObject.SetActive(true);
                    EventController2.instance.setRolePanel.transform.GetChild(0).gameObject.SetActive(true);
                    EventController2.instance.setRolePanel.transform.GetChild(1).gameObject.SetActive(true);
                    EventController2.instance.setRolePanel.transform.GetChild(2).gameObject.SetActive(true);
                    LayoutRebuilder.ForceRebuildLayoutImmediate(EventController2.instance.setRolePanel.GetComponent<RectTransform>());
                }

                // A co-leader gets both actions only for players ranked below co-leader, and
                // activates set-role options 1 and 2.
                if (gameData.role == RoleClub.CoLeader && pl.role != RoleClub.Leader && pl.role!= RoleClub.CoLeader && gameData.gameID != pl.gameId)
                {
                    EventController2.instance.clubInfoInInfoPanel.transform.GetChild(EventController2.instance.clubInfoInInfoPanel.transform.childCount - 1).gameObject.SetActive(true);
                    EventController2.instance.clubInfoInInfoPanel.transform.GetChild(EventController2.instance.clubInfoInInfoPanel.transform.childCount - 2).gameObject.SetActive(true);
                    EventController2.instance.setRolePanel.transform.GetChild(1).gameObject.SetActive(true);
                    EventController2.instance.setRolePanel.transform.GetChild(2).gameObject.SetActive(true);
                    LayoutRebuilder.ForceRebuildLayoutImmediate(EventController2.instance.setRolePanel.GetComponent<RectTransform>());
                }

                // An elder only gets the second-to-last action, and only for plain members.
                if (gameData.role == RoleClub.Elder && pl.role == RoleClub.Member && pl.gameId != gameData.gameID)
                {
                    EventController2.instance.clubInfoInInfoPanel.transform.GetChild(EventController2.instance.clubInfoInInfoPanel.transform.childCount - 2).gameObject.SetActive(true);
                }
            }
            Debug.Log(pl.joinedClub.ToString() + " "+ (gameData.joinedClubs ? gameData.club.id : "") + " "+pl.clubID + " ZZZ " + gameData.joinedClubs + " "+
                gameData.role
                );
        }
        // The invite button appears when the viewer is in a club with a role above Member and the
        // viewed player is not in that same club.
        if (gameData.joinedClubs && gameData.role != RoleClub.Member)
        {

            if (!pl.joinedClub || gameData.club.id != pl.clubID)
            {
               
                EventController2.instance.inviteBttn.gameObject.SetActive(true);
               
            }
            else
            {
                EventController2.instance.inviteBttn.gameObject.SetActive(false);
            }
        }
        else
        {
            EventController2.instance.inviteBttn.gameObject.SetActive(false);
        }

        Debug.Log(4);
    }
    /// <summary>
    /// Only CoLeader gets a custom label, "Co-leader"; every other role shows its enum name.
    /// </summary>
    public string formatRole(RoleClub role)
    {
        if (role == RoleClub.CoLeader)
            return "Co-leader";
        return role.ToString();
    }
    /// <summary>
    /// Sends the role change for tmpINFOPlayer, then updates the role label at once through
    /// formatRole instead of waiting for the profile to be fetched again.
    /// </summary>
    public void SetRole(RoleClub role)
    {
        SetRoleMember(tmpINFOPlayer.gameID, role);
        EventController2.instance.clubInfoInInfoPanel.transform.GetChild(2).GetComponent<Text>().text = formatRole(role);
    }
}
