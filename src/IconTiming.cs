/*
 * Counts down a timer icon and resolves it when it ends. Each frame it shrinks child 0 vertically
 * by time over totalTime and writes the time left into child 1. A Staff icon is removed as soon as
 * that staff is hired. Any other icon whose time has run out completes one practise level: it
 * stops the training, adds amount tenths to myTennisLevel, refreshes unlocks, challenge notices
 * and menus, then destroys itself and resorts the remaining icons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IconTiming : MonoBehaviour {
    public double time;
    public double totalTime;
    public int index;
    public int level;
    public TypeFinish type;
    public Practise referToPractise;
    public int amount;

    /// <summary>
    /// totalTime must be set before Start, because the countdown begins from it and the bar divides
    /// by it.
    /// </summary>
    public void Start() {
        this.time = this.totalTime;
    }

    public string formatTime(FormatTime t) {
        if (t.d > 0) {
            return t.d + "d " + t.h + "h " + t.m + "m";
        } else if (t.h > 0) {
            return t.h + "h " + t.m + "m ";
        } else if (t.m > 0) {
            return t.m + "m ";
        } else {
            return t.s + "s";
        }
    }

    void Update() {
        this.time -= Time.deltaTime;

        this.transform.GetChild(0).localScale = new Vector3(1f, (float)(this.time / this.totalTime), 1f);
        this.transform.GetChild(1).GetComponent<Text>().text = formatTime(new FormatTime(
            TimeSpan.FromSeconds(this.time).Days,
            TimeSpan.FromSeconds(this.time).Hours,
            TimeSpan.FromSeconds(this.time).Minutes,
            TimeSpan.FromSeconds(this.time).Seconds));
        if (this.type == TypeFinish.Staff) {
            if (GameManager.instance.gameData.isHiredStaff[index] == true) {
                DestroyImmediate(this.gameObject);
                EventController.instance.ResortIconsTiming();
            }
        } else {
            // levelPractise must not already be above level, so an icon for a level already passed
            // does not raise it again. Index 0 to 5, 6 to 11 and 12 and up pick the first, second
            // and third child of the training panel's first child, and the finish animation plays
            // only while that child is inactive.
            if (this.time <= 0 && this != null && GameManager.instance.gameData.levelPractise[this.index] <= this.level) {
                if (this.index < 6) {
                    if (EventController.instance.trainingPanel.transform.GetChild(0).GetChild(0).gameObject.activeInHierarchy == false) {
                        EventController.instance.AnimateFinish(TypeFinish.Train, this.index);
                    }
                } else if (this.index < 12) {
                    if (EventController.instance.trainingPanel.transform.GetChild(0).GetChild(1).gameObject.activeInHierarchy == false) {
                        EventController.instance.AnimateFinish(TypeFinish.Train, this.index);
                    }
                } else if (this.index >= 12) {
                    if (EventController.instance.trainingPanel.transform.GetChild(0).GetChild(2).gameObject.activeInHierarchy == false) {
                        EventController.instance.AnimateFinish(TypeFinish.Train, this.index);
                    }
                }
                GameManager.instance.gameData.isInTheProcessTraining[this.index] = false;
                GameManager.instance.gameData.levelPractise[this.index]++;
                EventController.instance.CheckForUnlockTactic();
                EventController3.instance.CheckForMostUnlockableTactic();

                RiseAllMental_Challenges.instance.updateNoticing.Invoke();
                RiseAllPhysical_Challenges.instance.updateNoticing.Invoke();
                RiseAllTechnical_Challenges.instance.updateNoticing.Invoke();
                RiseAllSkills_Challenges.instance.updateNoticing.Invoke();
                TacticNoticing.instance.UpdateNoticing();
                // Example: amount 5 adds 0.5.
                GameManager.instance.gameData.myTennisLevel += this.amount * 0.1f;
                EventController.instance.UpdatePractiseInfo();
                EventController.instance.UpdateUIsMenu();
                DestroyImmediate(this.gameObject);
                EventController.instance.ResortIconsTiming();
            }
        }
        // Also removes icons whose time ran out without passing the checks above. After a
        // DestroyImmediate earlier in this frame, Unity's overloaded comparison makes this != null
        // false, so an icon is not destroyed twice.
        if (this.time <= 0 && this != null) {
            DestroyImmediate(this.gameObject);
            EventController.instance.ResortIconsTiming();
        }
    }
}
