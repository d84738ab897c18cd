/*
 * Drives one practice entry of a training menu: it reads the player's saved level for this
 * practice from GameManager's game data, shows the cost, requirements and rating gain for the next
 * level, and runs a countdown while training. A training run begins in StartTrain, which charges
 * cash and energy, and StartToTrain records the duration and a UTC timestamp. Update then counts
 * down until FinishTraining raises the level and clears the saved flag. Start (also called from
 * OnEnable) and OnDisable save and restore the countdown, so elapsed real time counts across
 * disables and restarts. Pressed copies this entry's state into a shared pop-up panel, which
 * points back through refer and redraws with UpdateTrain2 or UpdateTrain3.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Practise : MonoBehaviour
{
    /// <summary>
    /// Slot of this practice in the per-practice arrays of gameData: levelPractise,
    /// isInTheProcessTraining, remainingTrainingTime and previousLoginTrain.
    /// </summary>
    public int index;
    public string name;
    /// <summary>
    /// Per-level data, read as lvl[level - 1], so saved level 1 uses lvl[0].
    /// </summary>
    public InfoPractise[] lvl;
    public bool[] saw;
    /// <summary>
    /// Data for the current level, cached by the update, resume and finish methods; StartTrain and
    /// ReduceTrainingBygold read whatever was cached last.
    /// </summary>
    public InfoPractise tmp;
    /// <summary>
    /// Remaining training seconds while isTraining is true; Update lowers it every frame.
    /// </summary>
    public double time = 0;
    public bool isTraining;
    /// <summary>
    /// On a pop-up panel copy, the list entry it acts for; Pressed sets it, and StartTrain and
    /// FinishTraining forward the real work to it.
    /// </summary>
    public Practise refer;

    /// <summary>
    /// Fills the level bar: segment i shows its inner image only while level - 1 &gt; i, so saved
    /// level 4 lights segments 0, 1 and 2.
    /// </summary>
    public void UpdateLevelBar()
    {
        transform.GetChild(18).gameObject.SetActive(true);
        for (int i = 0; i < transform.GetChild(18).childCount; i++)
        {
            // Every segment is switched off first, so lit segments left over from a higher level
            // drawn earlier are cleared.
            transform.GetChild(18).GetChild(i).GetChild(0).gameObject.SetActive(false);
            if (GameManager.instance.gameData.levelPractise[index] - 1 > i)
            {
                transform.GetChild(18).GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
        }
    }

    public void UpdateTrain()
    {

        // Level 26 or above counts as maxed out; this branch never indexes lvl, and the label
        // shows 25 as the top level.
        if (GameManager.instance.gameData.levelPractise[index] >= 26)
        {
            transform.GetChild(6).GetChild(0).gameObject.SetActive(false);
            transform.GetChild(6).GetChild(1).gameObject.SetActive(false);
            transform.GetChild(6).GetChild(2).gameObject.SetActive(false);
            transform.GetChild(6).GetChild(3).gameObject.SetActive(true);
            transform.GetChild(6).GetChild(3).GetComponent<Text>().text = "MAX";
            transform.GetChild(2).GetComponent<Text>().text = "LEVEL " + 25;
            transform.GetChild(13).gameObject.SetActive(false);
            transform.GetChild(14).gameObject.SetActive(false);
            transform.GetChild(15).gameObject.SetActive(false);
            transform.GetChild(16).gameObject.SetActive(false);
            transform.GetChild(17).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(false);
            // The rating is shown as MyRating scaled by 0.1 with one decimal, e.g. 425 becomes
            // "42.5".
            transform.GetChild(4).GetComponent<Text>().text = ((GameManager.instance.MyRating()) * 0.1f).ToString("0.0");
            UpdateLevelBar();
        }
        else
        {
            transform.GetChild(6).GetChild(0).gameObject.SetActive(true);
            transform.GetChild(6).GetChild(1).gameObject.SetActive(true);
            transform.GetChild(6).GetChild(2).gameObject.SetActive(true);
            transform.GetChild(6).GetChild(3).gameObject.SetActive(false);
            // Index level - 1: saved level 3 reads lvl[2].
            tmp = lvl[GameManager.instance.gameData.levelPractise[index] - 1];
            // The cost is coloured red through ColorText when the player's cash is below it; the
            // cost itself is not changed.
            transform.GetChild(6).GetChild(0).GetComponent<Text>().text = (tmp.cost <= GameManager.instance.gameData.cash) ? tmp.cost.ToString() : GameManager.instance.ColorText("red", tmp.cost.ToString());
            tmp = lvl[GameManager.instance.gameData.levelPractise[index] - 1];
            transform.GetChild(1).GetComponent<Text>().text = name;
            transform.GetChild(2).GetComponent<Text>().text = "Level " + GameManager.instance.gameData.levelPractise[index];
            var expIncrease = tmp.expIncrease;
            transform.GetChild(4).GetComponent<Text>().text = (GameManager.instance.MyRating() * 0.1f).ToString("0.0");

            // a and b become true when requirement 1 and requirement 2 are met, or when there is
            // none; both must hold before the start controls stay visible.
            bool a = false, b;

            transform.GetChild(17).gameObject.SetActive(true);
            // The gain is shown as expIncrease / 100 with two decimals, e.g. expIncrease 50 gives
            // "+0.50".
            transform.GetChild(17).GetComponent<Text>().text = "+" + (tmp.expIncrease * 0.01f).ToString("0.00");

            // While training, the gold speed-up price takes the place of the rating preview and
            // the level bar.
            if (isTraining)
            {
                transform.GetChild(5).gameObject.SetActive(false);
                transform.GetChild(13).gameObject.SetActive(true);

                transform.GetChild(18).gameObject.SetActive(false);
                transform.GetChild(11).GetChild(3).GetComponent<Text>().text = tmp.goldToReduceTrainingTime.ToString();
                transform.GetChild(11).gameObject.SetActive(true);
                transform.GetChild(12).gameObject.SetActive(true);
                transform.GetChild(12).GetComponent<Text>().text = "Training";
                transform.GetChild(15).gameObject.SetActive(false);
                transform.GetChild(16).gameObject.SetActive(false);
            }
            else
            {
                transform.GetChild(15).gameObject.SetActive(true);
                transform.GetChild(16).gameObject.SetActive(true);

                transform.GetChild(18).gameObject.SetActive(true);
                UpdateLevelBar();
                // The progress fill is reset to zero width while idle; Update only rescales it
                // during training.
                transform.GetChild(3).GetChild(0).localScale = new Vector3(0, 1, 1);
                // Projected rating after this level: (MyRating + expIncrease * 0.1) * 0.1, e.g.
                // 420 and 50 give (420 + 5) * 0.1 = "42.5".
                transform.GetChild(16).GetComponent<Text>().text = (((GameManager.instance.MyRating() + expIncrease * 0.1f) * 0.1f).ToString("0.0"));


                transform.GetChild(12).gameObject.SetActive(true);
                transform.GetChild(12).GetComponent<Text>().text = "Rating";
                transform.GetChild(10).gameObject.SetActive(false);
                transform.GetChild(11).gameObject.SetActive(false);
                transform.GetChild(5).gameObject.SetActive(true);
                transform.GetChild(13).gameObject.SetActive(false);
                transform.GetChild(6).gameObject.SetActive(true);

            }

            //Require 1
            if (tmp.require1 == Trainer.None)
            {
                transform.GetChild(8).gameObject.SetActive(false);
                a = true;
            }
            else
            {
                transform.GetChild(8).gameObject.SetActive(true);
                transform.GetChild(8).GetChild(0).GetComponent<Text>().text = NameTrainer(tmp.require1);
                transform.GetChild(8).GetChild(1).GetComponent<Text>().text = " Level " + tmp.levelrequired1;
                // The sprite is loaded from Resources under the required level's number as its
                // name.
                transform.GetChild(8).GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>(tmp.levelrequired1.ToString());
                // A requirement is met when the saved staff level for that trainer, indexed by the
                // enum value, is at least the required level.
                if (GameManager.instance.gameData.staff[(int)tmp.require1] >= tmp.levelrequired1)
                {
                    transform.GetChild(8).GetChild(3).GetComponent<Image>().sprite = EventController.instance.okCheckMark;
                    transform.GetChild(8).GetComponent<Image>().sprite = EventController.instance.okBg;
                    a = true;
                }
                else
                {
                    transform.GetChild(8).GetChild(3).GetComponent<Image>().sprite = EventController.instance.notOKCheckMark;
                    transform.GetChild(8).GetComponent<Image>().sprite = EventController.instance.notOkBg;
                }
            }
            //Require 2
            b = false;
            if (tmp.require2 == Trainer.None)
            {
                transform.GetChild(9).gameObject.SetActive(false);
                b = true;
            }
            else
            {
                transform.GetChild(9).gameObject.SetActive(true);
                transform.GetChild(9).GetChild(0).GetComponent<Text>().text = NameTrainer(tmp.require2);
                transform.GetChild(9).GetChild(1).GetComponent<Text>().text = " Level " + tmp.levelrequired2;
                transform.GetChild(9).GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>(tmp.levelrequired2.ToString());
                if (GameManager.instance.gameData.staff[(int)tmp.require2] >= tmp.levelrequired2)
                {
                    transform.GetChild(9).GetChild(3).GetComponent<Image>().sprite = EventController.instance.okCheckMark;
                    transform.GetChild(9).GetComponent<Image>().sprite = EventController.instance.okBg;
                    b = true;
                }
                else
                {
                    transform.GetChild(9).GetChild(3).GetComponent<Image>().sprite = EventController.instance.notOKCheckMark;
                    transform.GetChild(9).GetComponent<Image>().sprite = EventController.instance.notOkBg;
                }
            }

            // When both requirements are met, the requirement rows are hidden and child 6 is
            // shown; otherwise child 7 is shown and child 6 is hidden.
            if (a && b)
            {
                transform.GetChild(6).gameObject.SetActive(true);
                transform.GetChild(7).gameObject.SetActive(false);
                transform.GetChild(8).gameObject.SetActive(false);
                transform.GetChild(9).gameObject.SetActive(false);
            }
            else
            {
                transform.GetChild(7).gameObject.SetActive(true);
                transform.GetChild(6).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Finishes the current run at once for tmp.goldToReduceTrainingTime gold, or opens the shop
    /// and changes nothing when the player has too little gold.
    /// </summary>
    public void ReduceTrainingBygold()
    {
        if (tmp.goldToReduceTrainingTime > GameManager.instance.gameData.gold)
        {
            EventController.instance.OpenShop();
            return;
        }
        // Gold is taken and the counters are refreshed before FinishTraining, which raises the
        // level and so changes which lvl entry later reads use.
        GameManager.instance.gameData.gold -= tmp.goldToReduceTrainingTime;
        EventController.instance.UpdateGoldCash();
        FinishTraining();
    }

    /// <summary>
    /// Redraws the pop-up panel opened for a practice that is already training; Pressed first
    /// copies name, index, lvl, isTraining, time and refer into this panel.
    /// </summary>
    public void UpdateTrain2()
    {
        tmp = lvl[GameManager.instance.gameData.levelPractise[index] - 1];
        transform.GetChild(1).GetComponent<Text>().text = name;
        transform.GetChild(2).GetComponent<Text>().text = "Level " + GameManager.instance.gameData.levelPractise[index];

        bool a = false;

        transform.GetChild(17).gameObject.SetActive(false);
        transform.GetChild(30).gameObject.SetActive(false);


        transform.GetChild(16).gameObject.SetActive(true);
        // The speed-up price is written into child 15 here; its visibility is settled by the reset
        // and the requirement check below.
        if (isTraining)
        {
            transform.GetChild(5).gameObject.SetActive(false);
            transform.GetChild(17).gameObject.SetActive(true);

            transform.GetChild(15).gameObject.SetActive(true);

            transform.GetChild(30).gameObject.SetActive(true);
            transform.GetChild(15).gameObject.transform.GetChild(1).GetComponent<Text>().text = tmp.goldToReduceTrainingTime.ToString();
        }

        //Require 1
        if (tmp.require1 == Trainer.None)
        {
            transform.GetChild(8).gameObject.SetActive(false);
            a = true;
        }
        else
        {
            transform.GetChild(8).gameObject.SetActive(true);
            transform.GetChild(8).GetChild(0).GetComponent<Text>().text = NameTrainer(tmp.require1);
            transform.GetChild(8).GetChild(1).GetComponent<Text>().text = " Level " + tmp.levelrequired1;


            // Same rule as in UpdateTrain: the staff level for the trainer must be at least the
            // required level.
            if (GameManager.instance.gameData.staff[(int)tmp.require1] >= tmp.levelrequired1)
            {
                transform.GetChild(8).GetChild(3).GetComponent<Image>().sprite = EventController.instance.okCheckMark;
                transform.GetChild(8).GetComponent<Image>().sprite = EventController.instance.okBg;
                a = true;
            }
            else
            {
                transform.GetChild(8).GetChild(3).GetComponent<Image>().sprite = EventController.instance.notOKCheckMark;
                transform.GetChild(8).GetComponent<Image>().sprite = EventController.instance.notOkBg;
            }
        }
        //Require 2
        bool b = false;
        if (tmp.require2 == Trainer.None)
        {
            transform.GetChild(9).gameObject.SetActive(false);
            b = true;
        }
        else
        {
            transform.GetChild(9).gameObject.SetActive(true);
            transform.GetChild(9).GetChild(0).GetComponent<Text>().text = NameTrainer(tmp.require2);
            transform.GetChild(9).GetChild(1).GetComponent<Text>().text = " Level " + tmp.levelrequired2;
            if (GameManager.instance.gameData.staff[(int)tmp.require2] >= tmp.levelrequired2)
            {
                transform.GetChild(9).GetChild(3).GetComponent<Image>().sprite = EventController.instance.okCheckMark;
                transform.GetChild(9).GetComponent<Image>().sprite = EventController.instance.okBg;
                b = true;
            }
            else
            {
                transform.GetChild(9).GetChild(3).GetComponent<Image>().sprite = EventController.instance.notOKCheckMark;
                transform.GetChild(9).GetComponent<Image>().sprite = EventController.instance.notOkBg;
            }
        }
        // Children 6 and 13 to 17 are switched off here before the final choice, so earlier
        // activations of 15 and 16 last only where the branch below turns them back on.
        transform.GetChild(6).gameObject.SetActive(false);
        transform.GetChild(14).gameObject.SetActive(false);
        transform.GetChild(15).gameObject.SetActive(false);
        transform.GetChild(16).gameObject.SetActive(false);
        transform.GetChild(13).gameObject.SetActive(false);
        transform.GetChild(17).gameObject.SetActive(false);
        // ToFormatTime already applies the stadium's speed reduction, so the panel shows the
        // shortened duration.
        transform.GetChild(18).GetChild(0).GetComponent<Text>().text = ToFormatTime(tmp.trainingTime);
        transform.GetChild(19).GetChild(0).GetComponent<Text>().text = tmp.energyCost.ToString();
        // With a requirement unmet, child 13 is shown in place of the action; otherwise the start
        // cost appears when idle and the speed-up control appears when training.
        if (!(a && b))
        {
            transform.GetChild(6).gameObject.SetActive(false);
            transform.GetChild(13).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(6).gameObject.SetActive(false);
            transform.GetChild(7).gameObject.SetActive(false);
            transform.GetChild(8).gameObject.SetActive(false);
            transform.GetChild(9).gameObject.SetActive(false);

            if (!isTraining)
            {
                transform.GetChild(14).gameObject.SetActive(true);
                transform.GetChild(14).GetChild(1).GetComponent<Text>().text = tmp.cost.ToString();
            }
            else
            {
                transform.GetChild(15).gameObject.SetActive(true);
            }
        }


        // Children 21, 22 and 26 are turned on here; UpdateTrain3 turns the same children off for
        // the other panel layout.
        transform.GetChild(21).gameObject.SetActive(true);
        transform.GetChild(22).gameObject.SetActive(true);
        transform.GetChild(26).gameObject.SetActive(true);

        transform.GetChild(17).gameObject.SetActive(true);
        transform.GetChild(4).GetComponent<Text>().text = (GameManager.instance.MyRating() * 0.1f).ToString("0.0");
        // Unlike UpdateTrain, the gain is cut to an int before it is added: expIncrease 55 adds 5,
        // not 5.5.
        transform.GetChild(23).GetComponent<Text>().text = (((GameManager.instance.MyRating() + (int)(tmp.expIncrease * 0.1f)) * 0.1f).ToString("0.00"));
        transform.GetChild(24).GetComponent<Text>().text = "+" + (tmp.expIncrease * 0.01f).ToString("0.00");
    }

    /// <summary>
    /// Redraws the pop-up panel used to start a practice that is not yet training, with the same
    /// requirement and cost rules as UpdateTrain2 plus a single-requirement layout.
    /// </summary>
    public void UpdateTrain3()
    {
        tmp = lvl[GameManager.instance.gameData.levelPractise[index] - 1];
        transform.GetChild(1).GetComponent<Text>().text = name;
        transform.GetChild(2).GetComponent<Text>().text = "Level " + GameManager.instance.gameData.levelPractise[index];

        bool a = false;

        transform.GetChild(21).gameObject.SetActive(false);
        transform.GetChild(22).gameObject.SetActive(false);
        transform.GetChild(26).gameObject.SetActive(false);
        transform.GetChild(17).gameObject.SetActive(false);
        transform.GetChild(30).gameObject.SetActive(false);

        if (isTraining)
        {
            transform.GetChild(5).gameObject.SetActive(false);
            transform.GetChild(17).gameObject.SetActive(true);

            transform.GetChild(15).gameObject.SetActive(true);
            transform.GetChild(16).gameObject.SetActive(true);

            transform.GetChild(15).gameObject.transform.GetChild(1).GetComponent<Text>().text = tmp.goldToReduceTrainingTime.ToString();
        }

        //Require 1
        if (tmp.require1 == Trainer.None)
        {
            transform.GetChild(8).gameObject.SetActive(false);
            a = true;
        }
        else
        {
            transform.GetChild(8).gameObject.SetActive(true);
            transform.GetChild(8).GetChild(0).GetComponent<Text>().text = NameTrainer(tmp.require1);
            transform.GetChild(8).GetChild(1).GetComponent<Text>().text = " Level " + tmp.levelrequired1;
            transform.GetChild(8).GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>(tmp.levelrequired1.ToString());
            if (GameManager.instance.gameData.staff[(int)tmp.require1] >= tmp.levelrequired1)
            {
                transform.GetChild(8).GetChild(3).GetComponent<Image>().sprite = EventController.instance.okCheckMark;
                transform.GetChild(8).GetComponent<Image>().sprite = EventController.instance.okBg;
                a = true;
            }
            else
            {
                transform.GetChild(8).GetChild(3).GetComponent<Image>().sprite = EventController.instance.notOKCheckMark;
                transform.GetChild(8).GetComponent<Image>().sprite = EventController.instance.notOkBg;
            }
        }

        // Child 29 is hidden by default and shown only by the single-requirement case below.
        transform.GetChild(29).gameObject.SetActive(false);
        //Require 2
        bool b = false;
        if (tmp.require2 == Trainer.None)
        {
            transform.GetChild(9).gameObject.SetActive(false);
            b = true;

            //slide off
            if (!a)
            {
                transform.GetChild(8).gameObject.SetActive(false);

                transform.GetChild(29).gameObject.SetActive(true);
                // Reading child 8's text after it is deactivated works because inactive objects
                // keep their component values.
                transform.GetChild(29).GetChild(0).GetComponent<Text>().text = transform.GetChild(8).GetChild(0).GetComponent<Text>().text;
                transform.GetChild(29).GetChild(1).GetComponent<Text>().text = transform.GetChild(8).GetChild(1).GetComponent<Text>().text;
                transform.GetChild(29).GetChild(3).GetComponent<Image>().sprite = transform.GetChild(8).GetChild(3).GetComponent<Image>().sprite;
                transform.GetChild(29).GetComponent<Image>().sprite = transform.GetChild(8).GetComponent<Image>().sprite;
            }
        }
        else
        {
            transform.GetChild(9).gameObject.SetActive(true);
            transform.GetChild(9).GetChild(0).GetComponent<Text>().text = NameTrainer(tmp.require2);
            transform.GetChild(9).GetChild(1).GetComponent<Text>().text = " Level " + tmp.levelrequired2;
            transform.GetChild(9).GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>(tmp.levelrequired2.ToString());
            if (GameManager.instance.gameData.staff[(int)tmp.require2] >= tmp.levelrequired2)
            {
                transform.GetChild(9).GetChild(3).GetComponent<Image>().sprite = EventController.instance.okCheckMark;
                transform.GetChild(9).GetComponent<Image>().sprite = EventController.instance.okBg;
                b = true;
            }
            else
            {
                transform.GetChild(9).GetChild(3).GetComponent<Image>().sprite = EventController.instance.notOKCheckMark;
                transform.GetChild(9).GetComponent<Image>().sprite = EventController.instance.notOkBg;
            }
        }
        transform.GetChild(6).gameObject.SetActive(false);
        transform.GetChild(14).gameObject.SetActive(false);
        transform.GetChild(15).gameObject.SetActive(false);
        transform.GetChild(16).gameObject.SetActive(false);
        transform.GetChild(13).gameObject.SetActive(false);
        // The duration shown includes the stadium's speed reduction, as in ToSeconds.
        transform.GetChild(18).GetChild(0).GetComponent<Text>().text = ToFormatTime(tmp.trainingTime);
        transform.GetChild(19).GetChild(0).GetComponent<Text>().text = tmp.energyCost.ToString();
        if (!(a && b))
        {
            transform.GetChild(6).gameObject.SetActive(false);
            transform.GetChild(13).gameObject.SetActive(true);
        }
        else
        {

            transform.GetChild(6).gameObject.SetActive(false);
            transform.GetChild(7).gameObject.SetActive(false);
            transform.GetChild(8).gameObject.SetActive(false);
            transform.GetChild(9).gameObject.SetActive(false);
            if (!isTraining)
            {
                transform.GetChild(14).gameObject.SetActive(true);
                transform.GetChild(14).GetChild(1).GetComponent<Text>().text = tmp.cost.ToString();
            }
            else
            {
                transform.GetChild(15).gameObject.SetActive(true);
                transform.GetChild(16).gameObject.SetActive(true);
            }
        }

        // Children 10 and 11 stay hidden in this layout whatever the training state.
        transform.GetChild(11).gameObject.SetActive(false);
        transform.GetChild(10).gameObject.SetActive(false);

        transform.GetChild(4).GetComponent<Text>().text = (GameManager.instance.MyRating() * 0.1f).ToString("0.0");
        // Same int cut of the gain as in UpdateTrain2: the projected rating rises by whole units
        // only.
        transform.GetChild(23).GetComponent<Text>().text = ((GameManager.instance.MyRating() + (int)(tmp.expIncrease * 0.1f)) * 0.1f).ToString("0.00");
        transform.GetChild(24).GetComponent<Text>().text = "+" + (tmp.expIncrease * 0.01f).ToString("0.00");
    }

    /// <summary>
    /// Writes the flag and the current remaining time into gameData while training;
    /// previousLoginTrain is left as it is, and nothing is written when idle.
    /// </summary>
    public void SaveState()
    {
        if (isTraining)
        {
            GameManager.instance.gameData.isInTheProcessTraining[index] = true;
            GameManager.instance.gameData.remainingTrainingTime[index] = (time);
        }
    }

    public void Check()
    {
    }

    /// <summary>
    /// Handles a tap on this entry. With the popUpTrain option it opens one of two shared panels;
    /// without it, it acts at once: a speed-up when training, a start when idle.
    /// </summary>
    public void Pressed()
    {
        if (GameManager.instance.gameData.popUpTrain)
        {
            // The entry's icon is copied to the start panel before the level check, so it happens
            // even for a maxed practice.
            EventController.instance.practiseToFinishPanelPressed.transform.GetChild(0).GetComponent<Image>().sprite = transform.GetChild(0).GetComponent<Image>().sprite;
            // Maxed practices (level 26 or above) open nothing, and the return also skips the
            // click sound below.
            if (GameManager.instance.gameData.levelPractise[index] >= 26) return;

            // typeTrain records which practice was chosen before the tactic tip is shown.
            EventController.instance.typeTrain = index;
            EventController.instance.ShowTipUnlockTactic();
            if (isTraining)
            {

                EventController.instance.practisePanelPressed.transform.parent.gameObject.SetActive(true);
                EventController.instance.practisePanelPressed.GetComponent<Practise>().name = GetComponent<Practise>().name;
                EventController.instance.practisePanelPressed.GetComponent<Practise>().index = GetComponent<Practise>().index;
                EventController.instance.practisePanelPressed.GetComponent<Practise>().lvl = GetComponent<Practise>().lvl;
                EventController.instance.practisePanelPressed.GetComponent<Practise>().lvl = GetComponent<Practise>().lvl;
                EventController.instance.practisePanelPressed.GetComponent<Practise>().isTraining = GetComponent<Practise>().isTraining;
                
                EventController.instance.practisePanelPressed.GetComponent<Practise>().time = GetComponent<Practise>().time;
                // refer lets the panel's StartTrain and FinishTraining act on this list entry, not
                // on the panel copy.
                EventController.instance.practisePanelPressed.GetComponent<Practise>().refer = GetComponent<Practise>();
                // The panel is refreshed only after all fields are copied, since UpdateTrain2
                // reads index and lvl to find the current level.
                EventController.instance.practisePanelPressed.GetComponent<Practise>().UpdateTrain2();

                if (TutorialController.instance.activing)
                {
                    TutorialController.instance.ActiveFinishPress();
                }
            }
            else
            {
                if (TutorialController.instance.activing)
                {
                    TutorialController.instance.ActiveStartTrain();
                }
                EventController.instance.practiseToFinishPanelPressed.transform.parent.gameObject.SetActive(true);
                EventController.instance.practiseToFinishPanelPressed.GetComponent<Practise>().name = GetComponent<Practise>().name;
                EventController.instance.practiseToFinishPanelPressed.GetComponent<Practise>().index = GetComponent<Practise>().index;
                EventController.instance.practiseToFinishPanelPressed.GetComponent<Practise>().lvl = GetComponent<Practise>().lvl;
                EventController.instance.practiseToFinishPanelPressed.GetComponent<Practise>().lvl = GetComponent<Practise>().lvl;
                EventController.instance.practiseToFinishPanelPressed.GetComponent<Practise>().isTraining = GetComponent<Practise>().isTraining;
                
                EventController.instance.practiseToFinishPanelPressed.GetComponent<Practise>().time = GetComponent<Practise>().time;
                EventController.instance.practiseToFinishPanelPressed.GetComponent<Practise>().refer = GetComponent<Practise>();
                EventController.instance.practiseToFinishPanelPressed.GetComponent<Practise>().UpdateTrain3();
            }
        }
        else
        {
            if (GameManager.instance.gameData.levelPractise[index] >= 26) return;

            EventController.instance.typeTrain = index;
            EventController.instance.ShowTipUnlockTactic();
            if (isTraining)
            {
                ReduceTrainingBygold();
            }
            else
            {
                StartTrain();
            }
        }
        SoundController.instance.PlayPos();
    }

    /// <summary>
    /// Maps each Trainer value to its display name; any value not listed, including None, gives an
    /// empty string.
    /// </summary>
    public string NameTrainer(Trainer t)
    {
        switch (t)
        {
            case Trainer.Coach:
                return "Tennis Coach";

            case Trainer.Doctor:
                return "Doctor";

            case Trainer.Fitness:
                return "Fitness Trainer";

            case Trainer.MassageTherapist:
                return "Massage Therapist";

            case Trainer.Psychologist:
                return "Psychologist";
        }
        return "";
    }

    /// <summary>
    /// Scales an integer by 0.1 and returns it with default float formatting, e.g. 425 gives
    /// "42.5".
    /// </summary>
    public string Format(int S)
    {
        return (S * 0.1f).ToString();
    }

    /// <summary>
    /// Charges for the current level and begins training. It returns early, with nothing charged,
    /// when cash is short (shop) or, only while maxEnergy is 0, when energy is short.
    /// </summary>
    public void StartTrain()
    {
        if (GameManager.instance.gameData.cash < tmp.cost)
        {
            EventController.instance.OpenShop();
            return;
        }

        // Energy is checked and spent only when maxEnergy is 0; any other value skips both.
        if (GameManager.instance.gameData.maxEnergy == 0)
        {
            if (GameManager.instance.gameData.energy < tmp.energyCost)
            {
                EventController.instance.GetMoreEnergy();
                return;
            }
        }

        // All checks happen before any deduction, so a failed check charges neither cash nor
        // energy.
        GameManager.instance.gameData.cash -= tmp.cost;

        if (GameManager.instance.gameData.maxEnergy == 0)
        {
           GameManager.instance.gameData.energy -= tmp.energyCost;
        }

        EventController.instance.UpdateGoldCash();

        if (!GameManager.instance.gameData.popUpTrain)
        {
            // StartToTrain saves the timer first, then time is set to the same shortened duration,
            // e.g. 1h 30m with a 20% reduction gives 5400 * 0.8 = 4320 seconds.
            StartToTrain();
            time = (tmp.trainingTime.d * 24 * 60 * 60 + tmp.trainingTime.h * 60 * 60 + tmp.trainingTime.m * 60 + tmp.trainingTime.s) * (1f - GameManager.instance.gameData.personalStadium.trainingSpeedReduction * 0.01f);
            isTraining = true;
            UpdateTrain();
            // AddTiming is given the current level before it rises and this level's expIncrease
            // for the timing display.
            EventController.instance.AddTiming(TypeFinish.Train, transform.GetChild(0).GetComponent<Image>().sprite, time, index, GameManager.instance.gameData.levelPractise[index], tmp.expIncrease);
        }
        else
        {
            // Pop-up mode: this object is a panel copy, so its parent panel is closed and the
            // timer is started on the entry it stands for.
            transform.parent.gameObject.SetActive(false);
            if (TutorialController.instance.activing)
            {
                // During the tutorial, the first practice under the training panel is started,
                // whatever refer holds, and the tutorial moves on to its finish step.
                EventController.instance.trainingPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Practise>().StartToTrain();
                EventController.instance.trainingPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Practise>().time = (tmp.trainingTime.d * 24 * 60 * 60 + tmp.trainingTime.h * 60 * 60 + tmp.trainingTime.m * 60 + tmp.trainingTime.s) * (1f - GameManager.instance.gameData.personalStadium.trainingSpeedReduction * 0.01f);
                EventController.instance.trainingPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Practise>().isTraining = true;
                EventController.instance.trainingPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Practise>().UpdateTrain();
                TutorialController.instance.DeactiveAll();
                TutorialController.instance.AvtiveFinishNow();
            }
            else
            {
                refer.StartToTrain();
                refer .time = (tmp.trainingTime.d * 24 * 60 * 60 + tmp.trainingTime.h * 60 * 60 + tmp.trainingTime.m * 60 + tmp.trainingTime.s) * (1f - GameManager.instance.gameData.personalStadium.trainingSpeedReduction * 0.01f);
                refer.isTraining = true;
                refer.UpdateTrain();
                EventController.instance.AddTiming(TypeFinish.Train, transform.GetChild(0).GetComponent<Image>().sprite, refer.time, index, GameManager.instance.gameData.levelPractise[index], tmp.expIncrease);
            }
        }


    }

    /// <summary>
    /// Marks this practice as training in gameData and stores the full shortened duration plus the
    /// current UTC time as a file-time tick count; Start later measures elapsed time from that
    /// stamp.
    /// </summary>
    public void StartToTrain()
    {
        // tmp may not be set yet when this runs on an entry that was never drawn, so it is loaded
        // from the current level.
        if (tmp == null)
        {
            tmp=lvl[GameManager.instance.gameData.levelPractise[index] - 1];
        }
        GameManager.instance.gameData.isInTheProcessTraining[index] = true;
        // The full shortened duration is stored as the remaining time from now, so a refresh or a
        // restart before OnDisable resumes the countdown where it is.
        GameManager.instance.gameData.remainingTrainingTime[index] = ((tmp.trainingTime.d * 24 * 60 * 60 + tmp.trainingTime.h * 60 * 60 + tmp.trainingTime.m * 60 + tmp.trainingTime.s)) * (1f - GameManager.instance.gameData.personalStadium.trainingSpeedReduction * 0.01f);
        GameManager.instance.gameData.previousLoginTrain[index] = System.DateTime.UtcNow.ToFileTimeUtc();
    }

    /// <summary>
    /// Resuming on each enable means a re-shown menu recomputes the remaining time from the saved
    /// stamp, not from stale frame counting.
    /// </summary>
    private void OnEnable()
    {
        Start();
    }

    /// <summary>
    /// Restores or settles a saved run, then redraws. Pop-up copies (PRACTISEPRESSED,
    /// PRACTISEPRESSED2, PREVIOUS FORM) and entries under a Tutorial parent skip it, so only real
    /// list entries read or change the save slot.
    /// </summary>
    public void Start()
    {
        if (gameObject.name == "PRACTISEPRESSED" || gameObject.name == "PRACTISEPRESSED2" || gameObject.name == "PREVIOUS FORM")
            return;
        if (transform.parent.parent.name == "Tutorial")
        {
            return;
        }
        // isTraining is cleared first, so it ends up true only when a saved run is still going.
        isTraining = false;
        if (GameManager.instance.gameData.isInTheProcessTraining[index] == true)
        {
            double fullTime = GameManager.instance.gameData.remainingTrainingTime[index];
            // Elapsed seconds since the saved stamp, e.g. 600 saved and 250 elapsed leave time =
            // 350; if elapsed is more than the saved time, the run is finished now.
            double calc = System.DateTime.UtcNow.Subtract(System.DateTime.FromFileTimeUtc(GameManager.instance.gameData.previousLoginTrain[index])).TotalSeconds;
            if (calc > fullTime)
            {
                FinishTraining();
            }
            else
            {
                fullTime -= calc;
                time = fullTime;
                isTraining = true;
                // tmp must be loaded before AddTiming and Update, which read its expIncrease and
                // trainingTime.
                tmp = lvl[GameManager.instance.gameData.levelPractise[index] - 1];
                EventController.instance.AddTiming(TypeFinish.Train, transform.GetChild(0).GetComponent<Image>().sprite, time, index, GameManager.instance.gameData.levelPractise[index], tmp.expIncrease);
            }
        }
        UpdateTrain();
    }

    /// <summary>
    /// Total seconds of a duration (days, hours, minutes, seconds) scaled by 1 minus the stadium's
    /// percentage reduction; 20 means 80% of the time.
    /// </summary>
    public double ToSeconds(FormatTime t)
    {
        return (t.d * 24 * 60 * 60 + t.h * 60 * 60 + t.m * 60 + t.s) * (1f-GameManager.instance.gameData.personalStadium.trainingSpeedReduction*0.01f);
    }

    /// <summary>
    /// While training, lowers the remaining time by frame time, updates the label and the progress
    /// fill, and finishes when time reaches zero.
    /// </summary>
    void Update()
    {
        if (isTraining)
        {
            time -= Time.deltaTime;
            // The pop-up copy named PREVIOUS FORM draws its countdown on different children than a
            // list entry.
            if (transform.name == "PREVIOUS FORM")
            {
                transform.GetChild(22).GetComponent<Text>().text = System.TimeSpan.FromSeconds(time).ToString("mm\\:ss");
                // The fill width is remaining / full duration, shrinking from 1 to 0; both use the
                // same reduction, so the ratio starts at 1.
                transform.GetChild(21).GetChild(0).transform.localScale = new Vector3((float)time / (float)(ToSeconds(tmp.trainingTime)), 1, 1);
            }
            else
            {
                // The label shows the minutes and seconds parts of the remaining TimeSpan.
                transform.GetChild(4).GetComponent<Text>().text = System.TimeSpan.FromSeconds(time).ToString("mm\\:ss");
                transform.GetChild(3).GetChild(0).localScale = new Vector3((float)time / (float)(ToSeconds(tmp.trainingTime)), 1, 1);
            }

            if (time <= 0)
            {
                FinishTraining();
            }
        }
    }

    /// <summary>
    /// Triples every level's cost each time this instance wakes, so costs shown and charged are
    /// three times the serialized values.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < lvl.Length; i++)
        {
            lvl[i].cost *= 3;
        }
    }

    /// <summary>
    /// Completes the current run: it marks it not training, adds the finished level's rating gain,
    /// raises the level, refreshes notices and tactics, and removes this practice's timing icon.
    /// </summary>
    public void FinishTraining()
    {
        if (TutorialController.instance.activing)
        {
            TutorialController.instance.FinishTrainTutorial();
        }
        // A pop-up copy passes completion to the list entry it represents, so the level and save
        // slot change only once.
        if (gameObject.name == "PREVIOUS FORM")
        {
            refer.FinishTraining();
            return;
        }
        isTraining = false;
        EventController.instance.practisePanelPressed.transform.parent.gameObject.SetActive(false);
        EventController.instance.tipToUnlockTactic.gameObject.SetActive(false);
        GameManager.instance.gameData.isInTheProcessTraining[index] = false;
        // tmp is read before the level rises, so the gain added below is that of the level just
        // finished.
        tmp = lvl[GameManager.instance.gameData.levelPractise[index] - 1];
        EventController.instance.AnimateFinish(TypeFinish.Train, index);
        GameManager.instance.gameData.levelPractise [index]++;
        RiseAllMental_Challenges.instance.updateNoticing();
        RiseAllPhysical_Challenges.instance.updateNoticing();
        RiseAllTechnical_Challenges.instance.updateNoticing();
        RiseAllSkills_Challenges.instance.updateNoticing();
        // myTennisLevel grows by expIncrease * 0.1, e.g. 50 adds 5.
        GameManager.instance.gameData.myTennisLevel += (tmp.expIncrease * 0.1f);
        EventController.instance.UpdateUIsMenu();

        if (GameManager.instance.gameData.popUpTrain)
        {
            EventController.instance.UpdatePractiseInfo();
        }
        else
        {
            // Outside pop-up mode, Start redraws this entry; the training flag is already false,
            // so it only calls UpdateTrain.
            Start();
        }
        EventController.instance.CheckForUnlockTactic();
        TacticNoticing.instance.UpdateNoticing();
        EventController3.instance.CheckForMostUnlockableTactic();

        // Child 0 of the icon panel is skipped; icons whose IconTiming index matches this practice
        // are removed.
        for (int i = 1; i < EventController.instance.iconsTimingPanels.transform.childCount; i++)
        {
            if (EventController.instance.iconsTimingPanels.transform.GetChild(i) != null)
            {
                if (EventController.instance.iconsTimingPanels.transform.GetChild(i).GetComponent<IconTiming>().index == index)
                {
                    // DestroyImmediate removes the icon at once, so childCount and the order are
                    // already updated when ResortIconsTiming runs.
                    DestroyImmediate(EventController.instance.iconsTimingPanels.transform.GetChild(i).gameObject);
                    EventController.instance.ResortIconsTiming();
                }
            }
        }
    }

    /// <summary>
    /// Formats the shortened duration with only its largest units: 4320 seconds give "1h 12m ", 90
    /// give "1m 30s", and 45 give "45s".
    /// </summary>
    public string ToFormatTime(FormatTime t)
    {
        System.TimeSpan time = System.TimeSpan.FromSeconds((t.d * 24 * 60 * 60 + t.h * 60 * 60 + t.m * 60 + t.s) * (1f-GameManager.instance.gameData.personalStadium.trainingSpeedReduction*0.01f));
        // The TimeSpan spreads the seconds back into days, hours, minutes and seconds, so 5400
        // seconds become 0d 1h 30m 0s.
        t = new FormatTime(time.Days, time.Hours, time.Minutes, time.Seconds);
        if (t.d > 0)
        {
            return t.d + "d " + t.h + "h " + t.m + "m";
        }
        else if (t.h > 0)
        {
            return t.h + "h " + t.m + "m ";
        }
        else if (t.m > 0)
        {
            return t.m + "m " + ((t.s > 0) ? (t.s + "s") : "");
        }
        else
        {
            return t.s + "s";
        }
    }

    /// <summary>
    /// Saves a running countdown with a fresh UTC stamp and writes the game data, so Start can
    /// deduct the time spent while disabled or closed; tutorial copies skip this.
    /// </summary>
    void OnDisable()
    {
        if (transform.parent.parent.name == "Tutorial")
        {
            return;
        }
        if (isTraining)
        {
            GameManager.instance.gameData.remainingTrainingTime[index] = time;
            GameManager.instance.gameData.isInTheProcessTraining[index] = true;
            GameManager.instance.gameData.previousLoginTrain[index] = System.DateTime.UtcNow.ToFileTimeUtc();
            GameManager.instance.SaveGameData();
        }
    }
}
