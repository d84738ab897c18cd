/*
 * Drives the chat screen and overlays badges on UI images. Switching between the club and
 * international chat panels goes through flags on GameManager.instance: isInChatClub picks the
 * room, and didListMessageClub or didListMessageInter tells AdjustSize whether the room has been
 * listed yet. Callers therefore set isInChatClub and clear the listed flag before starting
 * AdjustSize. The Apply*ToImage methods share one overlay pattern: instantiate a prefab, parent it
 * to the target, centre it, give it the target's rect size and reset its scale. The rest rebuilds
 * the multiplayer history list, maps a country to a continent through the country-selection panel,
 * and hides or re-shows objects after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public partial class EventController : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites instance, so the controller that woke last is the one other code
    /// reaches through it.
    /// </summary>
    void Awake()
    {
        Debug.Log("Event controller Awake");
        instance = this;
    }
    /// <summary>
    /// Returns true when any child of content carries a MessageInfo whose key equals msg. Personal
    /// and System messages compare msg.keyMsg. ClubsWar, FriendlyMatchRequest and LegendCoach
    /// compare msgMatch.keyMsg and skip children with no msgMatch; in that branch an empty msg
    /// never matches. Every other type returns false. The loop does not stop at the first hit, but
    /// the result is the same.
    /// </summary>
    public bool In(GameObject content,SelfMessageType type,string msg)
    {
        bool res =false;
        if(type == SelfMessageType.Personal || type == SelfMessageType.System)
        {
            for (int i = 0; i < content.transform.childCount; i++)
            {
                if(content.transform.GetChild(i).GetComponent<MessageInfo>()!=null && content.transform.GetChild(i).GetComponent<MessageInfo>().msg.keyMsg == msg)
                {
                    res = true;
                }
            }

        }
        else if(type == SelfMessageType.ClubsWar || type == SelfMessageType.FriendlyMatchRequest || type == SelfMessageType.LegendCoach)
        {
            for (int i = 0; i < content.transform.childCount; i++)
            {
                if (content.transform.GetChild(i).GetComponent<MessageInfo>() != null && content.transform.GetChild(i).GetComponent<MessageInfo>().msgMatch !=null && content.transform.GetChild(i).GetComponent<MessageInfo>().msgMatch.keyMsg == msg  && msg!="")
                {
                    res = true;
                }
            }
        }
        return res;
    }
    /// <summary>
    /// Scrolls chat content to the bottom on a room's first listing, or when the user is already
    /// within 150 units of it. Content height is this object's rect; viewport height is its
    /// grandparent's. The distance left is content minus viewport minus the last child's height
    /// minus the current y offset. Example: 1000 content, 400 viewport, last row 80, offset 500
    /// gives 20, so it snaps to 600. With offset 200 the distance is 320 and nothing moves. The
    /// only yield is at the end, so StartCoroutine runs the whole body at once.
    /// </summary>
    public IEnumerator AdjustSize(GameObject obj)
    {
        float myHeight = obj.GetComponent<RectTransform>().rect.height;
        float parentHeight = obj.transform.parent.parent.GetComponent<RectTransform>().rect.height;
        bool isClub = GameManager.instance.gameData.isInChatClub;
        bool didList = isClub ? GameManager.instance.didListMessageClub : GameManager.instance.didListMessageInter;

        if (didList == false || (obj.transform.childCount > 0 && (myHeight - parentHeight - obj.transform.GetChild(obj.transform.childCount - 1).GetComponent<RectTransform>().rect.height) - obj.GetComponent<RectTransform>().anchoredPosition.y <= 150))
        {
            // Mathf.Max keeps the offset at 0 when content is shorter than the viewport. Example:
            // 300 content in a 400 viewport gives 0, not -100.
            obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Mathf.Max(0, myHeight - parentHeight));
            // Which flag is set depends on isInChatClub at call time, not on obj. That is why
            // callers switch rooms before starting this coroutine.
            if (GameManager.instance.gameData.isInChatClub == true)
            {
                GameManager.instance.didListMessageClub = true;
            }
            else
            {
                GameManager.instance.didListMessageInter = true;
            }
            Debug.Log("MAX");
        }

        yield break;
    }
    /// <summary>
    /// Unconditional version of AdjustSize: it always snaps to the bottom and reads or writes no
    /// listing flags.
    /// </summary>
    public IEnumerator AdjustSize2(GameObject obj)
    {
        float myHeight = obj.GetComponent<RectTransform>().rect.height;
        float parentHeight = obj.transform.parent.parent.GetComponent<RectTransform>().rect.height;
 
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Mathf.Max(0, myHeight - parentHeight));
 
        yield break;
    }
 
    public void ChatToClub()
    {
        chatPanel.gameObject.SetActive(true);
        // Players without a club only get the notice panel, for two seconds. It is activated first
        // because DeactiveObjectAfter does nothing for an inactive object.
        if (GameManager.instance.gameData.joinedClubs == false)
        {
            joinedAClubFirstPanel.gameObject.SetActive(true);
            DeactiveObjectAfter(joinedAClubFirstPanel, 2);
        }
        else
        {
            EventController3.instance.UpdateButtonChat(1);
            scroll = 0;
            internationalChatPanel.gameObject.SetActive(false);
            clubChatPanel.gameObject.SetActive(true);
            // The room flag and the cleared listing flag are set before AdjustSize, so the first
            // snap is unconditional and marks the club room as listed. Here the snap runs before
            // ListLastedMessageClub, whereas the international path lists messages first.
            GameManager.instance.gameData.isInChatClub = true;
            GameManager.instance.didListMessageClub = false;
            StartCoroutine(AdjustSize(contentClubMessage));
            GameManager.instance.ListLastedMessageClub();
        }

    }
    public void ChatToInternational()
    {
        // Leaving a visible club panel clears the new-message counter before the room switches.
        if (clubChatPanel.activeInHierarchy == true)
        {
            EventController3.instance.newMsg = 0;
            EventController3.instance.UpdateNewMsg();
        }
        EventController3.instance.UpdateButtonChat(0);
        // Set before AdjustSize runs, so the listing flag it writes is didListMessageInter.
        GameManager.instance.gameData.isInChatClub = false;
        chatPanel.gameObject.SetActive(true);
        internationalChatPanel.gameObject.SetActive(true);
        clubChatPanel.gameObject.SetActive(false);
        GameManager.instance.didListMessageInter = false;
       
        GameManager.instance.CheckInitChatInter();
        GameManager.instance.ListLastedMessage(GameManager.instance.interLastest);
        StartCoroutine(AdjustSize(contentInternationalMessage));

    }
    public void ChooseChatRoomPress(int i)
    {
        Debug.Log((Country)i);
    }
    /// <summary>
    /// Fills the room picker with one row per Country value. Child 0 of content is cloned until
    /// there are as many rows as enum values. Rows beyond that count are left as they are. Row i is
    /// then labelled with the name of (Country)i and given i as its index, which ChooseChatRoom
    /// carries.
    /// </summary>
    public void ChooseRoomChatPress()
    {
        chooseRoomChatPanel.gameObject.SetActive(true);
        int count = System.Enum.GetValues(typeof(Country)).Length;

        GameObject content = chooseRoomChatPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;
        while (content.transform.childCount < count)
        {
            GameManager.instance.InstantiateGameObjectUI(content.transform.GetChild(0).gameObject).transform.SetAsLastSibling();
        }
        for (int i = 0; i < count; i++)
        {
            content.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = ((Country)i).ToString();
            content.transform.GetChild(i).GetComponent<ChooseChatRoom>().i = i;
        }
    }
    /// <summary>
    /// The first press records chatPressed and hides the chat tutorial; later presses skip this.
    /// The room reopened is the one saved in isInChatClub.
    /// </summary>
    public void ChatPress()
    {
        if (GameManager.instance.gameData.chatPressed == false)
        {
            GameManager.instance.gameData.chatPressed = true;
            EventController3.instance.tutoChat.gameObject.SetActive(false);
        }
        mainCanvas.gameObject.SetActive(false);
        chatPanel.gameObject.SetActive(true);
        if (GameManager.instance.gameData.isInChatClub == true)
        {
            ChatToClub();
        }
        else
        {
            Debug.Log("zzzz");
            ChatToInternational();
        }
    }
    public void ClubsClick()
    {
        // Clubs cannot be opened while a club match search is running or a friendly match created
        // by the player is pending.
        if (GameManager.instance.isLookingForMatchInClub == true || GameManager.instance.iCreatedMatchFriendly == true)
        {
   
            return;
        }
        chatPanel.gameObject.SetActive(false);
        if (GameManager.instance.gameData.joinedClubs == true)
        {
            notInClubPanel.gameObject.SetActive(false);
            inClubPanel.gameObject.SetActive(true);
            EventController3.instance.UpdateNewMsg();

        }
        else
        {
            // Players without a club see the international club list with the create-club panel
            // closed, and a search starts straight away.
            inClubPanel.gameObject.SetActive(false);

            notInClubPanel.gameObject.SetActive(true);
            internationalClubPanel.gameObject.SetActive(true);
            EventController2.instance.createClubPanel.gameObject.SetActive(false);
            GameManager.instance.UpdateAdvancedSearchPanels();
            SearchingClub();
        }

    }
 
    public void SetSizeDelta(GameObject a,GameObject b)
    {
        a.GetComponent<RectTransform>().sizeDelta = b.GetComponent<RectTransform>().sizeDelta;
    }
    public void tacticPanelPress()
    {
        GameObject contentPlayer = tacticPanel.transform.GetChild(0).GetChild(1).gameObject;
    }

    /// <summary>
    /// Adds a loading overlay covering obj. SetAsLastSibling draws it above the existing children.
    /// Earlier overlays are not removed, so repeated calls stack.
    /// </summary>
    public void ApplyLoadingToPanel(GameObject obj)
    {
        GameObject loa = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabsLoading);
        loa.gameObject.SetActive(true);
        loa.transform.SetParent(obj.transform);
        loa.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        loa.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetComponent<RectTransform>().rect.width, obj.GetComponent<RectTransform>().rect.height);

        // Scale is reset after SetParent because reparenting keeps world scale, which would
        // otherwise leave a non-unit local scale under a scaled parent.
        loa.transform.localScale = Vector3.one;
        loa.transform.SetAsLastSibling();

    }

    /// <summary>
    /// Covers obj with the filled member-club overlay. With ignoreRayCastTarget, raycasts are
    /// turned off on the Images of the overlay's direct children, so clicks reach the element
    /// underneath; deeper descendants are untouched.
    /// </summary>
    public void ApplyFilledToImage(GameObject obj, int rating, bool ignoreRayCastTarget)
    {
        GameObject fil = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabFilledMemberClub);
        fil.gameObject.SetActive(true);
        fil.transform.SetParent(obj.transform);
        fil.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        fil.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetComponent<RectTransform>().rect.width, obj.GetComponent<RectTransform>().rect.height);

        fil.transform.localScale = Vector3.one;
        
        if (ignoreRayCastTarget == true)
        {
            for (int i = 0; i < fil.transform.childCount; i++)
            {
                if (fil.transform.GetChild(i).GetComponent<Image>() != null)
                {
                    fil.transform.GetChild(i).GetComponent<Image>().raycastTarget = false;
                }
            }
        }
    }
    public void ApplyRankTrophiesToImage(GameObject obj, int trophies, bool ignoreRayCastTarget)
    {

    }
    /// <summary>
    /// Replaces any child tagged "Rating" with a fresh rating badge, so repeated calls leave one
    /// badge rather than a stack.
    /// </summary>
    public void ApplyRatingToImage(GameObject obj, int rating, bool ignoreRayCastTarget = false)
    {
        foreach(Transform child in obj.transform)
        {
            if(child.tag == "Rating")
            {
                DestroyImmediate(child.gameObject);
            }
        }

        GameObject rat = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabRating);
        rat.gameObject.SetActive(true);
        rat.transform.SetParent(obj.transform);
        rat.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        rat.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetComponent<RectTransform>().rect.width, obj.GetComponent<RectTransform>().rect.height);

        rat.transform.localScale = Vector3.one;
        // The label shows rating divided by ten and rounded to a whole number. Example: 847
        // becomes 84.7, shown as "85". The badge colour comes from RatingColor for the same raw
        // rating.
        rat.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = (rating * 0.1f).ToString("0");
        rat.transform.GetChild(0).GetComponent<Image>().color = EventController3.instance.RatingColor(rating);
        if (ignoreRayCastTarget == true)
        {
            for (int i = 0; i < rat.transform.childCount; i++)
            {
                if (rat.transform.GetChild(i).GetComponent<Image>() != null)
                {
                    rat.transform.GetChild(i).GetComponent<Image>().raycastTarget = false;
                }
            }
        }

    }
    /// <summary>
    /// Same badge as ApplyRatingToImage, but its colour is always the one RatingColor gives for
    /// 1300, whatever rating is passed. The label still uses the real rating.
    /// </summary>
    public void ApplyRatingToImageLegend(GameObject obj, int rating, bool ignoreRayCastTarget)
    {
        foreach (Transform child in obj.transform)
        {
            if (child.tag == "Rating")
            {
                DestroyImmediate(child.gameObject);
            }
        }
        GameObject rat = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabRating);
        rat.gameObject.SetActive(true);
        rat.transform.SetParent(obj.transform);
        rat.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        rat.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetComponent<RectTransform>().rect.width, obj.GetComponent<RectTransform>().rect.height);

        rat.transform.localScale = Vector3.one;
        rat.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = (rating * 0.1f).ToString("0");
        rat.transform.GetChild(0).GetComponent<Image>().color = EventController3.instance.RatingColor(1300);
        if (ignoreRayCastTarget == true)
        {
            for (int i = 0; i < rat.transform.childCount; i++)
            {
                if (rat.transform.GetChild(i).GetComponent<Image>() != null)
                {
                    rat.transform.GetChild(i).GetComponent<Image>().raycastTarget = false;
                }
            }
        }

    }
    /// <summary>
    /// Same badge again, with the colour fixed to the parsed hex value instead of one derived from
    /// the rating.
    /// </summary>
    public void ApplyRatingToImageClan(GameObject obj, int rating, bool ignoreRayCastTarget)
    {
        foreach (Transform child in obj.transform)
        {
            if (child.tag == "Rating")
            {
                DestroyImmediate(child.gameObject);
            }
        }
        GameObject rat = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabRating);
        rat.gameObject.SetActive(true);
        rat.transform.SetParent(obj.transform);
        rat.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        rat.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetComponent<RectTransform>().rect.width, obj.GetComponent<RectTransform>().rect.height);

        rat.transform.localScale = Vector3.one;
        rat.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = (rating * 0.1f).ToString("0");

        Color col = Color.blue;
        ColorUtility.TryParseHtmlString("#8F00B2", out col);
        rat.transform.GetChild(0).GetComponent<Image>().color = col;
        if (ignoreRayCastTarget == true)
        {
            for (int i = 0; i < rat.transform.childCount; i++)
            {
                if (rat.transform.GetChild(i).GetComponent<Image>() != null)
                {
                    rat.transform.GetChild(i).GetComponent<Image>().raycastTarget = false;
                }
            }
        }
    }
    /// <summary>
    /// Removes earlier lock overlays, found by a name containing "Lockkk", then adds a new one on
    /// top. The loop runs backwards so destroying a child does not shift the indices still to be
    /// visited.
    /// </summary>
    public void ApplyLockToImage(GameObject obj, int level, bool ignoreRayCastTarget)
    {

        for (int i = obj.transform.childCount - 1; i >= 0; i--)
        {
            if (obj.transform.GetChild(i).name.Contains("Lockkk"))
            {
                DestroyImmediate(obj.transform.GetChild(i).gameObject);
            }
        }
        GameObject rat = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabsLockByLevel);
        rat.gameObject.SetActive(true);
        rat.transform.SetParent(obj.transform);
        rat.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        rat.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetComponent<RectTransform>().rect.width, obj.GetComponent<RectTransform>().rect.height);

        rat.transform.localScale = Vector3.one;
        rat.transform.SetAsLastSibling();
        // Child 1 of the lock prefab holds the text naming the required level, e.g. "Usable at
        // level 12".
        rat.transform.GetChild(1).GetComponent<Text>().text = "Usable at level "+ level.ToString();

    }
    /// <summary>
    /// Adds a name tag shortened by FormatShortName. Unlike the rating and avatar overlays,
    /// existing name tags are not removed first.
    /// </summary>
    public void ApplyNametoImage(GameObject obj, string name, bool ignoreRayCastTarget)
    {
        GameObject rat = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabsName);
        rat.gameObject.SetActive(true);
        rat.transform.SetParent(obj.transform);
        rat.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        rat.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetComponent<RectTransform>().rect.width, obj.GetComponent<RectTransform>().rect.height);

        rat.transform.localScale = Vector3.one;
        rat.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = FormatShortName(name);
        if (ignoreRayCastTarget == true)
        {
            for(int i = 0; i<rat.transform.childCount;i++)
            {
                if(rat.transform.GetChild(i).GetComponent<Image>()!= null)
                {
                    rat.transform.GetChild(i).GetComponent<Image>().raycastTarget = false;
                }
            }
        }
    }
 
    /// <summary>
    /// Replaces any "Avatar"-tagged child with a new avatar built from avIf. The flag is passed to
    /// UpdateDisplayAvatar.
    /// </summary>
    public void ApplyAvatarToImage(GameObject obj, AvatarInfo avIf, bool ignoreRayCastTarget = false)
    {
        foreach (Transform child in obj.transform)
        {
            if (child.tag == "Avatar")
            {
                DestroyImmediate(child.gameObject);
            }
        }
       
        GameObject avt = GameManager.instance.InstantiateGameObjectUI(avatarPrabs);
        avt.gameObject.SetActive(true);
        avt.transform.SetParent(obj.transform);
        avt.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        avt.GetComponent<RectTransform>().sizeDelta = new Vector2(obj.GetComponent<RectTransform>().rect.width, obj.GetComponent<RectTransform>().rect.height);

        avt.transform.localScale = Vector3.one;
       
        avt.GetComponent<Avatar>().avt = avIf;
        avt.GetComponent<Avatar>().UpdateDisplayAvatar(ignoreRayCastTarget);
        // Raycasts are switched off here on the Images of the avatar's direct children whether or
        // not ignoreRayCastTarget is set.
        for (int i = 0; i < avt.transform.childCount; i++)
        {
            if (avt.transform.GetChild(i).GetComponent<Image>() != null)
            {
                avt.transform.GetChild(i).GetComponent<Image>().raycastTarget = false;
            }
        }
    }
    /// <summary>
    /// The enum value is used as an index into countrySprites, so the sprite array follows the
    /// Country order.
    /// </summary>
    public void ApplyCountry(GameObject obj, Country country)
    {
        obj.GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)country];
    }
    public void ApplyCountry(GameObject obj, int country)
    {
        obj.GetComponent<Image>().sprite = Generation.instance.countrySprites[country];
    }

    /// <summary>
    /// Re-applies the saved multiplayer type through EventController2 so the PVP controls match the
    /// stored choice.
    /// </summary>
    public void UpdateUISPVP()
    {
        EventController2.instance.PressTypeMultiplayer(GameManager.instance.gameData.typeMultiplayer);
    }
    public void DisablePVP()
    {

    }
    public void ShowHistoryMultiplayer()
    {
        multiplayerPanel.gameObject.SetActive(true);
        // One row is kept as the row template (hidden while the history was empty), and every
        // other row is destroyed before rebuilding. The row kept is the last one, which the swap
        // below put where the first row sits.
        Transform content = multiplayerPanel.transform.GetChild(0).GetChild(0).GetChild(0);
        // The template row is re-enabled because an empty history hid it last time.
        content.GetChild(0).gameObject.SetActive(true);
        while (content.childCount > 1)
        {
            DestroyImmediate(content.GetChild(0).gameObject);
        }
        // The loop walks a copy because it may call RemoveFirst on gameData.multiplayerMatches;
        // enumerating the live list while removing from it would fail.
        LinkedList<ResultMatchMultiplayer> list = new LinkedList<ResultMatchMultiplayer>(GameManager.instance.gameData.multiplayerMatches);
        int count = 0;
        // The template row's height is the vertical stride between rows.
        float height = content.GetChild(0).GetComponent<RectTransform>().rect.height;
        foreach (ResultMatchMultiplayer res in list)
        {
            // The first result reuses the template row. Each later one is a clone of row 0 placed
            // count strides down, then filled through index count.
            if (count > 0)
            {
                GameObject newOBJ = GameManager.instance.InstantiateGameObjectUI(content.GetChild(0).gameObject);
                newOBJ.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, height * (-count));
            }
            instance.AssignMatchResultMultiplayer(content.GetChild(count).GetChild(0).GetChild(0).gameObject, res.ms);
            content.GetChild(count).GetChild(0).GetChild(2).GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)res.countryOpponent];
            content.GetChild(count).GetChild(0).GetChild(3).GetComponent<Text>().text = res.nameOpponent;

            // Child 3 holds the result icons: index 1 is shown on a win, index 0 on a loss.
            content.GetChild(count).GetChild(3).GetChild(0).gameObject.SetActive(false);
            content.GetChild(count).GetChild(3).GetChild(1).gameObject.SetActive(false);
            if (res.isWin == true)
            {
                content.GetChild(count).GetChild(3).GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                content.GetChild(count).GetChild(3).GetChild(0).gameObject.SetActive(true);
            }
            content.GetChild(count).GetChild(2).GetChild(0).gameObject.SetActive(false);
            content.GetChild(count).GetChild(2).GetChild(1).gameObject.SetActive(false);
            // Child 2 holds either the remaining-celebration-games note or the MMR. MMR shows as
            // its current value plus a bonus, signed and coloured: "(+n)" in green for a win,
            // "(-n)" in red for a loss.
            if (res.numbersCelabratingGames > 0)
            {
                content.GetChild(count).GetChild(2).GetChild(1).gameObject.SetActive(true);
                content.GetChild(count).GetChild(2).GetChild(1).GetChild(2).GetComponent<Text>().text = "(" + res.numbersCelabratingGames.ToString() + " games remaining)";
            }
            else
            {
                content.GetChild(count).GetChild(2).GetChild(0).gameObject.SetActive(true);
                content.GetChild(count).GetChild(2).GetChild(0).GetChild(1).GetComponent<Text>().text =  res.currentMMR.ToString();
                if(res.isWin == true)
                {
                    content.GetChild(count).GetChild(2).GetChild(0).GetChild(2).GetComponent<Text>().text = "(+"+res.bonusMMR.ToString()+")";
                    content.GetChild(count).GetChild(2).GetChild(0).GetChild(2).GetComponent<Text>().color = Color.green;
                }
                else
                {
                    content.GetChild(count).GetChild(2).GetChild(0).GetChild(2).GetComponent<Text>().text = "(-" + res.bonusMMR.ToString() + ")";
                    content.GetChild(count).GetChild(2).GetChild(0).GetChild(2).GetComponent<Text>().color = Color.red;
                }
                content.GetChild(count).GetChild(2).GetChild(1).gameObject.SetActive(false);
            }
            // Money uses the same win/loss signing and colours as MMR, and it is shown even while
            // celebration games remain.
            content.GetChild(count).GetChild(1).GetChild(1).GetComponent<Text>().text = res.currentMoney.ToString();
            if (res.isWin == true)
            {
                content.GetChild(count).GetChild(1).GetChild(2).GetComponent<Text>().text = "(+" + res.bonusMoney.ToString() + ")";
                content.GetChild(count).GetChild(1).GetChild(2).GetComponent<Text>().color = Color.green;
            }
            else
            {
                content.GetChild(count).GetChild(1).GetChild(2).GetComponent<Text>().text = "(-" + res.bonusMoney.ToString() + ")";
                content.GetChild(count).GetChild(1).GetChild(2).GetComponent<Text>().color = Color.red;
            }
            // Past the 101st row, each further row drops the first saved entry. Example: 103
            // entries reach counts 101 and 102, so two are removed and 101 are kept. All 103 are
            // still drawn this time because the loop walks the copy.
            if(count>100)
            {
                GameManager.instance.gameData.multiplayerMatches.RemoveFirst();
            }
            count++;
        }
        // After the loop count is the last row's index, so -1 means the history was empty. In that
        // case the template is hidden and the sibling empty-state view is shown.
        count--;
        if (count == -1)
        {
            content.GetChild(0).gameObject.SetActive(false);
            content.parent.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            content.parent.GetChild(1).gameObject.SetActive(false);
            // Height is at least the viewport. Example: 5 results at 80 each give count 4, so
            // max(viewport, 400).
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x, Mathf.Max(content.transform.parent.GetComponent<RectTransform>().rect.height, height * (count + 1)));
            // Mirrors positions pairwise so the last entry is drawn at the top. Example: with 5
            // rows, 0 swaps with 4 and 1 with 3, and 2 stays.
            int l = content.childCount;
            for (int i = 0; i < l / 2; i++)
            {
                float d = content.GetChild(i).GetComponent<RectTransform>().anchoredPosition.y;
                content.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, content.GetChild(l - i - 1).GetComponent<RectTransform>().anchoredPosition.y);
                content.GetChild(l - i - 1).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, d);
            }
        }



    }
   public void RefeshMMRPresh()
    {
        refreshMMRPanel.gameObject.SetActive(true);
    }
    /// <summary>
    /// Finds which of the first six groups under selectCountryContentPanel lists the player's
    /// country. Index 0 of each group is skipped. If several groups match, the last one wins. With
    /// no match res stays 0, so the answer is Europe.
    /// </summary>
    public Continent FindMyContinent()
    {
        int res = 0;
        for (int i = 0; i <= 5; i++)
        {
            for (int j = 1; j < selectCountryContentPanel.transform.GetChild(i).childCount; j++)
            {
                if (GameManager.instance.gameData.myCountry == selectCountryContentPanel.transform.GetChild(i).GetChild(j).GetComponent<SelectCountry>().country)
                {
                    res = i;
                }

            }
        }
        // Group mapping: 0 is Europe, 1 and 2 both are America, 3 is Asia, 4 is Oceania, anything
        // else (group 5) is Africa.
        if (res == 0)
        {
            return Continent.Europe;
        }

        if (res == 1 || res == 2)
        {
            return Continent.America;
        }
        if (res == 3)
        {
            return Continent.Asia;

        }
        if (res == 4)
        {
            return Continent.Oceania;

        }
        return Continent.Africa;

    }
    /// <summary>
    /// Same scan and group mapping as FindMyContinent, applied to the given country; an unlisted
    /// country also comes back as Europe.
    /// </summary>
    public Continent FindContinent(Country country)
    {
        int res = 0;
        for (int i = 0; i <= 5; i++)
        {
            for (int j = 1; j < selectCountryContentPanel.transform.GetChild(i).childCount; j++)
            {
                if (country == selectCountryContentPanel.transform.GetChild(i).GetChild(j).GetComponent<SelectCountry>().country)
                {
                    res = i;
                }

            }
        }
        if (res == 0)
        {
            return Continent.Europe;
        }

        if (res == 1 || res == 2)
        {
            return Continent.America;
        }
        if (res == 3)
        {
            return Continent.Asia;
        }
        if (res == 4)
        {
            return Continent.Oceania;
        }
        return Continent.Africa;
    }
    /// <summary>
    /// Builds the identifier as the FormatName2 form of the player name, then "$", id1, "_" and
    /// id2. Example: name N with ids 7 and 42 gives "N$7_42".
    /// </summary>
    public string GetHashId()
    {
        return instance.FormatName2(GameManager.instance.gameData.myName) + "$" + GameManager.instance.gameData.id1 + "_" + GameManager.instance.gameData.id2;
    }
    public void CloseBonusPress()
    {
        // The close animation is given three seconds to play before the panel is deactivated.
        bonusPanel.GetComponent<Animator>().Play("Bonus_close");
        DeactiveObjectAfter(bonusPanel, 3);
    }
    /// <summary>
    /// Starts a delayed hide unless obj is already inactive. Each call starts its own coroutine, so
    /// calling twice schedules two hides.
    /// </summary>
    public void DeactiveObjectAfter(GameObject obj,float time)
    {
        if (!obj.activeInHierarchy)
        {
            return;
        }
        StartCoroutine(DeactiveObjectAfterCR(obj, time));
    }
    /// <summary>
    /// The hide is never cancelled: if obj is shown again within the delay, it is still turned off
    /// when the wait ends.
    /// </summary>
    public IEnumerator DeactiveObjectAfterCR(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        obj.gameObject.SetActive(false);

    }
    public void ActiveObjectAfter(GameObject obj,float time)
    {
        StartCoroutine(ActiveObjectAfterCR(obj,time));
    }
    /// <summary>
    /// After the wait the object is switched off and on again. This makes its components run
    /// OnDisable and OnEnable again, restarting anything that starts when the object is enabled,
    /// even if it was already active.
    /// </summary>
    public IEnumerator ActiveObjectAfterCR(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        obj.gameObject.SetActive(false);
        obj.gameObject.SetActive(true);
    }
 
}
