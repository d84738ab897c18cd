/*
 * Drives one tournament card. Start fills the card's texts, icons and lock state from its
 * inspector fields. SetupTournament either reopens the running tournament or fills the shared
 * detail panel on EventController with this tournament's data. The card's own sibling index and
 * its parent's sibling index select the previous winner entry. Start must run first, because
 * SetupTournament reads the required rank and the round that Start sets. When rank and cash meet
 * the requirements, a new Tournament is stored in game data.
 */
using UnityEngine;
using UnityEngine.UI;
public class TournamentEventDetail : MonoBehaviour {
    public string name;
    public string city;
    public string country;
    public TournamentType tournamentType;
    public int round;
    public MatchFormat format;
    public Surface tournamentSurface;
    public int llRequiredRank;
    public int entryFee;
    private Sprite image;
    private int indexTournament;
    public Text prizeTxt;
    public Text cityTxt;
    public Text entryFeeTxt;
    public Text roundTxt;
    public Text formatTxt;
    public Text surfaceTxt;
    public Text requiredTxt;
    public Text nameTxt;
    public Image iconSurface;
    public Image lockIcon;
    public Image iconTour;
    public Image stars;
    public Image typeTour;
    public void SetupTournament() {
        SoundController.instance.PlayPos();
        // A round above zero means a tournament is already under way, so its panel is shown and no
        // new tournament is set up.
        if (GameManager.instance.gameData.currentRoundTournament > 0) {
            EventController.instance.inTournamentPanel.gameObject.SetActive(true);
            EventController.instance.UpdateScoreboardTournamentPanel();
        }
        else {
            // The parent index and the card's own index are the two indices into previousWinner;
            // they are also saved in tournamentIconInfo together with the type.
            int indexOfPreviousWinner = transform.parent.GetSiblingIndex();

            int indexI = transform.GetSiblingIndex();
            GameManager.instance.gameData.tournamentIconInfo = new TournamentIcon(indexOfPreviousWinner, indexI, tournamentType);
            EventController.instance.DetailTournament.transform.parent.gameObject.SetActive(true);
            // Queues GameManager's DeactiveInfoTournament at the end of its actions list once the
            // detail panel has been opened.
            GameManager.instance.actions.AddLast(GameManager.instance.DeactiveInfoTournament);
            // The star sprite is loaded from Resources by name, using the type's int value plus
            // one as a string, so value 0 loads "1".
            EventController.instance.spriteStarPanelTournamentClick.sprite = Resources.Load<Sprite>((int)tournamentType + 1 + "");
            EventController.instance.iconTournamentPanelTournamentClick.sprite = iconTour.sprite;
            if (GameManager.instance.gameData.isMale) {
                EventController.instance.iconTournamentTypePanelTournamentClick.sprite = EventController3.instance.mtp;
            }
            else {
                EventController.instance.iconTournamentTypePanelTournamentClick.sprite = EventController3.instance.wtp;
            }
            EventController.instance.cityCountryTxtPanelTournamentClick.text = city + ", " + country;
            EventController.instance.nameTournamentTxtPanelTournamentClick.text = name;
            EventController.instance.previousWinnerTxtPanelTournamentClick.text = EventController.instance.FormatName(GameManager.instance.gameData.players[GameManager.instance.gameData.previousWinner[indexOfPreviousWinner][indexI]].name);
            EventController.instance.requiredRankTxtPanelTournamentClick.text = "#" + llRequiredRank.ToString();
            EventController.instance.surfaceTxtPanelTournamentClick.text = tournamentSurface.ToString();
            EventController.instance.totalRoundPanelTournamentClick.text = round.ToString();
            EventController.instance.formatTxtPanelTournamentClick.text = EventController.instance.FormatMatchInString(format);
            EventController.instance.prizeWinnerPanelTournamentClick.text = "Cup, " + EventController.instance.EvaluatePointAward(tournamentType, round, true).ToString() + "pts, ";
            EventController.instance.prizeWinnerPanelTournamentClick.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = EventController.instance.MoneyReward(tournamentType, round, true).ToString();
            EventController.instance.spriteCountryPreviousWinnerPanelTournamentClick.GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)GameManager.instance.gameData.players[GameManager.instance.gameData.previousWinner[indexOfPreviousWinner][indexI]].country];
            // Rank numbers count down, so a larger myRank is worse: with a required rank of 300,
            // rank 350 fails and rank 250 passes. Failing on rank or cash shows the panel's
            // second-to-last child and hides the last one; passing does the opposite.
            if (llRequiredRank < GameManager.instance.gameData.myRank || GameManager.instance.gameData.cash < entryFee) {
                EventController.instance.DetailTournament.transform.GetChild(EventController.instance.DetailTournament.transform.childCount - 1).gameObject.SetActive(false);
                EventController.instance.DetailTournament.transform.GetChild(EventController.instance.DetailTournament.transform.childCount - 2).gameObject.SetActive(true);
            }
            else {
                EventController.instance.DetailTournament.transform.GetChild(EventController.instance.DetailTournament.transform.childCount - 1).gameObject.SetActive(true);
                EventController.instance.DetailTournament.transform.GetChild(EventController.instance.DetailTournament.transform.childCount - 2).gameObject.SetActive(false);
                // Only this branch stores the Tournament, so an ineligible card leaves any earlier
                // stored tournament in place.
                GameManager.instance.gameData.tournament = new Tournament(name, city, country, tournamentType, tournamentSurface, round, format);
                GameManager.instance.gameData.tournamentIconInfo = new TournamentIcon(indexOfPreviousWinner, indexI, tournamentType);
            }
        }
    }
    public string ForMatOfFormat(MatchFormat fm) {
        // Formats other than these three give an empty string.
        if (fm == MatchFormat.BestOf3)
            return "Best of 3";
        else if (fm == MatchFormat.BestOf5)
            return "Best of 5";
        else if (fm == MatchFormat.BestOf7)
            return "Best of 7";
        return "";
    }
    public void Start() {
        llRequiredRank = RequiredRank(tournamentType);
        // Grandparent index times 25 plus parent index; for example, indices 2 and 3 give 53.
        indexTournament = transform.parent.parent.GetSiblingIndex() * 25 + transform.parent.GetSiblingIndex();
        // In season 1 the two lowest tiers are cut to three rounds before any prize or label is
        // computed from round.
        if (tournamentType == TournamentType.Rookie || tournamentType == TournamentType.Contender) {
            if (GameManager.instance.gameData.season == 1) {
                this.round = 3;
            }
        }
        prizeTxt.text = "Prize: " + EventController.instance.MoneyReward(tournamentType, round, true).ToString();
        // Integer division gives 100 for each whole 500 of prize: a prize of 1,250 gives 1250 /
        // 500 = 2, times 100 = 200, with a floor of 100.
        this.entryFee = (EventController.instance.MoneyReward(tournamentType, round, true) / 500) * 100;
        if (entryFee < 100)
            entryFee = 100;
        entryFee = 0;
        nameTxt.text = name;
        entryFeeTxt.text = "Entry fee:  " + entryFee.ToString();
        roundTxt.text = "Round: " + this.round.ToString();
        formatTxt.text = ForMatOfFormat(format);
        surfaceTxt.text = "Surface: " + tournamentSurface.ToString();
        this.stars.sprite = Resources.Load<Sprite>((int)tournamentType + 1 + "");
        cityTxt.text = city.ToString() + ", " + country.ToString();
        requiredTxt.text = "World rank " + llRequiredRank.ToString() + " required";
        // The lock state is set in a coroutine because the player's rank may not be known yet when
        // Start runs.
        StartCoroutine(UpdateUnlockedTournamentCR());
        // Child 18 of the card holds the surface icon; a surface outside these four leaves its
        // sprite unchanged.
        if (tournamentSurface == Surface.Clay) {
            transform.GetChild(18).GetComponent<Image>().sprite = EventController.instance.iconClay;
        }
        if (tournamentSurface == Surface.Hard) {
            transform.GetChild(18).GetComponent<Image>().sprite = EventController.instance.iconHard;
        }
        if (tournamentSurface == Surface.Grass) {
            transform.GetChild(18).GetComponent<Image>().sprite = EventController.instance.iconGrass;
        }
        if (tournamentSurface == Surface.Indoor) {
            transform.GetChild(18).GetComponent<Image>().sprite = EventController.instance.iconIndoor;
        }
        GetComponent<Button>().enabled = true;
    }
    /// <summary>
    /// Smaller numbers are stricter. A type not listed returns 0, which no positive rank meets, so
    /// such a card stays locked.
    /// </summary>
    public int RequiredRank(TournamentType t) {
        if (t == TournamentType.Rookie)
            return 1000;
        else if (t == TournamentType.Contender)
            return 850;
        else if (t == TournamentType.ATP100)
            return 600;
        else if (t == TournamentType.ATP250)
            return 300;
        else if (t == TournamentType.ATP500)
            return 250;
        else if (t == TournamentType.ATP1000)
            return 200;
        else if (t == TournamentType.GrandSlam)
            return 128;
        else if (t == TournamentType.ATPFinals) return 8;
        return 0;
    }
    System.Collections.IEnumerator UpdateUnlockedTournamentCR() {
        while (GameManager.instance.gameData.myRank == -1) yield return null;
        // A rank number above the requirement locks the card and shows the requirement text; for
        // example, rank 900 unlocks Rookie (1000) but locks Contender (850).
        if (GameManager.instance.gameData.myRank > llRequiredRank) {
            lockIcon.gameObject.SetActive(true);
            requiredTxt.gameObject.SetActive(true);
        }
        else {
            lockIcon.gameObject.SetActive(false);
            requiredTxt.gameObject.SetActive(false);
        }
    }
}
