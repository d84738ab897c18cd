/*
 * Renders one card in a message feed and handles the local player's actions on it. A card shows
 * either a plain or system message from msg, or a match listing from msgMatch: a 1v1 friendly
 * request, a club war or a legend coach match. The type field picks which branch of Display fills
 * the card. Match data is fetched by key through a spawned ObjGetValueMessageMatch helper, and
 * Display then passes the card to another such helper for its layout pass. Most actions edit
 * msgMatch, publish it through GameManager.instance.tmpMsgMatch and UpdateMatchResult, and redraw.
 * A card whose match includes the local player stays pinned in view, one card at a time, through
 * EventController2.instance.onEyeMatch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
/// <summary>
/// Every GetChild index here depends on the card prefab's child order, so reordering a prefab's
/// children silently changes which object each line writes to. Message cards keep their content
/// under child 0. Match cards fill children 1 and 2 and switch the last three or four children on
/// and off by state and role.
/// </summary>
public class MessageInfo : MonoBehaviour {
    /// <summary>
    /// Selects the Display branch. On match cards it is copied from msgMatch.messageType once the
    /// match has been fetched.
    /// </summary>
    public SelfMessageType type;
    /// <summary>
    /// Source data for Normal and System cards: the text, the sender fields, timeCreated (parsed as
    /// a file time) and systemID, which PressDetail sends.
    /// </summary>
    public Message msg;
    /// <summary>
    /// The match being shown. Actions change its fields in place and hand the same reference to
    /// MultiplayerManager.instance.msgMatch and GameManager.instance.tmpMsgMatch.
    /// </summary>
    public MessageMatch msgMatch;
    /// <summary>
    /// Poll counter for GetValuesCR. It starts at 4 if a match is already present, grows by one on
    /// each poll that finds one, and the loop stops at the first value where count % 300 == 1.
    /// </summary>
    public int count;
    /// <summary>
    /// True only while this card is the pinned one; Update and ForceChange reposition the card only
    /// when it is set.
    /// </summary>
    public bool KeepInEye;
    /// <summary>
    /// The card's own anchoredPosition, saved before pinning. ResetPos restores it, and the clamp
    /// in Update measures scroll limits from it.
    /// </summary>
    public Vector2 actualPos;
    /// <summary>
    /// Sibling index saved together with actualPos, because pinning calls SetAsLastSibling and
    /// changes the index.
    /// </summary>
    public int actualIndex;
    /// <summary>
    /// Set true only after a Normal- or System-tagged card has been rebuilt; the branch for other
    /// tags leaves it as it was.
    /// </summary>
    public bool didUpdateLayout;
    void Start () {

    }
    /// <summary>
    /// Polls GameManager every 0.3 s until the match for key appears or changes, then sets type and
    /// redraws. A timeCreated of null means waiting for any match to appear. A non-null value means
    /// waiting until the stored match's timeCreated differs from it.
    /// </summary>
    IEnumerator GetValuesCR(string key, string timeCreated)
    {
        yield return new WaitForSeconds(0.3f);

        if (msgMatch != null)
            msgMatch = GameManager.instance.GetMessageMatch(key);
        if (msgMatch != null)
            count = 4;
        

        // The loop continues in two cases: no match yet with no timeCreated given, or a match
        // whose timeCreated still equals the given one. With a timeCreated given, a missing match
        // ends the loop at once.
        while ((msgMatch == null && timeCreated == null) || (msgMatch != null && timeCreated != null && msgMatch.timeCreated == timeCreated))
        {
            yield return new WaitForSeconds(0.3f);

            
            msgMatch = GameManager.instance.GetMessageMatch(key);
            if (msgMatch != null)
                count++;

            // Caps the wait by counting successful fetches. From an initial count of 4 the loop
            // stops once count reaches 301. From 0, the very first fetch that finds a match makes
            // count 1 and stops the loop.
            if (count % 300 == 1 )
            {
                break;
            }
        }
        
        // Reached after the poll ends, whichever way it ended. The card's type always comes from
        // the fetched match, not from msg.
        type = msgMatch.messageType;

        Display();
       
    }
    /// <summary>
    /// One-shot version of the fetch. If the key has no match yet it returns quietly, leaving type
    /// and the card as they were. Otherwise it sets type and draws.
    /// </summary>
    void GetValuesCR2(string key)
    {
        msgMatch = GameManager.instance.GetMessageMatch(key);

        if (msgMatch == null)
            return ;


        type = msgMatch.messageType;

        Display();

    }
    /// <summary>
    /// Hands the lookup to a new helper spawned at the origin from
    /// EventController2.instance.tmpGetValues. messageInfo is assigned before GetValues so that the
    /// helper already knows which card to report back to when the lookup starts.
    /// </summary>
    public void GetValues(string key, string timeCreated)
    {
        var clone = Instantiate(EventController2.instance.tmpGetValues, Vector3.zero, Quaternion.identity);
        clone.GetComponent<ObjGetValueMessageMatch>().messageInfo = this;
        clone.GetComponent<ObjGetValueMessageMatch>().GetValues(key, timeCreated);
    }
    /// <summary>
    /// Same lookup as the two-argument form, with timeCreated passed as null.
    /// </summary>
    public void GetValues(string key)
    {
        var clone = Instantiate(EventController2.instance.tmpGetValues, Vector3.zero, Quaternion.identity);
        clone.GetComponent<ObjGetValueMessageMatch>().messageInfo = this;
        clone.GetComponent<ObjGetValueMessageMatch>().GetValues(key, null);
    }
    /// <summary>
    /// Builds a compact age string from whole days, hours and minutes, leaving out zero parts. For
    /// example, 1d 3h 20m gives "1d3h ago", 4d 5h gives "4d ago", 0d 7h 10m gives "7h ago", 2h 30m
    /// gives "2h30m ago" and 1d 0h gives "1d ago". Display itself uses GameManager.FormatTimesAgo.
    /// </summary>
    public string FormatTimesRange(TimeSpan t)
    {
        String result = (t.Days > 0 ? t.Days + "d" : "")
                    + (t.Hours > 0 ? t.Hours + "h" : "")
                    + (t.Minutes > 0 ? t.Minutes + "m" : "")
                    + " ago";

        // "now" replaces the string only when days and hours are both zero and minutes are under
        // 2. So 1m 59s shows "now" and 5m shows "5m ago". The later branches return before this
        // value is used unless days are 0 and hours are at most 5.
        if (t.Days == 0) if(t.Hours == 0) if (t.Minutes < 2) result = "now";

        // Coarser output for older ages: over 2 days shows days only, 1–2 days shows days and
        // hours, and over 5 hours with no days shows hours only.
        if (t.Days > 2)
            return (t.Days > 0 ? t.Days + "d" : "")
                        + " ago";
        else if (t.Days > 0)
            return (t.Days > 0 ? t.Days + "d" : "")
                        + (t.Hours > 0 ? t.Hours + "h" : "")
                        + " ago";
        else if (t.Hours > 5)
            return (t.Hours > 0 ? t.Hours + "h" : "")
                        + " ago";
        else
            return result;

    }
    /// <summary>
    /// Requests the result linked to msg.systemID. Display shows the button for this only on System
    /// cards whose systemID is not empty.
    /// </summary>
    public void PressDetail()
    {
        SoundController.instance.PlayPos();
        GameManager.instance.GetMessageResult(msg.systemID);
    }
  
    /// <summary>
    /// Walks the children from last to first because DestroyImmediate removes a child at once and
    /// shifts later indices down, so a forward loop would skip the child after each removal. It
    /// strips children tagged Avatar or Rating, or whose name contains "Filled", so that redrawing
    /// a slot does not stack old overlays.
    /// </summary>
    public void DeleteAllAvatar(GameObject obj)
    {
        for (int i = obj.transform.childCount - 1; i >= 0; i--)
        {
            if (obj.transform.GetChild(i).tag == "Avatar" || obj.transform.GetChild(i).name.Contains("Filled") || obj.transform.GetChild(i).tag == "Rating")
                DestroyImmediate(obj.transform.GetChild(i).gameObject);
        }

    }
   
    /// <summary>
    /// Makes this card the single pinned one. A different card pinned before is unpinned and
    /// returned to its saved place first. If this card was already pinned, ResetPos runs before
    /// SaveActualPos, so the saved position stays the natural one and not the pinned offset. The
    /// direct Update call repositions the card at once only on frames where frameCount % 10 == 1.
    /// </summary>
    public void CheckThisIsOnEye()
    {
        if (EventController2.instance.onEyeMatch != null)
        {
            EventController2.instance.onEyeMatch.GetComponent<MessageInfo>().KeepInEye = false;
            EventController2.instance.onEyeMatch.GetComponent<MessageInfo>().ResetPos();
        }
        EventController2.instance.onEyeMatch = this.gameObject;
        SaveActualPos();
        KeepInEye = true;
        Update();
    }
    /// <summary>
    /// Decides whether the local player belongs to this match, and so whether the card should be
    /// pinned. Any card under a parent named "Match Info" is never counted. The creator always
    /// counts. For friendly requests, p2 counts in state 1 or 3. Club war and legend cards count a
    /// player seated by fi == 1 in slots 1–4 or 1–9; slot 0 is not checked here.
    /// </summary>
    public bool CheckIfMeInThisMatch()
    {
        if (transform.parent.name == "Match Info")
            return false;

        if (msgMatch.gameID == GameManager.instance.gameData.gameID)
            return true;

        if (type == SelfMessageType.FriendlyMatchRequest)
        {
            if ((msgMatch.sts == 1 || msgMatch.sts == 3) && msgMatch.p2.gameID == GameManager.instance.gameData.gameID)
                return true;
        }


        if (type == SelfMessageType.ClubsWar)
        {
            for (int i = 1; i <= 4; i++)
            {
                if (msgMatch.c.fi[i] == 1)
                {
                    if (msgMatch.c.m[i].gameID == GameManager.instance.gameData.gameID)
                        return true;
                }
            }
        }

        if (type == SelfMessageType.LegendCoach)
        {
            for (int i = 1; i <= 9; i++)
            {
                if (msgMatch.c.fi[i] == 1)
                {
                    if (msgMatch.c.m[i].gameID == GameManager.instance.gameData.gameID)
                        return true;
                }
            }
        }


        return false;
    }
    /// <summary>
    /// Redraws the whole card from msg or msgMatch according to type, then queues a layout pass.
    /// Message cards only write text and images. Match cards also register with MultiplayerManager,
    /// may pin themselves, and in some states start joining or searching for a room, so each call
    /// can have side effects beyond the UI.
    /// </summary>
    public void Display()
    {
        TimeSpan timeDifString = new TimeSpan();
        // timeCreated is stored as a decimal string of Windows file time (100 ns ticks since 1601,
        // UTC). Int64.Parse throws on a string that is not numeric.
        if (type == SelfMessageType.Normal || type == SelfMessageType.System)
        {
            timeDifString = DateTime.UtcNow - DateTime.FromFileTimeUtc(Int64.Parse(msg.timeCreated));
        }
        else
        {
            timeDifString = DateTime.UtcNow - DateTime.FromFileTimeUtc(Int64.Parse(msgMatch.timeCreated));
        }
        // Normal card: avatar and rating go onto the same image under child 0/0/0/0, followed by
        // the message body, name, club label and the country flag indexed by co.
        if (type == SelfMessageType.Normal)
        {
            GameManager.instance.DecodeAvatar(msg.encodedAvatar);
            EventController.instance.ApplyAvatarToImage(transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject, GameManager.instance.DecodeAvatar(msg.encodedAvatar), true);
            EventController.instance.ApplyRatingToImage(transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject, msg.rating, true);
            transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = msg.message;
            transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = msg.n;
            transform.GetChild(0).GetChild(0).GetChild(3).GetComponent<Text>().text = msg.cl;
            transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Image>().sprite = Generation.instance.countrySprites[msg.co];
            // GetComponent returns null when child 4 has no Text, and this check covers that case.
            // A missing child 4 would still throw in GetChild.
            if (transform.GetChild(0).GetChild(0).GetChild(4).GetComponent<Text>() != null)
                transform.GetChild(0).GetChild(0).GetChild(4).GetComponent<Text>().text = GameManager.instance.FormatTimesAgo(timeDifString);
        }
        else if (type == SelfMessageType.System)
        {
            transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = msg.message;
            if (transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>() != null)
                transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = GameManager.instance.FormatTimesAgo(timeDifString);
            // The detail button only appears when there is a systemID for PressDetail to send.
            if (msg.systemID != "")
            {
                transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
            }
        }



        // Friendly request card. Name and avatar are written first from msgMatch and then
        // overwritten with p1's, so p1 is what shows.
        if (type == SelfMessageType.FriendlyMatchRequest)
        {
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(0).gameObject.SetActive(true);

            EventController.instance.ApplyAvatarToImage(transform.GetChild(2).GetChild(2).gameObject, GameManager.instance.DecodeAvatar(msgMatch.encodedAvatar), true);
            EventController.instance.ApplyRatingToImage(transform.GetChild(2).GetChild(2).gameObject, msg.rating, true);
            transform.GetChild(2).GetChild(3).GetComponent<Text>().text = msgMatch.n;
            transform.GetChild(2).GetChild(4).GetComponent<Image>().sprite = Generation.instance.countrySprites[msgMatch.co];

            // All four trailing children are hidden on every redraw, and the state blocks below
            // turn back on only the ones that apply. In state 0 the creator gets the last child,
            // in state 1 the second-to-last, and in state 3 the last again.
            transform.GetChild(transform.childCount - 1).gameObject.SetActive(false);
            transform.GetChild(transform.childCount - 2).gameObject.SetActive(false);
            transform.GetChild(transform.childCount - 3).gameObject.SetActive(false);
            transform.GetChild(transform.childCount - 4).gameObject.SetActive(false);


            transform.GetChild(2).GetChild(3).GetComponent<Text>().text = msgMatch.p1.name;
            EventController.instance.ApplyAvatarToImage(transform.GetChild(2).GetChild(2).gameObject, GameManager.instance.DecodeAvatar(msgMatch.p1.encodedAvt), true);
            EventController.instance.ApplyRatingToImage(transform.GetChild(2).GetChild(2).gameObject, msgMatch.p1.tennisLevel, true);



            // Pinning happens before the state blocks, so an unpinned previous card has already
            // moved back before this card registers with MultiplayerManager.
            if (CheckIfMeInThisMatch() == true)
            {
                CheckThisIsOnEye();
            }

            // State 0: the opponent slot (child 5) is cleared of overlays and its name and extra
            // image are hidden. The creator registers this card as MultiplayerManager's current
            // match and sees the last child. Everyone else sees child 0 of slot 5.
            if (msgMatch.sts == 0) //buscando
            {
                transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<Text>().text = "Waiting for players...";
                DeleteAllAvatar(transform.GetChild(2).GetChild(5).gameObject);
                transform.GetChild(2).GetChild(6).gameObject.SetActive(false);
                transform.GetChild(2).GetChild(7).gameObject.SetActive(false);
                transform.GetChild(2).GetChild(5).GetChild(0).gameObject.SetActive(false);
                transform.GetChild(2).GetChild(5).GetChild(1).gameObject.SetActive(false);


                if (msgMatch.gameID == GameManager.instance.gameData.gameID)
                {
                    MultiplayerManager.instance.msgMatch = msgMatch;
                    transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);
                    MultiplayerManager.instance.referMsg = this;
                }
                else
                {
                    transform.GetChild(2).GetChild(5).GetChild(0).gameObject.SetActive(true);
                }
            }
            // State 1: p2 is shown in slot 5. The creator registers the card and gets the
            // second-to-last child plus slot 5's child 1 labelled "KICK". If the local player is
            // p2, the same child 1 reads "LEAVE". Sub, for a friendly card, puts the match back
            // into state 0.
            if (msgMatch.sts == 1) //p1 is ready
            {
                transform.GetChild(2).GetChild(5).gameObject.SetActive(true);
                transform.GetChild(2).GetChild(6).gameObject.SetActive(true);
                transform.GetChild(2).GetChild(7).gameObject.SetActive(true);

                transform.GetChild(2).GetChild(6).GetComponent<Text>().text = msgMatch.p2.name;
                EventController.instance.ApplyAvatarToImage(transform.GetChild(2).GetChild(5).gameObject, GameManager.instance.DecodeAvatar(msgMatch.p2.encodedAvt), true);
                EventController.instance.ApplyRatingToImage(transform.GetChild(2).GetChild(5).gameObject, msgMatch.p2.tennisLevel, true);


                transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<Text>().text = "Ready to play";
                transform.GetChild(2).GetChild(5).GetChild(0).gameObject.SetActive(false);
                transform.GetChild(2).GetChild(5).GetChild(1).gameObject.SetActive(false);

                if (msgMatch.gameID == GameManager.instance.gameData.gameID)
                {
                    MultiplayerManager.instance.msgMatch = msgMatch;
                    MultiplayerManager.instance.referMsg = this;

                    transform.GetChild(transform.childCount - 2).gameObject.SetActive(true);
                    transform.GetChild(2).GetChild(5).GetChild(1).gameObject.SetActive(true);
                    transform.GetChild(2).GetChild(5).GetChild(1).GetChild(0).GetComponent<Text>().text = "KICK";

                }
                else if (msgMatch.p2.gameID == GameManager.instance.gameData.gameID)
                {
                    transform.GetChild(2).GetChild(5).GetChild(1).gameObject.SetActive(true);
                    transform.GetChild(2).GetChild(5).GetChild(1).GetChild(0).GetComponent<Text>().text = "LEAVE";
                }
            }
            // State 3: shows "Entering!". Any player other than the creator, when join is true,
            // calls JoinFriendlyMatch with roomName, and does so on every Display while this state
            // holds.
            if (msgMatch.sts == 3) //Entering
            {
                transform.GetChild(2).GetChild(6).GetComponent<Text>().text = msgMatch.p2.name;
                EventController.instance.ApplyAvatarToImage(transform.GetChild(2).GetChild(5).gameObject, GameManager.instance.DecodeAvatar(msgMatch.p2.encodedAvt), true);


                if (msgMatch.gameID == GameManager.instance.gameData.gameID)
                {
                    transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);
                }

                transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<Text>().text = "Entering!";

                if (msgMatch.join == true && msgMatch.gameID != GameManager.instance.gameData.gameID)
                {
                    MultiplayerManager.instance.JoinFriendlyMatch(msgMatch.roomName);
                    MultiplayerManager.instance.msgMatch = msgMatch;
                    MultiplayerManager.instance.referMsg = this;
                }
             
                transform.GetChild(2).GetChild(5).GetChild(0).gameObject.SetActive(false);
                transform.GetChild(2).GetChild(5).GetChild(1).gameObject.SetActive(false);
            }
            // State 2: shows the scoreboard from ms and hides both slot buttons. p2's avatar is
            // applied to both child 5 and child 7.
            if (msgMatch.sts == 2) //finish
            {
                transform.GetChild(2).GetChild(5).GetChild(0).gameObject.SetActive(false);
                transform.GetChild(2).GetChild(5).GetChild(1).gameObject.SetActive(false);
                transform.GetChild(2).GetChild(6).GetComponent<Text>().text = msgMatch.p2.name;
                transform.GetChild(2).GetChild(1).gameObject.SetActive(true);

                EventController.instance.ApplyScoreToScoreboard(transform.GetChild(2).GetChild(1).gameObject, msgMatch.ms);
                EventController.instance.ApplyAvatarToImage(transform.GetChild(2).GetChild(5).gameObject, GameManager.instance.DecodeAvatar(msgMatch.p2.encodedAvt), true);
                EventController.instance.ApplyAvatarToImage(transform.GetChild(2).GetChild(7).gameObject, GameManager.instance.DecodeAvatar(msgMatch.p2.encodedAvt), true);

                transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<Text>().text = "Finished";
            }
        }
        else if (type == SelfMessageType.ClubsWar)
        {
            // Club war header comes from the posting player's avatar, name, club label and
            // country.
            EventController.instance.ApplyAvatarToImage(transform.GetChild(1).GetChild(0).GetChild(0).gameObject, GameManager.instance.DecodeAvatar(msgMatch.encodedAvatar), true);
            transform.GetChild(1).GetChild(1).GetComponent<Text>().text = msgMatch.n;
            transform.GetChild(1).GetChild(3).GetComponent<Text>().text = msgMatch.cl;
            transform.GetChild(1).GetChild(2).GetComponent<Image>().sprite = Generation.instance.countrySprites[msgMatch.co];

            // Only the last three children are reset on club war cards. In state 0 the creator
            // gets the last, in state 1 the second-to-last, and in state 2 the third-to-last
            // carries the score line.
            transform.GetChild(transform.childCount - 1).gameObject.SetActive(false);
            transform.GetChild(transform.childCount - 2).gameObject.SetActive(false);
            transform.GetChild(transform.childCount - 3).gameObject.SetActive(false);

            if (CheckIfMeInThisMatch() == true)
            {
                CheckThisIsOnEye();
            }

            // The creator's card becomes MultiplayerManager's current match in states 0 and 1,
            // whether or not the creator is seated.
            if (msgMatch.gameID == GameManager.instance.gameData.gameID)
            {
                if (msgMatch.sts == 0) //spinning
                {
                    transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);
                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.sts == 1) //all ready
                {
                    transform.GetChild(transform.childCount - 2).gameObject.SetActive(true);
                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
            }

            // A player seated in any of slots 0–4 while the war is open sets
            // isLookingForMatchInClub. This flag is only set here, and Cancel clears it. Join
            // reads it to refuse seats on any other card.
            if (msgMatch.sts == 0 || msgMatch.sts == 1)
            {
                if (msgMatch.c.fi[0] == 1 && msgMatch.c.m[0].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.c.fi[1] == 1 && msgMatch.c.m[1].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.c.fi[2] == 1 && msgMatch.c.m[2].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.c.fi[3] == 1 && msgMatch.c.m[3].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.c.fi[4] == 1 && msgMatch.c.m[4].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
            }
            // Club badge uses the club's avatar index av, its clan rating uses c.sum (which
            // Calculate refreshes after seat changes), and its name is c.n.
            transform.GetChild(2).GetChild(3).GetComponent<Image>().sprite = Generation.instance.clubSprites[msgMatch.c.av];
            EventController.instance.ApplyRatingToImageClan(transform.GetChild(2).GetChild(3).gameObject, msgMatch.c.sum, true);

            transform.GetChild(2).GetChild(3).GetChild(0).GetComponent<Text>().text = msgMatch.c.n;
            transform.GetChild(2).GetChild(2).GetChild(0).GetComponent<Text>().text = "Waiting for players...";

            transform.GetChild(2).GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).GetChild(5).gameObject.SetActive(false);

            // Redraws the five seats of the home club. Each seat's children 0–2 are hidden and
            // then one is chosen by fi: 0 is an empty seat, 1 a seated player, and 2 a seat filled
            // by the club itself (see Fill).
            var obj = transform.GetChild(2).GetChild(0).gameObject;
            for (int i = 0; i <= 4; i++)
            {
                obj.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                obj.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                obj.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);

                // Empty seat: the creator sees child 0, others see child 2. Overlays are stripped
                // and the anonymous icon is shown.
                if (msgMatch.c.fi[i] == 0)
                {
                    if (msgMatch.gameID == GameManager.instance.gameData.gameID)
                    {
                        obj.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                    }
                    else
                        obj.transform.GetChild(i).GetChild(2).gameObject.SetActive(true);

                    DeleteAllAvatar(obj.transform.GetChild(i).gameObject);
                    obj.transform.GetChild(i).GetComponent<Image>().sprite = EventController3.instance.anonymousIcon;

                }
                else if (msgMatch.c.fi[i] == 1)
                {
                    // Player seat: avatar, name, rating and trophy rank come from the stored
                    // SimpleInfo.
                    EventController.instance.ApplyAvatarToImage(obj.transform.GetChild(i).gameObject, GameManager.instance.DecodeAvatar(msgMatch.c.m[i].encodedAvt), true);
                    EventController.instance.ApplyNametoImage(obj.transform.GetChild(i).gameObject, msgMatch.c.m[i].name, true);
                    EventController.instance.ApplyRatingToImage(obj.transform.GetChild(i).gameObject, msgMatch.c.m[i].tennisLevel, true);
                    EventController.instance.ApplyRankTrophiesToImage(obj.transform.GetChild(i).gameObject, msgMatch.c.m[i].MMR, true);

                    // Child 1 appears only while the war is in state 0. The creator sees it on
                    // every other player's seat, and a non-creator sees it only on their own seat.
                    // Sub(p) clears whatever seat p it is given.
                    if (msgMatch.gameID == GameManager.instance.gameData.gameID)
                    {
                        if (msgMatch.c.m[i].gameID != GameManager.instance.gameData.gameID)
                        {
                            if (msgMatch.sts == 0)
                                obj.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (msgMatch.c.m[i].gameID == GameManager.instance.gameData.gameID && msgMatch.sts == 0)
                        {
                            obj.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);

                        }
                    }


                }
                else if (msgMatch.c.fi[i] == 2)
                {
                    // Club-filled seat: the badge drawn is the local player's club avatar, not
                    // c.av. The rating is the level stored by Fill, and the creator gets child 1
                    // in state 0.
                    DeleteAllAvatar(obj.transform.GetChild(i).gameObject);
                    obj.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = Generation.instance.clubSprites[GameManager.instance.gameData.club.avatar];
                    EventController.instance.ApplyRatingToImage(obj.transform.GetChild(i).gameObject, msgMatch.c.m[i].tennisLevel, true);

                    if (msgMatch.gameID == GameManager.instance.gameData.gameID)
                    {
                        if (msgMatch.sts == 0)
                            obj.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    }
                }
            }

            // Any client that draws a state 0 war whose club reports isReady moves it to state 1
            // and publishes it; there is no creator check here, unlike Fill. The status text set
            // above is not redrawn until the next Display.
            if (msgMatch.sts == 0) //spinning
            {
                transform.GetChild(2).GetChild(2).GetChild(0).GetComponent<Text>().text = "Waiting for players...";
                if (msgMatch.c.isReady() == true)
                {
                    msgMatch.sts = 1;
                    GameManager.instance.tmpMsgMatch = msgMatch;
                    GameManager.instance.UpdateMatchResult();
                }

                
            }
            else if (msgMatch.sts == 1)
            {
                // State 1: a non-creator with join set calls JoinTeamMatch with roomName. The
                // creator starts FindTeamMatch only while isTeamMatch is false, which stops
                // repeated redraws from restarting the search; Cancel2 sets isTeamMatch false
                // again.
                transform.GetChild(2).GetChild(2).GetChild(0).GetComponent<Text>().text = "Searching for the match...";
                if (msgMatch.join == true && msgMatch.gameID != GameManager.instance.gameData.gameID)
                {
                    MultiplayerManager.instance.JoinTeamMatch(msgMatch.roomName);
                    MultiplayerManager.instance.msgMatch = msgMatch;
                    MultiplayerManager.instance.referMsg = this;
                }
                if (msgMatch.gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.tmpMsgMatch = msgMatch;
                    MultiplayerManager.instance.msgMatch = msgMatch;
                    MultiplayerManager.instance.referMsg = this;

                    if (MultiplayerManager.instance.isTeamMatch == false)
                    {
                        MultiplayerManager.instance.foundTeamMatch = false;
                        MultiplayerManager.instance.FindTeamMatch();
                    }


                }

            }
            else if (msgMatch.sts == 2)
            {
                // Result text is coloured from ms.isP1Win.
                if (msgMatch.ms.isP1Win)
                    transform.GetChild(2).GetChild(2).GetChild(0).GetComponent<Text>().text = "Result: <color=\"#00FF04\">Win</color>";
                else
                    transform.GetChild(2).GetChild(2).GetChild(0).GetComponent<Text>().text = "Result: <color=\"red\">Lose</color>";
               
              

                EventController.instance.ApplyScoreToScoreboard(transform.GetChild(2).GetChild(4).gameObject, msgMatch.ms);

                obj = transform.GetChild(2).GetChild(1).gameObject;

                transform.GetChild(transform.childCount - 3).gameObject.SetActive(true);
                // Rating change suffix, for example pA 12 gives "(+12)" in green, 0 gives "(+0)"
                // and -5 gives "(-5)" in red. It is appended to the team score sC.
                String aditional = "";
                if (msgMatch.pA >= 0)
                    aditional = "<color=\"#00FF04\">(+" + msgMatch.pA.ToString() + ")</color>";
                else if (msgMatch.pA < 0)
                    aditional = "<color=\"red\">(" + msgMatch.pA.ToString() + ")</color>";
                transform.GetChild(transform.childCount - 3).GetChild(0).GetComponent<Text>().text = "Score team: " + msgMatch.sC + aditional;

                // The opponent roster (child 1) is shown. Child 5 is hidden but still receives the
                // opposing club's badge, clan rating and name.
                transform.GetChild(2).GetChild(1).gameObject.SetActive(true);
                transform.GetChild(2).GetChild(5).gameObject.SetActive(false);

                transform.GetChild(2).GetChild(5).GetComponent<Image>().sprite = Generation.instance.clubSprites[msgMatch.c2.av];
                EventController.instance.ApplyRatingToImageClan(transform.GetChild(2).GetChild(5).gameObject, msgMatch.c2.sum, true);

                transform.GetChild(2).GetChild(5).GetChild(0).GetComponent<Text>().text = msgMatch.c2.n;

                obj = transform.GetChild(2).GetChild(1).gameObject;
                // Draws the opposing club c2 with the same seat rules as the home roster, except
                // that club-filled seats use c2's own avatar.
                for (int i = 0; i <= 4; i++)
                {
                    obj.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                    obj.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                    obj.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);

                    if (msgMatch.c2.fi[i] == 0)
                    {
                        if (msgMatch.gameID == GameManager.instance.gameData.gameID)
                        {
                            obj.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                        }
                        else
                            obj.transform.GetChild(i).GetChild(2).gameObject.SetActive(true);

                        DeleteAllAvatar(obj.transform.GetChild(i).gameObject);
                        obj.transform.GetChild(i).GetComponent<Image>().sprite = EventController3.instance.anonymousIcon;

                    }
                    else if (msgMatch.c2.fi[i] == 1)
                    {
                        EventController.instance.ApplyAvatarToImage(obj.transform.GetChild(i).gameObject, GameManager.instance.DecodeAvatar(msgMatch.c2.m[i].encodedAvt), true);
                        EventController.instance.ApplyNametoImage(obj.transform.GetChild(i).gameObject, msgMatch.c2.m[i].name, true);
                        EventController.instance.ApplyRatingToImage(obj.transform.GetChild(i).gameObject, msgMatch.c2.m[i].tennisLevel, true);
                        EventController.instance.ApplyRankTrophiesToImage(obj.transform.GetChild(i).gameObject, msgMatch.c2.m[i].MMR, true);

                        if (msgMatch.gameID == GameManager.instance.gameData.gameID)
                        {
                            if (msgMatch.c2.m[i].gameID != GameManager.instance.gameData.gameID)
                            {
                                if (msgMatch.sts == 0)
                                    obj.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            if (msgMatch.c2.m[i].gameID == GameManager.instance.gameData.gameID && msgMatch.sts == 0)
                            {
                                obj.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);

                            }
                        }

                    }
                    else if (msgMatch.c2.fi[i] == 2)
                    {
                        DeleteAllAvatar(obj.transform.GetChild(i).gameObject);
                        obj.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = Generation.instance.clubSprites[msgMatch.c2.av];
                        EventController.instance.ApplyRatingToImage(obj.transform.GetChild(i).gameObject, msgMatch.c2.m[i].tennisLevel, true);
                        if (msgMatch.gameID == GameManager.instance.gameData.gameID)
                        {
                            if (msgMatch.sts == 0)
                                obj.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
        else if (type == SelfMessageType.LegendCoach)
        {
            // Legend cards pin before drawing the header, so a previously pinned card moves back
            // first.
            if (CheckIfMeInThisMatch() == true)
            {
                CheckThisIsOnEye();
            }
            // Legend header also shows the post's age through GameManager.FormatTimesAgo.
            EventController.instance.ApplyAvatarToImage(transform.GetChild(1).GetChild(0).GetChild(0).gameObject, GameManager.instance.DecodeAvatar(msgMatch.encodedAvatar), true);
            transform.GetChild(1).GetChild(1).GetComponent<Text>().text = msgMatch.n;
            transform.GetChild(1).GetChild(3).GetComponent<Text>().text = msgMatch.cl;
            transform.GetChild(1).GetChild(4).GetComponent<Text>().text = GameManager.instance.FormatTimesAgo(timeDifString);
            transform.GetChild(1).GetChild(2).GetComponent<Image>().sprite = Generation.instance.countrySprites[msgMatch.co];

            // All four trailing children are reset. In state 1 the creator gets the second- and
            // fourth-to-last, and state 2 shows the third-to-last with the score line.
            transform.GetChild(transform.childCount - 1).gameObject.SetActive(false);
            transform.GetChild(transform.childCount - 2).gameObject.SetActive(false);
            transform.GetChild(transform.childCount - 3).gameObject.SetActive(false);
            transform.GetChild(transform.childCount - 4).gameObject.SetActive(false);

            if (msgMatch.gameID == GameManager.instance.gameData.gameID)
            {
                if (msgMatch.sts == 0) //spinning
                {
                    transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);
                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.sts == 1) //all ready
                {
                    transform.GetChild(transform.childCount - 2).gameObject.SetActive(true);
                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
            }

            // Same seat check as club wars, extended to slots 0–9 because legend matches have ten
            // seats.
            if (msgMatch.sts == 0 || msgMatch.sts == 1)
            {
                if (msgMatch.c.fi[0] == 1 && msgMatch.c.m[0].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.c.fi[1] == 1 && msgMatch.c.m[1].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.c.fi[2] == 1 && msgMatch.c.m[2].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.c.fi[3] == 1 && msgMatch.c.m[3].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.c.fi[4] == 1 && msgMatch.c.m[4].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.c.fi[5] == 1 && msgMatch.c.m[5].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.c.fi[6] == 1 && msgMatch.c.m[6].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.c.fi[7] == 1 && msgMatch.c.m[7].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.c.fi[8] == 1 && msgMatch.c.m[8].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
                if (msgMatch.c.fi[9] == 1 && msgMatch.c.m[9].gameID == GameManager.instance.gameData.gameID)
                {
                    GameManager.instance.isLookingForMatchInClub = true;

                    MultiplayerManager.instance.msgMatch = msgMatch;
                }
            }
            // The legend badge uses the local player's club avatar; the clan rating still comes
            // from c.sum.
            transform.GetChild(2).GetChild(3).GetComponent<Image>().sprite = Generation.instance.clubSprites[GameManager.instance.gameData.club.avatar];
            EventController.instance.ApplyRatingToImageClan(transform.GetChild(2).GetChild(3).gameObject, msgMatch.c.sum, true);


            transform.GetChild(2).GetChild(2).GetChild(0).GetComponent<Text>().text = "Waiting for players...";

            var obj = transform.GetChild(2).GetChild(0).gameObject;

            // Ten seats are drawn with the same fi rules as club wars: 0 empty, 1 player, 2
            // club-filled.
            for (int i = 0; i <= 9; i++)
            {
                obj.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                obj.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                obj.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);

                if (msgMatch.c.fi[i] == 0)
                {
                    if (msgMatch.gameID == GameManager.instance.gameData.gameID)
                    {
                        obj.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                    }
                    else
                        obj.transform.GetChild(i).GetChild(2).gameObject.SetActive(true);

                    DeleteAllAvatar(obj.transform.GetChild(i).gameObject);
                    obj.transform.GetChild(i).GetComponent<Image>().sprite = EventController3.instance.anonymousIcon;

                }
                else if (msgMatch.c.fi[i] == 1)
                {
                    EventController.instance.ApplyAvatarToImage(obj.transform.GetChild(i).gameObject, GameManager.instance.DecodeAvatar(msgMatch.c.m[i].encodedAvt), true);
                    EventController.instance.ApplyNametoImage(obj.transform.GetChild(i).gameObject, msgMatch.c.m[i].name, true);
                    EventController.instance.ApplyRatingToImage(obj.transform.GetChild(i).gameObject, msgMatch.c.m[i].tennisLevel, true);
                    EventController.instance.ApplyRankTrophiesToImage(obj.transform.GetChild(i).gameObject, msgMatch.c.m[i].MMR, true);

                    if (msgMatch.gameID == GameManager.instance.gameData.gameID)
                    {
                        if (msgMatch.c.m[i].gameID != GameManager.instance.gameData.gameID)
                        {
                            if (msgMatch.sts == 0)
                                obj.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (msgMatch.c.m[i].gameID == GameManager.instance.gameData.gameID && msgMatch.sts == 0)
                        {
                            obj.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);

                        }
                    }


                }
                else if (msgMatch.c.fi[i] == 2)
                {
                    DeleteAllAvatar(obj.transform.GetChild(i).gameObject);
                    obj.transform.GetChild(i).gameObject.GetComponent<Image>().sprite = Generation.instance.clubSprites[GameManager.instance.gameData.club.avatar];
                    EventController.instance.ApplyRatingToImage(obj.transform.GetChild(i).gameObject, msgMatch.c.m[i].tennisLevel, true);

                    if (msgMatch.gameID == GameManager.instance.gameData.gameID)
                    {
                        if (msgMatch.sts == 0)
                            obj.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    }
                }
            }



            // Unlike club wars, a ready legend match in state 0 is not moved to state 1 here.
            if (msgMatch.sts == 0) //spinning
            {
                transform.GetChild(2).GetChild(2).GetChild(0).GetComponent<Text>().text = "Waiting for players...";
            }
            else if (msgMatch.sts == 1) //all ready
            {

                // State 1 only relabels the card and shows the creator's two controls. Starting
                // the match goes through EnterLegendMatch.
                transform.GetChild(2).GetChild(2).GetChild(0).GetComponent<Text>().text = "Ready";

                if (msgMatch.gameID == GameManager.instance.gameData.gameID)
                {
                    transform.GetChild(transform.childCount - 2).gameObject.SetActive(true);
                    transform.GetChild(transform.childCount - 4).gameObject.SetActive(true);
                }

            }
            else if (msgMatch.sts == 3) //Entering
            {


                transform.GetChild(2).GetChild(2).GetChild(0).GetComponent<Text>().text = "Entering!";

                // State 3: a non-creator with join set calls JoinLegendMatch on every redraw while
                // the state holds.
                if (msgMatch.join == true && msgMatch.gameID != GameManager.instance.gameData.gameID)
                {
                    MultiplayerManager.instance.JoinLegendMatch(msgMatch.roomName);
                    MultiplayerManager.instance.msgMatch = msgMatch;
                    MultiplayerManager.instance.referMsg = this;
                }


            }
            else if (msgMatch.sts == 2) //finish
            {
                // Result text, score line and pA suffix follow the same rules as club wars.
                if (msgMatch.ms.isP1Win)
                    transform.GetChild(2).GetChild(2).GetChild(0).GetComponent<Text>().text = "Result: <color=\"#00FF04\">Win</color>";
                else
                    transform.GetChild(2).GetChild(2).GetChild(0).GetComponent<Text>().text = "Result: <color=\"red\">Lose</color>";

                
                EventController.instance.ApplyScoreToScoreboard(transform.GetChild(2).GetChild(4).gameObject, msgMatch.ms);
                obj = transform.GetChild(2).GetChild(1).gameObject;

                transform.GetChild(transform.childCount - 3).gameObject.SetActive(true);
                String aditional = "";
                if (msgMatch.pA >= 0)
                    aditional = "<color=\"#00FF04\">(+" + msgMatch.pA.ToString() + ")</color>";
                else if (msgMatch.pA < 0)
                    aditional = "<color=\"red\">(" + msgMatch.pA.ToString() + ")</color>";
                transform.GetChild(transform.childCount - 3).GetChild(0).GetComponent<Text>().text = "Score team: " + msgMatch.sC + aditional;


                // Only five opposing seats are drawn. Players show full info, club-filled seats
                // get ApplyFilledToImage, and empty seats keep their children hidden with no
                // overlay stripping.
                for (int i = 0; i <= 4; i++)
                {
                    obj.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                    obj.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                    obj.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);

                    if (msgMatch.c2.fi[i] == 1)
                    {
                        EventController.instance.ApplyAvatarToImage(obj.transform.GetChild(i).gameObject, GameManager.instance.DecodeAvatar(msgMatch.c2.m[i].encodedAvt), true);
                        EventController.instance.ApplyNametoImage(obj.transform.GetChild(i).gameObject, msgMatch.c2.m[i].name, true);
                        EventController.instance.ApplyRatingToImage(obj.transform.GetChild(i).gameObject, msgMatch.c2.m[i].tennisLevel, true);
                        EventController.instance.ApplyRankTrophiesToImage(obj.transform.GetChild(i).gameObject, msgMatch.c2.m[i].MMR, true);
                    }
                    else if (msgMatch.c2.fi[i] == 2)
                    {
                        EventController.instance.ApplyFilledToImage(obj.transform.GetChild(i).gameObject, msgMatch.c2.m[i].tennisLevel, true);

                    }
                }
            }
        }
        // Runs after every branch, message cards included.
        WaitUpdateLayout();
    }
    /// <summary>
    /// Spawns a helper from the same template GetValues uses, points its obj at this card and calls
    /// UpdateLayoutObj, so the layout is not rebuilt inline here.
    /// </summary>
    public void WaitUpdateLayout()
    {
        var clone = Instantiate(EventController2.instance.tmpGetValues, Vector3.zero, Quaternion.identity);
        clone.GetComponent<ObjGetValueMessageMatch>().obj = gameObject;
        clone.GetComponent<ObjGetValueMessageMatch>().UpdateLayoutObj();
    }
    /// <summary>
    /// Forces Unity UI layout rebuilds chosen by the object's tag, then picks the bubble sprite
    /// from the measured height of child 0. For example, a height of 120 selects small, 200 medium,
    /// and 360 or more large. Cards with any other tag only rebuild their root.
    /// </summary>
    public void UpdateLayout()
    {

        if (transform.tag == "Normal")
        {
            // Rebuilds run from the innermost text container out to the card root, so the height
            // read below is taken after every level has been rebuilt.
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetChild(0).GetChild(1).GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetChild(0).GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetComponent<RectTransform>());
            didUpdateLayout = true;

            if(transform.GetChild(0).GetComponent<RectTransform>().rect.height < 195f)
            {
                transform.GetChild(0).GetComponent<Image>().sprite = EventController3.instance.small;
            }
            else if (transform.GetChild(0).GetComponent<RectTransform>().rect.height < 360f)
            {
                transform.GetChild(0).GetComponent<Image>().sprite = EventController3.instance.medium;
            }
            else
            {
                transform.GetChild(0).GetComponent<Image>().sprite = EventController3.instance.large;
            }

                
        }
        else if(transform.tag == "System")
        {
            // System cards nest one level deeper, so five rebuilds are needed to reach the root.
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetChild(0).GetChild(0).GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetChild(0).GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetComponent<RectTransform>());
            didUpdateLayout = true;

            if (transform.GetChild(0).GetComponent<RectTransform>().rect.height < 195f)
            {
                transform.GetChild(0).GetComponent<Image>().sprite = EventController3.instance.small;
            }
            else if (transform.GetChild(0).GetComponent<RectTransform>().rect.height < 360f)
            {
                transform.GetChild(0).GetComponent<Image>().sprite = EventController3.instance.medium;
            }
            else
            {
                transform.GetChild(0).GetComponent<Image>().sprite = EventController3.instance.large;
            }
        }
        else
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetComponent<RectTransform>());
        }
    }
    /// <summary>
    /// Moves the friendly match to state 3 locally and redraws before creating the room. The
    /// creator's redraw then shows the last child, with no JoinFriendlyMatch call.
    /// CreateMatchFriendly runs only while isFriendly1vs1 is false. Unlike Join or Fill, no
    /// UpdateMatchResult call is made here.
    /// </summary>
    public void EnterFriendlyMatch()
    {
        SoundController.instance.PlayPos();
        GameManager.instance.tmpMsgMatch = msgMatch;
        MultiplayerManager.instance.msgMatch = msgMatch;
        MultiplayerManager.instance.referMsg = this;

        msgMatch.sts = 3;
        Display();

        if (MultiplayerManager.instance.isFriendly1vs1 == false)
        {
            MultiplayerManager.instance.found1vs1FriendlyMatch = false;
            MultiplayerManager.instance.CreateMatchFriendly();

        }
    }
    /// <summary>
    /// Legend version of EnterFriendlyMatch: state 3, redraw, then CreateLegendMatch only while
    /// isLegendMatch is false, after resetting foundTeamMatch.
    /// </summary>
    public void EnterLegendMatch()
    {
        SoundController.instance.PlayPos();
        GameManager.instance.tmpMsgMatch = msgMatch;
        MultiplayerManager.instance.msgMatch = msgMatch;
        MultiplayerManager.instance.referMsg = this;

        msgMatch.sts = 3;
        Display();

        if (MultiplayerManager.instance.isLegendMatch == false)
        {
            MultiplayerManager.instance.foundTeamMatch = false;
            MultiplayerManager.instance.CreateLegendMatch();
        }
    }
    
    /// <summary>
    /// Seats the local player at slot p. If the player is already looking for a match on another
    /// card (by keyMsg), the call returns after the click sound without changing anything.
    /// </summary>
    public void Join(int p)
    {
        SoundController.instance.PlayPos();
        if (GameManager.instance.isLookingForMatchInClub == true)
            if (MultiplayerManager.instance.msgMatch.keyMsg != msgMatch.keyMsg)
                return;

        // Any slot from 1 to 4 (1 to 9 on a legend card's ten) that the player already holds is
        // freed first, so moving to slot p leaves only one seat. Slot 0 is never cleared here.
        if (msgMatch.c.fi[1] == 1 && msgMatch.c.m[1].gameID == GameManager.instance.gameData.gameID)
            msgMatch.c.fi[1] = 0;

        if (msgMatch.c.fi[2] == 1 && msgMatch.c.m[2].gameID == GameManager.instance.gameData.gameID)
            msgMatch.c.fi[2] = 0;

        if (msgMatch.c.fi[3] == 1 && msgMatch.c.m[3].gameID == GameManager.instance.gameData.gameID)
            msgMatch.c.fi[3] = 0;

        if (msgMatch.c.fi[4] == 1 && msgMatch.c.m[4].gameID == GameManager.instance.gameData.gameID)
            msgMatch.c.fi[4] = 0;

        // Only ten-seat arrays get slots 5–9 checked, so five-seat club war arrays are never
        // indexed past 4.
        if (msgMatch.c.fi.Length > 5)
        {
            if (msgMatch.c.fi[5] == 1 && msgMatch.c.m[5].gameID == GameManager.instance.gameData.gameID)
                msgMatch.c.fi[5] = 0;

            if (msgMatch.c.fi[6] == 1 && msgMatch.c.m[6].gameID == GameManager.instance.gameData.gameID)
                msgMatch.c.fi[6] = 0;

            if (msgMatch.c.fi[7] == 1 && msgMatch.c.m[7].gameID == GameManager.instance.gameData.gameID)
                msgMatch.c.fi[7] = 0;

            if (msgMatch.c.fi[8] == 1 && msgMatch.c.m[8].gameID == GameManager.instance.gameData.gameID)
                msgMatch.c.fi[8] = 0;

            if (msgMatch.c.fi[9] == 1 && msgMatch.c.m[9].gameID == GameManager.instance.gameData.gameID)
                msgMatch.c.fi[9] = 0;
        }

        // Push receives the target slot and the local player's SimpleInfo. The result is then
        // published and redrawn, and the redraw may pin the card.
        msgMatch.c.Push(p, EventController.instance.GetMySimpleInfo());

        GameManager.instance.tmpMsgMatch = msgMatch;
        GameManager.instance.UpdateMatchResult();

        Display();
      
    }
    /// <summary>
    /// Narrower than DeleteAllAvatar: it removes only Avatar-tagged children, again walking from
    /// last to first because each removal shifts indices.
    /// </summary>
    public void DeleteAvatars(GameObject tmp)
    {
        for (int i = tmp.transform.childCount - 1; i >= 0; i--)
        { 
            if (tmp.transform.GetChild(i).tag == "Avatar")
                DestroyImmediate(tmp.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// w 0 opens the home club c, and any other value opens the opposing club c2.
    /// </summary>
    public void ViewClubInfo(int w)
    {
        SoundController.instance.PlayPos();
        if (w == 0)
        {
            GameManager.instance.ShowClubInfo(msgMatch.c.id);
        }
        else
        {
            GameManager.instance.ShowClubInfo(msgMatch.c2.id);
        }
    }
    /// <summary>
    /// w 0 selects p1 and any other value p2. tmpINFOPlayer is assigned before ShowInfoPlayer is
    /// called.
    /// </summary>
    public void ViewPlayerInfo(int w)
    {
        SoundController.instance.PlayPos();
        if (w == 0)
        {
            GameManager.instance.tmpINFOPlayer = msgMatch.p1;
        }
        else
        {
            GameManager.instance.tmpINFOPlayer = msgMatch.p2;
        }
        GameManager.instance.ShowInfoPlayer();

    }
    /// <summary>
    /// For a friendly card p is ignored and the match returns to state 0, which drops p2 from
    /// display. For team cards seat p is emptied and the club recalculated. The state is not
    /// changed, so a state 1 war stays in state 1.
    /// </summary>
    public void Sub(int p)
    {
        SoundController.instance.PlayPos();
        if (type == SelfMessageType.FriendlyMatchRequest)
        {
            msgMatch.sts = 0;
            Display();
            GameManager.instance.tmpMsgMatch = msgMatch;
            GameManager.instance.UpdateMatchResult();
            return;
        }

        // No range check: p must be a valid index into fi.
        msgMatch.c.fi[p] = 0;

        msgMatch.c.Calculate();
        GameManager.instance.tmpMsgMatch = msgMatch;
        GameManager.instance.UpdateMatchResult();

        Display();
    }
    public void Fill(int p)
    {
        SoundController.instance.PlayPos();

        Debug.Log(msgMatch.c.m.Length + " LENGTH");
        Debug.Log(msgMatch.c.fi.Length + " LENGTH");

        msgMatch.c.fi[p] = 2;
        msgMatch.c.m[p] = new SimpleInfo();
        msgMatch.c.m[p].ic = true;
        msgMatch.c.m[p].tennisLevel = GameManager.instance.gameData.club.Get5BestAverage();
        msgMatch.c.m[p].avc = GameManager.instance.gameData.club.avatar;
        msgMatch.c.Calculate();
        Debug.Log(msgMatch.c.sum + " LENGTH");


        if (msgMatch.c.isReady() == true && msgMatch.gameID == GameManager.instance.gameData.gameID)
        {
            msgMatch.sts = 1;
        }

        GameManager.instance.tmpMsgMatch = msgMatch;
        GameManager.instance.UpdateMatchResult();

        Display();
    }
    /// <summary>
    /// Must run before any pinning move, because ResetPos and the clamp both rely on these values.
    /// </summary>
    public void SaveActualPos()
    {
        actualPos = GetComponent<RectTransform>().anchoredPosition;
        actualIndex = transform.GetSiblingIndex();



    }
    /// <summary>
    /// Restores both the position and the draw order changed by pinning.
    /// </summary>
    public void ResetPos()
    {
        GetComponent<RectTransform>().anchoredPosition = actualPos;
        transform.SetSiblingIndex(actualIndex);
    }
    /// <summary>
    /// Same pinning step as Update without the ten-frame throttle, so it applies at once when
    /// called.
    /// </summary>
    public void ForceChange()
    {
        if (KeepInEye == true)
        {
            if (CheckIfMeInThisMatch() == false)
            {
                ResetPos();
                KeepInEye = false;
                EventController2.instance.onEyeMatch = null;
                return;
            }
            // Moving the card to the last sibling index makes it render above the other cards,
            // since later siblings draw on top in Unity UI.
            transform.SetAsLastSibling();
            // Clamps the card into the viewport (the parent's parent) while the content (the
            // parent) scrolls. If the content has scrolled past the card's top, the card sits at
            // the viewport top, y = -content.y. For example, with actualPos.y -400 and content y
            // 500 the card moves to -500.
            if (transform.parent.GetComponent<RectTransform>().anchoredPosition.y > -actualPos.y)
            {
                GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -transform.parent.GetComponent<RectTransform>().anchoredPosition.y);
            }
            else if (transform.parent.GetComponent<RectTransform>().anchoredPosition.y < -actualPos.y - transform.parent.parent.GetComponent<RectTransform>().rect.height + GetComponent<RectTransform>().rect.height)
            {
                print("YES");
                // Bottom clamp example: with actualPos.y -1500, viewport height 1000 and card
                // height 200 the threshold is 700. A content y of 300 falls below it, so the card
                // moves to y -1100, flush with the viewport bottom. Between the two limits the
                // card returns to actualPos.
                GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -(transform.parent.GetComponent<RectTransform>().anchoredPosition.y + transform.parent.parent.GetComponent<RectTransform>().rect.height - GetComponent<RectTransform>().rect.height));
            }
            else
            {
                GetComponent<RectTransform>().anchoredPosition = actualPos;
            }
        }
    }
    public void Update()
    {
        // Repositions on frames 1, 11, 21 and so on. A player who is no longer in the match is
        // unpinned and onEyeMatch is cleared, so another card can take it.
        if (KeepInEye == true && Time.frameCount % 10 == 1)
        {
            if (CheckIfMeInThisMatch() == false)
            {
                ResetPos();
                KeepInEye = false;
                EventController2.instance.onEyeMatch = null;
                return;
            }
            transform.SetAsLastSibling();
            if (transform.parent.GetComponent<RectTransform>().anchoredPosition.y > -actualPos.y)
            {
                GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -transform.parent.GetComponent<RectTransform>().anchoredPosition.y);
            }
            else if (transform.parent.GetComponent<RectTransform>().anchoredPosition.y < -actualPos.y - transform.parent.parent.GetComponent<RectTransform>().rect.height + GetComponent<RectTransform>().rect.height)
            {
                print("YES");
                GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -(transform.parent.GetComponent<RectTransform>().anchoredPosition.y + transform.parent.parent.GetComponent<RectTransform>().rect.height - GetComponent<RectTransform>().rect.height));
            }
            else
            {
                GetComponent<RectTransform>().anchoredPosition = actualPos;
            }
        }
        // Runs every frame for legend cards with a non-empty keyMsg. It writes the current legend
        // coach's name and portrait, indexed by gameData.legendCoach.indx, and the current rating
        // and score into the last three children of child 2 and into child 6.
        if(type == SelfMessageType.LegendCoach)
        {
            if (msgMatch.keyMsg != "")
            {
                transform.GetChild(2).GetChild(transform.GetChild(2).childCount - 3).GetComponent<Text>().text = Generation.instance.staffs[GameManager.instance.gameData.legendCoach.indx].name;
                transform.GetChild(2).GetChild(6).GetComponent<Image>().sprite = Generation.instance.staffs[GameManager.instance.gameData.legendCoach.indx].av;
                transform.GetChild(2).GetChild(transform.GetChild(2).childCount - 2).GetComponent<Text>().text = "Rating: " + GameManager.instance.GetCurrentLegendRatting();
                transform.GetChild(2).GetChild(transform.GetChild(2).childCount - 1).GetComponent<Text>().text = "Score: " + GameManager.instance.GetCurrentLegendScore();

            }
        }
    }
    /// <summary>
    /// Only friendly requests respond. The player becomes p2, the match moves to state 1 and is
    /// published, the room is joined by roomName, and the redraw then shows p2's "LEAVE" control.
    /// </summary>
    public void Accept()
    {
        SoundController.instance.PlayPos();
        if (type == SelfMessageType.FriendlyMatchRequest)
        {
            MultiplayerManager.instance.msgMatch = msgMatch;    
            MultiplayerManager.instance.referMsg = this;
            msgMatch.sts = 1;
            GameManager.instance.tmpMsgMatch = msgMatch;
            msgMatch.p2 = EventController.instance.GetMySimpleInfo();
            GameManager.instance.UpdateMatchResult();

            MultiplayerManager.instance.JoinMatchFriendly(msgMatch.roomName);
            Display();
        }

       
    }
    /// <summary>
    /// Resets a team match to state 0 and empties every seat except slot 0. The loop bound comes
    /// from m.Length while it writes to fi. The match is published and redrawn, team matchmaking is
    /// flagged off, and any Photon room the client is in is left.
    /// </summary>
    public void Cancel2()
    {
        SoundController.instance.PlayPos();
        msgMatch.sts = 0;
        for (int i = 1; i < msgMatch.c.m.Length; i++)
        {
            msgMatch.c.fi[i] = 0;
        }

        GameManager.instance.tmpMsgMatch = msgMatch;
        msgMatch.c.Calculate();
        GameManager.instance.UpdateMatchResult();
        Display();
        MultiplayerManager.instance.isTeamMatch = false;

        if (PhotonNetwork.inRoom == true)
        {
            MultiplayerManager.instance.isTeamMatch = false;
            PhotonNetwork.LeaveRoom(true);
        }
    }
    /// <summary>
    /// Only the creator can withdraw a match. The match is removed through DeleteMatchRequest once
    /// tmpMsgMatch points at it, the looking-for-match flags are cleared, and it is dropped from
    /// gameData.matchesClub. Friendly requests always leave the Photon room first. Club wars do so
    /// only in state 1 and are left alone in other states beyond 0. Legend matches can only be
    /// withdrawn in state 0.
    /// </summary>
    public void Cancel()
    {
        SoundController.instance.PlayPos();
        if (type == SelfMessageType.ClubsWar || type == SelfMessageType.FriendlyMatchRequest || type == SelfMessageType.LegendCoach)
        {
            if (msgMatch.gameID == GameManager.instance.gameData.gameID)
            {

                if (msgMatch.messageType == SelfMessageType.FriendlyMatchRequest)
                {
                    PhotonNetwork.LeaveRoom(true);
                    MultiplayerManager.instance.isFriendly1vs1 = false;
                    GameManager.instance.tmpMsgMatch = msgMatch;
                    GameManager.instance.DeleteMatchRequest();
                    GameManager.instance.isLookingForMatchInClub = false;
                    GameManager.instance.iCreatedMatchFriendly = false;
                    GameManager.instance.gameData.matchesClub.Remove(msgMatch);
                }
                else if (msgMatch.messageType == SelfMessageType.ClubsWar)
                {
                    if (msgMatch.sts == 1)
                    {
                        PhotonNetwork.LeaveRoom(true);
                        MultiplayerManager.instance.isTeamMatch = false;
                        GameManager.instance.tmpMsgMatch = msgMatch;
                        GameManager.instance.DeleteMatchRequest();
                        GameManager.instance.isLookingForMatchInClub = false;
                        GameManager.instance.iCreatedMatchFriendly = false;
                        GameManager.instance.gameData.matchesClub.Remove(msgMatch);
                    }
                    else if (msgMatch.sts == 0)
                    {
                        GameManager.instance.tmpMsgMatch = msgMatch;
                        GameManager.instance.DeleteMatchRequest();
                        GameManager.instance.isLookingForMatchInClub = false;
                        GameManager.instance.iCreatedMatchFriendly = false;
                        GameManager.instance.gameData.matchesClub.Remove(msgMatch);
                    }
                }
                else if (msgMatch.messageType == SelfMessageType.LegendCoach)
                {
                    if(msgMatch.sts == 0)
                    {
                        GameManager.instance.tmpMsgMatch = msgMatch;
                        GameManager.instance.DeleteMatchRequest();
                        GameManager.instance.isLookingForMatchInClub = false;
                        GameManager.instance.iCreatedMatchFriendly = false;
                        GameManager.instance.gameData.matchesClub.Remove(msgMatch);
                    }
                }
            }
        }
    }
}
