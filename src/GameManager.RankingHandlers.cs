/*
 * Keeps leaderboard lists in step with Firebase Realtime Database value-changed events for players
 * and clubs, across current-league, last-week and trophy rankings. Each handler returns at once on
 * a DatabaseError. Most handlers store the snapshot in a field on EventController2.instance and
 * redraw a list only when a selector (showWhich, showWhichLeague or showWhichLeagueLastWeek) holds
 * that region's code, or when the target panel is active. The codes are 1 local/country, 2
 * America, 3 Asia, 4 Europe, 5 Oceania and 6 Africa. Redraws run through the UpdateRank* methods,
 * which lay out rows with InstantiateCard.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Firebase.Database;
using UnityEngine.Networking;
using TMPro;



public partial class GameManager : MonoBehaviour {
	// ML: World
	public void HandleRankAfricaValueChangedLeague(object sender, ValueChangedEventArgs args) 
	{
      // A failed event leaves llAfrica and meAfricaDS holding the previous snapshot, and it does
      // not touch the UI.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot
      EventController2.instance.llAfrica = args.Snapshot;
      // 6 is Africa's code in showWhichLeague. The snapshot is cached whatever the selector says,
      // but the player league list is redrawn only while Africa is the selected league region.
      if(showWhichLeague == 6)
      	UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, args.Snapshot);

      // The same snapshot is also kept in meAfricaDS. This happens after the redraw is started, so
      // it is stored in both fields even when no redraw happens.
      EventController2.instance.meAfricaDS = args.Snapshot;
  }



	// ML: World
	public void HandleRankAfricaValueChangedLeagueLastWeek(object sender, ValueChangedEventArgs args) 
	{
      // The error path returns before lllwAfrica is set, so the last good last-week snapshot is
      // kept.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot
      EventController2.instance.lllwAfrica = args.Snapshot;
      // Last week has its own selector, separate from showWhichLeague. Choosing Africa for the
      // current league does not redraw this list.
      if(showWhichLeagueLastWeek == 6)
      	UpdateRankLeaguePlayerLastWeek(EventController2.instance.contentMeGlobalLeagueLastWeek, args.Snapshot);

  }





	/// <summary>
	/// The global club trophy list is cached, then redrawn only if contentClubGlobal is active in
	/// the hierarchy, meaning it and all its parents are active. No region code is checked.
	/// </summary>
	public void HandleRankTeamGlobalValueChanged(object sender, ValueChangedEventArgs args) 
	{
	  if (args.DatabaseError != null) {
	    return;
	  }
	  // Do something with the data in args.Snapshot

      EventController2.instance.worldClubGlobal = args.Snapshot;
      // When the panel is hidden, only worldClubGlobal is updated.
      if(contentClubGlobal.activeInHierarchy)
      	UpdateRankTeamTrophies(contentClubGlobal, args.Snapshot);
	}


	/// <summary>
	/// Unlike the region league handlers, this global club league handler gates on the panel's
	/// active state instead of showWhichLeague.
	/// </summary>
	public void HandleRankTeamGlobalValueChangedLeague(object sender, ValueChangedEventArgs args) 
	{
	  if (args.DatabaseError != null) {
	    return;
	  }
	  // Do something with the data in args.Snapshot

	  Debug.Log("leaderboard Club LL Global changed!");
    // Cached before the redraw check, so a hidden panel still gets the newest snapshot stored.
    EventController2.instance.llClubGlobal = args.Snapshot;
    	// The check uses contentClubGlobalLeague on EventController2, not a GameManager field, and
    	// the redraw targets that same panel.
    	if(EventController2.instance.contentClubGlobalLeague.activeInHierarchy)
		     UpdateRankTeamTrophiesLeague(EventController2.instance.contentClubGlobalLeague, args.Snapshot);

      // A second copy of the snapshot, mirroring how the region league handlers fill their *DS
      // fields.
      EventController2.instance.clubGlobalDS = args.Snapshot;
	}


	/// <summary>
	/// The last-week global club handler stores into lllwClubGlobal only. It has no *DS copy.
	/// </summary>
	public void HandleRankTeamGlobalValueChangedLeagueLastWeek(object sender, ValueChangedEventArgs args) 
	{
	  if (args.DatabaseError != null) {
	    return;
	  }
	  // Do something with the data in args.Snapshot

	  
      EventController2.instance.lllwClubGlobal = args.Snapshot;
    	// The redraw runs only while the last-week club panel is active in the hierarchy.
    	if(EventController2.instance.contentClubGlobalLeagueLastWeek.activeInHierarchy)
		     UpdateRankTeamTrophiesLeagueLastWeek(EventController2.instance.contentClubGlobalLeagueLastWeek, args.Snapshot); 

      

	}

	/// <summary>
	/// The local club handlers cache nothing and check no selector or panel state. They redraw
	/// contentClubGlobal, the same panel the global and region club handlers draw into.
	/// </summary>
	public void HandleRankTeamLocalValueChanged(object sender, ValueChangedEventArgs args) 
	{
	  if (args.DatabaseError != null) {
	    return;
	  }
	  // Do something with the data in args.Snapshot
	  UpdateRankTeamTrophies(contentClubGlobal, args.Snapshot);
	}


	/// <summary>
	/// Redraws the club league panel on every successful event, with no check on showWhichLeague.
	/// </summary>
	public void HandleRankTeamLocalValueChangedLeague(object sender, ValueChangedEventArgs args) 
	{
	  if (args.DatabaseError != null) {
	    return;
	  }
	  // Do something with the data in args.Snapshot
	  UpdateRankTeamTrophiesLeague(EventController2.instance.contentClubGlobalLeague, args.Snapshot);
	  
	}

	/// <summary>
	/// Redraws the last-week club panel on every successful event. The snapshot is not stored.
	/// </summary>
	public void HandleRankTeamLocalValueChangedLeagueLastWeek(object sender, ValueChangedEventArgs args) 
	{
	  if (args.DatabaseError != null) {
	    return;
	  }
	  // Do something with the data in args.Snapshot
	  UpdateRankTeamTrophiesLeagueLastWeek(EventController2.instance.contentClubGlobalLeagueLastWeek, args.Snapshot);
	  
	}


	// ML: World
	public void HandleRankTeamAmericaValueChanged(object sender, ValueChangedEventArgs args) 
	{
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      EventController2.instance.worldClubAmerica = args.Snapshot;
      // 2 is America in showWhich, which selects the trophy (non-league) club list.
      if(showWhich == 2)
      	UpdateRankTeamTrophies(contentClubGlobal, args.Snapshot);
  }


	// ML: World
	public void HandleRankTeamAmericaValueChangedLeague(object sender, ValueChangedEventArgs args) 
	{
      // A failed event leaves llClubAmerica and clubAmericaDS unchanged.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      EventController2.instance.llClubAmerica = args.Snapshot;
      // Redraws only while America (2) is the selected league region.
      if(showWhichLeague == 2)
		  UpdateRankTeamTrophiesLeague(EventController2.instance.contentClubGlobalLeague, args.Snapshot);
	    
      // Stored again in clubAmericaDS whether or not the redraw happened.
      EventController2.instance.clubAmericaDS = args.Snapshot;

  }


	// ML: World
	public void HandleRankTeamAmericaValueChangedLeagueLastWeek(object sender, ValueChangedEventArgs args) 
	{
      // Error events leave lllwClubAmerica unchanged.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      

      EventController2.instance.lllwClubAmerica = args.Snapshot;
      // Checks the last-week selector, which is separate from the current-league one.
      if(showWhichLeagueLastWeek == 2)
		  UpdateRankTeamTrophiesLeagueLastWeek(EventController2.instance.contentClubGlobalLeagueLastWeek, args.Snapshot);

  }

	// ML: World
	public void HandleRankTeamAfricaValueChanged(object sender, ValueChangedEventArgs args) 
	{
      // Error events are ignored, keeping worldClubAfrica as it was.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot
      EventController2.instance.worldClubAfrica = args.Snapshot;
      // Africa is 6 in showWhich, matching its code in the league selectors.
      if(showWhich == 6)
		UpdateRankTeamTrophies(contentClubGlobal, args.Snapshot);
	    
  }


	// ML: World
	public void HandleRankTeamAfricaValueChangedLeague(object sender, ValueChangedEventArgs args) 
	{
      // Error events leave both llClubAfrica and clubAfricaDS untouched.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot
      EventController2.instance.llClubAfrica = args.Snapshot;
      // Redraws the club league panel only for Africa (6).
      if(showWhichLeague == 6)
		  UpdateRankTeamTrophiesLeague(EventController2.instance.contentClubGlobalLeague, args.Snapshot);
	    
      // Kept in clubAfricaDS even when the list is not shown.
      EventController2.instance.clubAfricaDS = args.Snapshot;

  }

	// ML: World
	public void HandleRankTeamAfricaValueChangedLeagueLastWeek(object sender, ValueChangedEventArgs args) 
	{
      // Error events leave lllwClubAfrica unchanged.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot
      EventController2.instance.lllwClubAfrica = args.Snapshot;
      // Redraws only for Africa in the last-week selector.
      if(showWhichLeagueLastWeek == 6)
		  UpdateRankTeamTrophiesLeagueLastWeek(EventController2.instance.contentClubGlobalLeagueLastWeek, args.Snapshot);

	    

  }

  // ML: World
	public void HandleRankTeamAsiaValueChanged(object sender, ValueChangedEventArgs args) 
	{
      // Error events leave worldClubAsia unchanged.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      EventController2.instance.worldClubAsia = args.Snapshot;
      // Asia is code 3.
      if(showWhich == 3)
     	 UpdateRankTeamTrophies(contentClubGlobal, args.Snapshot);
	    
  }


	// ML: World
	public void HandleRankTeamAsiaValueChangedLeague(object sender, ValueChangedEventArgs args) 
	{
      // Error events leave llClubAsia and clubAsiaDS untouched.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      EventController2.instance.llClubAsia = args.Snapshot;
      // Redraws only while Asia (3) is the selected league region.
      if(showWhichLeague == 3)
		  UpdateRankTeamTrophiesLeague(EventController2.instance.contentClubGlobalLeague, args.Snapshot);
      
      // A second copy of the Asia club league snapshot.
      EventController2.instance.clubAsiaDS = args.Snapshot;

  }


	// ML: World
	public void HandleRankTeamAsiaValueChangedLeagueLastWeek(object sender, ValueChangedEventArgs args) 
	{
      // Error events leave lllwClubAsia unchanged.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      

      EventController2.instance.lllwClubAsia = args.Snapshot;
      // Redraws only for Asia in the last-week selector.
      if(showWhichLeagueLastWeek == 3)
		  UpdateRankTeamTrophiesLeagueLastWeek(EventController2.instance.contentClubGlobalLeagueLastWeek, args.Snapshot);

  }
    
    // ML: World
  public void HandleRankTeamEuropeValueChanged(object sender, ValueChangedEventArgs args) 
	{
      // Error events leave worldClubEurope unchanged.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot
      EventController2.instance.worldClubEurope = args.Snapshot;
      // Europe is code 4.
      if(showWhich == 4)
      	UpdateRankTeamTrophies(contentClubGlobal, args.Snapshot);
	    
  }


	// ML: World
	public void HandleRankTeamEuropeValueChangedLeague(object sender, ValueChangedEventArgs args) 
	{
      // Error events leave llClubEurope and clubEuropeDS untouched.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot
    EventController2.instance.llClubEurope = args.Snapshot;
    // Redraws only while Europe (4) is the selected league region.
    if(showWhichLeague == 4)
		 UpdateRankTeamTrophiesLeague(EventController2.instance.contentClubGlobalLeague, args.Snapshot);

    // Stored in clubEuropeDS whether or not a redraw ran.
    EventController2.instance.clubEuropeDS = args.Snapshot;


  }


	// ML: World
	public void HandleRankTeamEuropeValueChangedLeagueLastWeek(object sender, ValueChangedEventArgs args) 
	{
      // Error events leave lllwClubEurope unchanged.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      

      EventController2.instance.lllwClubEurope = args.Snapshot;
      // Redraws only for Europe in the last-week selector.
      if(showWhichLeagueLastWeek == 4)
		  UpdateRankTeamTrophiesLeagueLastWeek(EventController2.instance.contentClubGlobalLeagueLastWeek, args.Snapshot);

    

  }
    
    // ML: World
  public void HandleRankTeamOceaniaValueChanged(object sender, ValueChangedEventArgs args) 
	{
      // Error events leave worldClubOceana unchanged.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot
      EventController2.instance.worldClubOceana = args.Snapshot;
      // Oceania is code 5.
      if(showWhich == 5)
      	UpdateRankTeamTrophies(contentClubGlobal, args.Snapshot);
	    
  }


	// ML: World
	public void HandleRankTeamOceaniaValueChangedLeague(object sender, ValueChangedEventArgs args) 
	{
      // Error events leave llClubOceana and clubOceanaDS untouched.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      EventController2.instance.llClubOceana = args.Snapshot;
      // Redraws only while Oceania (5) is the selected league region.
      if(showWhichLeague == 5)
		  UpdateRankTeamTrophiesLeague(EventController2.instance.contentClubGlobalLeague, args.Snapshot);
	    
      // A second copy of the Oceania club league snapshot.
      EventController2.instance.clubOceanaDS = args.Snapshot;


  }


	// ML: World
	public void HandleRankTeamOceaniaValueChangedLeagueLastWeek(object sender, ValueChangedEventArgs args) 
	{
      // Error events leave lllwClubOceana unchanged.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      

      EventController2.instance.lllwClubOceana = args.Snapshot;
      // Redraws only for Oceania in the last-week selector.
      if(showWhichLeagueLastWeek == 5)
		  UpdateRankTeamTrophiesLeagueLastWeek(EventController2.instance.contentClubGlobalLeagueLastWeek, args.Snapshot);

    

  }

  // ML: Country
	public void HandleRankTeamCountryValueChanged(object sender, ValueChangedEventArgs args) 
	{
      // The country club handler caches nothing and checks nothing. It always redraws
      // contentClubGlobal on success.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot
      UpdateRankTeamTrophies(contentClubGlobal, args.Snapshot);
	    

  }


  // ML: world

	public void HandleRankAsiaValueChanged(object sender, ValueChangedEventArgs args) 
	{
      // The player trophy handlers below draw into contentMeGlobal through UpdateRankTrophies,
      // with the same region codes as the club handlers.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      EventController2.instance.worldAsia = args.Snapshot;
      // Redraws only while Asia (3) is selected in showWhich.
      if(showWhich == 3)
      	UpdateRankTrophies(contentMeGlobal, args.Snapshot);
	    
  }


	/// <summary>
	/// A player league handler: it logs, caches in llAsia, redraws if Asia is selected, then copies
	/// into meAsiaDS.
	/// </summary>
	public void HandleRankAsiaValueChangedLeague(object sender, ValueChangedEventArgs args) 
	{
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      Debug.Log("leaderboard Asia LL changed!");
    EventController2.instance.llAsia = args.Snapshot;
    	// The redraw still passes through UpdateRankLeaguePlayer's isUpdatingLeague gate, so it
    	// may not draw even when Asia is selected.
    	if(showWhichLeague == 3)
		     UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, args.Snapshot);

      // Set after the redraw call, so meAsiaDS is updated even when the redraw is skipped.
      EventController2.instance.meAsiaDS = args.Snapshot;
  }


	// ML: World
	public void HandleRankAsiaValueChangedLeagueLastWeek(object sender, ValueChangedEventArgs args) 
	{
      // Error events leave lllwAsia unchanged.
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      EventController2.instance.lllwAsia = args.Snapshot;
    	// Redraws the player last-week list only for Asia.
    	if(showWhichLeagueLastWeek == 3)
		     UpdateRankLeaguePlayerLastWeek(EventController2.instance.contentMeGlobalLeagueLastWeek, args.Snapshot);

  }

	/// <summary>
	/// Error events leave worldEurope unchanged.
	/// </summary>
	public void HandleRankEuropeValueChanged(object sender, ValueChangedEventArgs args) 
	{
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      EventController2.instance.worldEurope = args.Snapshot;
      // Redraws only while Europe (4) is selected in showWhich.
      if(showWhich == 4)
      	UpdateRankTrophies(contentMeGlobal, args.Snapshot);
	    
  }


	/// <summary>
	/// Same log, cache, redraw and copy order as the Asia league handler.
	/// </summary>
	public void HandleRankEuropeValueChangedLeague(object sender, ValueChangedEventArgs args) 
	{
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot
      Debug.Log("leaderboard Europe LL changed!");
      // The snapshot is kept in llEurope whatever the selector holds.
      EventController2.instance.llEurope = args.Snapshot;
    	// Europe is 4 in showWhichLeague.
    	if(showWhichLeague == 4)
		     UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, args.Snapshot);
      // A second copy, made after the conditional redraw.
      EventController2.instance.meEuropeDS = args.Snapshot;


  }


	/// <summary>
	/// Error events leave lllwEurope unchanged.
	/// </summary>
	public void HandleRankEuropeValueChangedLeagueLastWeek(object sender, ValueChangedEventArgs args) 
	{
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      

      EventController2.instance.lllwEurope = args.Snapshot;
    	// Redraws only for Europe in the last-week selector.
    	if(showWhichLeagueLastWeek == 4)
		     UpdateRankLeaguePlayerLastWeek(EventController2.instance.contentMeGlobalLeagueLastWeek, args.Snapshot);

    

  }
    
    
	/// <summary>
	/// Error events leave worldOceana unchanged.
	/// </summary>
	public void HandleRankOceaniaValueChanged(object sender, ValueChangedEventArgs args) 
	{
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      EventController2.instance.worldOceana = args.Snapshot;
      // Redraws only while Oceania (5) is selected in showWhich.
      if(showWhich == 5)
      	UpdateRankTrophies(contentMeGlobal, args.Snapshot);
	    
  }


	/// <summary>
	/// Error events skip the log as well as the caching.
	/// </summary>
	public void HandleRankOceaniaValueChangedLeague(object sender, ValueChangedEventArgs args) 
	{
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      Debug.Log("leaderboard Oceania LL changed!");
    // The snapshot is kept in llOceana whatever the selector holds.
    EventController2.instance.llOceana = args.Snapshot;
    	// Oceania is 5 in showWhichLeague.
    	if(showWhichLeague == 5)
		     UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, args.Snapshot);

      // A second copy in meOceanaDS.
      EventController2.instance.meOceanaDS = args.Snapshot;

  }


	/// <summary>
	/// Error events leave lllwOceana unchanged.
	/// </summary>
	public void HandleRankOceaniaValueChangedLeagueLastWeek(object sender, ValueChangedEventArgs args) 
	{
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      

      EventController2.instance.lllwOceana = args.Snapshot;
    	// Redraws only for Oceania in the last-week selector.
    	if(showWhichLeagueLastWeek == 5)
		     UpdateRankLeaguePlayerLastWeek(EventController2.instance.contentMeGlobalLeagueLastWeek, args.Snapshot);

    
  }
    
	/// <summary>
	/// The local player trophy snapshot is kept in worldLocal.
	/// </summary>
	public void HandleRankCountryValueChanged(object sender, ValueChangedEventArgs args) 
	{
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      EventController2.instance.worldLocal = args.Snapshot;
      // 1 is the local/country code in showWhich.
      if(showWhich == 1)
      	UpdateRankTrophies(contentMeGlobal, args.Snapshot);
	    
  }


  /// <summary>
  /// The country league handler has no *DS copy, unlike the region league handlers.
  /// </summary>
  public void HandleUserLeagueCountryValueChanged(object sender, ValueChangedEventArgs args) 
  { 
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      EventController2.instance.llLocal = args.Snapshot;
    	// Passes llLocal, which was just set to args.Snapshot, so it draws the same snapshot the
    	// other handlers pass directly.
    	if(showWhichLeague == 1)
		     UpdateRankLeaguePlayer(EventController2.instance.contentMeGlobalLeague, EventController2.instance.llLocal);
  }


  /// <summary>
  /// Error events leave lllwLocal unchanged.
  /// </summary>
  public void HandleUserLeagueCountryValueChangedLastWeek(object sender, ValueChangedEventArgs args) 
  { 
      if (args.DatabaseError != null) {
        return;
      }
      // Do something with the data in args.Snapshot

      EventController2.instance.lllwLocal = args.Snapshot;
    	// Redraws only while local (1) is selected in the last-week selector.
    	if(showWhichLeagueLastWeek == 1)
		     UpdateRankLeaguePlayerLastWeek(EventController2.instance.contentMeGlobalLeagueLastWeek, args.Snapshot);



  }

	/// <summary>
	/// Returns the ranking row for index i, using the first child of tmpRankingContent as both row
	/// 0 and the template.
	/// </summary>
	public GameObject InstantiateCard(int i)
	{
		// Index 0 reuses the template as is, so its position stays where it already is.
		if(i == 0)
		{
			// Throws if tmpRankingContent has no children, since GetChild(0) needs at least one.
			return tmpRankingContent.transform.GetChild(0).gameObject;
        }
        else
        {
        	// Later rows are clones of the first child made through InstantiateGameObjectUI.
        	GameObject newGO = instance.InstantiateGameObjectUI(tmpRankingContent.transform.GetChild(0).gameObject);

        	// Every row is assumed to have the template's height.
        	float h = tmpRankingContent.transform.GetChild(0).GetComponent<RectTransform>().rect.height;
        	// A fixed 5-unit gap between rows.
        	float y = 5;

        	// Rows stack downward from x 0. For example, with h = 100 and i = 3, y becomes -3 × (5
        	// + 100) = -315.
        	newGO.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,  -i * (y + h));
        	return newGO;
        }
	}

	/// <summary>
	/// Starts the coroutine that redraws the player league list, unless isUpdatingLeague is 0.
	/// </summary>
	public void UpdateRankLeaguePlayer(GameObject content, DataSnapshot dataSnapShot)
	{
		// When it is 0, the request is dropped, not queued. The handlers have already cached the
		// snapshot, but this call draws nothing.
		if(isUpdatingLeague == 0)
			return ;

		StartCoroutine(UpdateRankLeaguePlayerCR(content, dataSnapShot));
	}

	/// <summary>
	/// The last-week redraw has no isUpdatingLeague gate, so every call starts a new coroutine.
	/// </summary>
	public void UpdateRankLeaguePlayerLastWeek(GameObject content, DataSnapshot dataSnapShot)
	{
		StartCoroutine(UpdateRankLeaguePlayerCRLastWeek(content, dataSnapShot));
	}

	/// <summary>
	/// Adds the "x " prefix to the integer, so 3 becomes "x 3" and -2 becomes "x -2".
	/// </summary>
	public string FormatPrize(int s)
	{
		return "x " + s.ToString();
	}

}
