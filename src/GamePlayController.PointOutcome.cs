/*
 * Decides who wins a single point and, along the way, keeps each player's serve statistics. WhoWon
 * first runs only while the game state is Playing: for the current server (whoTurn) it rolls aces
 * and double faults, updates running first- and second-serve speed averages and the fastest serve
 * in two sets of counters, the p-prefixed and tmp-prefixed fields. It then picks the point winner
 * from rating bands, whatever the game state. ImportantGame and ImportantFirstGameOfSet add
 * bonuses to the near-even bands, and both read the game or tie-break score of currentSet. The
 * last two methods are score tests on game and set counts.
 */
using UnityEngine;

public partial class GamePlayController : MonoBehaviour
{
    /// <summary>
    /// Returns true when player 1 wins the point and also stores that result in p1WonPoint; aRating
    /// is player 1's rating and bRating is player 2's rating, in both the serve statistics and the
    /// outcome bands.
    /// </summary>
    public bool WhoWon(float aRating, float bRating)
    {
        // Add service statictics
        if (GameManager.instance.gameState == GameState.Playing)
        {
            // whoTurn equal to 1 updates player 1's serve statistics; any other value updates
            // player 2's.
            if (whoTurn == 1)
            {
                // ACE
                if (GameManager.instance.gameMode == GameMode.single)
                {
                    // Both conditions call RD01() separately, so an ace needs two separate values
                    // to pass: one under the rating-based threshold and one under 0.17.
                    if (EventController.instance.RD01() < (Mathf.Min(T1Rating() / 100 , 0.25f) + (T1ACE() / 50f) ) && EventController.instance.RD01() < 0.17f)
                    {
                        p1Ace += 1;

                        tmpp1Ace += 1;
                    }
                }
                else
                {
                    // In multiplayer the threshold scales aRating by 10 against maxRatingP1 and is
                    // capped at 0.25; e.g. aRating 30 with maxRatingP1 1000 gives 0.3, which is
                    // capped to 0.25.
                    if (EventController.instance.RD01() < Mathf.Min(aRating* 10 / maxRatingP1, 0.25f) && EventController.instance.RD01() < 0.17f)
                    {
                        p1Ace += 1;

                        tmpp1Ace += 1;
                    }
                }
                // DOUBLE FAULT
                if (GameManager.instance.gameMode == GameMode.single)
                {
                    // The threshold is 1.2 minus the rating fraction capped at 1, so it never
                    // falls below 0.2; the separate 0.12 test limits the outcome further.
                    if (EventController.instance.RD01() < ((1.2f) - Mathf.Min(T1Rating() / GameManager.instance.maxRating, 1f) ) && EventController.instance.RD01() < 0.12f)
                    {
                        tmpp1DoubleFault += 1;

                        p1DoubleFault += 1;
                    }
                }
                else
                {
                    // Here the base is 1 instead of 1.2, so a player whose aRating reaches
                    // maxRatingP1 gets a threshold of 0 and never double-faults on this branch.
                    if (EventController.instance.RD01() < ((1f) - Mathf.Min(aRating / maxRatingP1, 1f )) && EventController.instance.RD01() < 0.1f)
                    {
                        tmpp1DoubleFault += 1;

                        p1DoubleFault += 1;
                    }
                }
                // AVERAGE 1st & 2nd SERVE SPEED + FASTEST SERVE BY GAME
                p1NumServe += 1;
                tmpp1NumServe += 1;
                // Both serve counters have already been incremented, so the averages below divide
                // by a count that includes this serve.
                if (GameManager.instance.gameMode == GameMode.single)
                {
                    // The low bound grows with T1SERVE() plus T1ACE(); the high bound is itself
                    // drawn between 115 and 110 plus the same sum, then truncated to int.
                    float speed = Random.Range(80 + T1SERVE() + T1ACE(), (int)Random.Range(115, 110 + ((T1SERVE() + T1ACE()))));
                    // Incremental mean truncated to int each time: an average of 100 with
                    // p1NumServe now 2 and a speed of 111 gives (100 + 111) / 2 = 105.5, stored as
                    // 105.
                    p1AvgFirstServeSpeed = (int)(((p1AvgFirstServeSpeed * (p1NumServe - 1)) + speed) / p1NumServe);
                    tmpp1AvgFirstServeSpeed = (int)((tmpp1AvgFirstServeSpeed * (tmpp1NumServe - 1) + speed) / tmpp1NumServe);
                    if (p1FastestServe < speed)
                    {
                        p1FastestServe = (int)speed;
                    }
                    if (tmpp1FastestServe < speed)
                    {
                        tmpp1FastestServe = (int)speed;
                    }
                    // The second-serve speed reuses the same serve count as the first serve, so
                    // both averages advance together on every call.
                    speed = Random.Range(60 + T1SERVE() + T1ACE(), (int)Random.Range(95, 90 + ((T1SERVE() + T1ACE()))));
                    p1AvgSecondServeSpeed = (int)(((p1AvgSecondServeSpeed * (p1NumServe - 1)) + speed) / p1NumServe);
                    tmpp1AvgSecondServeSpeed = (int)((tmpp1AvgSecondServeSpeed * (tmpp1NumServe - 1) + speed) / tmpp1NumServe);
                    // The fastest-serve records also compare against the second-serve speed, not
                    // only the first.
                    if (p1FastestServe < speed)
                    {
                        p1FastestServe = (int)speed;
                    }
                    if (tmpp1FastestServe < speed)
                    {
                        tmpp1FastestServe = (int)speed;
                    }

                    
                    // Only player 1 in single mode feeds the challenge record; when the match best
                    // beats the stored value, the value is overwritten and updateNoticing
                    // listeners are invoked.
                    if (p1FastestServe > GameManager.instance.gameData.challenge.greatServe.fastestServe)
                    {
                        GameManager.instance.gameData.challenge.greatServe.fastestServe = p1FastestServe;
                        GreatServe_Challenge.instance.updateNoticing.Invoke();
                    }
                }
                else
                {

                    // The serve counts above were incremented on every client, but speeds and
                    // records are only computed where amITheOneToCalculate is true.
                    if (MultiplayerManager.instance.amITheOneToCalculate)
                    {
                        // The speed scales with the fraction p1ExperienceLevelValueRunning /
                        // maxRatingP1 times 160; at a fraction of 0.5 the low bound is 80 + 80 =
                        // 160.
                        float speed = Random.Range(80 + p1ExperienceLevelValueRunning / maxRatingP1 * 160, (int)Random.Range(115, 110 + p1ExperienceLevelValueRunning / maxRatingP1 * 160));
                        p1AvgFirstServeSpeed = (int)(((p1AvgFirstServeSpeed * (p1NumServe - 1)) + speed) / p1NumServe);
                        tmpp1AvgFirstServeSpeed = (int)((tmpp1AvgFirstServeSpeed * (tmpp1NumServe - 1) + speed) / tmpp1NumServe);
                        if (p1FastestServe < speed)
                        {
                            p1FastestServe = (int)speed;
                        }
                        if (tmpp1FastestServe < speed)
                        {
                            tmpp1FastestServe = (int)speed;
                        }
                        speed = Random.Range(60 + p1ExperienceLevelValueRunning / maxRatingP1 * 160, (int)Random.Range(95, 90 + p1ExperienceLevelValueRunning / maxRatingP1 * 160));
                        p1AvgSecondServeSpeed = (int)(((p1AvgSecondServeSpeed * (p1NumServe - 1)) + speed) / p1NumServe);
                        tmpp1AvgSecondServeSpeed = (int)((tmpp1AvgSecondServeSpeed * (tmpp1NumServe - 1) + speed) / tmpp1NumServe);
                        if (p1FastestServe < speed)
                        {
                            p1FastestServe = (int)speed;
                        }
                        if (tmpp1FastestServe < speed)
                        {
                            tmpp1FastestServe = (int)speed;
                        }
                    }
                }
                
            }
            else
            {
                // ACE
                if (GameManager.instance.gameMode == GameMode.single)
                {
                    // Player 2's ace uses a cap of 0.75 on the rating term, then a separate RD01()
                    // call under 0.3; the value stored in rd does not take part in the decision.
                    if (EventController.instance.RD01() < (Mathf.Min(T2Rating() / 100, 0.75f) ))
                    {
                        float rd = EventController.instance.RD01();
                        if (EventController.instance.RD01() < 0.3f)
                        {
                            p2Ace += 1;

                            tmpp2Ace += 1;
                        }
                    }
                }
                else
                {
                    // The multiplayer version divides bRating by maxRatingP2 with the same 0.75
                    // cap and follow-up 0.3 test.
                    if (EventController.instance.RD01() < Mathf.Min(bRating / maxRatingP2, 0.75f))
                    {
                        float rd = EventController.instance.RD01();
                        if (EventController.instance.RD01() < 0.3f)
                        {
                            p2Ace += 1;

                            tmpp2Ace += 1;
                        }
                    }
                }
                // DOUBLE FAULT
                if (GameManager.instance.gameMode == GameMode.single)
                {
                    // Same shape as player 1's single-mode double fault: a 1.2 base, so the first
                    // threshold stays at or above 0.2, and a second test under 0.12.
                    if (EventController.instance.RD01() < (1.2f - Mathf.Min(T2Rating() / 100, 1) ) && EventController.instance.RD01() < 0.12f)
                    {
                        p2DoubleFault += 1;

                        tmpp2DoubleFault += 1;
                    }
                }
                else
                {
                    // Unlike player 1's multiplayer branch, this keeps the 1.2 base, so the first
                    // threshold never drops below 0.2.
                    if (EventController.instance.RD01() < (1.2f - Mathf.Min(bRating / maxRatingP2, 1)) && EventController.instance.RD01() < 0.1f)
                    {
                        p2DoubleFault += 1;

                        tmpp2DoubleFault += 1;
                    }
                }
                // AVERAGE 1st & 2nd SERVE SPEED + FASTEST SERVE BY GAME
                p2NumServe += 1;
                tmpp2NumServe += 1;
                if (GameManager.instance.gameMode == GameMode.single)
                {
                    
                    // With r as the rating ratio T2Rating() / maxRating, the first-serve low bound
                    // is 85 + 50r − 25, that is 60 + 50r.
                    float speed = Random.Range(85 + (T2Rating() / GameManager.instance.maxRating) * 50 - 25, (int)Random.Range(115, 110 + ((T2Rating() / GameManager.instance.maxRating) * 50)));
                    p2AvgFirstServeSpeed = (int)(((p2AvgFirstServeSpeed * (p2NumServe - 1)) + speed) / p2NumServe);
                    tmpp2AvgFirstServeSpeed = (int)((tmpp2AvgFirstServeSpeed * (tmpp2NumServe - 1) + speed) / tmpp2NumServe);
                    if (p2FastestServe < speed)
                    {
                        p2FastestServe = (int)speed;
                    }
                    if (tmpp2FastestServe < speed)
                    {
                        tmpp2FastestServe = (int)speed;
                    }
                    // The second-serve low bound works out to 40 + 50r; the high bound is drawn
                    // between 95 and 90 + 50r.
                    speed = Random.Range(65 + (T2Rating() / GameManager.instance.maxRating) * 50 - 25, (int)Random.Range(95, 90 + ((T2Rating() / GameManager.instance.maxRating) * 50)));
                    p2AvgSecondServeSpeed = (int)(((p2AvgSecondServeSpeed * (p2NumServe - 1)) + speed) / p2NumServe);
                    tmpp2AvgSecondServeSpeed = (int)((tmpp2AvgSecondServeSpeed * (tmpp2NumServe - 1) + speed) / tmpp2NumServe);
                    if (p2FastestServe < speed)
                    {
                        p2FastestServe = (int)speed;
                    }
                    if (tmpp2FastestServe < speed)
                    {
                        tmpp2FastestServe = (int)speed;
                    }
                }
                else
                {
                    
                    if (MultiplayerManager.instance.amITheOneToCalculate)
                    {
                        Debug.Log(p2ExperienceLevelValueRunning + " max " + maxRatingP2);
                        // Player 2's multiplayer speeds use a base of 85 instead of player 1's 80,
                        // with the same 160 scale on the experience fraction.
                        float speed = Random.Range(85 + p2ExperienceLevelValueRunning / maxRatingP2 * 160, (int)Random.Range(115, 110 + p2ExperienceLevelValueRunning / maxRatingP2 * 160));
                        p2AvgFirstServeSpeed = (int)(((p2AvgFirstServeSpeed * (p2NumServe - 1)) + speed) / p2NumServe);
                        tmpp2AvgFirstServeSpeed = (int)((tmpp2AvgFirstServeSpeed * (tmpp2NumServe - 1) + speed) / tmpp2NumServe);
                        if (p2FastestServe < speed)
                        {
                            p2FastestServe = (int)speed;
                        }
                        if (tmpp2FastestServe < speed)
                        {
                            tmpp2FastestServe = (int)speed;
                        }
                        speed = Random.Range(65 + p2ExperienceLevelValueRunning / maxRatingP2 * 160, (int)Random.Range(95, 90 + p2ExperienceLevelValueRunning / maxRatingP2 * 160));
                        p2AvgSecondServeSpeed = (int)(((p2AvgSecondServeSpeed * (p2NumServe - 1)) + speed) / p2NumServe);
                        tmpp2AvgSecondServeSpeed = (int)((tmpp2AvgSecondServeSpeed * (tmpp2NumServe - 1) + speed) / tmpp2NumServe);
                        if (p2FastestServe < speed)
                        {
                            p2FastestServe = (int)speed;
                        }
                        if (tmpp2FastestServe < speed)
                        {
                            tmpp2FastestServe = (int)speed;
                        }
                    }
                }
            }
        }

                // The outcome stage below runs whatever the game state, even when the statistics
                // block above was skipped.
                p1WonPoint = false;

                // limitBreak shifts every band toward the receiver: on player 1's serve it lowers
                // player 1's chances, and on player 2's serve it raises them.
                float limitBreak = 0;
                if (justBreak)
                {
                    // The first two breaks (countBreaks 0 or 1) give a 0.25 shift; from the third
                    // on the shift is halved to 0.125.
                    if (countBreaks < 2)
                    {
                        limitBreak = 0.25f;
                    }
                    else
                    {
                        limitBreak = 0.125f;
                    }
                }

                if (whoTurn == 1)
                {
                    // Bands are checked from the widest rating gap down, so the order matters;
                    // e.g. aRating 300 versus 180 hits the first band, and with justBreak and
                    // countBreaks 1 the threshold is 0.95 − 0.25 = 0.70.
                    if (aRating > bRating + 100f)
                    {
                // tin cách nhau quá xa => 95-100% assign for A pick
                if (EventController.instance.RD01() < 0.95f - limitBreak)
                        {
                            p1WonPoint = true;
                        }
                    }
                    else if (aRating > bRating + 50f)
                {
                    // A thắng trận này (85% - 100%)
                    if (EventController.instance.RD01() < 0.87f - limitBreak)
                    {
                        p1WonPoint = true;

                            
                        }
                    }
                    else if (aRating >= bRating)
                {
                    // A được thắng nhưng không nhiều như (55% - 85%)
                    if (EventController.instance.RD01() <= 0.8f - limitBreak)
                    {
                        p1WonPoint = true;
                    }
                }
                else if (bRating > aRating + 100f)
                {
                    // When player 2 is rated far higher, RD01() under 0.9 plus limitBreak keeps
                    // the point for player 2, and anything else gives it to player 1.
                    if (EventController.instance.RD01() < 0.9f + limitBreak)
                    {
                        p1WonPoint = false;
                    }
                    else
                    {
                        p1WonPoint = true;
                    }
                }
                else if (bRating > aRating + 50f)
                {
                    if (EventController.instance.RD01() < 0.8f + limitBreak)
                    {
                        p1WonPoint = false;
                    }
                    else
                    {
                        p1WonPoint = true;
                    }
                }
                else if (bRating >= aRating)
                {
                    // A thua < 50%
                    if (EventController.instance.RD01() < 0.5f - limitBreak - ImportantGame(false) - ImportantFirstGameOfSet(false))
                    {
                        // Reached only when bRating is strictly higher by at most 50, because
                        // equal ratings took the earlier band; player 2's game and first-game
                        // bonuses lower player 1's threshold below 0.5.
                        p1WonPoint = true;
                    }
                }
                }
                else
                {
                    // On player 2's serve, equal ratings fall into the bRating >= aRating band,
                    // which gives player 2 a 0.8 − limitBreak chance.
                    p1WonPoint = false;
                    // p1WonPoint is reset to false here, so a band whose test fails leaves the
                    // point with player 2.
                    if (aRating > bRating + 100f)
                    {
                // A large rating lead lets player 1 win on player 2's serve below 0.9 plus
                // limitBreak, which can pass 1 when limitBreak is 0.25.
                if (EventController.instance.RD01() < 0.9f + limitBreak)
                        {
                            p1WonPoint = true;
                        }
                    }
                    else if (aRating > bRating + 50)
                {
                    if (EventController.instance.RD01() < 0.8f + limitBreak)
                    {
                        p1WonPoint = true;
                    }
                }
                else if (aRating > bRating)
                {
                    // A thắng (45% - 65%)
                    if (EventController.instance.RD01() < 0.5f + limitBreak + ImportantGame(true) + ImportantFirstGameOfSet(true))
                    {
                        // Only a lead of 50 or less lands here; player 1's own ImportantGame and
                        // ImportantFirstGameOfSet bonuses raise the 0.5 base.
                        p1WonPoint = true;
                    }
                }
                else if (bRating > aRating + 100)
                {
                    // A thua (95% - 100%)
                    if (EventController.instance.RD01() < 0.97f - limitBreak)
                    {
                        p1WonPoint = false;
                    }
                    else
                    {
                        p1WonPoint = true;
                    }
                }
                else if (bRating > aRating + 50)
                {
                    if (EventController.instance.RD01() < 0.87f - limitBreak)
                    {
                        p1WonPoint = false;
                    }
                    else
                    {
                        p1WonPoint = true;
                    }
                }
                else if (bRating >= aRating)
                {
                    // Equal ratings land in this band, since every earlier test needs aRating
                    // strictly greater or bRating ahead by more than 50.
                    if (EventController.instance.RD01() < 0.8f - limitBreak)
                    {
                        p1WonPoint = false;
                    }
                    else
                    {
                        p1WonPoint = true;
                    }
                }
                }

                // The same value is stored in p1WonPoint and returned, so callers can read either.
                return p1WonPoint;
            }

    /// <summary>
    /// Returns a bonus that grows with the given player's score in the current set, unless that
    /// player already leads by two or more.
    /// </summary>
    public float ImportantGame(bool isP1)
    {
        float result = 0;

        float aScore, bScore;
        aScore = bScore = 0;
        // currentSet selects the score pair: set games normally, tie-break points while
        // isOnTieBreak; a currentSet outside 1 to 5 leaves both scores at 0, so the bonus is 0.
        if (currentSet == 1)
        {
            if (!isOnTieBreak)
            {
                aScore = p1S1Score;
                bScore = p2S1Score;
            }
            else
            {
                aScore = p1S1Tie;
                bScore = p2S1Tie;
            }
        }
        if (currentSet == 2)
        {
            if (!isOnTieBreak)
            {
                aScore = p1S2Score;
                bScore = p2S2Score;
            }
            else
            {
                aScore = p1S2Tie;
                bScore = p2S2Tie;
            }
        }
        if (currentSet == 3)
        {
            if (!isOnTieBreak)
            {
                aScore = p1S3Score;
                bScore = p2S3Score;
            }
            else
            {
                aScore = p1S3Tie;
                bScore = p2S3Tie;
            }
        }
        if (currentSet == 4)
        {
            if (!isOnTieBreak)
            {
                aScore = p1S4Score;
                bScore = p2S4Score;
            }
            else
            {
                aScore = p1S4Tie;
                bScore = p2S4Tie;
            }
        }
        if (currentSet == 5)
        {
            if (!isOnTieBreak)
            {
                aScore = p1S5Score;
                bScore = p2S5Score;
            }
            else
            {
                aScore = p1S5Tie;
                bScore = p2S5Tie;
            }
        }

        if (isP1)
        {
            // A lead of two or more games removes the bonus; a lead of one still gets it.
            if (aScore > bScore + 1)
            {
                result = 0;
            }
            else
            {
                // The score is scaled against 6 times 0.3; e.g. p1 at 4 games against 3 gives 4 /
                // 6 × 0.3 = 0.2, and tie-break points above 6 push it past 0.3.
                result = aScore / 6 * 0.3f;
            }
        }
        else
        {
            // Mirror of the player 1 case: player 2 loses the bonus only when ahead by two or
            // more.
            if (aScore + 1 < bScore)
            {
                result = 0;
            }
            else
            {
                result = bScore / 6 * 0.3f;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns 0.25 when the given player trails in sets and the opponent has not yet scored in the
    /// current set, otherwise 0.
    /// </summary>
    public float ImportantFirstGameOfSet(bool isP1)
    {
        float result = 0;

        float aScore, bScore;
        aScore = bScore = 0;
        if (currentSet == 1)
        {
            if (!isOnTieBreak)
            {
                aScore = p1S1Score;
                bScore = p2S1Score;
            }
            else
            {
                aScore = p1S1Tie;
                bScore = p2S1Tie;
            }
        }
        if (currentSet == 2)
        {
            if (!isOnTieBreak)
            {
                aScore = p1S2Score;
                bScore = p2S2Score;
            }
            else
            {
                aScore = p1S2Tie;
                bScore = p2S2Tie;
            }
        }
        if (currentSet == 3)
        {
            if (!isOnTieBreak)
            {
                aScore = p1S3Score;
                bScore = p2S3Score;
            }
            else
            {
                aScore = p1S3Tie;
                bScore = p2S3Tie;
            }
        }
        if (currentSet == 4)
        {
            if (!isOnTieBreak)
            {
                aScore = p1S4Score;
                bScore = p2S4Score;
            }
            else
            {
                aScore = p1S4Tie;
                bScore = p2S4Tie;
            }
        }
        if (currentSet == 5)
        {
            if (!isOnTieBreak)
            {
                aScore = p1S5Score;
                bScore = p2S5Score;
            }
            else
            {
                aScore = p1S5Tie;
                bScore = p2S5Tie;
            }
        }

        // The result starts at 0 so that every path that does not match returns no bonus.
        result = 0;
        if (isP1)
        {
            if(currentSet == 1)
            {
                if (bScore <= 0)
                {
                    result = 0.25f;
                }
                // The assignment here runs after the bScore test, so in the first set this method
                // returns 0 for player 1.
                result = 0;
            }
            else
            {
                // Example: in set 3 with p1Set 0, p2Set 2 and player 2 on 0 games, player 1
                // receives 0.25.
                if (bScore <= 0 && p1Set < p2Set)
                {
                    result = 0.25f;
                }
            }
        }
        else
        {
            if (currentSet == 1)
            {
                if (aScore <= 0)
                {
                    result = 0.25f;
                }
                // As with player 1, the first set ends with a result of 0 for player 2.
                result = 0;
            }
            else
            {
                // Player 2 gets the bonus only while trailing in sets and while player 1 has
                // nothing in the current set.
                if (aScore <= 0 && p2Set < p1Set)
                {
                    result = 0.25f;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// True on game point. This means either side has 4, or one side has 3 while the other is below
    /// 3. 3–3 returns false.
    /// </summary>
    /// <summary>
    /// A game won by the game's leader wins the set: 5 games against fewer than 5, or 6 against 5.
    /// </summary>
    public bool IsSetPointInGames(int leaderGames, int otherGames)
    {
        // Examples: 5–4 and 6–5 return true, while 5–5 and 6–6 return false, since neither matches
        // either clause.
        return (leaderGames == 5 && otherGames < 5) || (leaderGames == 6 && otherGames == 5);
    }

    public bool IsImportantPointTheGame(int p1s, int p2s)
    {

        // Either side reaching 4 returns true before any other check, so 4–4 and 4–0 both count.
        if ((p1s == 4 || p2s == 4) )
        {
            return true;
        }

        // The two 3-tests need the other side strictly below 3, e.g. 3–2 and 1–3 return true.
        if (p1s == 3 && p2s < 3)
        {
            return true;
        }

        if (p1s < 3 && p2s == 3)
        {
            return true;
        }

        return false;
    }
}
