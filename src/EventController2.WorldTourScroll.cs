/*
 * Runs a pooled ranking list of 1000 rows, a training-pass economy, a Firebase activity heartbeat
 * and a league season countdown. SetupllTour sizes the list to 1000 rows and scrolls it to the
 * player's rank. While isShowingllTour is set, Update keeps only the rows near the viewport as
 * objects and starts RollDownCR or RollUpCR when the content is scrolled past either end. Those
 * coroutines share the isScroll flag with Update, which clears it to stop an easing roll. Passes
 * come back one per 1800 seconds up to the maximum, and missing passes can be bought at 20 gold
 * each.
 */
using Facebook.Unity;
using Firebase;
using Firebase.Database;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class EventController2 : MonoBehaviour
{
  public int timeProcessTennisCoach = 300;
  public int performance = 1;
  public void SetupllTour()
  {
    // Row height comes from the first child, which acts as the template row; every row position
    // and index below is a multiple of this value.
    height = EventController.instance.backgroundRankingList.transform.GetChild(0).GetComponent<RectTransform>().rect.height;

    UpdatePlayerInfollTour(EventController.instance.backgroundRankingList.transform.GetChild(0).gameObject, 0);

    // DestroyImmediate drops childCount at once; with a deferred destroy this loop would never
    // end.
    while (EventController.instance.backgroundRankingList.transform.childCount > 1)
    {
      DestroyImmediate(EventController.instance.backgroundRankingList.transform.GetChild(1).gameObject);
    }
    int count = 1000;

    // The content is as tall as 1000 rows, even though only the rows near the viewport exist as
    // objects.
    EventController.instance.backgroundRankingList.GetComponent<RectTransform>().sizeDelta = new Vector2(EventController.instance.backgroundRankingList.GetComponent<RectTransform>().sizeDelta.x, count * height);
    // capHeight is the gap between the ancestor four levels up and the one two levels up. Example:
    // outer 1200 and inner 1000 give 200, and with rows 100 high numberRankOnHalf is (600 - 200) /
    // 100 = 4.
    float capHeight = -EventController.instance.backgroundRankingList.transform.parent.parent.GetComponent<RectTransform>().rect.height + EventController.instance.backgroundRankingList.transform.parent.parent.parent.parent.GetComponent<RectTransform>().rect.height;
    int numberRankOnHalf = (int)((EventController.instance.backgroundRankingList.transform.parent.parent.parent.parent.GetComponent<RectTransform>().rect.height / 2 - capHeight) / height);
    // This puts the player's row about numberRankOnHalf rows below the top edge. Example: myRank
    // 50 with the values above gives (50 - 4) * 100 = 4600.
    float val = (GameManager.instance.gameData.myRank - numberRankOnHalf) * height;

    EventController.instance.backgroundRankingList.GetComponent<RectTransform>().anchoredPosition =
      new Vector2(EventController.instance.backgroundRankingList.GetComponent<RectTransform>().anchoredPosition.x, val);
    // The flag turns on row pooling in Update. SetoffShowing clears it after 2 seconds, but only
    // if contentllTour is then inactive.
    isShowingllTour = true;
    StartCoroutine(SetoffShowing());
  }

  public IEnumerator SetoffShowing()
  {
    yield return new WaitForSeconds(2);
    if (contentllTour.activeInHierarchy)
      yield break;
    isShowingllTour = false;
  }


  public void OnValueScrollViewChange()
  {
    // Allows up to 1.5 rows of overscroll at each end.
    EventController.instance.backgroundRankingList.GetComponent<RectTransform>().anchoredPosition =
      new Vector2(EventController.instance.backgroundRankingList.GetComponent<RectTransform>().anchoredPosition.x, Mathf.Clamp(EventController.instance.backgroundRankingList.GetComponent<RectTransform>().anchoredPosition.y, -height * 3 / 2, 1000 * height - contentllTour.transform.parent.GetComponent<RectTransform>().rect.height + height * 3 / 2));
  }

  public void OnValueScrollViewChange2()
  {
    // Same as the handler above, but with no overscroll.
    EventController.instance.backgroundRankingList.GetComponent<RectTransform>().anchoredPosition =
     new Vector2(EventController.instance.backgroundRankingList.GetComponent<RectTransform>().anchoredPosition.x, Mathf.Clamp(EventController.instance.backgroundRankingList.GetComponent<RectTransform>().anchoredPosition.y, 0, 1000 * height - contentllTour.transform.parent.GetComponent<RectTransform>().rect.height));
  }
  /// <summary>
  /// Eases the content back to y = 0 with a 0.5 s smooth time. It does not start while the user
  /// drags or while another roll runs, and it turns inertia off so the ScrollRect does not carry on
  /// moving against it.
  /// </summary>
  IEnumerator RollDownCR()
  {
    if (contentllTour.transform.parent.parent.GetComponent<IsOnDragScrollView>().onDrag)
      yield break;
    if (isScroll)
      yield break;
    isScroll = true;
    contentllTour.transform.parent.parent.GetComponent<ScrollRect>().inertia = false;
    float refVelocity = 0;
    while (true)
    {
      contentllTour.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Mathf.SmoothDamp(contentllTour.GetComponent<RectTransform>().anchoredPosition.y, 0, ref refVelocity, .5f));
      // Stops within one unit of the target, because SmoothDamp only approaches it.
      if (Mathf.Abs(contentllTour.GetComponent<RectTransform>().anchoredPosition.y) < 1)
      {
        break;
      }
      // A new drag hands control back to the user and turns inertia back on.
      if (contentllTour.transform.parent.parent.GetComponent<IsOnDragScrollView>().onDrag)
      {
        contentllTour.transform.parent.parent.GetComponent<ScrollRect>().inertia = true;
        isScroll = false;
        yield break;
      }
      // Update clears isScroll once the content is back in range, which ends this loop.
      if (!isScroll)
      {
        break;
      }
      yield return null;

    }
    contentllTour.transform.parent.parent.GetComponent<ScrollRect>().inertia = true;
    isScroll = false;
  }

  IEnumerator RollUpCR()
  {
    if (contentllTour.transform.parent.parent.GetComponent<IsOnDragScrollView>().onDrag)
      yield break;
    if (isScroll)
      yield break;
    isScroll = true;
    contentllTour.transform.parent.parent.GetComponent<ScrollRect>().inertia = false;
    float refVelocity = 0;
    while (true)
    {
      // The target is the last scroll position, 1000 rows minus the viewport height.
      contentllTour.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Mathf.SmoothDamp(contentllTour.GetComponent<RectTransform>().anchoredPosition.y, 1000 * height - contentllTour.transform.parent.GetComponent<RectTransform>().rect.height, ref refVelocity, .5f));
      if (Mathf.Abs(contentllTour.GetComponent<RectTransform>().anchoredPosition.y - 1000 * height + contentllTour.transform.parent.GetComponent<RectTransform>().rect.height) < 1)
      {
        break;
      }
      if (contentllTour.transform.parent.parent.GetComponent<IsOnDragScrollView>().onDrag)
      {
        contentllTour.transform.parent.parent.GetComponent<ScrollRect>().inertia = true;
        isScroll = false;
        yield break;
      }
      if (!isScroll)
      {
        break;
      }
      yield return null;

    }
    contentllTour.transform.parent.parent.GetComponent<ScrollRect>().inertia = true;
    isScroll = false;
  }

  public void OutOfPass()
  {
    trainingPassPanel.gameObject.SetActive(true);
    // The price is 20 gold per missing pass. Example: max 5 with 2 left costs 60.
    goldToRefillPass.text = ((-GameManager.instance.gameData.trainingPass + GameManager.instance.maxTrainingPass) * 20).ToString();
  }

  public void RefillByGold()
  {
    // Without enough gold, this opens the shop and closes the panel without charging anything.
    if (GameManager.instance.gameData.gold < (-GameManager.instance.gameData.trainingPass + GameManager.instance.maxTrainingPass) * 20)
    {
      EventController.instance.OpenShop();
      trainingPassPanel.gameObject.SetActive(false);
      return;
    }
    GameManager.instance.gameData.gold -= (-GameManager.instance.gameData.trainingPass + GameManager.instance.maxTrainingPass) * 20;
    GameManager.instance.gameData.trainingPass = GameManager.instance.maxTrainingPass;
    trainingPassPanel.gameObject.SetActive(false);
    EventController.instance.UpdateGoldCash();
  }

  public void WatchForFreePass()
  {
    // Only sets the flag; it grants no pass by itself.
    isFreeTrainingPass = true;
  }

  public void UpdateActiveTime()
  {
    // timeUpdateActive is not reset here, so Update retries every frame until Firebase is ready.
    if (!GameManager.instance.firebaseReady)
      return;
    // Writes the current UTC file time as a string. The task is not awaited.
    GameManager.instance.getDBRmessage().Child("Active").Child(GameManager.instance.gameData.gameID).SetValueAsync(DateTime.UtcNow.ToFileTimeUtc().ToString());
    timeUpdateActive = 120;
  }
  private void Update()
  {
    // Once the countdown passes zero, the heartbeat is sent, and it repeats every 120 seconds.
    timeUpdateActive -= Time.deltaTime;
    if (timeUpdateActive < 0)
    {
      UpdateActiveTime();
    }

    if (GameManager.instance.gameData.trainingPass < GameManager.instance.maxTrainingPass)
    {
      // The timestamp moves forward by exactly 1800 s, not to now, so leftover time carries over.
      // At most one pass is added per frame. Example: after 4000 s, one frame adds a pass with
      // 2200 s left, the next adds another with 400 s left.
      if ((DateTime.UtcNow - DateTime.FromFileTimeUtc(GameManager.instance.gameData.timeUseTrainingPass)).TotalSeconds > 1800)
      {
        GameManager.instance.gameData.trainingPass++;

        GameManager.instance.gameData.timeUseTrainingPass = (DateTime.FromFileTimeUtc(GameManager.instance.gameData.timeUseTrainingPass) + TimeSpan.FromSeconds(1800)).ToFileTimeUtc();
      }
      // Shows the time left until the next pass as 1800 minus the seconds since
      // timeUseTrainingPass.
      EventController3.instance.nextPass1.text = EventController3.instance.nextPass2.text = EventController3.instance.nextPass3.text =
        GameManager.instance.FormatTimeCooldownToSecond(TimeSpan.FromSeconds(1800 - (DateTime.UtcNow - DateTime.FromFileTimeUtc(GameManager.instance.gameData.timeUseTrainingPass)).TotalSeconds));
      // The nextPass2 parent's state decides whether to toggle; the nextPass3 parent stays hidden.
      if (!EventController3.instance.nextPass2.transform.parent.gameObject.activeSelf)
      {
        EventController3.instance.nextPass1.transform.parent.gameObject.SetActive(true);
        EventController3.instance.nextPass2.transform.parent.gameObject.SetActive(true);
        EventController3.instance.nextPass3.transform.parent.gameObject.SetActive(false);
      }
    }
    else
    {
      if (EventController3.instance.nextPass2.transform.parent.gameObject.activeSelf)
      {
        EventController3.instance.nextPass1.transform.parent.gameObject.SetActive(false);
        EventController3.instance.nextPass2.transform.parent.gameObject.SetActive(false);
        EventController3.instance.nextPass3.transform.parent.gameObject.SetActive(false);
      }
    }
    if (trainingPassPanel.activeInHierarchy)
    {
      nextPass.text = GameManager.instance.FormatTimeCooldownToSecond(TimeSpan.FromSeconds(1800 - (DateTime.UtcNow - DateTime.FromFileTimeUtc(GameManager.instance.gameData.timeUseTrainingPass)).TotalSeconds));
    }

    if (infoLeaguePanel.activeInHierarchy &&
      GameManager.instance.gameData.league != null)
    {
      // Time left is timeLeague minus the time since timeCreated, which is parsed as a file-time
      // long; long.Parse throws if the text is not a number.
      var timeRemaining = TimeSpan.FromSeconds(GameManager.instance.gameData.league.timeLeague) - (DateTime.UtcNow - DateTime.FromFileTimeUtc(long.Parse(GameManager.instance.gameData.league.timeCreated)));
      if (timeRemaining.TotalSeconds < 0)
      {
        if (Application.isEditor)
          CheckAndSave();
        // Past the season end, this counts down 14 minutes of processing. Example: 60 s overdue
        // shows 780 s.
        txtRemainingTimeLL.text = "Season result in processing! finish in " + GameManager.instance.FormatTimeCooldownToSecond(TimeSpan.FromSeconds(
          (14 * 60) + timeRemaining.TotalSeconds));
      }
      else
        txtRemainingTimeLL.text = "Season ends in: " + GameManager.instance.FormatTimeCooldownToSecond(timeRemaining);
    }
    // Editor only: the league button appears during the last 24 hours of the season.
    if (Application.isEditor && GameManager.instance.gameData.league != null)
    {
      var timeRemaining = TimeSpan.FromSeconds(GameManager.instance.gameData.league.timeLeague) - (DateTime.UtcNow - DateTime.FromFileTimeUtc(long.Parse(GameManager.instance.gameData.league.timeCreated)));
      if (timeRemaining.TotalSeconds < 24 * 60 * 60)
      {
        EventController3.instance.buttonLeague.gameObject.SetActive(true);
      }
      if (timeRemaining.TotalSeconds < 0)
      {
        if (Application.isEditor)
          CheckAndSave();
        txtRemainingTimeLL.text = "Season result in processing! finish in " + GameManager.instance.FormatTimeCooldownToSecond(TimeSpan.FromSeconds(
          (14 * 60) + timeRemaining.TotalSeconds));
      }

    }

    if (isShowingllTour)
    {
      float curPos = contentllTour.GetComponent<RectTransform>().anchoredPosition.y;
      // top is the first row touching the viewport and botton the last, plus one. Example: curPos
      // 450, height 100 and a viewport of 1000 give 5 and 15. With the 50-row margin they become 1
      // and 65.
      int top = (int)((curPos + height - 1) / height);
      int botton = (int)((curPos + contentllTour.transform.parent.GetComponent<RectTransform>().rect.height + height) / height);
      top = top - 50;
      botton = botton + 50;
      // Index 0 is the template row, so pooled rows start at 1 and stop at 999.
      if (top <= 0)
        top = 1;
      if (botton > 999)
        botton = 999;
      for (int i = top; i <= botton; i++)
      {

        bool existed = false;
        // A row counts as present if some child sits at y = -i * height. This scan runs for every
        // index, so the cost grows with rows times children.
        for (int j = contentllTour.transform.childCount - 1; j >= 0; j--)
        {
          if (Mathf.RoundToInt(contentllTour.transform.GetChild(j).GetComponent<RectTransform>().anchoredPosition.y * -1 / height) == i)
          {
            existed = true;
          }
          if (existed)
            break;
        }
        if (!existed)
        {
          // New rows are clones of child 0 placed at their index's height.
          GameObject go = GameManager.instance.InstantiateGameObjectUI(contentllTour.transform.GetChild(0).gameObject);
          go.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -i * height, 0);
          go.transform.SetParent(contentllTour.transform);
          UpdatePlayerInfollTour(go, i);
        }
      }
      // The loop stops before child 0, so the template is never destroyed. Rows beyond top - 3 or
      // botton + 2 are removed.
      for (int i = contentllTour.transform.childCount - 1; i >= 1; i--)
      {
        int val = Mathf.RoundToInt(contentllTour.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition.y * -1 / height);
        if (val < top - 3 || val > botton + 2)
        {
          DestroyImmediate(contentllTour.transform.GetChild(i).gameObject);
        }
      }

      // Past the top, the content rolls back to 0; past the end, it rolls to the last position.
      // Otherwise isScroll is cleared, which stops any roll in progress.
      if (contentllTour.GetComponent<RectTransform>().anchoredPosition.y < 0)
      {
        StartCoroutine(RollDownCR());
      }
      else if (contentllTour.GetComponent<RectTransform>().anchoredPosition.y > 1000 * height - contentllTour.transform.parent.GetComponent<RectTransform>().rect.height)
      {

        StartCoroutine(RollUpCR());
      }
      else
        isScroll = false;
    }
  }
}
