/*
 * Draws one week cell of a season calendar from its WeekResult ws, in one of three states: a
 * tournament under way, a week not finished, or a finished week with its result.
 * UpdateWeekResultPanel hides every child and rebuilds the chosen state on each call, so
 * CurrentAt, which marks the current week, has to run after it. For a week under way, it works out
 * the point change against the same week of the previous season. For a finished week, it shows
 * ws.pointVariation as stored. ResultWeekPress sets the season from the parent before passing ws
 * to EventController.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeekPanel : MonoBehaviour
{
    public GameObject didnotPlay, played, lockBg, atpFinal, endOfSeason, week, flash;


    public WeekResult ws;
    public int season;


    /// <summary>
    /// Turns week children 0 and 2 back on, since UpdateWeekResultPanel always hides them.
    /// </summary>
    public void CurrentAt()
    {
        week.transform.GetChild(0).gameObject.SetActive(true);
        week.transform.GetChild(2).gameObject.SetActive(true);       
    }

    public void ResultWeekPress()
    {
        SoundController.instance.PlayPos();
        // The season is taken from the parent's ResizeWithParent.nr at click time, overwriting
        // whatever ws held.
        ws.season = transform.parent.GetComponent<ResizeWithParent>().nr;
        EventController.instance.WeekPress(ws);
    }


    public void NewSeason()
    {
        // At the end of a season every child is hidden and only endOfSeason is shown.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);          
        }

        endOfSeason.gameObject.SetActive(true);
        
    }

    public void UpdateWeekResultPanel()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        // The last child is turned back on in every state.
        transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);


        week.gameObject.SetActive(true);
        week.transform.GetChild(0).gameObject.SetActive(false);
       
        week.transform.GetChild(1).GetComponent<Text>().text = "Week " + ws.nr.ToString();
        week.transform.GetChild(2).gameObject.SetActive(false);
        



        if (ws.isPlaying)
        {
            played.gameObject.SetActive(true);
            played.transform.GetChild(0).GetChild(3).GetComponent<Text>().text = "Next match";
            // Both round values are passed as powers of two, so toRound 2 and totalRound 5 pass 4
            // and 32 to Simplify.
            played.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = EventController.instance.Simplify(1 << ws.toRound, 1 << ws.tournament.totalRound);

            played.transform.GetChild(6).GetComponent<Text>().text = ws.tournament.name;
            played.transform.GetChild(3).GetComponent<Text>().text = ws.tournament.city + ", " + ws.tournament.country;
            played.transform.GetChild(2).GetComponent<Image>().sprite = EventController.instance.tournamentSprites[ws.iconTournament.i][ws.iconTournament.j];
            played.transform.GetChild(7).gameObject.SetActive(false);
            played.transform.GetChild(8).gameObject.SetActive(false);
            played.transform.GetChild(9).gameObject.SetActive(false);

            // The sprite is loaded from Resources by the tournament type number plus one, so type
            // 0 loads a sprite named "1".
            played.transform.GetChild(5).GetComponent<Image>().sprite = Resources.Load<Sprite>(((int)ws.tournament.type + 1).ToString());

            int previousVar = 0;
            // The earlier award counts only from season 2 on and only when that earlier week is
            // unlocked; otherwise the whole award counts as the change.
            if (ws.season > 1 && !GameManager.instance.gameData.seasons[ws.season - 1].weeks[ws.nr].locked)
            {
                previousVar = GameManager.instance.gameData.seasons[ws.season - 1].weeks[ws.nr].pointAward;
            }

            // For example, 250 points now against 180 last season gives +70, and the result is
            // written back into ws.
            ws.pointVariation = ws.pointAward - previousVar;



            // Positive, zero and negative changes each get their own child: 7 in green, 8 in white
            // and 9 in red. Scaling a Color by 0.8 or 0.9 also lowers its alpha.
            if (ws.pointVariation > 0)
            {
                played.transform.GetChild(7).gameObject.SetActive(true);
                played.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = "+ " + ws.pointVariation.ToString() + "pts";
                played.transform.GetChild(7).GetChild(1).GetComponent<Text>().color = Color.green * 0.8f;
                return;
            }

            if (ws.pointVariation == 0)
            {
                played.transform.GetChild(8).gameObject.SetActive(true);
                played.transform.GetChild(8).GetChild(1).GetComponent<Text>().text = "+ " + ws.pointVariation.ToString() + "pts";
                played.transform.GetChild(8).GetChild(1).GetComponent<Text>().color = Color.white * 0.9f;
                return;
            }

            played.transform.GetChild(9).gameObject.SetActive(true);
            // There is no "+ " here because ToString already adds the minus sign, e.g. "-30pts".
            played.transform.GetChild(9).GetChild(1).GetComponent<Text>().text = ws.pointVariation.ToString() + "pts";
            played.transform.GetChild(9).GetChild(1).GetComponent<Text>().color = Color.red * 0.8f;



            return;
        }


        if (!ws.isFinished)
        {
            // Week 22 gets the finals panel instead, and its child 0 shows only when the week is
            // locked.
            if (ws.nr == 22)
            {
                atpFinal.gameObject.SetActive(true);
                if (ws.locked)
                {
                    atpFinal.transform.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    atpFinal.transform.GetChild(0).gameObject.SetActive(false);
                }

                return;
               
            }


            didnotPlay.gameObject.SetActive(true);
            didnotPlay.transform.GetChild(0).gameObject.SetActive(true);
            didnotPlay.transform.GetChild(1).gameObject.SetActive(false);


            for (int i = 0; i < 6; i++)
            {
                // Row ws.nr - 1 of tournamentSprites is used, so nr must be at least 1 and that
                // row needs at least six sprites.
                didnotPlay.transform.GetChild(0).GetChild(i).GetComponent<Image>().sprite = EventController.instance.tournamentSprites[ws.nr - 1][i];
            }


            if (ws.locked)
            {
                lockBg.gameObject.SetActive(true);
                lockBg.transform.GetChild(1).gameObject.SetActive(true);
                lockBg.transform.GetChild(0).gameObject.SetActive(true);
                // The lock text shows the season from ws.lockedBySeason.
                lockBg.transform.GetChild(0).GetComponent<Text>().text = "Available at season " + ws.lockedBySeason.ToString();
            }


            // Whatever the lock state, the cell ends with didnotPlay children 0 and 1 hidden and
            // child 2 shown.
            didnotPlay.transform.GetChild(0).gameObject.SetActive(false);
            didnotPlay.transform.GetChild(1).gameObject.SetActive(false);
            didnotPlay.transform.GetChild(2).gameObject.SetActive(true);


            


            return;


        }

        // A finished week uses the same layout as a week under way, but the header reads Result
        // with ws.result, and the point change is taken as already stored in ws.
        played.gameObject.SetActive(true);
      
        played.transform.GetChild(0).GetChild(3).GetComponent<Text>().text = "Result";
        played.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = ws.result;
        played.transform.GetChild(6).GetComponent<Text>().text = ws.tournament.name;
        played.transform.GetChild(3).GetComponent<Text>().text = ws.tournament.city + ", " + ws.tournament.country;
        played.transform.GetChild(2).GetComponent<Image>().sprite = EventController.instance.tournamentSprites[ws.iconTournament.i][ws.iconTournament.j];
        played.transform.GetChild(7).gameObject.SetActive(false);
        played.transform.GetChild(8).gameObject.SetActive(false);
        played.transform.GetChild(9).gameObject.SetActive(false);

        played.transform.GetChild(5).GetComponent<Image>().sprite = Resources.Load<Sprite>(((int)ws.tournament.type + 1).ToString());

        if (ws.pointVariation > 0)
        {
            played.transform.GetChild(7).gameObject.SetActive(true);
            played.transform.GetChild(7).GetChild(1).GetComponent<Text>().text = "+ " + ws.pointVariation.ToString() + "pts";
            // These are full-strength colors, unlike the dimmed ones used for a week under way.
            played.transform.GetChild(7).GetChild(1).GetComponent<Text>().color = Color.green;
            return;

        }


        if (ws.pointVariation == 0)
        {
            played.transform.GetChild(8).gameObject.SetActive(true);
            played.transform.GetChild(8).GetChild(1).GetComponent<Text>().text = "+ " + ws.pointVariation.ToString() + "pts";
            played.transform.GetChild(8).GetChild(1).GetComponent<Text>().color = Color.white * 0.9f;
            return;
        }

        played.transform.GetChild(9).gameObject.SetActive(true);
        played.transform.GetChild(9).GetChild(1).GetComponent<Text>().text =   ws.pointVariation.ToString() + "pts";
        played.transform.GetChild(9).GetChild(1).GetComponent<Text>().color = Color.red;
    }

    public void DeactiveWhenInSumaryPanel()
    {
        
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
