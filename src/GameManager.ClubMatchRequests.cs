/*
 * Handles the club screens: switching the player and club ranking tabs, posting and maintaining
 * club match requests in Firebase, stepping the advanced club-search filters and swapping the club
 * sub-panels. The rank switchers render a cached DataSnapshot when one is held (mostly in
 * EventController2) and otherwise call the matching subscribe/AddHandle method. Each request
 * poster builds a MessageMatch, stores the full JSON under DataMatchClub/{clubId}/{key} and a
 * small time/type index entry under clubID/{clubId}/messagesClubWar/{key}, both using one pushed
 * key. The posters share the flags isLookingForMatchInClub, iCreatedMatchFriendly and
 * joinedAMatch, and leave the request in tmpMsgMatch, which UpdateMatchResult and
 * DeleteMatchRequest later read, so a post must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Database;
using Firebase.Extensions;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
	////GeoRankLeague
	#region
	public void SwitchShowRankLeagueLastWeek(int p)
	{
		// p picks the league as the branches below read it: 0 global, 1 local, 2 America, 3 Asia,
		// 4 Europe, 5 Oceania, 6 Africa. Everything is hidden first, and the index is stored
		// before UpdateInfoLeagueLastWeek and the two button refreshes run, so they see the new
		// choice. A value outside 0 to 6 matches no branch, so only the ranking panel is switched
		// on.
		DeactiveAllLeagueLastWeek();
		showWhichLeagueLastWeek = p;
		UpdateInfoLeagueLastWeek();
		EventController2.instance.UpdateContentBttnLLLW ();
		EventController3.instance.UpdatellRankButtonsLLLW ();
		// The flag chooses between the player ranking and the club ranking; each side has its own
		// panel, content holder and set of cached snapshots.
		if (isShowRankLeagueMeLastWeek) {
			EventController2.instance.rankMeGlobalLeagueLastWeek.gameObject.SetActive(true);
			if (showWhichLeagueLastWeek==0) {
				// A snapshot already cached in EventController2 is drawn at once; when it is null
				// nothing is drawn here and only the handler method for that league is called.
				if (EventController2.instance.lllwGlobal!=null) {
					    Debug.Log ("NOT NULL");
					    // Every region in the player branch draws into the same
					    // contentMeGlobalLeagueLastWeek holder; only the snapshot differs.
					    UpdateRankLeaguePlayerLastWeek (EventController2.instance.contentMeGlobalLeagueLastWeek, EventController2.instance.lllwGlobal);
				}else
				{  
					    SubcribeGlobalLeagueLastWeek();
				}
			}
			if (showWhichLeagueLastWeek==1) {
				if (EventController2.instance.lllwLocal!=null) {
					     Debug.Log ("NOT NULL");
					     UpdateRankLeaguePlayerLastWeek (EventController2.instance.contentMeGlobalLeagueLastWeek, EventController2.instance.lllwLocal);
				}else
				{  
					AddHandleUserLocalLeagueLastWeek();
				}
			}
			if (showWhichLeagueLastWeek==2) {
				if (EventController2.instance.lllwAmerica!=null) {
					    Debug.Log ("NOT NULL");
					    UpdateRankLeaguePlayerLastWeek (EventController2.instance.contentMeGlobalLeagueLastWeek, EventController2.instance.lllwAmerica);
				}else
				{  
					AddHandleRankUserAmericaLeagueLastWeek();
				}
			}
			if (showWhichLeagueLastWeek==3) {
				if (EventController2.instance.lllwAsia!=null) {
					     Debug.Log ("NOT NULL");
					     UpdateRankLeaguePlayerLastWeek (EventController2.instance.contentMeGlobalLeagueLastWeek, EventController2.instance.lllwAsia);
				}else
				{  
					AddHandleRankUserAsiaLeagueLastWeek();
				}
			}
			if (showWhichLeagueLastWeek==4) {
				if (EventController2.instance.lllwEurope!=null) {
					    Debug.Log ("NOT NULL");
					    UpdateRankLeaguePlayerLastWeek (EventController2.instance.contentMeGlobalLeagueLastWeek, EventController2.instance.lllwEurope);
				}else
				{  
					AddHandleRankUserEuropeLeagueLastWeek();
				}
			}
			if (showWhichLeagueLastWeek==5) {
				if (EventController2.instance.lllwOceana!=null) {
					     Debug.Log ("NOT NULL");
					     UpdateRankLeaguePlayerLastWeek (EventController2.instance.contentMeGlobalLeagueLastWeek, EventController2.instance.lllwOceana);
				}else
				{  
					AddHandleRankUserOceanaLeagueLastWeek();
				}
			}
			if (showWhichLeagueLastWeek==6) {
				if (EventController2.instance.lllwAfrica!=null) {
					    Debug.Log ("NOT NULL");
					    UpdateRankLeaguePlayerLastWeek (EventController2.instance.contentMeGlobalLeagueLastWeek, EventController2.instance.lllwAfrica);
				}else
				{  
					AddHandleRankUserAfricaLeagueLastWeek();
				}
			} 
		}
		else {
			// The club branch mirrors the player branch, drawing every region into
			// contentClubGlobalLeagueLastWeek with UpdateRankTeamTrophiesLeagueLastWeek.
			EventController2.instance.rankClubGlobalLeagueLastWeek.gameObject.SetActive(true);
			if (showWhichLeagueLastWeek==0) {
				if (EventController2.instance.lllwClubGlobal != null) {
					    Debug.Log ("NOT NULL");
					    UpdateRankTeamTrophiesLeagueLastWeek (EventController2.instance.contentClubGlobalLeagueLastWeek, EventController2.instance.lllwClubGlobal);
				} else {  
					    AddHandleRankTeamGlobalLeagueLastWeek ();
				}
			}
			if (showWhichLeagueLastWeek==1) {
				if (EventController2.instance.lllwClubLocal != null) {
					     Debug.Log ("NOT NULL");
					     UpdateRankTeamTrophiesLeagueLastWeek (EventController2.instance.contentClubGlobalLeagueLastWeek, EventController2.instance.lllwClubLocal);
				} else {  
					AddHandleRankTeamLocalLeagueLastWeek();
				}
			}
			if (showWhichLeagueLastWeek==2) {
				if (EventController2.instance.lllwClubAmerica != null) {
					    Debug.Log ("NOT NULL");
					    UpdateRankTeamTrophiesLeagueLastWeek (EventController2.instance.contentClubGlobalLeagueLastWeek, EventController2.instance.lllwClubAmerica);
				} else {  
					    AddHandleRankClubAmericaLeagueLastWeek ();
				}
			}
			if (showWhichLeagueLastWeek==3) {
				if (EventController2.instance.lllwClubAsia!= null) {
					     Debug.Log ("NOT NULL");
					     UpdateRankTeamTrophiesLeagueLastWeek (EventController2.instance.contentClubGlobalLeagueLastWeek, EventController2.instance.lllwClubAsia);
				} else {  
					AddHandleRankClubAsiaLeagueLastWeek();
				}
			}
			if (showWhichLeagueLastWeek==4) {
				if (EventController2.instance.lllwClubEurope!= null) {
					Debug.Log ("NOT NULL");
					UpdateRankTeamTrophiesLeagueLastWeek (EventController2.instance.contentClubGlobalLeagueLastWeek, EventController2.instance.lllwClubEurope);
				} else {  
					AddHandleRankClubEuropeLeagueLastWeek();
				}
			}
			if (showWhichLeagueLastWeek==5) {
				if (EventController2.instance.lllwClubOceana != null) {
					Debug.Log ("NOT NULL");
					UpdateRankTeamTrophiesLeagueLastWeek (EventController2.instance.contentClubGlobalLeagueLastWeek, EventController2.instance.lllwClubOceana);
				} else {  
					AddHandleRankClubOceaniaLeagueLastWeek();
				}
			}
			if (showWhichLeagueLastWeek==6) {
				if (EventController2.instance.lllwClubAfrica != null) {
					 Debug.Log ("NOT NULL");
					 UpdateRankTeamTrophiesLeagueLastWeek (EventController2.instance.contentClubGlobalLeagueLastWeek, EventController2.instance.lllwClubAfrica);
				} else {  
					AddHandleRankClubAfricaLeagueLastWeek();
				}
			} 
		}
	}
	#endregion
	//GeoRank
	#region
	public void SwitchShowRank(int p)
	{
		// Same tab pattern as the last-week switcher, for the current rankings, with the same 0 to
		// 6 index meaning. Here the button refreshes run right after showWhich is set, before
		// anything is drawn.
		DeactiveAll();
		showWhich = p;
		EventController3.instance.UpdatellRankButtons ();
		EventController2.instance.UpdateContentBttnllRank ();
		if (isShowRankMe) {
			rankMeGlobal.gameObject.SetActive(true);
			if (showWhich==0) {
				// Only the global player ranking is cached on GameManager itself
				// (userGlobalDataSnapshot); the other regions are cached on EventController2.
				if (userGlobalDataSnapshot != null) {
					UpdateRankTrophies (contentMeGlobal, userGlobalDataSnapshot);
				}else
				{  
					AddHandleRankUserGlobal();
				}
			}
			if (showWhich==1) {
				if (EventController2.instance.worldLocal != null) {
					UpdateRankTrophies (contentMeGlobal, EventController2.instance.worldLocal);
				}else
				{  
					AddHandleRankUserLocal();
				}
			}
			if (showWhich==2) {
				if (EventController2.instance.worldAmerica != null) {
					     Debug.Log ("NOT NULL");
					     UpdateRankTrophies (contentMeGlobal, EventController2.instance.worldAmerica);
				}else
				{  
					AddHandleRankUserAmerica();
				}
			}
			if (showWhich==3) {
				if (EventController2.instance.worldAsia != null) {
					    Debug.Log ("NOT NULL");
					    UpdateRankTrophies (contentMeGlobal, EventController2.instance.worldAsia);
				}else
				{  
					AddHandleRankUserAsia();
				}
			}
			if (showWhich==4) {
				if (EventController2.instance.worldEurope != null) {
					     Debug.Log ("NOT NULL");
					     UpdateRankTrophies (contentMeGlobal, EventController2.instance.worldEurope);
				}else
				{  
					AddHandleRankUserEurope();
				}
			}
			if (showWhich==5) {
				if (EventController2.instance.worldOceana != null) {
					     Debug.Log ("NOT NULL");
					     UpdateRankTrophies (contentMeGlobal, EventController2.instance.worldOceana);
				}else
				{  
					AddHandleRankUserOceana();
				}
			}
			if (showWhich==6) {
				if (EventController2.instance.worldAfrica != null) {
					     Debug.Log ("NOT NULL");
					     UpdateRankTrophies (contentMeGlobal, EventController2.instance.worldAfrica);
				}else
				{  
					AddHandleRankUserAfrica();
				}
			} 
		} else {
			// Club rankings of every region draw into contentClubGlobal; a null cache calls the
			// region's AddHandleRankClub method instead.
			rankClubGlobal.gameObject.SetActive(true);
			if (showWhich==0) {
				if (EventController2.instance.worldClubGlobal != null) {
					Debug.Log ("NOT NULL");
					UpdateRankTeamTrophies (contentClubGlobal, EventController2.instance.worldClubGlobal);
				} else {  
					AddHandleRankTeamGlobal();
				}
			}
			if (showWhich==1) {
				if (EventController2.instance.worldClubGlobal != null) {
					Debug.Log ("NOT NULL");
				} 
				}
			if (showWhich==2) {
				if (EventController2.instance.worldClubAmerica != null) {
					Debug.Log ("NOT NULL");
					UpdateRankTeamTrophies (contentClubGlobal, EventController2.instance.worldClubAmerica);
				} else {  
					AddHandleRankClubAmerica();
				}
			}
			if (showWhich==3) {
				if (EventController2.instance.worldClubAsia!= null) {
					Debug.Log ("NOT NULL");
					UpdateRankTeamTrophies (contentClubGlobal, EventController2.instance.worldClubAsia);
				} else {  
					AddHandleRankClubAsia();
				}
			}
			if (showWhich==4) {
				if (EventController2.instance.worldClubEurope!= null) {
					Debug.Log ("NOT NULL");
					UpdateRankTeamTrophies (contentClubGlobal, EventController2.instance.worldClubEurope);
				} else {  
					AddHandleRankClubEurope();
				}
			}
			if (showWhich==5) {
				if (EventController2.instance.worldClubOceana != null) {
					Debug.Log ("NOT NULL");
					UpdateRankTeamTrophies (contentClubGlobal, EventController2.instance.worldClubOceana);
				} else {  
					AddHandleRankClubOceania();
				}
			}
			if (showWhich==6) {
				if (EventController2.instance.worldClubAfrica != null) {
					Debug.Log ("NOT NULL");
					UpdateRankTeamTrophies (contentClubGlobal, EventController2.instance.worldClubAfrica);
				} else {  
					AddHandleRankClubAfrica();
				}
			} 
		}
	}
	#endregion
	public void ShowFillNotice()
	{
		fillNoticePanel.gameObject.SetActive(true);
		// The value shown is a tenth of tmpAverageBest5, rounded to a whole number by the "0"
		// format: 734 becomes 73.4 and is shown as "73". The Text sits at child path 0, 1, 2 under
		// the panel.
		fillNoticePanel.transform.GetChild(0).GetChild(1).GetChild(2).GetComponent<Text>().text=(tmpAverageBest5*0.1f).ToString("0");
	}
	public void ClubsPress () {
		// A player not in a club gets the join hint, which EventController hides again after 2
		// seconds; a member opens the clubs view straight on the cup tab.
		if (GameManager.instance.gameData.joinedClubs==false) {
			joinClubFirst.gameObject.SetActive(true);
			EventController.instance.DeactiveObjectAfter (joinClubFirst, 2f);
		} else {
			EventController.instance.ClubsClick ();
			ClubsClubPress ();
		}
	}
	public void ClubCupPress () {
		EventController.instance.clubsCupEvent.gameObject.SetActive (true);
	}
	public int GetCurrentLegendScore () {
		return  gameData.legendCoach.score;
	}
	public int GetCurrentLegendRatting () {
		return gameData.legendCoach.ratting;
	}
	/// <summary>
	/// Takes the opponent's side of the match (club2) for avatar, name and score, and isP1Win as
	/// the win flag; keyMsg is kept so the entry can be matched back to its DataMatchClub record.
	/// </summary>
	public SimpleHistoryMatchClub ConvertToSimple (MessageMatch match) {
		SimpleHistoryMatchClub sm = new SimpleHistoryMatchClub ();
		sm.avatar = match.club2.avatar;
		sm.name = match.club2.name;
		sm.score = match.club2.score;
		sm.isWin = (match.ms.isP1Win);
		sm.pA = match.pA;
		sm.key= match.keyMsg;
		return sm;
	}

	public void UpdateMatchResult () {

		// Reads the request left in tmpMsgMatch by a post method. The timestamp is the UTC file
		// time (100 ns ticks since 1601) written as a decimal string.
		string key = tmpMsgMatch.keyMsg;
		DatabaseReference dbr = getDBRmessage();
		tmpMsgMatch.timeCreated = DateTime.UtcNow.ToFileTimeUtc().ToString();
		// Status 2 rewrites the full record and removes the index entry from messagesClubWar; any
		// other status rewrites the record and only refreshes the index entry's time.
		if (tmpMsgMatch.sts == 2) {
			dbr.Child ("DataMatchClub").Child (gameData.club.id).Child (key).SetValueAsync (JsonUtility.ToJson (tmpMsgMatch));
			dbr.Child ("clubID").Child (gameData.club.id).Child ("messagesClubWar").Child (key).RemoveValueAsync ();
		}  
		else {
			dbr.Child ("DataMatchClub").Child (gameData.club.id).Child (key).SetValueAsync (JsonUtility.ToJson (tmpMsgMatch));
			dbr.Child ("clubID").Child (gameData.club.id).Child ("messagesClubWar").Child (key).Child ("time").SetValueAsync (tmpMsgMatch.timeCreated);
		}
	}

	public void PostClubsWarsRequestToClubs () {
		
		// Requests are taken only while the UTC hour is 0 or 12. Traced: hour 0 fails both tests,
		// hour 12 fails 12 < 12 and 12 >= 13, while hour 5 passes the first test and shows the
		// maintenance panel.
		if (DateTime.UtcNow.Hour >= 1 && DateTime.UtcNow.Hour < 12 || DateTime.UtcNow.Hour >= 13) {
			EventController3.instance.clanWarMaintain.gameObject.SetActive (true);
		}else {
			// Any running search, own pending request or joined match blocks a new one. The flag
			// is set before the database writes so a second tap cannot post twice.
			if (isLookingForMatchInClub == true)return;
			if (iCreatedMatchFriendly == true)return;
			if (joinedAMatch==true)return;
			iCreatedMatchFriendly = true;
			DatabaseReference dbr = getDBRmessage();
				
			MessageMatch mm = new MessageMatch ();
			mm.MessageNormal ("");
			mm.messageType = SelfMessageType.ClubsWar;
			mm.c = new ClubWarInfo ();
			mm.c.Push (0, EventController.instance.GetMySimpleInfo ());
			mm.gameID = instance.gameData.gameID;
			mm.sts = 0;
			// Push().Key makes a unique, time-ordered key on the client without writing anything;
			// the same key names both the DataMatchClub record and the index entry.
			string key = dbr.Child ("clubID").Child (gameData.club.id).Child ("messagesClubWar").Push().Key;
			mm.keyMsg = key;
				
				
			dbr.Child ("DataMatchClub").Child (gameData.club.id).Child (key).SetValueAsync (JsonUtility.ToJson (mm));
			// The keys start with "/key/", so UpdateChildrenAsync does a multi-path update that
			// sets only time and type under the new entry and leaves sibling entries untouched.
			// The type is the enum's integer written as a string.
			Dictionary<string,System.Object> res = new Dictionary<string,System.Object>();
			res["/"+key+"/time"] = mm.timeCreated;
			res["/"+key+"/type"] = ((int)SelfMessageType.ClubsWar).ToString();
			dbr.Child ("clubID").Child (gameData.club.id).Child ("messagesClubWar").UpdateChildrenAsync(res);

			// tmpMsgMatch must hold this request so UpdateMatchResult and DeleteMatchRequest later
			// act on the right key.
			tmpMsgMatch = mm;
			EventController.instance.inClubPanel.gameObject.SetActive (false);
			EventController.instance.chatPanel.gameObject.SetActive (true);
			EventController.instance.ChatToClub ();

		}
	}
	/// <summary>
	/// Builds the string from the lowest digit up, putting a comma before each new group of three.
	/// Traced for 1234567: the digits 7,6,5 then a comma, 4,3,2 then a comma, then 1, giving
	/// "1,234,567". Zero or a negative value skips the loop and returns an empty string.
	/// </summary>
	string FormatMoneyPrize (int s) {
		string re = "";
		int so = 0;
		while (s > 0) {
			so++;
			if (so > 3) {
				re = "," + re;
				so = 1;
			}
			re = String.Concat((s % 10).ToString (), re);
			s = s / 10;
		}
		return re;
	}
	public void PostLegendCoachRequestToClubs () {
		// A legend request is posted only while legendCoach.sts is 0, and under the same flag
		// guards as the club war request.
		if (gameData.legendCoach.sts != 0)return;
		if (isLookingForMatchInClub == true)return;
		if (iCreatedMatchFriendly == true)return;
		if (joinedAMatch==true)return;
		Debug.Log ("Training passes: " + instance.gameData.trainingPass);
		// With no pass left the out-of-pass notice is shown and nothing is posted or spent.
		if (instance.gameData.trainingPass <= 0) {
			EventController2.instance.OutOfPass ();
		}else {
	
		// The request spends a pass; from a full count the 1800 s refill timer starts now.
		if (instance.gameData.trainingPass >= maxTrainingPass) instance.gameData.timeUseTrainingPass = DateTime.UtcNow.ToFileTimeUtc ();
		// The decrement comes after the full-count check above, so that check sees the count
		// before this pass is spent; e.g. with maxTrainingPass 5 and 5 passes the time is stamped,
		// then 4 remain.
		instance.gameData.trainingPass--;
		EventController.instance.UpdateGoldCash ();
		iCreatedMatchFriendly = true;
		DatabaseReference dbr = getDBRmessage();

		MessageMatch mm = new MessageMatch ();
		mm.MessageNormal ("");
		mm.messageType = SelfMessageType.LegendCoach;
		// LegendMatch runs on mm.c before the player is pushed into slot 0, so the legend setup
		// comes before the player fills the first slot.
		mm.c.LegendMatch ();
		mm.c.Push (0, EventController.instance.GetMySimpleInfo ());
		mm.gameID = instance.gameData.gameID;
		mm.sts = 0;
		string key = dbr.Child ("clubID").Child (gameData.club.id).Child ("messagesClubWar").Push().Key;
		mm.keyMsg = key;


		dbr.Child ("DataMatchClub").Child (gameData.club.id).Child (key).SetValueAsync (JsonUtility.ToJson (mm));
		Dictionary<string,System.Object> res = new Dictionary<string,System.Object>();
		res["/"+key+"/time"] = mm.timeCreated;
		res["/"+key+"/type"] = ((int)SelfMessageType.LegendCoach).ToString();
		dbr.Child ("clubID").Child (gameData.club.id).Child ("messagesClubWar").UpdateChildrenAsync(res);

		tmpMsgMatch = mm;
		EventController.instance.inClubPanel.gameObject.SetActive (false);
		EventController.instance.chatPanel.gameObject.SetActive (true);
		EventController.instance.ChatToClub ();
		}
	}
	/// <summary>
	/// A friendly request carries more of the player's own data (nickname, club name, encoded
	/// avatar, country as int) and an empty SimpleInfo for p2, plus a random room name. Unlike the
	/// other posters it writes the index entry before the full record, hands the message to
	/// MultiplayerManager and sets isLookingForMatchInClub.
	/// </summary>
	public void PostFriendlyMatchRequestToClubs (){
		if (isLookingForMatchInClub == true)return;
		if (iCreatedMatchFriendly == true)return;
		if (joinedAMatch==true)return;
		iCreatedMatchFriendly = true;
		DatabaseReference dbr = getDBRmessage();

		MessageMatch mm = new MessageMatch ();
		mm.messageType = SelfMessageType.FriendlyMatchRequest;
		mm.roomName = EventController.instance.RandomName ();
		mm.sts = 0;
		mm.p1 = EventController.instance.GetMySimpleInfo ();
		mm.n = gameData.myNickName;
		mm.cl = gameData.club.name;
		mm.encodedAvatar = EncodeAvatar (gameData.avatar);
		mm.co = (int)gameData.myCountry;
		mm.p2 = new SimpleInfo ();
		mm.p1 = EventController.instance.GetMySimpleInfo ();
		mm.gameID = gameData.gameID;
		string key = dbr.Child ("clubID").Child (gameData.club.id).Child ("messagesClubWar").Push().Key;
		mm.keyMsg = key;
		tmpMsgMatch= mm;
		Dictionary<string,System.Object> res = new Dictionary<string,System.Object>();
		res["/"+key+"/time"] = tmpMsgMatch.timeCreated;
		res["/"+key+"/type"] = ((int)SelfMessageType.FriendlyMatchRequest).ToString();
		dbr.Child ("clubID").Child (gameData.club.id).Child ("messagesClubWar").UpdateChildrenAsync(res);

		dbr.Child ("DataMatchClub").Child (gameData.club.id).Child (key).SetValueAsync (JsonUtility.ToJson (mm));
		EventController.instance.inClubPanel.gameObject.SetActive (false);
		EventController.instance.chatPanel.gameObject.SetActive (true);
		MultiplayerManager.instance.msgMatch = mm;
		isLookingForMatchInClub = true;
	}

	public void OnDestroy () {
		
	}
	public void DeleteMatchRequest () {
		DatabaseReference dbr = getDBRmessage();
		// Only the device whose gameID matches the request removes it. The index entry always
		// goes, but a status 2 record stays in DataMatchClub, where UpdateMatchResult stored the
		// finished match.
		if (tmpMsgMatch.gameID == gameData.gameID) {
			dbr.Child ("clubID").Child (gameData.club.id).Child ("messagesClubWar").Child (tmpMsgMatch.keyMsg).RemoveValueAsync ();
			if (tmpMsgMatch.sts != 2) {
				dbr.Child ("DataMatchClub").Child (gameData.club.id).Child (tmpMsgMatch.keyMsg).RemoveValueAsync ();
			}
		}
	}
	public void AcceptFriendlyMatchRequest (Message msg) {
		DatabaseReference dbr = getDBRmessage();
		// Accepting overwrites the request's index entry in messagesClubWar with the full JSON of
		// msg, replacing its time/type pair.
		dbr.Child ("clubID").Child (gameData.club.id).Child ("messagesClubWar").Child (msg.keyMsg).SetValueAsync (JsonUtility.ToJson (msg));
	}
	public void UpdateUIsNext () {
		memberNeededTxt.text = numberMemberNeeded.ToString ();
	}
	public void NextMemberNeeded () {
		// The number of members needed steps by one and is held within 0 to 10.
		numberMemberNeeded++;
		numberMemberNeeded = Mathf.Clamp (numberMemberNeeded, 0, 10);
		UpdateUIsNext ();
	}
	public void PreviousMemberNeeded () {
		numberMemberNeeded--;
		numberMemberNeeded = Mathf.Clamp (numberMemberNeeded, 0, 10);
		UpdateUIsNext ();
	}
	public void MinNextMembers () {
		memberMin++;
		// memberMin is capped by memberMax and memberMax is floored by memberMin, so min never
		// passes max; with both at 5, MinNextMembers gives 6, which is clamped back to 5.
		memberMin = Mathf.Clamp (memberMin, 0, memberMax);
		UpdateAdvancedSearchPanels ();
	}
	public void MinPreviousMembers () {
		memberMin--;
		memberMin = Mathf.Clamp (memberMin, 0, memberMax);
		UpdateAdvancedSearchPanels ();
	}
	public void MaxNextMembers () {
		memberMax++;
		// The upper end of the member range is 30.
		memberMax = Mathf.Clamp (memberMax, memberMin, 30);
		UpdateAdvancedSearchPanels ();
	}
	public void MaxPreviousMembers () {
		memberMax--;
		memberMax = Mathf.Clamp (memberMax, memberMin, 30);
		UpdateAdvancedSearchPanels ();
	}
	public void OnlyClubICanJoinClick () {
		// Same toggle as OnlyClubICanJoinPress; either can be bound to a control.
		onlyClubsICanJoin = !onlyClubsICanJoin;
		UpdateAdvancedSearchPanels ();
	}
	public void NextTrophiesRequired () {
		// Trophies required move in steps of 500 within 0 to 4500.
		trophiesRequiredSearch += 500;
		trophiesRequiredSearch = Mathf.Clamp (trophiesRequiredSearch, 0, 4500);
		UpdateAdvancedSearchPanels ();
	}
	public void PreviousTrophiesRequired () {
		trophiesRequiredSearch -= 500;
		trophiesRequiredSearch = Mathf.Clamp (trophiesRequiredSearch, 0, 4500);
		UpdateAdvancedSearchPanels ();
	}
	public void NextMinClubSearch () {
		// The minimum point filter has no upper bound here; only the decrement below floors it at
		// 0.
		minimumPointSearchClub += 500;
		UpdateAdvancedSearchPanels ();
	}
	public void PreviousPointClubSearch () {
		minimumPointSearchClub -= 500;
		if (minimumPointSearchClub <= 0)minimumPointSearchClub = 0;
		UpdateAdvancedSearchPanels ();
	}
	public void OnlyClubICanJoinPress () {
		onlyClubsICanJoin = !onlyClubsICanJoin;
		UpdateAdvancedSearchPanels ();
	}
	public void ChooseLocationSearch () {
		EventController2.instance.ChooseLocationPress ();
	}
	public void UpdateAdvancedSearchPanels () {
		// Both panels share one child layout: 0 location, 1 trophies, 2 minimum members, 3 maximum
		// members, 4 minimum points, each with its Text at child 0. The last two children are
		// hidden each time.
		advancedSeach1Panel.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = locationClubSearch.ToString ();
		advancedSeach1Panel.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = trophiesRequiredSearch.ToString ();
		advancedSeach1Panel.transform.GetChild (2).GetChild (0).GetComponent<Text> ().text = memberMin.ToString ();
		advancedSeach1Panel.transform.GetChild (3).GetChild (0).GetComponent<Text> ().text = memberMax.ToString ();
		advancedSeach1Panel.transform.GetChild (4).GetChild (0).GetComponent<Text> ().text = minimumPointSearchClub.ToString ();
		// Country 0 (International), which matches every club, is shown as "Any" rather than as
		// the enum name, as in the location list.
		if (locationClubSearch == Country.International)
			advancedSeach1Panel.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = "Any";
		advancedSeach1Panel.transform.GetChild (advancedSeach1Panel.transform.childCount - 1).gameObject.SetActive (false);
		advancedSeach1Panel.transform.GetChild (advancedSeach1Panel.transform.childCount - 2).gameObject.SetActive (false);
		advancedSeach2Panel.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = locationClubSearch.ToString ();
		advancedSeach2Panel.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = trophiesRequiredSearch.ToString ();
		advancedSeach2Panel.transform.GetChild (2).GetChild (0).GetComponent<Text> ().text = memberMin.ToString ();
		advancedSeach2Panel.transform.GetChild (3).GetChild (0).GetComponent<Text> ().text = memberMax.ToString ();
		advancedSeach2Panel.transform.GetChild (4).GetChild (0).GetComponent<Text> ().text = minimumPointSearchClub.ToString ();
		// The indexes come from advancedSeach1Panel's child count, so the two panels need the same
		// number of children for the right ones to be hidden.
		advancedSeach2Panel.transform.GetChild (advancedSeach1Panel.transform.childCount - 1).gameObject.SetActive (false);
		advancedSeach2Panel.transform.GetChild (advancedSeach1Panel.transform.childCount - 2).gameObject.SetActive (false);
		if (locationClubSearch == Country.International)
			advancedSeach2Panel.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = "Any";
	}
	public void GetWeeklyTotalWinningClub (string id) {
		// The continuation runs on the Unity main thread, so it can safely touch clubInfoPanel.
		getDBRmessage().Child ("ClubTotalWinning").Child (id).Child ("winning").GetValueAsync ().ContinueWithOnMainThread (task => {
			// A faulted read changes nothing. The total is written only while the info panel is
			// still shown, and a null value becomes an empty string through the concatenation.
			if (!task.IsFaulted && task.IsCompleted) {
				DataSnapshot snapshot = task.Result;
				if (clubInfoPanel.activeInHierarchy) {
					GameObject go = clubInfoPanel.transform.GetChild (0).GetChild (0).GetChild (1).gameObject;
					go.transform.GetChild (go.transform.childCount - 1).GetComponent<Text> ().text = snapshot.Value + "";
				}
			}
		});
	}
	public void DeactivePanelsClubInfo () {
		// Child 5 is shown while children 0, 1, 3 and 4 are hidden; ActivePanelsClubInfo reverses
		// this but leaves child 3 hidden.
		clubInfoPanel.transform.GetChild (0).GetChild (5).gameObject.SetActive (true);
		clubInfoPanel.transform.GetChild (0).GetChild (0).gameObject.SetActive (false);
		clubInfoPanel.transform.GetChild (0).GetChild (1).gameObject.SetActive (false);
		clubInfoPanel.transform.GetChild (0).GetChild (3).gameObject.SetActive (false);
		clubInfoPanel.transform.GetChild (0).GetChild (4).gameObject.SetActive (false);
	}
	public void ActivePanelsClubInfo () {
		clubInfoPanel.transform.GetChild (0).GetChild (5).gameObject.SetActive (false);
		clubInfoPanel.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
		clubInfoPanel.transform.GetChild (0).GetChild (1).gameObject.SetActive (true);
		clubInfoPanel.transform.GetChild (0).GetChild (4).gameObject.SetActive (true);
	}
	public void ShowClubInfo (string id) {
		// When the panel is already open, SubHandleClubInfoChange runs while tmpClubInfoID still
		// holds the previous club's id.
		if (clubInfoPanel.activeInHierarchy)
			SubHandleClubInfoChange ();
		clubInfoPanel.gameObject.SetActive (true);
		DeactivePanelsClubInfo ();
		clubInfoPanel.transform.GetChild (0).GetChild (3).gameObject.SetActive (false);
		// The id is set before AddhandleClubInfoChange and the weekly total read start for the new
		// club.
		tmpClubInfoID = id;
		AddhandleClubInfoChange ();
		GetWeeklyTotalWinningClub (id);
		tmpClubInfoID = id;
	}
	public void ShowPlayerInfo (SimpleInfo info) {
		playerInfoPanel.gameObject.SetActive (true);
	}
	public void YourClubPanelPress () {
		// Each tab method shows one of the five club sub-panels, hides the other four and keeps
		// mainInfoClub visible.
		EventController2.instance.clubStadiumInClub.gameObject.SetActive (false);
		yourClubPanel.gameObject.SetActive (true);
		clubsCupPanel.gameObject.SetActive (false);
		searchingClubsClubPanel.gameObject.SetActive (false);
		legendTennisPanel.gameObject.SetActive (false);
		mainInfoClub.gameObject.SetActive (true);
		leaveBttn.gameObject.SetActive (true);
	}
	public void LegendTennisPress () {
		EventController2.instance.clubStadiumInClub.gameObject.SetActive (false);
		yourClubPanel.gameObject.SetActive (false);
		clubsCupPanel.gameObject.SetActive (false);
		searchingClubsClubPanel.gameObject.SetActive (false);
		legendTennisPanel.gameObject.SetActive (true);
		UpdateUIsNext ();
		mainInfoClub.gameObject.SetActive (true);
	}
	public void ClubsClubPress () {
		EventController2.instance.clubStadiumInClub.gameObject.SetActive (false);
		yourClubPanel.gameObject.SetActive (false);
		clubsCupPanel.gameObject.SetActive (true);
		searchingClubsClubPanel.gameObject.SetActive (false);
		legendTennisPanel.gameObject.SetActive (false);
		mainInfoClub.gameObject.SetActive (true);
		// AdjustSize2 runs as a coroutine on contentClubWar, so it can keep working across frames
		// after this method returns.
		StartCoroutine (EventController.instance.AdjustSize2(contentClubWar));
		clubsCupPanel.transform.GetChild (2).GetChild (2).GetChild (1).GetComponent<Text>().text = gameData.club.scoreWar.ToString();
		// The win rate is integer percent: w = 7 and tm = 9 give 700 / 9 = 77, shown as "7/9 (77
		// %)". A tm of 0 takes the fixed "0/0 (0 %)" text and avoids dividing by zero.
		if (gameData.club.tm > 0) {
			clubsCupPanel.transform.GetChild (2).GetChild (0).GetChild (1).GetComponent<Text>().text = gameData.club.w+"/"+gameData.club.tm
				+ " (" + (gameData.club.w*100 /gameData.club.tm)  +" %)";
		}else {
			clubsCupPanel.transform.GetChild (2).GetChild (0).GetChild(1).GetComponent<Text>().text = "0/0" + " (" + 0  +" %)";
		}
	}
	public void ClubStadiumInClubPress () {
		EventController2.instance.clubStadiumInClub.gameObject.SetActive (true);
		yourClubPanel.gameObject.SetActive (false);
		clubsCupPanel.gameObject.SetActive (false);
		searchingClubsClubPanel.gameObject.SetActive (false);
		legendTennisPanel.gameObject.SetActive (false);
		mainInfoClub.gameObject.SetActive (true);
	}
	public void SearchingClubPress () {
		EventController2.instance.clubStadiumInClub.gameObject.SetActive (false);
		yourClubPanel.gameObject.SetActive (false);
		clubsCupPanel.gameObject.SetActive (false);
		searchingClubsClubPanel.gameObject.SetActive (true);
		legendTennisPanel.gameObject.SetActive (false);
		mainInfoClub.gameObject.SetActive (true);
	}
	public void setFalseShow()
	{
		isShowingRanking = false;
	}

	public Sprite ConvertTextureToSprite(Texture2D texture)
	{
		// The sprite covers the whole texture, and Vector2.zero puts its pivot at the bottom-left
		// corner rather than the centre.
		return Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), Vector2.zero);
	}

}
