/*
 * Drives several menu-side UI tasks. It fills a tip panel with the first still-locked tactic tied
 * to the current training type and shows whether each required training level is met. It presents
 * newly unlocked tactics one at a time through a queue with open and close animations. It also
 * handles startup panel and debug setup, avatar refresh, chat setup, and lookups of a value's
 * position in tournament rank arrays. Start fills Generation.instance.spriteTrain, which the tip
 * panel reads for its icons. CheckForJustUnlockedTactic builds lsTacticsJustUnlock, and each
 * NextTacticUnlock call drains one entry from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Facebook.Unity;

public partial class EventController : MonoBehaviour
{
    #region Training

    public void ShowTipUnlockTactic2()
    {
        // The panel is activated before the search, so when no tactic qualifies the method returns
        // with the panel visible and its children as they were.
        tipToUnlockTactic = tipToUnlockTactic1;
        tipToUnlockTactic.gameObject.SetActive(true);
        // The value -1 means no match. The scan picks the first tactic, in array order, that names
        // typeTrain as either requirement and is not yet unlocked.
        int i = -1;
        for (int j = 0; j < Generation.instance.tactics.Length; j++)
        {
            if ((int)Generation.instance.tactics[j].requireTrain1 == typeTrain || (int)Generation.instance.tactics[j].requireTrain2 == typeTrain)
            {
                if (!GameManager.instance.gameData.unlockedTactic[j])
                {
                    i = j;
                    break;
                }
            }
        }
        if (i == -1)
            return;
        // Child 3's child 5 holds the tactic card; its index and type 10 are set before GetAvatar
        // is called on it.
        tipToUnlockTactic.transform.GetChild(3).gameObject.transform.GetChild(5).GetComponent<TacticCard>().index = i;
        tipToUnlockTactic.transform.GetChild(3).gameObject.transform.GetChild(5).GetComponent<TacticCard>().type = 10;
        tipToUnlockTactic.transform.GetChild(3).gameObject.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();

        // All three requirement rows are hidden first; then either rows 0 and 1 (two requirements)
        // or row 2 (one requirement) are switched back on.
        tipToUnlockTactic.transform.GetChild(0).gameObject.SetActive(false);
        tipToUnlockTactic.transform.GetChild(1).gameObject.SetActive(false);
        tipToUnlockTactic.transform.GetChild(2).gameObject.SetActive(false);

        // The two-row layout is used only when neither requirement is None; otherwise row 2 shows
        // requireTrain1 alone.
        if (Generation.instance.tactics[i].requireTrain1 != TrainType.None && Generation.instance.tactics[i].requireTrain2 != TrainType.None)
        {
            tipToUnlockTactic.transform.GetChild(0).gameObject.SetActive(true);
            tipToUnlockTactic.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = Generation.instance.tactics[i].requireTrain1.ToString();
            tipToUnlockTactic.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Level " + Generation.instance.tactics[i].required1TrainLevel.ToString();
            // The requirement enum doubles as an index into levelPractise, and the stored level
            // minus one is compared with the required level. For example, a stored 4 against a
            // required 3 gives 3 >= 3, so the ok sprites are used, while a stored 3 gives 2 and
            // the not-ok sprites.
            if (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[i].requireTrain1] - 1 >= Generation.instance.tactics[i].required1TrainLevel)
            {
                tipToUnlockTactic.transform.GetChild(0).GetComponent<Image>().sprite = okBg;
                tipToUnlockTactic.transform.GetChild(0).GetChild(3).GetComponent<Image>().sprite = okCheckMark;

            }
            else
            {
                tipToUnlockTactic.transform.GetChild(0).GetComponent<Image>().sprite = notOkBg;
                tipToUnlockTactic.transform.GetChild(0).GetChild(3).GetComponent<Image>().sprite = notOKCheckMark;
            }


            tipToUnlockTactic.transform.GetChild(1).gameObject.SetActive(true);
            tipToUnlockTactic.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = Generation.instance.tactics[i].requireTrain2.ToString();
            tipToUnlockTactic.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = "Level " + Generation.instance.tactics[i].required2TrainLevel.ToString();
            if (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[i].requireTrain2] - 1 >= Generation.instance.tactics[i].required2TrainLevel)
            {
                tipToUnlockTactic.transform.GetChild(1).GetComponent<Image>().sprite = okBg;
                tipToUnlockTactic.transform.GetChild(1).GetChild(3).GetComponent<Image>().sprite = okCheckMark;
            }
            else
            {
                tipToUnlockTactic.transform.GetChild(1).GetComponent<Image>().sprite = notOkBg;
                tipToUnlockTactic.transform.GetChild(1).GetChild(3).GetComponent<Image>().sprite = notOKCheckMark;
            }
            // Icons come from spriteTrain by the enum's integer value, so that value must fall in
            // the 18 slots filled by GetSpirteTrain.
            tipToUnlockTactic.transform.GetChild(0).GetChild(2).GetComponent<Image>().sprite = Generation.instance.spriteTrain[(int)Generation.instance.tactics[i].requireTrain1];
            tipToUnlockTactic.transform.GetChild(1).GetChild(2).GetComponent<Image>().sprite = Generation.instance.spriteTrain[(int)Generation.instance.tactics[i].requireTrain2];
        }
        else
        {
            tipToUnlockTactic.transform.GetChild(2).gameObject.SetActive(true);
            tipToUnlockTactic.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = Generation.instance.tactics[i].requireTrain1.ToString();
            tipToUnlockTactic.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = "Level " + Generation.instance.tactics[i].required1TrainLevel.ToString();
            if (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[i].requireTrain1] - 1 >= Generation.instance.tactics[i].required1TrainLevel)
            {
                tipToUnlockTactic.transform.GetChild(2).GetComponent<Image>().sprite = okBg;
                tipToUnlockTactic.transform.GetChild(2).GetChild(3).GetComponent<Image>().sprite = okCheckMark;
            }
            else
            {
                tipToUnlockTactic.transform.GetChild(2).GetComponent<Image>().sprite = notOkBg;
                tipToUnlockTactic.transform.GetChild(2).GetChild(3).GetComponent<Image>().sprite = notOKCheckMark;
            }
            tipToUnlockTactic.transform.GetChild(2).GetChild(2).GetComponent<Image>().sprite = Generation.instance.spriteTrain[(int)Generation.instance.tactics[i].requireTrain1];

        }
    }
    #endregion
    #region Test
    public void Test()
    {
        // Appends two sample multiplayer results that differ only in their name string, with the
        // win flag taken from the current game state.
        GameManager.instance.gameData.multiplayerMatches.AddLast(new ResultMatchMultiplayer(new MatchResult(new ScoreSet(4, 6), new ScoreSet(1, 6), null),
            GameManager.instance.gameState == GameState.Win, 1001, 500, 2700, 30, Country.UnitedKingdom, "12345678", GameManager.instance.gameData.celebratingGamesRemaining));
        GameManager.instance.gameData.multiplayerMatches.AddLast(new ResultMatchMultiplayer(new MatchResult(new ScoreSet(4, 6), new ScoreSet(1, 6), null),
            GameManager.instance.gameState == GameState.Win, 1001, 500, 2700, 30, Country.UnitedKingdom, "G. Designer 2", GameManager.instance.gameData.celebratingGamesRemaining));
    }
    #endregion

    #region Update Avatar

    public void UpdateAvatarMainMenu()
    {
        // The same saved avatar is pushed to both the main menu profile button and the profile
        // image held by EventController3.
        ApplyAvatarToImage(profileButton, GameManager.instance.gameData.avatar, true);
        ApplyAvatarToImage(EventController3.instance.avatarProfile, GameManager.instance.gameData.avatar, true);
    }



    #endregion
    public void Start()
    {
        // The world tour map and the 1vs1 panel are mutually exclusive, chosen by isWordTourMain.
        if (GameManager.instance.isWordTourMain)
        {
            mapTournament.gameObject.SetActive(true);
            panel1vs1.gameObject.SetActive(false);
        }
        else
        {
            mapTournament.gameObject.SetActive(false);
            panel1vs1.gameObject.SetActive(true);
        }
        if (Application.isEditor)
        {
            // In the editor the debug buttons are shown; outside it they are hidden along with
            // serverMessagePanel, which the editor branch leaves untouched.
            Application.runInBackground = true;
            GameManager.instance.forceReceiveButton.gameObject.SetActive(true);
            GameManager.instance.buttonServer.gameObject.SetActive(true);
        }
        else
        {
            GameManager.instance.forceReceiveButton.gameObject.SetActive(false);
            GameManager.instance.serverMessagePanel.gameObject.SetActive(false);
            GameManager.instance.buttonServer.gameObject.SetActive(false);
        }
        Application.targetFrameRate = 60;
        GetSpritesOfTournament();
        ReloadTournamentWeek();
        UpdateGoldCash();
        GetSpirteTrain();
        // UpdateTrain runs two seconds later through a by-name Invoke, so renaming that method
        // silently stops the call.
        Invoke("UpdateTrain", 2.0f);

    }
    public void GetSpirteTrain()
    {
        // The array holds 3 groups of 6 slots, with slot = group * 6 + item; group 2, item 1 lands
        // in slot 13. A group with more than 6 children would overwrite the next group's slots, or
        // run past the end for the last group. Slots of a group with fewer children stay null.
        Generation.instance.spriteTrain = new Sprite[18];
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < trainingPanel.transform.GetChild(0).GetChild(i).childCount; j++)
            {
                Generation.instance.spriteTrain[i * 6 + j] = trainingPanel.transform.GetChild(0).GetChild(i).GetChild(j).GetChild(0).GetComponent<Image>().sprite;
            }
        }
    }
    public void UpdateTrain()
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < trainingPanel.transform.GetChild(0).GetChild(i).childCount; j++)
            {
                // Walks the same hierarchy as GetSpirteTrain and calls each Practise component's
                // Start directly to rerun its setup.
                trainingPanel.transform.GetChild(0).GetChild(i).GetChild(j).GetComponent<Practise>().Start();
            }
        }
    }

    public void InitChat()
    {
        // The three chat setups run while the panel is still active; it is hidden only afterwards.
        ChatPress();
        ChatToClub();
        ChatToInternational();
        chatPanel.gameObject.SetActive(false);
    }
    #region Tactic Just Unlocked

    IEnumerator AnimateNewTacticCo()
    {

        // Plays the close animation on the card container and waits a quarter second before
        // deciding whether another tactic follows.
        justUnlockTacticsPanel.transform.GetChild(3).gameObject.GetComponent<Animator>().Play("CloseNewTactic");
        yield return new WaitForSeconds(0.25f);
        // With the queue empty, the panel is simply hidden and nothing further plays.
        if (lsTacticsJustUnlock.Count == 0)
        {
            Debug.Log("?");
            justUnlockTacticsPanel.gameObject.SetActive(false);

            yield break;
        }
        justUnlockTacticsPanel.transform.GetChild(3).gameObject.transform.GetChild(5).GetComponent<TacticCard>().index = lsTacticsJustUnlock.First.Value;
        Debug.Log(lsTacticsJustUnlock.First.Value + " + ?");
        // Marking the tactic as shown keeps CheckForJustUnlockedTactic from queueing it again
        // later.
        GameManager.instance.gameData.showedNewTactics[lsTacticsJustUnlock.First.Value] = true;
        justUnlockTacticsPanel.transform.GetChild(3).gameObject.transform.GetChild(5).GetComponent<TacticCard>().type = 10;
        justUnlockTacticsPanel.transform.GetChild(3).gameObject.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();

        justUnlockTacticsPanel.transform.GetChild(3).gameObject.GetComponent<Animator>().Play("NewTactic");
        yield return new WaitForSeconds(0.25f);
        // The head is removed only after the second wait, so a second call started within that
        // quarter second reads the same entry.
        lsTacticsJustUnlock.RemoveFirst();

    }
    public void NextTacticUnlock()
    {
        // Each call advances the queue by at most one tactic.
        StartCoroutine(AnimateNewTacticCo());
    }
    public void CheckForJustUnlockedTactic()
    {
        // The queue is rebuilt from scratch each time, holding in ascending order the indexes
        // flagged as just unlocked but not yet shown. showedNewTactics must be at least as long as
        // justUnlockTactics.
        lsTacticsJustUnlock = new LinkedList<int>();
        for (int i = 0; i < GameManager.instance.gameData.justUnlockTactics.Length; i++)

        {
            if (GameManager.instance.gameData.justUnlockTactics[i] && !GameManager.instance.gameData.showedNewTactics[i])
            {
                lsTacticsJustUnlock.AddLast(i);

            }
        }
        if (lsTacticsJustUnlock.Count > 0)
        {
            // The first tactic opens at once without the closing animation, is marked shown and is
            // dequeued; later ones go through NextTacticUnlock.
            justUnlockTacticsPanel.gameObject.SetActive(true);
            justUnlockTacticsPanel.transform.GetChild(3).gameObject.transform.GetChild(5).GetComponent<TacticCard>().index = lsTacticsJustUnlock.First.Value;
            GameManager.instance.gameData.showedNewTactics[lsTacticsJustUnlock.First.Value] = true;
            justUnlockTacticsPanel.transform.GetChild(3).gameObject.transform.GetChild(5).GetComponent<TacticCard>().type = 10;
            justUnlockTacticsPanel.transform.GetChild(3).gameObject.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();

            justUnlockTacticsPanel.transform.GetChild(3).gameObject.GetComponent<Animator>().Play("NewTactic");
            lsTacticsJustUnlock.RemoveFirst();
        }

    }
    #endregion
    #region World Tour
    public void MoveScoreBoardTournament()
    {
    }
    public string RankOfRank(int r)
    {
        // A null rank array gives an empty string.
        if (GameManager.instance.gameData.rankInTournament == null)
            return "";
        // Only the first half of the array is searched, using integer division. With length 8, a
        // match at index 2 returns " (3)". A value found only in the second half gives an empty
        // string, and with length 7 indexes 0 to 2 are checked.
        for (int i = 0; i < GameManager.instance.gameData.rankInTournament.Length / 2; i++)
        {
            if (GameManager.instance.gameData.rankInTournament[i] == r)
            {
                return " (" + (i + 1).ToString() + ")";
            }
        }
        return "";
    }
    public int rankInTournament(int r, int[] a)
    {
        // Returns the 1-based position of the first match, or 0 when absent; for a = {7, 3, 9} and
        // r = 9 it returns 3.
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] == r)
                return i + 1;
        }
        return 0;
    }



    public int rankInTournament(int r)
    {
        // Unlike RankOfRank, this overload searches the full length of the saved array and does
        // not check it for null first.
        for (int i = 0; i < GameManager.instance.gameData.rankInTournament.Length; i++)
        {
            if (GameManager.instance.gameData.rankInTournament[i] == r)
                return i + 1;
        }
        return 0;
    }
    #endregion
}
