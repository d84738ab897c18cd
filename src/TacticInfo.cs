/*
 * Fills a tactic detail panel in Unity UI from the tactic stored at
 * Generation.instance.tactics[index]. UpdateInfo does all the work: it sets the title, then hides
 * and reveals the rating and energy slots for the player and the opponent in the default,
 * favorable and unfavorable contexts, then the effect durations and the training requirements.
 * Each requirement is marked OK or not OK by comparing it with GameManager's practice levels.
 * Last, it points three TacticCard previews at this tactic and its counter tactic. Callers must
 * set index before calling UpdateInfo, and the child hierarchy of this object must match the
 * positions the code reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class TacticInfo : MonoBehaviour
{
    /// <summary>
    /// Position in Generation.instance.tactics of the tactic to show; UpdateInfo reads every value
    /// through it and copies it into theCard and meMoreBonus.
    /// </summary>
    public int index;
 
    public Text introText;
    /// <summary>
    /// Fields starting with "me" show the player's effect and fields starting with "op" the
    /// opponent's. Slot 1 holds whichever stat is nonzero, or the rating when both are; slot 2 is
    /// used only when both rating and energy are nonzero and then always holds energy.
    /// </summary>
    public Text meDefaultType1, meDefaultType2;
    public Text meDefaultValue1, meDefaultValue2;
    public Text opDefaultType1, opDefaultType2;
    public Text opDefaultValue1, opDefaultValue2;
    public Text meFavorableType1,meFavorableType2;
    public Text meFavorableValue1,meFavorableValue2;
    public Text opFavorableType1, opFavorableType2;
    public Text opFavorableValue1, opFavorableValue2;
    public Text meUnFavorableType1, meUnFavorableType2;
    public Text meUnFavorableValue1,meUnFavorableValue2;
    public Text opUnFavorableType1, opUnFavorableType2;
    public Text opUnFavorableValue1, opUnFavorableValue2;
    /// <summary>
    /// Icon beside each slot, set to tennisIcon for a rating value and energyIcon for an energy
    /// value.
    /// </summary>
    public Image meDefaultImage1,meDefaultImage2;
    public Image opDefaultImage1,opDefaultImage2;
    public Image meFavorableImage1, meFavorableImage2;
    public Image opFavorableImage1, opFavorableImage2;
    public Image meUnfavorableImage1, meUnfavorableImage2;
    public Image opUnfavorableImage1, opUnfavorableImage2;

    /// <summary>
    /// Default duration rows appear only when defaultDuration is nonzero; favorable and unfavorable
    /// rows appear whenever their context is not Context.None.
    /// </summary>
    public Text durationDefaultTxt;
    public Text durationFavorableTxt;
    public Text durationDefaultValueTxt;
    public Text durationFavorableValueTxt;
    public Text durationUnfavorableTxt;
    public Text durationUnfavorableValueTxt;
    public Text infoFavorable;
    public Text infoUnfavorable;
    /// <summary>
    /// Sprites swapped into the slot images: tennisIcon marks a rating slot, energyIcon an energy
    /// slot.
    /// </summary>
    public Sprite tennisIcon;
    public Sprite energyIcon;
    public Text dfTxt;
    public Text fvTxt;
    public Text unFvTxt;
    public Text Y;
    public Text OP;
    public Text infoDefault;
    public Image iconFavorable;
    public Image iconUnFavotable;
    /// <summary>
    /// train11 is shown when the tactic needs one training and train21/train22 when it needs two,
    /// chosen by whether requireTrain2 is TrainType.None.
    /// </summary>
    public GameObject train21,train22;
    public GameObject train11;
    /// <summary>
    /// theCard and meMoreBonus both preview this tactic; counterCard previews the tactic found by
    /// FindCard from nameCoutnerTactic at the same level.
    /// </summary>
    public TacticCard theCard;
    public TacticCard meMoreBonus;
    public TacticCard counterCard;
    /// <summary>
    /// Receives the bonus line naming the counter card's colour group, built after
    /// counterCard.index is set.
    /// </summary>
    public Text specialContextTxt;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Splits a joined enum name into words by putting a space before each capital letter after the
    /// first and before each '(' ; for example "LowEnergy" becomes "Low Energy", and runs of
    /// capitals are split letter by letter, so "AB" becomes "A B".
    /// </summary>
    public string FormatContextString(string s)
    {
        // The literal "NONE" is returned as is, so it is not spread out into "N O N E".
        if (s == "NONE")
            return s;
        string res = "";
        // The first character is copied without a leading space; s must hold at least one
        // character, as s[0] throws on an empty string.
        res = s[0].ToString();
        for(int i=1;i<s.Length;i++)
        {
            // Only ASCII 'A' to 'Z' count as capitals here; digits, lowercase letters and other
            // symbols are appended with no space.
            if ((s[i]>='A'&&s[i]<='Z')||s[i]=='(')
                res += " "+s[i].ToString();
            else
                res += s[i].ToString();
          
        }
        return res;
    }
    /// <summary>
    /// Maps a tactic index to a coloured group label by its position within blocks of 24:
    /// remainders 0 to 6 give blue, 7 to 13 green, 14 to 20 red, and 21 to 23 fall through to the
    /// final plain label. For example 30 % 24 = 6 gives blue and 45 % 24 = 21 gives the final
    /// label.
    /// </summary>
    public string ColorOfTactic(int index)
    {
        // A negative index gives a negative remainder in C#, which is below 7 and so lands in the
        // blue group.
        if(index % 24<7)
            return GameManager.instance.ColorText(GameManager.instance.codeBlue, "Blue");
        if(index % 24 < 14)
            return GameManager.instance.ColorText(GameManager.instance.codeWin, "Green");
        if(index % 24 < 21)
            return GameManager.instance.ColorText(GameManager.instance.codeLose, "Red");
        // Returned without GameManager.ColorText, so this group's label has no colour markup.
        return "Purle";
    }
    /// <summary>
    /// Redraws the whole panel from Generation.instance.tactics[index]; every slot is hidden first
    /// and then re-enabled only for the values that apply, so stale content from a previous tactic
    /// never stays visible.
    /// </summary>
    public void UpdateInfo()
    {
        //Hide all levels
        transform.GetChild(0).gameObject.SetActive(false);
        // Children 0 to 3 are the level views; all four are hidden and only child 0 is shown again
        // once the title is set.
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);
        transform.GetChild(3).gameObject.SetActive(false);
        //Update Name
        int theLevel = (int)Generation.instance.tactics[index].level;
        // The header text is the first child of the last child. The level enum is shown one-based,
        // so a stored level of 0 reads "[Level 1]".
        transform.GetChild(transform.childCount-1).GetChild(0).GetComponent<Text>().text= EventController.instance.FormatFromEnum(Generation.instance.tactics[index].nameTactic.ToString()) + " [Level "+ (theLevel+1).ToString()+"]";
        transform.GetChild(0).gameObject.SetActive(true);
        //Translate
        dfTxt.text = "DEFAULT CONTEXT";
        fvTxt.text = "FAVORABLE CONTEXT";
        unFvTxt.text = "UN FAVORABLE CONTEXT";
        Y.text= "YOU";
        OP.text= "OPPONENT";
        // Context enum names are spread into words by FormatContextString before display.
        infoFavorable.text = FormatContextString(Generation.instance.tactics[index].favorableContext.ToString());
        infoUnfavorable.text = FormatContextString(Generation.instance.tactics[index].unfavorateContext.ToString());


        //Defalt Context
        meDefaultImage1.gameObject.SetActive(false);
        // Every player default-context slot is hidden before the three checks below; when both x
        // and y are zero none of the checks match, so the section stays empty.
        meDefaultImage2.gameObject.SetActive(false);
        meDefaultType1.gameObject.SetActive(false);
        meDefaultType2.gameObject.SetActive(false);
        meDefaultValue1.gameObject.SetActive(false);
        meDefaultValue2.gameObject.SetActive(false);
        opDefaultImage1.gameObject.SetActive(false);
        opDefaultImage2.gameObject.SetActive(false);
        opDefaultValue1.gameObject.SetActive(false);
        opDefaultValue2.gameObject.SetActive(false);
        opDefaultType1.gameObject.SetActive(false);
        opDefaultType2.gameObject.SetActive(false);

        
        // The three player checks test mutually exclusive x/y cases (rating only, energy only,
        // both), so at most one runs even though they are separate ifs.
        if (Generation.instance.tactics[index].defaultMe.x != 0 && Generation.instance.tactics[index].defaultMe.y == 0)
        {
            meDefaultType1.gameObject.SetActive(true);
            meDefaultValue1.gameObject.SetActive(true);
            meDefaultType1.text = "RATING";
            // Rating is stored scaled by ten: x = 15 is shown as "+1.5" and x = -5 as "-0.5". The
            // "+" is only added for positive values because a negative number already carries its
            // own minus sign.
            meDefaultValue1.text = (Generation.instance.tactics[index].defaultMe.x > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].defaultMe.x * 0.1f).ToString("0.0");
            meDefaultImage1.gameObject.SetActive(true);
            meDefaultImage1.sprite = tennisIcon;
        }
        // Energy-only case: energy goes into slot 1 with the energy icon and slot 2 is left
        // hidden.
        if (Generation.instance.tactics[index].defaultMe.x == 0 && Generation.instance.tactics[index].defaultMe.y != 0)
        {
            meDefaultType1.gameObject.SetActive(true);
            meDefaultValue1.gameObject.SetActive(true);
            meDefaultImage1.gameObject.SetActive(true);
            meDefaultImage2.gameObject.SetActive(true);
            meDefaultType1.text = "ENERGY";
            // Energy is shown unscaled with one decimal, so y = 10 reads "+10.0" and y = -3 reads
            // "-3.0".
            meDefaultValue1.text = (Generation.instance.tactics[index].defaultMe.y > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].defaultMe.y).ToString("0.0");
            meDefaultImage1.sprite = energyIcon;
            meDefaultImage2.gameObject.SetActive(false);
        }
        // Both stats set: rating fills slot 1 and energy fills slot 2, each with its own icon.
        if (Generation.instance.tactics[index].defaultMe.x != 0 && Generation.instance.tactics[index].defaultMe.y != 0)
        {
            meDefaultType1.gameObject.SetActive(true);
            meDefaultType2.gameObject.SetActive(true);
            meDefaultValue1.gameObject.SetActive(true);
            meDefaultValue2.gameObject.SetActive(true);
            meDefaultType1.text = "RATING";
            meDefaultType2.text = "ENERGY";
            meDefaultValue1.text = (Generation.instance.tactics[index].defaultMe.x > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].defaultMe.x * 0.1f).ToString("0.0");
            meDefaultValue2.text = (Generation.instance.tactics[index].defaultMe.y > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].defaultMe.y).ToString("0.0");
            meDefaultImage1.gameObject.SetActive(true);
            meDefaultImage2.gameObject.SetActive(true);
            meDefaultImage1.sprite = tennisIcon;
            meDefaultImage2.sprite = energyIcon;
        }

        // The player and opponent favorable slots are all reset here, before either side is filled
        // in, using the same three cases as the default context.
        meFavorableImage1.gameObject.SetActive(false);
        meFavorableType1.gameObject.SetActive(false);
        meFavorableValue1.gameObject.SetActive(false);
        meFavorableImage2.gameObject.SetActive(false);
        meFavorableType2.gameObject.SetActive(false);
        meFavorableValue2.gameObject.SetActive(false);

        opFavorableImage1.gameObject.SetActive(false);
        opFavorableType1.gameObject.SetActive(false);
        opFavorableValue1.gameObject.SetActive(false);
        opFavorableImage2.gameObject.SetActive(false);
        opFavorableType2.gameObject.SetActive(false);
        opFavorableValue2.gameObject.SetActive(false);

        // Player favorable effect uses the same rating-only, energy-only and both cases, with the
        // same scaling of x by 0.1 for rating.
        if (Generation.instance.tactics[index].favorableMe.x != 0 && Generation.instance.tactics[index].favorableMe.y == 0)
        {
            meFavorableType1.gameObject.SetActive(true);
            meFavorableValue1.gameObject.SetActive(true);
            meFavorableType1.text = "RATING";
            meFavorableValue1.text = (Generation.instance.tactics[index].favorableMe.x > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].favorableMe.x * 0.1f).ToString("0.0");
            meFavorableImage1.gameObject.SetActive(true);
            meFavorableImage1.sprite = tennisIcon;
        }
        if (Generation.instance.tactics[index].favorableMe.x == 0 && Generation.instance.tactics[index].favorableMe.y != 0)
        {
            meFavorableType1.gameObject.SetActive(true);
            meFavorableValue1.gameObject.SetActive(true);
            meFavorableType1.text = "ENERGY";
            meFavorableValue1.text = (Generation.instance.tactics[index].favorableMe.y > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].favorableMe.y ).ToString("0.0");
            meFavorableImage1.gameObject.SetActive(true);
            meFavorableImage1.sprite = energyIcon;
        }
        if (Generation.instance.tactics[index].favorableMe.x != 0 && Generation.instance.tactics[index].favorableMe.y != 0)
        {
            meFavorableType1.gameObject.SetActive(true);
            meFavorableType2.gameObject.SetActive(true);
            meFavorableValue1.gameObject.SetActive(true);
            meFavorableValue2.gameObject.SetActive(true);
            meFavorableType1.text = "RATING";
            meFavorableType2.text = "ENERGY";
            meFavorableValue1.text = (Generation.instance.tactics[index].favorableMe.x > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].favorableMe.x * 0.1f).ToString("0.0");
            meFavorableValue2.text = (Generation.instance.tactics[index].favorableMe.y > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].favorableMe.y ).ToString("0.0");
            meFavorableImage1.gameObject.SetActive(true);
            meFavorableImage2.gameObject.SetActive(true);
            meFavorableImage1.sprite = tennisIcon;
            meFavorableImage2.sprite = energyIcon;
        }
        //==>>Unfafourite context
        meUnfavorableImage1.gameObject.SetActive(false);
        // Unfavorable slots for both sides are reset before the player's unfavorable values are
        // filled in.
        meUnFavorableType1.gameObject.SetActive(false);
        meUnFavorableValue1.gameObject.SetActive(false);
        meUnfavorableImage2.gameObject.SetActive(false);
        meUnFavorableType2.gameObject.SetActive(false);
        meUnFavorableValue2.gameObject.SetActive(false);

        opUnfavorableImage1.gameObject.SetActive(false);
        opUnFavorableType1.gameObject.SetActive(false);
        opUnFavorableValue1.gameObject.SetActive(false);
        opUnfavorableImage2.gameObject.SetActive(false);
        opUnFavorableType2.gameObject.SetActive(false);
        opUnFavorableValue2.gameObject.SetActive(false);

        // Player unfavorable effect: the same three x/y cases, with rating scaled by 0.1 and
        // energy shown as stored.
        if (Generation.instance.tactics[index].unfavorableMe.x != 0 && Generation.instance.tactics[index].unfavorableMe.y == 0)
        {
            meUnFavorableType1.gameObject.SetActive(true);
            meUnFavorableValue1.gameObject.SetActive(true);
            meUnFavorableType1.text = "RATING";
            meUnFavorableValue1.text = (Generation.instance.tactics[index].unfavorableMe.x > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].unfavorableMe.x * 0.1f).ToString("0.0");
            meUnfavorableImage1.gameObject.SetActive(true);
            meUnfavorableImage1.sprite = tennisIcon;
        }
        if (Generation.instance.tactics[index].unfavorableMe.x == 0 && Generation.instance.tactics[index].unfavorableMe.y != 0)
        {
            meUnFavorableType1.gameObject.SetActive(true);
            meUnFavorableValue1.gameObject.SetActive(true);
            meUnFavorableType1.text = "ENERGY";
            meUnFavorableValue1.text = (Generation.instance.tactics[index].unfavorableMe.y > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].unfavorableMe.y).ToString("0.0");
            meUnfavorableImage1.gameObject.SetActive(true);
            meUnfavorableImage1.sprite = energyIcon;
        }
        if (Generation.instance.tactics[index].unfavorableMe.x != 0 && Generation.instance.tactics[index].unfavorableMe.y != 0)
        {
            meUnFavorableType1.gameObject.SetActive(true);
            meUnFavorableType2.gameObject.SetActive(true);
            meUnFavorableValue1.gameObject.SetActive(true);
            meUnFavorableValue2.gameObject.SetActive(true);
            meUnFavorableType1.text = "RATING";
            meUnFavorableType2.text = "ENERGY";
            meUnFavorableValue1.text = (Generation.instance.tactics[index].unfavorableMe.x > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].unfavorableMe.x * 0.1f).ToString("0.0");
            meUnFavorableValue2.text = (Generation.instance.tactics[index].unfavorableMe.y > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].unfavorableMe.y).ToString("0.0");
            meUnfavorableImage1.gameObject.SetActive(true);
            meUnfavorableImage2.gameObject.SetActive(true);
            meUnfavorableImage1.sprite = tennisIcon;
            meUnfavorableImage2.sprite = energyIcon;
        }
        //Me=>Enemy
        //Default
        if (Generation.instance.tactics[index].defaultOpponent.x != 0 && Generation.instance.tactics[index].defaultOpponent.y == 0)
        {
            // Opponent default effect, using an if/else chain over the same three x/y cases; its
            // text slots were already hidden together with the player's default slots above.
            opDefaultType1.gameObject.SetActive(true);
            opDefaultValue1.gameObject.SetActive(true);
            opDefaultType1.text = "RATING";
            opDefaultValue1.text = (Generation.instance.tactics[index].defaultOpponent.x > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].defaultOpponent.x*0.1f).ToString("0.0");
            opDefaultImage1.gameObject.SetActive(true);
            opDefaultImage1.sprite = tennisIcon;
            opDefaultImage2.gameObject.SetActive(false);
        }
        else if (Generation.instance.tactics[index].defaultOpponent.x == 0 && Generation.instance.tactics[index].defaultOpponent.y != 0)
        {
            opDefaultType1.gameObject.SetActive(true);
            opDefaultValue1.gameObject.SetActive(true);
            opDefaultType1.text = "ENERGY";
            opDefaultValue1.text = (Generation.instance.tactics[index].defaultOpponent.y > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].defaultOpponent.y).ToString("0.0");
            opDefaultImage1.gameObject.SetActive(true);
            opDefaultImage1.sprite = energyIcon;
            opDefaultImage2.gameObject.SetActive(false);
        }
        else if (Generation.instance.tactics[index].defaultOpponent.x != 0 && Generation.instance.tactics[index].defaultOpponent.y != 0)
        {
            opDefaultType1.gameObject.SetActive(true);
            opDefaultType2.gameObject.SetActive(true);
            opDefaultValue1.gameObject.SetActive(true);
            opDefaultValue2.gameObject.SetActive(true);
            opDefaultType1.text = "RATING";
            opDefaultType2.text = "ENERGY";
            opDefaultValue1.text = (Generation.instance.tactics[index].defaultOpponent.x > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].defaultOpponent.x*0.1f).ToString("0.0");
            opDefaultValue2.text = (Generation.instance.tactics[index].defaultOpponent.y > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].defaultOpponent.y).ToString("0.0");
            opDefaultImage1.gameObject.SetActive(true);
            opDefaultImage2.gameObject.SetActive(true);
            opDefaultImage1.sprite = tennisIcon;
            opDefaultImage2.sprite = energyIcon;
        }
        else
        {
            // Both stats zero: only the images are hidden again, and the text slots stay hidden
            // from the earlier reset.
            opDefaultImage1.gameObject.SetActive(false);
            opDefaultImage2.gameObject.SetActive(false);
        }

        //Favourite
        if(Generation.instance.tactics[index].favorableOpponent.x != 0 && Generation.instance.tactics[index].favorableOpponent.y == 0)
        {
            // Opponent favorable effect, following the same if/else pattern as the opponent
            // default block.
            opFavorableType1.gameObject.SetActive(true);
            opFavorableValue1.gameObject.SetActive(true);
            opFavorableType1.text = "TENNIS LEVEL";
            opFavorableValue1.text = (Generation.instance.tactics[index].favorableOpponent.x > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].favorableOpponent.x *0.1f).ToString("0.0");
            opFavorableImage1.gameObject.SetActive(true);
            opFavorableImage1.sprite = tennisIcon;
            opFavorableImage2.gameObject.SetActive(false);
        }
        else if (Generation.instance.tactics[index].favorableOpponent.x == 0 && Generation.instance.tactics[index].favorableOpponent.y != 0)
        {
            opFavorableType1.gameObject.SetActive(true);
            opFavorableValue1.gameObject.SetActive(true);
            opFavorableType1.text = "ENERGY";
            opFavorableValue1.text = (Generation.instance.tactics[index].favorableOpponent.y > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].favorableOpponent.y).ToString("0.0");
            opFavorableImage1.gameObject.SetActive(true);
            opFavorableImage1.sprite = energyIcon;
            opFavorableImage2.gameObject.SetActive(false);
        }
        else if (Generation.instance.tactics[index].favorableOpponent.x != 0 && Generation.instance.tactics[index].favorableOpponent.y != 0)
        {
            opFavorableType1.gameObject.SetActive(true);
            opFavorableType2.gameObject.SetActive(true);
            opFavorableValue1.gameObject.SetActive(true);
            opFavorableValue2.gameObject.SetActive(true);
            opFavorableType1.text = "TENNIS LEVEL";
            opFavorableType2.text = "ENERGY";
            opFavorableValue1.text = (Generation.instance.tactics[index].favorableOpponent.x > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].favorableOpponent.x*0.1f).ToString("0.0");
            opFavorableValue2.text = (Generation.instance.tactics[index].favorableOpponent.y > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].favorableOpponent.y).ToString("0.0");
            opFavorableImage1.gameObject.SetActive(true);
            opFavorableImage2.gameObject.SetActive(true);
            opFavorableImage1.sprite = tennisIcon;
            opFavorableImage2.sprite = energyIcon;
        }
        else
        {
            opFavorableImage1.gameObject.SetActive(false);
            opFavorableImage2.gameObject.SetActive(false);
        }

        //Unfavourite
        if (Generation.instance.tactics[index].unfavorableOpponent.x != 0 && Generation.instance.tactics[index].unfavorableOpponent.y == 0)
        {
            // Opponent unfavorable effect, again using the same three x/y cases and hiding both
            // images when x and y are zero.
            opUnFavorableType1.gameObject.SetActive(true);
            opUnFavorableValue1.gameObject.SetActive(true);
            opUnFavorableType1.text = "RATING";
            opUnFavorableValue1.text = (Generation.instance.tactics[index].unfavorableOpponent.x > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].unfavorableOpponent.x * 0.1f).ToString("0.0");
            opUnfavorableImage1.gameObject.SetActive(true);
            opUnfavorableImage1.sprite = tennisIcon;
            opUnfavorableImage2.gameObject.SetActive(false);
        }
        else if (Generation.instance.tactics[index].unfavorableOpponent.x == 0 && Generation.instance.tactics[index].unfavorableOpponent.y != 0)
        {
            opUnFavorableType1.gameObject.SetActive(true);
            opUnFavorableValue1.gameObject.SetActive(true);
            opUnFavorableType1.text = "ENERGY";
            opUnFavorableValue1.text = (Generation.instance.tactics[index].unfavorableOpponent.y > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].unfavorableOpponent.y).ToString("0.0");
            opUnfavorableImage1.gameObject.SetActive(true);
            opUnfavorableImage1.sprite = energyIcon;
            opUnfavorableImage2.gameObject.SetActive(false);
        }
        else if (Generation.instance.tactics[index].unfavorableOpponent.x != 0 && Generation.instance.tactics[index].unfavorableOpponent.y != 0)
        {
            opUnFavorableType1.gameObject.SetActive(true);
            opUnFavorableType2.gameObject.SetActive(true);
            opUnFavorableValue1.gameObject.SetActive(true);
            opUnFavorableValue2.gameObject.SetActive(true);
            opUnFavorableType1.text = "TENNIS LEVEL";
            opUnFavorableType2.text = "ENERGY";
            opUnFavorableValue1.text = (Generation.instance.tactics[index].unfavorableOpponent.x > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].unfavorableOpponent.x*0.1f).ToString("0.0");
            opUnFavorableValue2.text = (Generation.instance.tactics[index].unfavorableOpponent.y > 0 ? "+" : "") + ((float)Generation.instance.tactics[index].unfavorableOpponent.y).ToString("0.0");
            opUnfavorableImage1.gameObject.SetActive(true);
            opUnfavorableImage2.gameObject.SetActive(true);
            opUnfavorableImage1.sprite = tennisIcon;
            opUnfavorableImage2.sprite = energyIcon;
        }
        else
        {
            opUnfavorableImage1.gameObject.SetActive(false);
            opUnfavorableImage2.gameObject.SetActive(false);
        }

        // A default duration of 0 hides both duration texts; any other value is shown as that
        // count followed by " POINTS".
        if (Generation.instance.tactics[index].defaultDuration != 0)
        {
            durationDefaultTxt.gameObject.SetActive(true);
            durationDefaultValueTxt.gameObject.SetActive(true);
            durationDefaultTxt.text = "Time effect:";
            durationDefaultValueTxt.text = Generation.instance.tactics[index].defaultDuration.ToString()+" POINTS";
        }
        else
        {
            durationDefaultTxt.gameObject.SetActive(false);
            durationDefaultValueTxt.gameObject.SetActive(false);
        }
        // Visibility here depends on the context rather than the duration, so a set context with
        // favorableDuration 0 still shows "0 POINTS".
        if (Generation.instance.tactics[index].favorableContext != Context.None)
        {
            durationFavorableTxt.gameObject.SetActive(true);
            durationFavorableValueTxt.gameObject.SetActive(true);
            durationFavorableTxt.text = "Time effect:";
            durationFavorableValueTxt.text = Generation.instance.tactics[index].favorableDuration.ToString()+ " POINTS";
        }
        else
        {
            durationFavorableTxt.gameObject.SetActive(false);
            durationFavorableValueTxt.gameObject.SetActive(false);
        }
        // Same rule as the favorable row: shown whenever unfavorateContext is not Context.None,
        // and labelled "DURATION".
        if (Generation.instance.tactics[index].unfavorateContext != Context.None)
        {
            durationUnfavorableTxt.gameObject.SetActive(true);
            durationUnfavorableValueTxt.gameObject.SetActive(true);
            durationUnfavorableTxt.text = "DURATION";
            durationUnfavorableValueTxt.text = Generation.instance.tactics[index].unfavorableDuration.ToString()+" POINTS";
        }
        else
        {
            durationUnfavorableTxt.gameObject.SetActive(false);
            durationUnfavorableValueTxt.gameObject.SetActive(false);
        }
        
        // All three training markers are hidden first so exactly one layout stays visible after
        // the branch.
        train21.gameObject.SetActive(false);
        train22.gameObject.SetActive(false);
        train11.gameObject.SetActive(false);
        if (Generation.instance.tactics[index].requireTrain2!=TrainType.None)
        {
            train21.gameObject.SetActive(true);
            train22.gameObject.SetActive(true);
        }
        else
        {
            train11.gameObject.SetActive(true);
        }

        // Each card needs its index set before GetAvatar so that it draws the right tactic.
        theCard.index = index;
        theCard.GetAvatar();

        meMoreBonus.index = index;
        meMoreBonus.GetAvatar();
        // The counter card is looked up by counter tactic name at this tactic's own level; if no
        // match exists FindCard's fallback index is used.
        counterCard.index = FindCard(Generation.instance.tactics[index].nameCoutnerTactic, Generation.instance.tactics[index].level);
        counterCard.GetAvatar();
        // Must follow the counterCard.index assignment, because the colour group is taken from the
        // counter card's index.
        specialContextTxt.text =GameManager.instance.ColorText("red","+100% Effect")+ " if opponent use any "+ ColorOfTactic(counterCard.index)+" card";
        // The requirement block is child 2 of level view 0. Its children 0 and 1 hold the
        // two-training layout and child 2 the single-training layout. Each entry has a name Text
        // at child 0, a level Text at child 1, an icon Image at child 2, a check mark Image at
        // child 3 and a background Image on itself.
        GameObject specialContext = transform.GetChild(0).GetChild(2).gameObject;
        // With no second training, only the single-entry layout at child 2 is shown.
        if (Generation.instance.tactics[index].requireTrain2 == TrainType.None)
        {
            
            
            specialContext.transform.GetChild(0).gameObject.SetActive(false);
            specialContext.transform.GetChild(1).gameObject.SetActive(false);
            specialContext.transform.GetChild(2).gameObject.SetActive(true);
            // The training enum name is shown as is, without FormatContextString.
            specialContext.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = Generation.instance.tactics[index].requireTrain1.ToString();
            specialContext.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = "LEVEL " + Generation.instance.tactics[index].required1TrainLevel.ToString();
            // The requirement counts as met only when the practised level is strictly greater than
            // the required one: with required level 3, a practised level of 3 shows not OK and 4
            // shows OK. The training enum's integer value indexes levelPractise, so it must lie
            // within that array.
            if(GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[index].requireTrain1]>Generation.instance.tactics[index].required1TrainLevel)
            {//Ok
                specialContext.transform.GetChild(2).GetComponent<Image>().sprite = EventController.instance.okBg;
                specialContext.transform.GetChild(2).GetChild(3).GetComponent<Image>().sprite = EventController.instance.okCheckMark;

            }else
            {//NOT OK
                specialContext.transform.GetChild(2).GetComponent<Image>().sprite = EventController.instance.notOkBg;
                specialContext.transform.GetChild(2).GetChild(3).GetComponent<Image>().sprite = EventController.instance.notOKCheckMark;
            }

            // spriteTrain is indexed by the same enum integer, so its order must follow the
            // TrainType values.
            specialContext.transform.GetChild(2).GetChild(2).GetComponent<Image>().sprite = Generation.instance.spriteTrain[(int)Generation.instance.tactics[index].requireTrain1];

        }
        else
        {
            

            // Two trainings: entries 0 and 1 are shown, the single-entry layout is hidden, and
            // each entry is checked against its own required level.
            specialContext.transform.GetChild(0).gameObject.SetActive(true);
            specialContext.transform.GetChild(1).gameObject.SetActive(true);
            specialContext.transform.GetChild(2).gameObject.SetActive(false);
            specialContext.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = Generation.instance.tactics[index].requireTrain1.ToString();
            specialContext.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "LEVEL " + Generation.instance.tactics[index].required1TrainLevel.ToString();
            specialContext.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = Generation.instance.tactics[index].requireTrain2.ToString();
            specialContext.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = "LEVEL " + Generation.instance.tactics[index].required2TrainLevel.ToString();
            // First training check, using the same strict greater-than rule as the single-training
            // case.
            if (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[index].requireTrain1] > Generation.instance.tactics[index].required1TrainLevel)
            {//OK
                specialContext.transform.GetChild(0).GetComponent<Image>().sprite = EventController.instance.okBg;
                specialContext.transform.GetChild(0).GetChild(3).GetComponent<Image>().sprite = EventController.instance.okCheckMark;
            }
            else
            {
                specialContext.transform.GetChild(0).GetComponent<Image>().sprite = EventController.instance.notOkBg;
                specialContext.transform.GetChild(0).GetChild(3).GetComponent<Image>().sprite = EventController.instance.notOKCheckMark;

            }

            // The second training is checked on its own, so one entry can show OK while the other
            // shows not OK.
            if (GameManager.instance.gameData.levelPractise[(int)Generation.instance.tactics[index].requireTrain2] > Generation.instance.tactics[index].required2TrainLevel)
            {
                specialContext.transform.GetChild(1).GetComponent<Image>().sprite = EventController.instance.okBg;
                specialContext.transform.GetChild(1).GetChild(3).GetComponent<Image>().sprite = EventController.instance.okCheckMark;
            }
            else
            {
                specialContext.transform.GetChild(1).GetComponent<Image>().sprite = EventController.instance.notOkBg;
                specialContext.transform.GetChild(1).GetChild(3).GetComponent<Image>().sprite = EventController.instance.notOKCheckMark;
            }

            // Both icons come from spriteTrain, indexed by each training's enum integer.
            specialContext.transform.GetChild(0).GetChild(2).GetComponent<Image>().sprite = Generation.instance.spriteTrain[(int)Generation.instance.tactics[index].requireTrain1];
            specialContext.transform.GetChild(1).GetChild(2).GetComponent<Image>().sprite = Generation.instance.spriteTrain[(int)Generation.instance.tactics[index].requireTrain2];
        }
    }
    /// <summary>
    /// Returns the index of the tactic whose name and level both match. If nothing matches, it
    /// returns 0, which makes the caller show tactic 0.
    /// </summary>
    public int FindCard(TacticName name, Star level)
    {
        // Linear scan in array order; if several tactics share the name and level, the first one
        // found is returned.
        for (int i = 0; i < Generation.instance.tactics.Length; i++)
        {
            // Both the name and the level must match, so the same tactic name at another level is
            // skipped.
            if (Generation.instance.tactics[i].nameTactic == name && Generation.instance.tactics[i].level == level)
            {
                return i;
            }
         
        }
        return 0;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
