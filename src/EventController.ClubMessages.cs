/*
 * Runs the club screens and the chat feeds of a Unity UI. It keeps the create-club form state,
 * which InitCreateClub resets, the Next/Previous handlers change and UpdateCreateClub redraws.
 * CreateClub and SaveSettingClub read that state and hand a Club to GameManager. Club and
 * international chat rows are built from prefabs, either from Firebase snapshots or from the
 * cached totalMsg list. Each row is tagged with a SelfMessageType and checked with In so the same
 * key is not added twice. After each build, the rows are stacked top-down with fixed padding, the
 * container height is set to the total, and the AdjustSize coroutine is started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public partial class EventController : MonoBehaviour
{
    #region CREATE CLUB

    /// <summary>
    /// Rebuilds the search-results list in two steps. First it removes every existing row, then it
    /// instantiates one ListClub row per club in list order, giving each its Club and calling
    /// UpdateDisplay. An empty list leaves the container empty.
    /// </summary>
    public void CreateListClubSearched(List<Club> clubs)
    {
        Debug.Log(" zzzz ");
        var count = clubs.Count;
        Debug.Log(" zzzz1 ");
        int tsd = 0;
        Debug.Log(" zzzz2 ");
        if(contentSearchingClubs == null)
        {
            Debug.Log("NULL");
        }
        else
        {
            Debug.Log("NOT NULL");
        }

        Debug.Log(contentSearchingClubs + " chid cout 1");
        Debug.Log(contentSearchingClubs.transform.name + " chid cout 2");
        Debug.Log(contentSearchingClubs.transform.childCount + " chid cout 3");
        Debug.Log(" zzzz3 ");
        // DestroyImmediate is needed so childCount drops on each pass. With Destroy, removal waits
        // until the end of the frame, so childCount would never reach zero inside this loop.
        while (contentSearchingClubs.transform.childCount > 0)
        {
            Debug.Log(tsd++ + " zzzz");
            DestroyImmediate(contentSearchingClubs.transform.GetChild(0).gameObject);
        }
        Debug.Log("????1111");

        Debug.Log("????");
        // The loop bound is count, read before the clear. It equals the array length, so every
        // club gets exactly one row.
        Club[] tmpClubs = clubs.ToArray();
        Debug.Log(tmpClubs.Length + " " + count);
        for (int i = 0; i < count; i++)
        {
            Debug.Log(i);
            GameObject tmpClub = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabsClubsInSearchingClubs);
            tmpClub.transform.SetParent(contentSearchingClubs.transform);
            tmpClub.GetComponent<ListClub>().club = tmpClubs[i];
            tmpClub.GetComponent<ListClub>().UpdateDisplay();
            Debug.Log(i + " 2");
        }
    }
    
    /// <summary>
    /// Builds a 10-character string and uses it as the id of a new club in CreateClub. For each
    /// character there is about a 0.33 chance of an uppercase letter. Otherwise there is an even
    /// split between a lowercase letter and a digit, about 0.335 each. The global
    /// UnityEngine.Random state is reseeded before every draw, so any other code using
    /// UnityEngine.Random afterwards continues from that reseeded state.
    /// </summary>
    public string RandomName()
    {
        string randomName = "";
        for (int j = 0; j < 10; j++)
        {
            // The seed is the current UTC millisecond (0–999) plus a random offset below
            // 10,000,000.
            UnityEngine.Random.seed = System.DateTime.UtcNow.Millisecond + UnityEngine.Random.Range(0, 10000000);
            if (UnityEngine.Random.Range(0f, 1f) < 0.33f)
            {
                UnityEngine.Random.seed = UnityEngine.Random.Range(0, 10000000);
                // Range with int arguments excludes its upper bound, so the +1 makes 90 reachable.
                // Codes 65–90 cover 'A' to 'Z'.
                int a = UnityEngine.Random.Range(65, 90 + 1);
                randomName += ((char)a);
            }
            else
            {
                UnityEngine.Random.seed = UnityEngine.Random.Range(0, 10000000);
                if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
                {
                    UnityEngine.Random.seed = UnityEngine.Random.Range(0, 10000000);
                    // Codes 97–122 are 'a' to 'z', again with +1 so 'z' can be drawn.
                    int a = UnityEngine.Random.Range(97, 122 + 1);
                    randomName += ((char)a);
                }
                else
                {
                    UnityEngine.Random.seed = UnityEngine.Random.Range(0, 10000000);
                    // Appending an int to a string writes its decimal text. Values 0–9 always add
                    // exactly one character.
                    randomName += (UnityEngine.Random.Range(0, 9 + 1));
                }
            }
        }
        return randomName;
    }
    

    /// <summary>
    /// Copies the edited form fields into the player's cached club and saves it. The leader becomes
    /// the current nickname and leaderGameID becomes the player's gameID. Recalculate runs after
    /// every field is written and before SaveClubInfo, so anything it derives uses the edited
    /// values.
    /// </summary>
    public void SaveSettingClub()
    {
        GameManager.instance.gameData.club.name = clubName_CreateClubTxt.text;
        GameManager.instance.gameData.club.avatar = avatarCreateClub;
        GameManager.instance.gameData.club.describe = GameManager.instance.descriptionClubIP.text;
        GameManager.instance.gameData.club.clubType = typeCreateClub;
        GameManager.instance.gameData.club.requiredTrophies = trophiesRequiredCreateClub;
        GameManager.instance.gameData.club.region = locationCreateClub;
        GameManager.instance.gameData.club.leader = GameManager.instance.gameData.myNickName;
        GameManager.instance.gameData.club.maximumMember = 10;
        GameManager.instance.gameData.club.leaderGameID = GameManager.instance.gameData.gameID;
        GameManager.instance.gameData.club.Recalculate();

        GameManager.instance.SaveClubInfo(GameManager.instance.gameData.club);
    }

    /// <summary>
    /// Creating a club costs 50 gold. The gold check comes first, so a player below 50 gets the
    /// OfOut(0) prompt and nothing changes. An empty name then returns quietly, still before any
    /// gold is taken. Gold is deducted locally and the display refreshed before the club is handed
    /// to GameManager.CreateClub. Both panels are hidden at that point. The leader here is
    /// FormatName applied to myName, while SaveSettingClub uses myNickName.
    /// </summary>
    public void CreateClub()
    {
        if (GameManager.instance.gameData.gold < 50)
        {
            EventController3.instance.OfOut(0);
            return;
        }

        if (clubName_CreateClubTxt.text.Length == 0) return;
        GameManager.instance.gameData.gold -= 50;
        UpdateGoldCash();
        notInClubPanel.gameObject.SetActive(false);
        EventController2.instance.createClubPanel.gameObject.SetActive(false);

        

        Club club = new Club();
        // The id comes from RandomName, so it is always 10 characters drawn from letters and
        // digits.
        club.id = RandomName();
        club.avatar = avatarCreateClub;
        club.name = clubName_CreateClubTxt.text;
        club.describe = GameManager.instance.descriptionClubIP.text;
        club.clubType = typeCreateClub;
        club.scoreTeam = 0;
        club.scoreTitan = 0;
        club.scoreWar = 0;

        club.requiredTrophies = trophiesRequiredCreateClub;
        club.region = locationCreateClub;
        club.leader = EventController.instance.FormatName(GameManager.instance.gameData.myName);
        club.maximumMember = 10;
        club.numMember = 0;
        club.leaderGameID = GameManager.instance.gameData.gameID;
        // The new club starts with no members and a limit of 10, which SaveSettingClub keeps.
        GameManager.instance.CreateClub(club);
    }

    /// <summary>
    /// Opens the create panel and resets the form state: location to the player's own country, no
    /// trophy requirement, Open type and avatar 0. It then redraws, so the panel never shows values
    /// left over from an earlier visit.
    /// </summary>
    public void InitCreateClub()
    {
        EventController2.instance.createClubPanel.gameObject.SetActive(true);
        locationCreateClub = GameManager.instance.gameData.myCountry;
        trophiesRequiredCreateClub = 0;
        typeCreateClub = ClubType.Open;
        avatarCreateClub = 0;
        UpdateCreateClub();
    }
    #endregion
    public void LeaveClub()
    {
        GameManager.instance.LeaveClub();
    }

    /// <summary>
    /// Packs the local player's public details into a SimpleInfo. The rating is cast to int, which
    /// truncates toward zero, so 7.9 becomes 7. The club name is empty when joinedClubs is false,
    /// even if a club object is cached.
    /// </summary>
    public SimpleInfo GetMySimpleInfo()
    {
        SimpleInfo a = new SimpleInfo();
        a.encodedAvt = GameManager.instance.EncodeAvatar(GameManager.instance.gameData.avatar);
        a.name = GameManager.instance.gameData.myNickName;
        a.gameID = GameManager.instance.gameData.gameID;
        a.tennisLevel = (int)GameManager.instance.GetRating();
        a.MMR = GameManager.instance.gameData.mmr;
        a.country = (int)GameManager.instance.gameData.myCountry;
        a.remains = GameManager.instance.gameData.celebratingGamesRemaining;
        a.ttW = GameManager.instance.gameData.weeklyTotalWinning;
        a.clubN = GameManager.instance.gameData.joinedClubs ? GameManager.instance.gameData.club.name : "";
        return a;
    }

    /// <summary>
    /// Writes the current form state into the panel's texts and images. It runs after every change
    /// made by the Next/Previous handlers.
    /// </summary>
    public void UpdateCreateClub()
    {
        typeClubCreateTxt.text = FormatFromEnum(typeCreateClub.ToString());
        Debug.Log(trophiesRequiredCreateClub + " trohies");
        requiredTrophiesCreateClubTxt.text = trophiesRequiredCreateClub.ToString();
        locationCreateClubTxt.text = FormatFromEnum(locationCreateClub.ToString());
        // The flag is taken from the third child of the location text's parent. The panel
        // hierarchy must keep an Image at that index.
        locationCreateClubTxt.transform.parent.GetChild(2).GetComponent<Image>().sprite = Generation.SpriteCountry(locationCreateClub);
        goldCreateClubTxt.text = "50";
        // avatarCreateClub must be a valid index into clubSprites. InitCreateClub sets it to 0.
        EventController2.instance.avatarCreateClub.sprite = Generation.instance.clubSprites[avatarCreateClub];

        // The red price uses the same 50-gold threshold as the check in CreateClub.
        if(GameManager.instance.gameData.gold < 50)
        {
            goldCreateClubTxt.color = Color.red;
        }
        else
        {
            goldCreateClubTxt.color = Color.white;
        }
    }

    /// <summary>
    /// With only Open and InviteOnly handled, Next and Previous both simply toggle between the two.
    /// Any other ClubType value is left unchanged.
    /// </summary>
    public void NextTypeCreateClub()
    {
        if (typeCreateClub == ClubType.Open)
        {
            typeCreateClub = ClubType.InviteOnly;
        }
        else if (typeCreateClub == ClubType.InviteOnly)
        {
            typeCreateClub = ClubType.Open;
        }
        UpdateCreateClub();
    }

    public void PreviousTypeCreateClub()
    {
        if (typeCreateClub == ClubType.InviteOnly)
        {
            typeCreateClub = ClubType.Open;
        }
        else if (typeCreateClub == ClubType.Open)
        {
            typeCreateClub = ClubType.InviteOnly;
        }
        UpdateCreateClub();
    }

    /// <summary>
    /// The trophy requirement moves in steps of 500 and is clamped to 0–5500, giving 12 possible
    /// values. For example, 5500 + 500 = 6000 clamps back to 5500.
    /// </summary>
    public void NextTrophiesCreateClub()
    {
        trophiesRequiredCreateClub += 500;
        trophiesRequiredCreateClub = Mathf.Clamp(trophiesRequiredCreateClub, 0, 5500);
        UpdateCreateClub();
    }

    public void PreviousTrophiesCreateClub()
    {
        // Below zero clamps to 0. For example, 0 − 500 = −500 becomes 0.
        trophiesRequiredCreateClub -= 500;
        trophiesRequiredCreateClub = Mathf.Clamp(trophiesRequiredCreateClub, 0, 5500);
        UpdateCreateClub();
    }

    public void ChangeToClubsInClub()
    {
    }

    /// <summary>
    /// Refreshes the international feed. If it holds more than 150 rows, the oldest rows at index 0
    /// are removed first. The trim happens before new rows are added, so 160 rows become 150 and
    /// the append can push the count past 150 again. Only type 0 entries whose key is not yet shown
    /// are appended. The JSON in "data" is parsed into a Message.
    /// </summary>
    public void ListMessage(Firebase.Database.DataSnapshot dataSnapShot)
    {
        while (contentInternationalMessage.transform.childCount > 150)
        {
            DestroyImmediate(contentInternationalMessage.transform.GetChild(0).gameObject);
        }

        foreach (var i in dataSnapShot.Children)
        {
            // The "type" value must be numeric text. int.Parse throws on anything else, which
            // stops the whole refresh.
            if (int.Parse(i.Child("type").Value.ToString()) == 0)
            {//normal text chat
                if (!In(contentInternationalMessage, SelfMessageType.NormalText, i.Key))
                {
                    GameObject tmpText = GameManager.instance.InstantiateGameObjectUI(prefabsTextMessage);
                    tmpText.transform.SetParent(contentInternationalMessage.transform);
                    tmpText.transform.SetAsLastSibling();
                    tmpText.GetComponent<MessageInfo>().msg = JsonUtility.FromJson<Message>(i.Child("data").Value.ToString());
                    tmpText.GetComponent<MessageInfo>().type = SelfMessageType.NormalText;
                    tmpText.GetComponent<MessageInfo>().Display();
                }
            }
        }

        // UpdateLayout runs on every row, old and new, so earlier rows are re-measured as well.
        foreach (Transform i in contentInternationalMessage.transform)
        {
            i.GetComponent<MessageInfo>().UpdateLayout();
        }

        Debug.Log("List messaage club 3");
        GameManager.instance.RefreshPlayersMessage();
        StartCoroutine(AdjustSize(contentInternationalMessage.gameObject));
    }

    /// <summary>
    /// Shows the newest page from the cached totalMsg list, up to 20 entries. v counts down from 19
    /// to 0 and each row is appended last, so totalMsg index 19 ends at the top and index 0 at the
    /// bottom. With only 5 cached messages, v = 19..5 fail the bounds test and rows 4..0 are added.
    /// Only types 0 and 11 are shown. Keys already present and senders in the block list are
    /// skipped.
    /// </summary>
    public void ListMessageClubFinal()
    {
        int limited = 20;

        
        // The list is copied into an array first, so the loop reads a fixed snapshot of totalMsg.
        MessageClubFormat[] tmp = new MessageClubFormat[GameManager.instance.gameData.totalMsg.Count];

        GameManager.instance.gameData.totalMsg.CopyTo(tmp, 0);


        for (int i = 0; i < limited; i++)
        {
            int v = limited - i - 1;

            if(v >= 0 && v < tmp.Length && tmp.Length > v)
            {
                if(tmp[v].type == 0)
                {
                    if (!In(contentClubMessage, SelfMessageType.NormalText, tmp[v].key) && !GameManager.instance.IsInListBlo(tmp[v].message.gameID))
                    {
                        GameObject tmpText = GameManager.instance.InstantiateGameObjectUI(prefabsTextMessage);
                        tmpText.transform.SetParent(contentClubMessage.transform);
                        tmpText.transform.SetAsLastSibling();
                        tmpText.GetComponent<MessageInfo>().msg = tmp[v].message;
                        tmpText.GetComponent<MessageInfo>().type = SelfMessageType.NormalText;
                        tmpText.GetComponent<MessageInfo>().Display();
                    }
                }
                else if (tmp[v].type == 11)
                {
                    if (!In(contentClubMessage, SelfMessageType.System, tmp[v].key) && !GameManager.instance.IsInListBlo(tmp[v].message.gameID))
                    {
                        Debug.Log(tmp[v].message.message + " zzz ");
                        GameObject tmpSystem = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabSystemMessage);
                        tmpSystem.transform.SetParent(contentClubMessage.transform);
                        tmpSystem.transform.SetAsLastSibling();
                        tmpSystem.GetComponent<MessageInfo>().msg = tmp[v].message;
                        tmpSystem.GetComponent<MessageInfo>().type = SelfMessageType.System;
                        tmpSystem.GetComponent<MessageInfo>().Display();
                    }
                }
            }
        }

        foreach (Transform t in contentClubMessage.transform)
        {
            t.GetComponent<MessageInfo>().UpdateLayout();
        }

        GameManager.instance.RefreshPlayersMessage();


        // Rows are stacked with 20 units of padding above each row and after the last one. For
        // example, active rows 100 and 60 units tall are placed at −20 and −140, and the container
        // height becomes 220. Inactive rows are skipped and take no space.
        float height = 20f;
        float totalHeight = height;


        // ResetPos runs before the layout pass, so the pass measures that row after the reset.
        if (EventController2.instance.onEyeMatch != null)
        {
            EventController2.instance.onEyeMatch.GetComponent<MessageInfo>().ResetPos();
        }

        for (int i = 0; i < contentClubMessage.transform.childCount; i++)
        {
            if (contentClubMessage.transform.GetChild(i).gameObject.activeSelf)
            {
                contentClubMessage.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -totalHeight);
                totalHeight += contentClubMessage.transform.GetChild(i).GetComponent<RectTransform>().rect.height;
                totalHeight += height;
            }
        }

        contentClubMessage.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, totalHeight);

        StartCoroutine(AdjustSize(contentClubMessage.gameObject));
    }

    /// <summary>
    /// Loads one older page of 20 cached messages above the ones already shown. It reads scroll but
    /// never changes it, so the caller must advance scroll between pages. Once scroll × 20 reaches
    /// the cache size, the loading indicator is hidden and nothing is built.
    /// </summary>
    public void ListMessageClubFinalScroll()
    {
        Debug.Log("Listing more");
        int limited = 20;
        if(scroll * limited >= GameManager.instance.gameData.totalMsg.Count)
        {
            EventController3.instance.loadMSG.gameObject.SetActive(false);
            return;
        }
        
        MessageClubFormat[] tmp = new MessageClubFormat[GameManager.instance.gameData.totalMsg.Count];

        GameManager.instance.gameData.totalMsg.CopyTo(tmp, 0);

        // Rows are first built under EventController3's spare parent, cleared here. They are then
        // moved into the feed in one batch.
        GameObject temp = EventController3.instance.tmpMsgParent;

        while (temp.transform.childCount > 0)
        {
            DestroyImmediate(temp.transform.GetChild(0).gameObject);
        }

        // This is the feed height before the new page is added. It is used at the end to keep the
        // visible rows in place.
        float totalHeight = contentClubMessage.transform.GetComponent<RectTransform>().rect.height;

        for (int i = (scroll * limited); i < limited * (scroll + 1); i++)
        {
            // For page scroll = 1, i runs 20..39 and v = 59 − i, giving 39 down to 20. For scroll
            // = 2, v gives 59 down to 40. Each page is therefore read from its highest index down.
            int v = (scroll + 1) * limited - i - 1 + (scroll * limited);

            if (v >= 0 && v < tmp.Length && tmp.Length > v)
            {
                Debug.Log("zz " + v);
                if (tmp[v].type == 0)
                {
                    // The duplicate check looks in contentClubMessage, where earlier pages live,
                    // not in the spare parent.
                    if (!In(contentClubMessage, SelfMessageType.NormalText, tmp[v].key) && !GameManager.instance.IsInListBlo(tmp[v].message.gameID))
                    {
                        Debug.Log(i + " " + tmp[v].message.message + " 2345 ");
                        GameObject tmpText = GameManager.instance.InstantiateGameObjectUI(prefabsTextMessage);
                        tmpText.transform.SetParent(temp.transform);
                        tmpText.transform.SetAsLastSibling();
                        tmpText.GetComponent<MessageInfo>().msg = tmp[v].message;
                        tmpText.GetComponent<MessageInfo>().type = SelfMessageType.NormalText;
                        tmpText.GetComponent<MessageInfo>().Display();
                    }
                }
                else if (tmp[v].type == 11)
                {
                    if (!In(contentClubMessage, SelfMessageType.System, tmp[v].key) && !GameManager.instance.IsInListBlo(tmp[v].message.gameID))
                    {
                        Debug.Log(i + " " + tmp[v].message.message + " 2345 ");
                        GameObject tmpSystem = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabSystemMessage);
                        tmpSystem.transform.SetParent(temp.transform);
                        tmpSystem.transform.SetAsLastSibling();
                        tmpSystem.GetComponent<MessageInfo>().msg = tmp[v].message;
                        tmpSystem.GetComponent<MessageInfo>().type = SelfMessageType.System;
                        tmpSystem.GetComponent<MessageInfo>().Display();
                    }
                }
            }
        }
                    
        Debug.Log("Z + " + temp.transform.childCount + " " + scroll);
        // Children are moved from last to first, each placed as the first sibling. For page 1, the
        // spare parent holds 39..20 in order; after the move the feed reads 39..20 followed by the
        // earlier 19..0, matching the order from ListMessageClubFinal.
        for (int i = temp.transform.childCount - 1; i >= 0; i--)
        {
            GameObject tmpO = temp.transform.GetChild(i).gameObject;
            tmpO.transform.SetParent(contentClubMessage.transform);
            tmpO.transform.SetAsFirstSibling();
        }

        foreach (Transform t in contentClubMessage.transform)
        {
            t.GetComponent<MessageInfo>().UpdateLayout();
        }

        GameManager.instance.RefreshPlayersMessage();


        float touchPadding = 20f;
        float totalHeight2 = touchPadding;


        if (EventController2.instance.onEyeMatch != null)
        {
            EventController2.instance.onEyeMatch.GetComponent<MessageInfo>().ResetPos();
        }

        for (int i = 0; i < contentClubMessage.transform.childCount; i++)
        {
            if (contentClubMessage.transform.GetChild(i).gameObject.activeSelf)
            {
                contentClubMessage.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -totalHeight2);
                totalHeight2 += contentClubMessage.transform.GetChild(i).GetComponent<RectTransform>().rect.height;
                totalHeight2 += touchPadding;
            }
        }

        contentClubMessage.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, totalHeight2);
        // The content is offset by the height just added. For example, 1000 before and 1600 after
        // gives y = 600, so the rows that were on screen stay where they were.
        contentClubMessage.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, totalHeight2 - totalHeight);

        StartCoroutine(AdjustSize(contentClubMessage.gameObject));
    }

    /// <summary>
    /// Re-stacks the current rows with the same 20-unit padding rule and resizes the feed. It does
    /// not call UpdateLayout, RefreshPlayersMessage or AdjustSize.
    /// </summary>
    public void RelayoutMessageClub()
    {
        float touchPadding = 20f;
        float totalHeight = touchPadding;

		for (int i = 0; i < contentClubMessage.transform.childCount; i++)
		{
			if (contentClubMessage.transform.GetChild(i).gameObject.activeSelf)
			{
				contentClubMessage.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -totalHeight);
				totalHeight += contentClubMessage.transform.GetChild(i).GetComponent<RectTransform>().rect.height;
				totalHeight += touchPadding;
			}
		}

		contentClubMessage.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, totalHeight);
    }

    /// <summary>
    /// Syncs the club feed with a snapshot in four passes. First it removes match rows missing from
    /// the snapshot when delete is true. Then it adds or refreshes rows for each snapshot entry.
    /// Next it removes duplicate match rows. Finally it re-stacks the feed and starts AdjustSize.
    /// If the snapshot is null and delete is true, every match row is removed and nothing is added.
    /// </summary>
    public void ListMessageClub(Firebase.Database.DataSnapshot dataSnapShot, bool delete)
    {
        Debug.Log("List Message Update");
        // The loop walks backwards so destroying a row does not shift the indexes still to be
        // visited. Text and System rows are never removed here.
        for (int i = contentClubMessage.transform.childCount - 1; i >= 0; i--)
        {
            if (contentClubMessage.transform.GetChild(i).GetComponent<MessageInfo>().type != SelfMessageType.NormalText &&
                contentClubMessage.transform.GetChild(i).GetComponent<MessageInfo>().type != SelfMessageType.System)
            {
                bool a = false;
                if (dataSnapShot != null)
                {
                    foreach (var j in dataSnapShot.Children)
                    {
                        // A match row counts as present only if an entry has both "type" and
                        // "time", the same numeric type, and a key equal to the row's keyMsg.
                        if (j.Child("type").Value != null && j.Child("time").Value != null)
                        {
                            if (int.Parse(j.Child("type").Value.ToString()) == (int)contentClubMessage.transform.GetChild(i).GetComponent<MessageInfo>().type)
                            {
                                if (j.Key == contentClubMessage.transform.GetChild(i).GetComponent<MessageInfo>().msgMatch.keyMsg)
                                {
                                    a = true;
                                }
                            }
                        }
                    }

                }

                // With delete false, rows missing from the snapshot are kept. The layout is
                // rebuilt after each removal.
                if (!a & delete)
                {
                    DestroyImmediate(contentClubMessage.transform.GetChild(i).gameObject);
                    LayoutRebuilder.ForceRebuildLayoutImmediate(contentClubMessage.GetComponent<RectTransform>());
                }
            }
        }
        if (dataSnapShot != null)
        {
            foreach (var i in dataSnapShot.Children)
            {
                // Entries lacking "type" or "time" are skipped in every branch below.
                if (i.Child("type").Value != null && i.Child("time").Value != null)
                {
                    if (int.Parse(i.Child("type").Value.ToString()) == 0)
                    {//normal text chat
                        if (!In(contentClubMessage, SelfMessageType.NormalText, i.Key))
                        {
                            if (!GameManager.instance.IsInListBlo(JsonUtility.FromJson<Message>(i.Child("data").Value.ToString()).gameID))
                            {
                                GameObject tmpText = GameManager.instance.InstantiateGameObjectUI(prefabsTextMessage);
                                tmpText.transform.SetParent(contentClubMessage.transform);
                                tmpText.transform.SetAsLastSibling();
                                tmpText.GetComponent<MessageInfo>().msg = JsonUtility.FromJson<Message>(i.Child("data").Value.ToString());
                                tmpText.GetComponent<MessageInfo>().type = SelfMessageType.NormalText;
                                tmpText.GetComponent<MessageInfo>().Display();
                            }
                        }
                    }
                    else if (int.Parse(i.Child("type").Value.ToString()) == 11)
                    {//system game
                        if (!In(contentClubMessage, SelfMessageType.System, i.Key))
                        {
                            if (!GameManager.instance.IsInListBlo(JsonUtility.FromJson<Message>(i.Child("data").Value.ToString()).gameID))
                            {
                                GameObject tmpSystem = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabSystemMessage);
                                tmpSystem.transform.SetParent(contentClubMessage.transform);
                                tmpSystem.transform.SetAsLastSibling();
                                tmpSystem.GetComponent<MessageInfo>().msg = JsonUtility.FromJson<Message>(i.Child("data").Value.ToString());
                                tmpSystem.GetComponent<MessageInfo>().type = SelfMessageType.System;
                                tmpSystem.GetComponent<MessageInfo>().Display();
                            }
                        }
                    }
                    else if (int.Parse(i.Child("type").Value.ToString()) == 1)
                    {//system coach
                        // Types 1, 2 and 10 follow one pattern. If a row with this key is shown
                        // and the cached MessageMatch time differs from the snapshot's "time", the
                        // cache is refreshed and that row reloads. Otherwise a new row is created,
                        // and the cache is refreshed first if it is missing or stale. The update
                        // branch reads msgMatch.timeCreated without a null test, so it needs a
                        // cache entry for every key already on screen.
                        MessageMatch msgMatch = GameManager.instance.GetMessageMatch(i.Key);
                        if (In(contentClubMessage, SelfMessageType.LegendCoach, i.Key))
                        {//Update
                            if (msgMatch.timeCreated != i.Child("time").Value.ToString())
                            {
                                GameManager.instance.UpdateValueMatchClub(i.Key);

                                for (int j = 0; j < contentClubMessage.transform.childCount; j++)
                                {
                                    if (contentClubMessage.transform.GetChild(j).GetComponent<MessageInfo>() != null)
                                    {
                                        if (contentClubMessage.transform.GetChild(j).GetComponent<MessageInfo>().msgMatch.keyMsg == i.Key)
                                        {
                                            // The row is found by key, and only the first match is
                                            // reloaded. Here the time passed is read after
                                            // UpdateValueMatchClub has run.
                                            contentClubMessage.transform.GetChild(j).GetComponent<MessageInfo>().GetValues(i.Key,msgMatch.timeCreated);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (msgMatch == null || msgMatch.timeCreated != i.Child("time").Value.ToString())
                            {
                                GameManager.instance.UpdateValueMatchClub(i.Key);
                            }

                            GameObject tmp = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabsMessagesLegendTennis);


                            tmp.transform.SetParent(contentClubMessage.transform);
                            tmp.transform.SetAsLastSibling();
                            if(msgMatch == null)
                            {
                                tmp.GetComponent<MessageInfo>().GetValues(i.Key);
                            }
                            else
                            {
                                tmp.GetComponent<MessageInfo>().GetValues(i.Key,msgMatch.timeCreated);
                            }
                        }
                    }
                    else if (int.Parse(i.Child("type").Value.ToString()) == 2)
                    {//friend match type

                        MessageMatch msgMatch = GameManager.instance.GetMessageMatch(i.Key);
                        if (In(contentClubMessage, SelfMessageType.FriendlyMatchRequest, i.Key))
                        {//Update
                            if (msgMatch.timeCreated != i.Child("time").Value.ToString())
                            {
                                GameManager.instance.UpdateValueMatchClub(i.Key);

                                for (int j = 0; j < contentClubMessage.transform.childCount; j++)
                                {
                                    if (contentClubMessage.transform.GetChild(j).GetComponent<MessageInfo>() != null)
                                    {
                                        if (contentClubMessage.transform.GetChild(j).GetComponent<MessageInfo>().msgMatch.keyMsg == i.Key)
                                        {
                                            // For friendly-match rows only the key is passed on
                                            // update.
                                            contentClubMessage.transform.GetChild(j).GetComponent<MessageInfo>().GetValues(i.Key);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (msgMatch == null || msgMatch.timeCreated != i.Child("time").Value.ToString())
                            {
                                GameManager.instance.UpdateValueMatchClub(i.Key);
                            }

                            GameObject tmp = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabsMessageFriendlyMatch1vs1);


                            tmp.transform.SetParent(contentClubMessage.transform);
                            tmp.transform.SetAsLastSibling();
                            if(msgMatch == null)
                            {
                                tmp.GetComponent<MessageInfo>().GetValues(i.Key);
                            }
                            else
                            {
                                tmp.GetComponent<MessageInfo>().GetValues(i.Key,msgMatch.timeCreated);
                            }
                        }
                    }
                    else if (int.Parse(i.Child("type").Value.ToString()) == 10)
                    {//club war
                        MessageMatch msgMatch = GameManager.instance.GetMessageMatch(i.Key);
                        if (In(contentClubMessage, SelfMessageType.ClubsWar, i.Key))
                        {//Update
                            if (msgMatch.timeCreated != i.Child("time").Value.ToString())
                            {
                                // The cached time is saved before the refresh, and that earlier
                                // value is passed to the row.
                                string t = msgMatch.timeCreated;
                                GameManager.instance.UpdateValueMatchClub(i.Key);

                                for (int j = 0; j < contentClubMessage.transform.childCount; j++)
                                {
                                    if (contentClubMessage.transform.GetChild(j).GetComponent<MessageInfo>() != null)
                                    {
                                        if (contentClubMessage.transform.GetChild(j).GetComponent<MessageInfo>().msgMatch.keyMsg == i.Key)
                                        {
                                            contentClubMessage.transform.GetChild(j).GetComponent<MessageInfo>().GetValues(i.Key,t);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // ltt keeps the pre-refresh cached time for the new row. It stays null
                            // when there was no cache entry.
                            string ltt = null;
                            if(msgMatch != null)
                            {
                                ltt = msgMatch.timeCreated;
                            }
                            if (msgMatch == null || msgMatch.timeCreated != i.Child("time").Value.ToString())
                            {
                                GameManager.instance.UpdateValueMatchClub(i.Key);
                            }

                            GameObject tmp = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabsMessageClubsWar);


                            tmp.transform.SetParent(contentClubMessage.transform);
                            tmp.transform.SetAsLastSibling();
                            if(msgMatch == null)
                            {
                                tmp.GetComponent<MessageInfo>().GetValues(i.Key);
                            }
                            else
                            {
                                tmp.GetComponent<MessageInfo>().GetValues(i.Key,ltt);
                            }
                        }
                    }
                }
            }
        }

        // Marks older copies of the same match row. For each row from the bottom up, any earlier
        // row with the same type and keyMsg is flagged, so the lowest copy survives. For example,
        // for rows [k, x, k], index 0 is flagged and index 2 stays. Text and System rows are never
        // flagged.
        bool[] trueFalse = new bool[contentClubMessage.transform.childCount];

        for (int i = 0; i < trueFalse.Length; i++)
        {
            trueFalse[i] = false;
        }

        
        
        for(int i = contentClubMessage.transform.childCount - 1; i >= 1; i--)
        {
            if(!trueFalse[i])
            {
                for (int j = i - 1; j >= 0; j--)
                {
                    if (contentClubMessage.transform.GetChild(i).GetComponent<MessageInfo>() != null &&
                        contentClubMessage.transform.GetChild(j).GetComponent<MessageInfo>() != null)
                    {
                        if (contentClubMessage.transform.GetChild(i).GetComponent<MessageInfo>().type == contentClubMessage.transform.GetChild(j).GetComponent<MessageInfo>().type)
                        {
                            if (contentClubMessage.transform.GetChild(i).GetComponent<MessageInfo>().type != SelfMessageType.NormalText &&
                                contentClubMessage.transform.GetChild(i).GetComponent<MessageInfo>().type != SelfMessageType.System)
                            {
                                if (contentClubMessage.transform.GetChild(i).GetComponent<MessageInfo>().msgMatch.keyMsg == contentClubMessage.transform.GetChild(j).GetComponent<MessageInfo>().msgMatch.keyMsg)
                                {
                                    trueFalse[j] = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        // Flagged rows are destroyed from the end backwards, so the indexes recorded in trueFalse
        // still point at the right children.
        for (int i = trueFalse.Length - 1; i >= 0; i--)
        {
            if(trueFalse[i])
            {
                DestroyImmediate(contentClubMessage.transform.GetChild(i).gameObject);
            }
        }

        // The same stacking as ListMessageClubFinal: 20 units above each active row and after the
        // last.
        float height = 20f;
        foreach (Transform i in contentClubMessage.transform)
        {
            i.GetComponent<MessageInfo>().UpdateLayout();
        }

        Debug.Log("List Message CLUB Update2");
        GameManager.instance.RefreshPlayersMessage();


        float totalHeight = height;


        if (EventController2.instance.onEyeMatch != null)
        {
            EventController2.instance.onEyeMatch.GetComponent<MessageInfo>().ResetPos();
        }

        for (int i = 0; i < contentClubMessage.transform.childCount; i++)
        {
            if (contentClubMessage.transform.GetChild(i).gameObject.activeSelf)
            {
                contentClubMessage.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -totalHeight);
                totalHeight += contentClubMessage.transform.GetChild(i).GetComponent<RectTransform>().rect.height;
                totalHeight += height;
            }
        }

        contentClubMessage.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, totalHeight);
        CheckForInEye();
        StartCoroutine(AdjustSize(contentClubMessage.gameObject));

    }

    /// <summary>
    /// Only writes a debug log line. ListMessageClub calls it after the layout pass.
    /// </summary>
    public void CheckForInEye()
    {
        Debug.Log("yes 1");
    }

    /// <summary>
    /// Appends every snapshot entry to the club-war container as a System row, whatever its type.
    /// Keys already present and blocked senders are skipped. Rows are not re-laid-out here.
    /// </summary>
    public void ListMessageClubWar(Firebase.Database.DataSnapshot dataSnapShot)
    {
        GameObject temp = GameManager.instance.contentClubWar;

        foreach (var i in dataSnapShot.Children)
        {
            if (!In(temp, SelfMessageType.System, i.Key) && !GameManager.instance.IsInListBlo(JsonUtility.FromJson<Message>(i.Child("data").Value.ToString()).gameID))
            {
                GameObject tmpSystem = GameManager.instance.InstantiateGameObjectUI(GameManager.instance.prefabSystemMessage);
                tmpSystem.transform.SetParent(temp.transform);
                tmpSystem.transform.SetAsLastSibling();
                tmpSystem.GetComponent<MessageInfo>().msg = JsonUtility.FromJson<Message>(i.Child("data").Value.ToString());
                tmpSystem.GetComponent<MessageInfo>().type = SelfMessageType.System;
                tmpSystem.GetComponent<MessageInfo>().Display();
            }
        }
    }

    /// <summary>
    /// Waits one second of scaled time before loading the row's values. If Time.timeScale is 0, it
    /// does not resume.
    /// </summary>
    IEnumerator WaitClubInfo(GameObject tmp, string ke)
    {
        yield return new WaitForSeconds(1);
        tmp.GetComponent<MessageInfo>().GetValues(ke);
    }

    /// <summary>
    /// Generic vertical stacking: 30 units above the first row, 10 units between rows and 30 units
    /// after the last, keeping the container's width. For example, rows 100 and 50 units tall go to
    /// −30 and −140, and the height becomes 220. Unlike the club-feed layout, inactive rows still
    /// take space.
    /// </summary>
    public void Rerender(GameObject content)
    {
        float padding = 10f;

        float height = 30f;

        for (int i = 0; i < content.transform.childCount; i++)
        {
            if (i > 0)
            {
                height += padding;
            }
            content.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -height);
            height += content.transform.GetChild(i).GetComponent<RectTransform>().rect.height;
        }

        height += 30f;

        content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x, height);
        // Forces the canvas to update now, so the new size takes effect without waiting for the
        // next frame.
        Canvas.ForceUpdateCanvases();
    }
}
