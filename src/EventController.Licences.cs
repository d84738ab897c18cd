/*
 * Runs the player-licence form and a few menu widgets for EventController. PopupGetLicences copies
 * the saved profile into the tmp fields and opens the panel. The Press handlers and the per-frame
 * checks in Update then fill those tmp fields and tick or flag each row. GetMyLicence, called
 * directly or through GetMyLicenseByGold, validates every field, copies the values into gameData
 * and refreshes club, avatar, country and cloud state. isGetLicences gates this flow: opening sets
 * it and only a successful submit clears it. The rest formats player names, draws mission progress
 * bars, and in Update handles chat paging, match-request cleanup, the frame-rate readout and
 * tactic-card dragging.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Firebase.Database;
using UnityEngine.Purchasing;
using System.Linq;
using System;
using Random = UnityEngine.Random;
using TMPro;

public partial class EventController : MonoBehaviour {

    /// <summary>
    /// Refreshes five mission widgets that share one child layout: child 0 is a bar scaled on x by
    /// the win ratio, child 1 is the "wins/matches" label, and children 3 and 4 show only once the
    /// mission is complete. Both markers are hidden first, so a reset or lowered count turns them
    /// off again. Example: 3 wins of 5 gives "3/5" and an x scale of 0.6; 7 of 5 gives "7/5", a
    /// scale capped at 1 and the markers on.
    /// </summary>
    public void UpdateMissionMenu() {
        GameObject go = TopBarBottomButtons.transform.GetChild(0).gameObject;

        go.transform.GetChild(3).gameObject.SetActive(false);
        go.transform.GetChild(4).gameObject.SetActive(false);
        go.transform.GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.missionllTour.currentWin + "/" + GameManager.instance.gameData.missionllTour.numberMatches;

        // The 1f forces float division; without it 3/5 would be integer 0 and the bar would stay
        // empty until complete. Mathf.Min stops the bar growing past full when wins exceed the
        // target.
        go.transform.GetChild(0).localScale = new Vector3(Mathf.Min(GameManager.instance.gameData.missionllTour.currentWin * 1f / GameManager.instance.gameData.missionllTour.numberMatches, 1), 1, 1);
        // With numberMatches at zero this holds for any non-negative win count, so the markers
        // show.
        if (GameManager.instance.gameData.missionllTour.currentWin >= GameManager.instance.gameData.missionllTour.numberMatches) {
            go.transform.GetChild(3).gameObject.SetActive(true);
            go.transform.GetChild(4).gameObject.SetActive(true);
        }

        go = TopBarBottomButtons.transform.GetChild(1).gameObject;

        go.transform.GetChild(3).gameObject.SetActive(false);
        go.transform.GetChild(4).gameObject.SetActive(false);
        go.transform.GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.missionPvP.currentWin + "/" + GameManager.instance.gameData.missionPvP.numberMatches;

        go.transform.GetChild(0).localScale = new Vector3(Mathf.Min(GameManager.instance.gameData.missionPvP.currentWin * 1f / GameManager.instance.gameData.missionPvP.numberMatches, 1), 1, 1);
        if (GameManager.instance.gameData.missionPvP.currentWin >= GameManager.instance.gameData.missionPvP.numberMatches) {
            go.transform.GetChild(3).gameObject.SetActive(true);
            go.transform.GetChild(4).gameObject.SetActive(true);
        }

        go = TopBarBottomButtons.transform.GetChild(2).gameObject;

        go.transform.GetChild(3).gameObject.SetActive(false);
        go.transform.GetChild(4).gameObject.SetActive(false);
        go.transform.GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.missionClubWar.currentWin + "/" + GameManager.instance.gameData.missionClubWar.numberMatches;

        go.transform.GetChild(0).localScale = new Vector3(Mathf.Min(GameManager.instance.gameData.missionClubWar.currentWin * 1f / GameManager.instance.gameData.missionClubWar.numberMatches, 1), 1, 1);
        if (GameManager.instance.gameData.missionClubWar.currentWin >= GameManager.instance.gameData.missionClubWar.numberMatches) {
            go.transform.GetChild(3).gameObject.SetActive(true);
            go.transform.GetChild(4).gameObject.SetActive(true);
        }

        // The club war mission is drawn a second time in the clubs cup panel, from the same data
        // as the top-bar widget above.
        go = GameManager.instance.clubsCupPanel.transform.GetChild(3).GetChild(0).gameObject;

        go.transform.GetChild(3).gameObject.SetActive(false);
        go.transform.GetChild(4).gameObject.SetActive(false);
        go.transform.GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.missionClubWar.currentWin + "/" + GameManager.instance.gameData.missionClubWar.numberMatches;

        go.transform.GetChild(0).localScale = new Vector3(Mathf.Min(GameManager.instance.gameData.missionClubWar.currentWin * 1f / GameManager.instance.gameData.missionClubWar.numberMatches, 1), 1, 1);
        if (GameManager.instance.gameData.missionClubWar.currentWin >= GameManager.instance.gameData.missionClubWar.numberMatches) {
            go.transform.GetChild(3).gameObject.SetActive(true);
            go.transform.GetChild(4).gameObject.SetActive(true);
        }

        go = TopBarBottomButtons.transform.GetChild(3).gameObject;

        go.transform.GetChild(3).gameObject.SetActive(false);
        go.transform.GetChild(4).gameObject.SetActive(false);
        go.transform.GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.missionLegendCoach.currentWin + "/" + GameManager.instance.gameData.missionLegendCoach.numberMatches;

        go.transform.GetChild(0).localScale = new Vector3(Mathf.Min(GameManager.instance.gameData.missionLegendCoach.currentWin * 1f / GameManager.instance.gameData.missionLegendCoach.numberMatches, 1), 1, 1);
        if (GameManager.instance.gameData.missionLegendCoach.currentWin >= GameManager.instance.gameData.missionLegendCoach.numberMatches) {
            go.transform.GetChild(3).gameObject.SetActive(true);
            go.transform.GetChild(4).gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Builds an upper-case three-character code from the last name. Short names are padded with
    /// spaces so indexing 0 to 2 cannot run past the end: "Li" becomes "LI " and "Smith" becomes
    /// "SMI". Only ASCII a to z are raised, by subtracting 32 (the gap from 'a' to 'A'); digits,
    /// spaces and accented letters pass through unchanged.
    /// </summary>
    public string FormatShortName(Name tmp) {
        string lastName = tmp.lastName;
        while (lastName.Length < 3) {
            lastName += " ";
        }
        string shortName = lastName[0].ToString() + lastName[1].ToString() + lastName[2].ToString();
        string res = "";
        for (int i = 0; i < shortName.Length; i++) {
            if (shortName[i] >= 'a' && shortName[i] <= 'z') {
                res += ((char)(shortName[i] - 32));
            }
            else {
                res += shortName[i];
            }
        }
        return res;
    }

    /// <summary>
    /// Same code as the Name overload but taken from a raw string; padding reassigns only the local
    /// parameter, so the caller's string is untouched. "ab" gives "AB ".
    /// </summary>
    public string FormatShortName(string tmp) {
        while (tmp.Length < 3) {
            tmp += " ";
        }
        string shortName = tmp[0].ToString() + tmp[1].ToString() + tmp[2].ToString();
        string res = "";
        for (int i = 0; i < shortName.Length; i++) {
            if (shortName[i] >= 'a' && shortName[i] <= 'z') {
                res += ((char)(shortName[i] - 32));
            }
            else {
                res += shortName[i];
            }
        }
        return res;
    }

    public string FormatNameFullName(Name tmp) {
        return tmp.firstName + " " + tmp.lastName;
    }

    /// <summary>
    /// Returns the characters after the last space, scanning backwards and prepending each one.
    /// "van Dijk" gives "Dijk", a string with no space comes back whole, and one ending in a space
    /// gives "".
    /// </summary>
    string GetLastString(string s) {
        string lastString = "";
        for (int i = s.Length - 1; i >= 0; i--) {
            if (s[i] == ' ') {
                break;
            }
            lastString = s[i] + lastString;
        }
        return lastString;
    }

    /// <summary>
    /// Initial plus last word: first name "John" and last name "van Dijk" give "J. Dijk". An empty
    /// first name makes the [0] index throw.
    /// </summary>
    public string FormatName(Name tmp) {
        return tmp.firstName[0].ToString() + ". " + GetLastString(tmp.lastName);
    }


    /// <summary>
    /// Unlike FormatName, keeps the whole last name and puts no space after the dot: "J.van Dijk".
    /// </summary>
    public string FormatName2(Name tmp) {
        return tmp.firstName[0].ToString() + "." + tmp.lastName;
    }

    /// <summary>
    /// Gender toggle for row 6 of the licence panel; ignored unless the form is open. Both option
    /// images are whitened before the chosen one is tinted, so only one stays highlighted. 0 picks
    /// the first option (Male) and any other value picks Female. Choosing also swaps the row from
    /// its error mark (child 4) to its ok mark (child 3) before any submit.
    /// </summary>
    public void GenrePress(int i) {
        if (isGetLicences) {
            getLicencesPanel.transform.GetChild(6).GetChild(1).GetComponent<Image>().color = Color.white;
            getLicencesPanel.transform.GetChild(6).GetChild(2).GetComponent<Image>().color = Color.white;
            if (i == 0) {
                Color tmpColor;
                // The literal is a valid hex colour, so tmpColor is the green tint even though the
                // parse result is ignored.
                ColorUtility.TryParseHtmlString("#84FF00", out tmpColor);
                getLicencesPanel.transform.GetChild(6).GetChild(1).GetComponent<Image>().color = tmpColor;
                tmpGenre = SexType.Male;
            }
            else {
                Color tmpColor;
                ColorUtility.TryParseHtmlString("#84FF00", out tmpColor);
                getLicencesPanel.transform.GetChild(6).GetChild(2).GetComponent<Image>().color = tmpColor;
                tmpGenre = SexType.Female;
            }
            getLicencesPanel.transform.GetChild(6).GetChild(3).gameObject.SetActive(true);
            getLicencesPanel.transform.GetChild(6).GetChild(4).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Main-hand toggle for row 3, same pattern as GenrePress: 0 is Left and anything else is
    /// Right.
    /// </summary>
    public void MainHandPress(int i) {
        if (isGetLicences) {
            getLicencesPanel.transform.GetChild(3).GetChild(1).GetComponent<Image>().color = Color.white;
            getLicencesPanel.transform.GetChild(3).GetChild(2).GetComponent<Image>().color = Color.white;
            if (i == 0) {
                Color tmpColor;
                ColorUtility.TryParseHtmlString("#84FF00", out tmpColor);
                getLicencesPanel.transform.GetChild(3).GetChild(1).GetComponent<Image>().color = tmpColor;
                tmpMainHand = MainHand.Left;
            }
            else {
                Color tmpColor;
                ColorUtility.TryParseHtmlString("#84FF00", out tmpColor);
                getLicencesPanel.transform.GetChild(3).GetChild(2).GetComponent<Image>().color = tmpColor;
                tmpMainHand = MainHand.Right;
            }
            getLicencesPanel.transform.GetChild(3).GetChild(3).gameObject.SetActive(true);
            getLicencesPanel.transform.GetChild(3).GetChild(4).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Playing-style toggle for row 4, same pattern: 0 is Defender and anything else is Attacker.
    /// </summary>
    public void PlayingStylePress(int i) {
        if (isGetLicences) {
            getLicencesPanel.transform.GetChild(4).GetChild(1).GetComponent<Image>().color = Color.white;
            getLicencesPanel.transform.GetChild(4).GetChild(2).GetComponent<Image>().color = Color.white;
            if (i == 0) {
                Color tmpColor;
                ColorUtility.TryParseHtmlString("#84FF00", out tmpColor);
                getLicencesPanel.transform.GetChild(4).GetChild(1).GetComponent<Image>().color = tmpColor;
                tmpPlayingStyle = PlayingStyle.Defender;
            }
            else {
                Color tmpColor;
                ColorUtility.TryParseHtmlString("#84FF00", out tmpColor);
                getLicencesPanel.transform.GetChild(4).GetChild(2).GetComponent<Image>().color = tmpColor;
                tmpPlayingStyle = PlayingStyle.Attacker;
            }
            getLicencesPanel.transform.GetChild(4).GetChild(3).gameObject.SetActive(true);
            getLicencesPanel.transform.GetChild(4).GetChild(4).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Updating costs 150 gold. With less than that, the shop opens and neither gold nor the
    /// licence changes. The gold is taken only when the licence goes through (GetMyLicence clears
    /// isGetLicences then); a refused licence takes nothing.
    /// </summary>
    public void GetMyLicenseByGold() {
        if (GameManager.instance.gameData.gold < 150) {
            OpenShop();
            return;
        }
        // GetMyLicence also lowers remainFreeUpdateLicense on this paid path.
        GetMyLicence();
        if (isGetLicences) {
            return;
        }
        GameManager.instance.gameData.gold -= 150;
        UpdateGoldCash();
    }

    /// <summary>
    /// Submits the licence form. Every field is checked before the early return, so all failing
    /// fields get their error mark at once instead of one at a time. A field fails when a tmp name
    /// is empty (Update empties names outside 3 to 15 characters) or a choice is still None, which
    /// PopupGetLicences sets for hand, style and gender on every opening. The nickname is not
    /// checked here.
    /// </summary>
    public void GetMyLicence() {
        if (isGetLicences) {
            bool check = true;
            if (tmpFirstName == "") {
                getLicencesPanel.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
                getLicencesPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
                check = false;
            }
            else {
                getLicencesPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
                getLicencesPanel.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
            }
            if (tmpLastName == "") {
                getLicencesPanel.transform.GetChild(1).GetChild(4).gameObject.SetActive(true);
                getLicencesPanel.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
                check = false;
            }
            else {
                getLicencesPanel.transform.GetChild(1).GetChild(3).gameObject.SetActive(true);
                getLicencesPanel.transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
            }
            // The country row uses children 5 and 6 as its ok and error marks, instead of 3 and 4.
            if (tmpCountry == Country.None) {
                getLicencesPanel.transform.GetChild(2).GetChild(6).gameObject.SetActive(true);
                getLicencesPanel.transform.GetChild(2).GetChild(5).gameObject.SetActive(false);
                check = false;
            }
            else {
                getLicencesPanel.transform.GetChild(2).GetChild(5).gameObject.SetActive(true);
                getLicencesPanel.transform.GetChild(2).GetChild(6).gameObject.SetActive(false);
            }
            if (tmpMainHand == MainHand.None) {
                getLicencesPanel.transform.GetChild(3).GetChild(3).gameObject.SetActive(false);
                getLicencesPanel.transform.GetChild(3).GetChild(4).gameObject.SetActive(true);
                check = false;
            }
            else {
                getLicencesPanel.transform.GetChild(3).GetChild(3).gameObject.SetActive(true);
                getLicencesPanel.transform.GetChild(3).GetChild(4).gameObject.SetActive(false);
            }

            if (tmpPlayingStyle == PlayingStyle.None) {
                getLicencesPanel.transform.GetChild(4).GetChild(4).gameObject.SetActive(true);
                getLicencesPanel.transform.GetChild(4).GetChild(3).gameObject.SetActive(false);
                check = false;
            }
            else {
                getLicencesPanel.transform.GetChild(4).GetChild(4).gameObject.SetActive(false);
                getLicencesPanel.transform.GetChild(4).GetChild(3).gameObject.SetActive(true);
            }

            if (tmpGenre == SexType.None) {
                getLicencesPanel.transform.GetChild(6).GetChild(4).gameObject.SetActive(true);
                getLicencesPanel.transform.GetChild(6).GetChild(3).gameObject.SetActive(false);
                check = false;
            }
            else {
                getLicencesPanel.transform.GetChild(6).GetChild(4).gameObject.SetActive(false);
                getLicencesPanel.transform.GetChild(6).GetChild(3).gameObject.SetActive(true);
            }

            if (!check) {
                return;
            }
            // Counted on every successful submit, paid or free; PopupGetLicences reads it to
            // choose between the free-count text and the paid button.
            GameManager.instance.gameData.remainFreeUpdateLicense--;
            // Update club
            bool isChangeNickName = false;
            // Compared before the copy below overwrites gameData; after the copy the values would
            // always match and the club would never be updated. Only nickname and country changes
            // reach the club, while a changed first or last name does not.
            if (GameManager.instance.gameData.myNickName != tmpNickName || GameManager.instance.gameData.myCountry != tmpCountry) {
                if (GameManager.instance.gameData.joinedClubs) {
                    isChangeNickName = true;
                }
            }

            GameManager.instance.gameData.myName.firstName = tmpFirstName;
            GameManager.instance.gameData.myName.lastName = tmpLastName;
            GameManager.instance.gameData.myCountry = tmpCountry;
            GameManager.instance.gameData.playingStyle = tmpPlayingStyle;
            GameManager.instance.gameData.mainHand = tmpMainHand;
            GameManager.instance.gameData.myNickName = tmpNickName;

            if (isChangeNickName) {
                // GetMySimpleInfo is called after the copy, so the club receives the new nickname
                // and country.
                GameManager.instance.gameData.club.UpdateInfoMembers(GameManager.instance.gameData.gameID, instance.GetMySimpleInfo());
                GameManager.instance.SaveClub();
            }

            // Gender is compared against the saved flag first, so avatars and tournament sprites
            // are rebuilt only when it actually changes.
            if (GameManager.instance.gameData.isMale != (tmpGenre == SexType.Male)) {
                GameManager.instance.gameData.isMale = tmpGenre == SexType.Male;
                GameManager.instance.UpdateAvatarWorldTour();
                instance.GetSpritesOfTournament();
            }
            // Clearing this ends the form session: the Press handlers and Update's field checks
            // stop, and GetMyLicenseByGold reads it as success.
            isGetLicences = false;
            getLicencesPanel.gameObject.SetActive(false);
            UpdateUIsMenu();
            // previousCountry was captured when the popup opened, so ChangeCountry runs only if
            // the submitted country differs from that snapshot.
            if (tmpCountry != GameManager.instance.previousCountry) {
                GameManager.instance.ChangeCountry();
            }
            GameManager.instance.UpdateHighScore();
            GameManager.instance.UpdateWinning();
            GameManager.instance.SaveOnCloud(true);
            EventController2.instance.SetupllTour();
        }
    }

    /// <summary>
    /// Opens the licence form prefilled from saved data. If free updates remain, the count text
    /// shows (for example "Remaining 2 free to update license") and the paid button hides;
    /// otherwise the paid button shows. Hand, gender and style are reset to None, so they must be
    /// picked again before GetMyLicence accepts the form. Names, nickname and country keep their
    /// saved values. The ok marks are hidden so the rows start unticked.
    /// </summary>
    public void PopupGetLicences() {
        if (GameManager.instance.gameData.remainFreeUpdateLicense > 0) {
            EventController2.instance.remainUpdateLicenseTxt.gameObject.SetActive(true);
            EventController2.instance.remainUpdateLicenseTxt.text = "Remaining " + GameManager.instance.gameData.remainFreeUpdateLicense + " free to update license";
            EventController2.instance.updateLicenseBttn.gameObject.SetActive(false);
        }
        else {
            EventController2.instance.remainUpdateLicenseTxt.gameObject.SetActive(false);
            EventController2.instance.updateLicenseBttn.gameObject.SetActive(true);
        }
        isGetLicences = true;
        // Snapshot that GetMyLicence uses to decide whether ChangeCountry is needed.
        GameManager.instance.previousCountry = GameManager.instance.gameData.myCountry;
        tmpMainHand = MainHand.None;
        tmpGenre = SexType.None;
        tmpPlayingStyle = PlayingStyle.None;
        tmpFirstName = GameManager.instance.gameData.myName.firstName;
        tmpLastName = GameManager.instance.gameData.myName.lastName;
        tmpNickName = GameManager.instance.gameData.myNickName;
        tmpCountry = GameManager.instance.gameData.myCountry;
        SelectCountry.Press2(tmpCountry);
        getLicencesPanel.gameObject.SetActive(true);
        getLicencesPanel.transform.GetChild(0).GetChild(0).GetComponent<InputField>().text = tmpFirstName;
        // The letters-only filter is attached to the first and last name fields; the nickname
        // field gets none.
        getLicencesPanel.transform.GetChild(0).GetChild(0).GetComponent<InputField>().onValidateInput += delegate (string input, int charIndex, char addedChar) { return MyValidate(charIndex, addedChar); };
        getLicencesPanel.transform.GetChild(1).GetChild(0).GetComponent<InputField>().text = tmpLastName;
        getLicencesPanel.transform.GetChild(1).GetChild(0).GetComponent<InputField>().onValidateInput += delegate (string input, int charIndex, char addedChar) { return MyValidate(charIndex, addedChar); };
        getLicencesPanel.transform.GetChild(5).GetChild(0).GetComponent<InputField>().text = tmpNickName;
        getLicencesPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
        getLicencesPanel.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
        // For the country row, child 6 is the error mark, so this hides an error rather than a
        // tick.
        getLicencesPanel.transform.GetChild(2).GetChild(6).gameObject.SetActive(false);
        getLicencesPanel.transform.GetChild(3).GetChild(3).gameObject.SetActive(false);
        getLicencesPanel.transform.GetChild(4).GetChild(3).gameObject.SetActive(false);
        getLicencesPanel.transform.GetChild(6).GetChild(3).gameObject.SetActive(false);
    }

    /// <summary>
    /// Input filter for the name fields, applied to each inserted character. Anything outside A to
    /// Z and a to z, including the symbols between 'Z' and 'a', becomes '\0', which Unity's
    /// InputField treats as rejected. Upper-case letters are lowered, then a character at index 0
    /// is raised again, so typing "jOHN" yields "John". Only the inserted character is adjusted:
    /// typing 'b' at the start of "John" gives "BJohn".
    /// </summary>
    private char MyValidate(int index, char charToValidate) {
        if (charToValidate > 'z' || charToValidate < 'A' || (charToValidate > 'Z' && charToValidate < 'a')) {
            charToValidate = '\0';
        }
        if (charToValidate != '\0' && charToValidate >= 'A' && charToValidate <= 'Z') {
            charToValidate = (char)(charToValidate + 32);
        }
        if (index == 0 && charToValidate != '\0') {
            charToValidate = (char)(charToValidate - 32);
        }
        return charToValidate;
    }

    /// <summary>
    /// Two-second cooldown for club-message paging in Update; while isScrolling is true, no further
    /// page load starts.
    /// </summary>
    IEnumerator ScrollingCo() {
        isScrolling = true;
        yield return new WaitForSeconds(2f);
        isScrolling = false;
    }

    void Update() {
        if (contentClubMessage.activeInHierarchy) {
            // When the club message list reaches anchored y of 20 or less, the next page is
            // requested. The cooldown starts first, so following frames still near that position
            // do not trigger again. The loading text shows for one second, and scroll is advanced
            // before ListMessageClubFinalScroll is called.
            if (!isScrolling && contentClubMessage.transform.GetComponent<RectTransform>().anchoredPosition.y <= 20) {
                StartCoroutine(ScrollingCo());
                EventController3.instance.loadMSG.gameObject.SetActive(true);
                DeactiveObjectAfter(EventController3.instance.loadMSG.gameObject, 1f);
                scroll++;
                ListMessageClubFinalScroll();
            }
        }
        if (contentClubMessage.activeInHierarchy) {
            // Distance = content height minus viewport (grandparent) height minus the last child's
            // height minus the scroll offset; above 150 the update button appears. Example: 1000 −
            // 600 − 100 − 100 = 200, so it shows; at an offset of 200 the result is 100 and it
            // hides.
            if (contentClubMessage.transform.childCount > 0 && contentClubMessage.GetComponent<RectTransform>().rect.height - contentClubMessage.transform.parent.parent.GetComponent<RectTransform>().rect.height - contentClubMessage.transform.GetChild(contentClubMessage.transform.childCount - 1).GetComponent<RectTransform>().rect.height - contentClubMessage.GetComponent<RectTransform>().anchoredPosition.y > 150) {
                EventController3.instance.buttonUpdateMessageClub.gameObject.SetActive(true);
            }
            else {
                EventController3.instance.buttonUpdateMessageClub.gameObject.SetActive(false);
            }
        }

        // Leaving the chat panel cancels a pending friendly or club match request. The flags are
        // cleared right after, so DeleteMatchRequest runs once instead of every frame.
        if (!chatPanel.activeInHierarchy) {
            if (GameManager.instance.iCreatedMatchFriendly || GameManager.instance.isLookingForMatchInClub) {
                GameManager.instance.DeleteMatchRequest();
                GameManager.instance.iCreatedMatchFriendly = false;
                GameManager.instance.isLookingForMatchInClub = false;
            }
        }
        // Instant rate from a single frame's duration: 0.016 s gives 62.5.
        framePerSecondTxt.text = (1 / Time.deltaTime).ToString();
        if (isGetLicences) {
            // Empty text is skipped, so clearing the field keeps the previous tmpFirstName, which
            // is the saved name set by PopupGetLicences. Text of 3 to 15 characters is taken. Any
            // other length empties tmpFirstName, so GetMyLicence rejects it, and shows the error
            // mark and child 2.
            if (firstNameGetLicense.text != "") {
                if (firstNameGetLicense.text.Length < 3 || firstNameGetLicense.text.Length > 15) {
                    getLicencesPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
                    getLicencesPanel.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
                    getLicencesPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
                    tmpFirstName = "";
                }
                else {
                    getLicencesPanel.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
                    getLicencesPanel.transform.GetChild(0).GetChild(4).gameObject.SetActive(false);
                    tmpFirstName = firstNameGetLicense.text;
                    getLicencesPanel.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
                }
            }
            // Same 3 to 15 rule for the last name; empty text again leaves tmpLastName as it was.
            if (lastNameGetLicense.text != "") {
                if (lastNameGetLicense.text.Length < 3 || lastNameGetLicense.text.Length > 15) {
                    getLicencesPanel.transform.GetChild(1).GetChild(3).gameObject.SetActive(false);
                    getLicencesPanel.transform.GetChild(1).GetChild(4).gameObject.SetActive(true);
                    getLicencesPanel.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
                    tmpLastName = "";
                }
                else {
                    getLicencesPanel.transform.GetChild(1).GetChild(3).gameObject.SetActive(true);
                    getLicencesPanel.transform.GetChild(1).GetChild(4).gameObject.SetActive(false);
                    tmpLastName = lastNameGetLicense.text;
                    getLicencesPanel.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
                }
            }

            // Any non-empty nickname is taken; an empty field sets tmpNickName to "" and shows the
            // row's error mark, but GetMyLicence does not block on it.
            if (nickNameTxt.text.Length > 0) {
                getLicencesPanel.transform.GetChild(5).GetChild(3).gameObject.SetActive(true);
                getLicencesPanel.transform.GetChild(5).GetChild(4).gameObject.SetActive(false);
                tmpNickName = nickNameTxt.text;
                getLicencesPanel.transform.GetChild(5).GetChild(2).gameObject.SetActive(false);
            }
            else {
                getLicencesPanel.transform.GetChild(5).GetChild(3).gameObject.SetActive(false);
                getLicencesPanel.transform.GetChild(5).GetChild(4).gameObject.SetActive(true);
                getLicencesPanel.transform.GetChild(5).GetChild(2).gameObject.SetActive(true);
                tmpNickName = "";
            }
        }

        // Tactic-card dragging follows the first touch. With no touches this block is skipped and
        // the template keeps its last state; it is hidden only while touches exist and no drag is
        // active.
        if (Input.touches.Length > 0) {
            if (onDrag) {
                // On the first drag frame the template jumps to the touch, so it does not glide in
                // from its old position.
                if (!tacticTemplate.gameObject.activeInHierarchy) {
                    tacticTemplate.gameObject.SetActive(true);
                    tacticTemplate.transform.position = Input.touches[0].position;
                }
                tacticTemplate.GetComponent<RectTransform>().sizeDelta = firstCardDraged.transform.parent.GetComponent<RectTransform>().sizeDelta;
                // SmoothDamp with 0.1 s smoothing makes the template trail the finger;
                // smoothRefVelocity carries the velocity between frames.
                tacticTemplate.transform.position = Vector3.SmoothDamp(tacticTemplate.transform.position, Input.touches[0].position, ref smoothRefVelocity, 0.1f);
                tacticTemplate.gameObject.transform.GetChild(5).GetComponent<TacticCard>().index = firstCardDraged.index;
                tacticTemplate.gameObject.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();
                // Type 7 cards hide their source card (alpha 0) while dragged and close the
                // tutorial's drag hint if the tutorial is running.
                if (firstCardDraged.type == 7) {
                    firstCardDraged.transform.gameObject.GetComponent<CanvasGroup>().alpha = 0;
                    if (TutorialController.instance.activing) {
                        TutorialController.instance.DeactiveDraggingCard();
                    }
                }
            }
            else {
                tacticTemplate.gameObject.SetActive(false);
            }
        }

        if (contentInternationalMessage.activeInHierarchy) {
            // Same distance rule as the club list, here driving the international message update
            // button.
            if (contentInternationalMessage.transform.childCount > 0 && contentInternationalMessage.GetComponent<RectTransform>().rect.height - contentInternationalMessage.transform.parent.parent.GetComponent<RectTransform>().rect.height - contentInternationalMessage.transform.GetChild(contentInternationalMessage.transform.childCount - 1).GetComponent<RectTransform>().rect.height - contentInternationalMessage.GetComponent<RectTransform>().anchoredPosition.y > 150) {
                EventController3.instance.buttonUpdateMessageInter.gameObject.SetActive(true);
            }
            else {
                EventController3.instance.buttonUpdateMessageInter.gameObject.SetActive(false);
            }
        }
    }
}
