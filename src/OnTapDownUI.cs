/*
 * Handles pointer-down on a UI element and routes each tap to an action chosen by the `on` mode,
 * mostly through GameManager, EventController2 and SoundController singletons. In RewardTournament
 * mode it runs a reward-bag reveal: each tap on the open bag makes BagAnimation pop the front of
 * EventController.instance.rewardLs, show it, and stack it onto tmpRWLS. Once rewardLs is empty,
 * the next tap runs Deactive, which closes the bag and fills the bottomRewardTournament summary
 * from tmpRWLS and tacticsCount. The isPlaying flag blocks taps for one second during each reveal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OnTapDownUI : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Selects which branch of OnPointerDown runs; Deactive also does nothing unless it is
    /// RewardTournament.
    /// </summary>
    public TouchDownOn on;
    /// <summary>
    /// True for the second BagAnimation waits after showing a reward; taps in that window are
    /// ignored.
    /// </summary>
    public bool isPlaying;
    /// <summary>
    /// Counts Tactic rewards revealed by BagAnimation; Deactive uses it both to pick the summary
    /// layout (child tacticsCount - 1) and as the number of tactic slots to fill.
    /// </summary>
    public int tacticsCount;
    /// <summary>
    /// Revealed rewards, newest first because BagAnimation adds with AddFirst; Deactive removes the
    /// Tactic entries it places. Must be non-null before the first reveal.
    /// </summary>
    public LinkedList<Reward> tmpRWLS;

    IEnumerator Deactive()
    {
        if(on == TouchDownOn.RewardTournament)
        {
            EventController.instance.rotateBgReward.gameObject.SetActive(false);
            EventController.instance.tournamentRewardTxtBg.gameObject.SetActive(false);
            transform.GetComponent<Animator>().Play("Close");
            // Gives the Close animation half a second to play before the bag content is hidden.
            yield return new WaitForSeconds(0.5f);
            transform.GetChild(0).gameObject.SetActive(false);
            // All three tactic layouts are hidden first so that only the one matching tacticsCount
            // is left visible.
            EventController.instance.bottomRewardTournament.transform.GetChild(0).gameObject.SetActive(false);
            EventController.instance.bottomRewardTournament.transform.GetChild(1).gameObject.SetActive(false);
            EventController.instance.bottomRewardTournament.transform.GetChild(2).gameObject.SetActive(false);
            EventController.instance.bottomRewardTournament.gameObject.SetActive(true);
            // Index of the next tactic slot inside the chosen layout.
            int a = 0;
            if (tacticsCount > 0)
            {
                // Example: with tacticsCount 2, child 1 is shown and its slots 0 and 1 are filled
                // below.
                EventController.instance.bottomRewardTournament.transform.GetChild(tacticsCount - 1).gameObject.SetActive(true);
            }
            // Each pass takes the first remaining Tactic in tmpRWLS; because the list is newest
            // first, opening tactic A then B puts B in slot 0 and A in slot 1.
            for (int i = 1; i <= tacticsCount; i++)
            {
                foreach(Reward rw in tmpRWLS)
                {
                    if(rw.type == RewardType.Tactic)
                    {
                        GameObject g = EventController.instance.bottomRewardTournament.transform.GetChild(tacticsCount - 1).GetChild(a).gameObject;
                        g.transform.GetChild(1).GetComponent<Text>().text = "x" + rw.amount;
                        g.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetChild(5).gameObject.transform.GetChild(5).GetComponent<TacticCard>().type = 10;
                        g.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetChild(5).gameObject.transform.GetChild(5).GetComponent<TacticCard>().index = rw.index;
                        g.transform.GetChild(0).gameObject.transform.GetChild(5).gameObject.transform.GetChild(5).gameObject.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();
                        // Removing the entry keeps the next pass from finding it again; the break
                        // right after leaves the foreach before its enumerator touches the changed
                        // list.
                        tmpRWLS.Remove(rw);
                        a++;
                        break;
                    }
                }
            }
            // Each matching reward overwrites its text, so with two Cash entries the one nearer
            // the end of tmpRWLS, the earliest opened, is what shows.
            foreach (Reward rw in tmpRWLS)
            {
                if(rw.type == RewardType.Cash)
                {
                    EventController.instance.bottomRewardTournament.transform.GetChild(3).GetComponent<Text>().text = "x" + rw.amount;
                    continue;
                }
                if (rw.type == RewardType.Gold)
                {
                    EventController.instance.bottomRewardTournament.transform.GetChild(4).GetComponent<Text>().text = "x" + rw.amount;
                    continue;
                }
                if (rw.type == RewardType.Energy)
                {
                    EventController.instance.bottomRewardTournament.transform.GetChild(5).GetComponent<Text>().text = "x" + rw.amount;
                    continue;
                }
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(on == TouchDownOn.RewardTournament)
        {
            // An empty queue means every reward has been revealed, so this tap closes the bag.
            if(EventController.instance.rewardLs.Count == 0)
            {
                StartCoroutine(Deactive());
            }
            else
            {
                // Child 0 is the open bag; while it is hidden, the first tap only shows it and
                // hides child 6, without revealing a reward.
                if (transform.GetChild(0).gameObject.activeInHierarchy)
                {
                    if (isPlaying)
                    {
                        // Keeps rewards from being popped faster than they are shown, and skips
                        // the tap sound.
                        return;
                    }
                    StartCoroutine(BagAnimation());
                }
                else 
                {
                    transform.GetChild(0).gameObject.SetActive(true);
                    transform.GetChild(6).gameObject.SetActive(false);
                }              
            }
        }
        if (on == TouchDownOn.Block)
        {
            GameManager.instance.ShowBlockPlayerPress();
        }
        // None hides this object and returns early, so no sound is played for it.
        if (on == TouchDownOn.None)
        {
            transform.gameObject.SetActive(false);
            return;
        }
        if (on == TouchDownOn.ListBo)
        {
            GameManager.instance.ShowListBlockPlayers();
        }
        if (on == TouchDownOn.ChatRoom)
        {
            EventController2.instance.ChooseRoomPress();
        }
        if (on == TouchDownOn.ViewProfile)
        {
            GameManager.instance.ShowInfoPlayer();
        }
        if(on == TouchDownOn.CoLeader)
        {
            GameManager.instance.SetRole(RoleClub.CoLeader);
            GameManager.instance.SendSystemMessage(GameManager.instance.gameData.myNickName + " has set " + GameManager.instance.tmpPlayerInfo.name + "'s role to Co-Leader");
        }
        if(on == TouchDownOn.Elder)
        {
            GameManager.instance.SetRole(RoleClub.Elder);
            GameManager.instance.SendSystemMessage(GameManager.instance.gameData.myNickName + " has set " + GameManager.instance.tmpPlayerInfo.name + "'s role to Elder");
        }
        if (on == TouchDownOn.Member)
        {
            GameManager.instance.SetRole(RoleClub.Member);
            GameManager.instance.SendSystemMessage(GameManager.instance.gameData.myNickName + " has set " + GameManager.instance.tmpPlayerInfo.name + "'s role to Member");
        }
        if(on == TouchDownOn.CalenderllTour)
        {
            GameManager.instance.CalenderPress();
        }
        if (on == TouchDownOn.RankingEvolutionllTour)
        {
            GameManager.instance.ShowGraphRank();
        }
        if (on == TouchDownOn.StatisticllTour)
        {
            EventController2.instance.UpdateCareerStatistics();
        }
        if (on == TouchDownOn.FAQllTour)
        {
            EventController2.instance.FaqProTourPress();
        }
        if (on == TouchDownOn.RankingEvolutionPvp)
        {
            GameManager.instance.ShowGraphRankMultiplayer();
        }
        if (on == TouchDownOn.HistoryPvp)
        {
            EventController2.instance.ShowHistoryPvp();
        }
        if (on == TouchDownOn.StatisticPvp)
        {
            EventController2.instance.UpdateAreneStatistics();
        }
        if (on == TouchDownOn.FriendPvp)
        {
            EventController2.instance.ShowFriends();
        }

        if (on == TouchDownOn.RefreshPvp)
        {
            EventController2.instance.RefreshPvp();
        }
        if (on == TouchDownOn.FAQPvp)
        {
            EventController2.instance.FaqArenaPress();
        }
        // The four match-type modes map to indices 0 to 3 passed to PressTypeMultiplayer.
        if (on == TouchDownOn.vs11)
        {
            EventController2.instance.PressTypeMultiplayer(0);
        }
        if (on == TouchDownOn.vs22)
        {
            EventController2.instance.PressTypeMultiplayer(1);
        }
        if (on == TouchDownOn.tournamentSingle)
        {
            EventController2.instance.PressTypeMultiplayer(2);
        }
        if (on == TouchDownOn.tournamentDouble)
        {
            EventController2.instance.PressTypeMultiplayer(3);
        }
        // Reached by every mode except None and an ignored bag tap.
        SoundController.instance.PlayPos();
    }

    /// <summary>
    /// Reveals one reward; OnPointerDown only starts it when rewardLs is non-empty, since First
    /// would be null otherwise.
    /// </summary>
    IEnumerator BagAnimation()
    {
        isPlaying = true;
        transform.GetChild(1).GetComponent<Animator>().Play("ClickOnBag");
        // All four reward displays are hidden so only the one matching the current reward's type
        // is shown.
        transform.GetChild(2).gameObject.SetActive(false);
        transform.GetChild(3).gameObject.SetActive(false);
        transform.GetChild(4).gameObject.SetActive(false);
        transform.GetChild(5).gameObject.SetActive(false);
        if(EventController.instance.rewardLs.First.Value.type == RewardType.Cash)
        {
            transform.GetChild(4).gameObject.SetActive(true);
            transform.GetChild(4).GetChild(1).GetComponent<Text>().text = "x" + EventController.instance.rewardLs.First.Value.amount;
        }
        if (EventController.instance.rewardLs.First.Value.type == RewardType.Energy)
        {
            transform.GetChild(3).gameObject.SetActive(true);
            transform.GetChild(3).GetChild(1).GetComponent<Text>().text = "x" + EventController.instance.rewardLs.First.Value.amount;
        }
        if (EventController.instance.rewardLs.First.Value.type == RewardType.Gold)
        {
            transform.GetChild(2).gameObject.SetActive(true);
            transform.GetChild(2).GetChild(1).GetComponent<Text>().text = "x" + EventController.instance.rewardLs.First.Value.amount;
        }
        if(EventController.instance.rewardLs.First.Value.type == RewardType.Tactic)
        {
            // Counted here so Deactive knows how many tactic slots to fill.
            tacticsCount++;
            transform.GetChild(5).gameObject.SetActive(true);
            transform.GetChild(5).GetChild(1).GetComponent<Text>().text = "x" + EventController.instance.rewardLs.First.Value.amount;
            // The TacticCard gets a fixed type and the reward's index, then GetAvatar refreshes
            // its picture.
            transform.GetChild(5).GetChild(0).gameObject.transform.GetChild(5).GetComponent<TacticCard>().type = 10;
            transform.GetChild(5).GetChild(0).gameObject.transform.GetChild(5).GetComponent<TacticCard>().index = EventController.instance.rewardLs.First.Value.index;
            transform.GetChild(5).GetChild(0).gameObject.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();
        }
        // The reward moves from the shared queue to the front of tmpRWLS; Deactive relies on this
        // newest-first order when assigning tactic slots.
        tmpRWLS.AddFirst(EventController.instance.rewardLs.First.Value);
        EventController.instance.rewardLs.RemoveFirst();
        // isPlaying stays true for this second, blocking further bag taps.
        yield return new WaitForSeconds(1);
        isPlaying = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
