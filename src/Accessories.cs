/*
 * Drives one accessory button in either the personal or the club facilities screen. Start first
 * lights the level markers under child 2 from the saved level for this accessory's type. Once per
 * instance it then rewrites the per-level material costs so that each level costs three times the
 * one before, and ten times more again in the club. Press stores this object in EventController,
 * calls UpgradeAccessoryClick for the type and fills and opens the upgrade panel.
 * UpdateAfterComplete repeats only the UpgradeAccessoryClick step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Accessories : MonoBehaviour
{
    public TypeAccessory type;
    public string description;
    /// <summary>
    /// Per-level upgrade data. Start rewrites it in place, so the costs set in the inspector are
    /// only starting values.
    /// </summary>
    public InfoAccessory[] accessoryLvl;
    /// <summary>
    /// Picks which saved level array UpdateAccessory reads and which panel Press fills. It also
    /// applies the tenfold cost multiplier in Start.
    /// </summary>
    public bool inClub;

    /// <summary>
    /// Refreshes the upgrade data for the current type without reopening the panel or changing
    /// refAccessoryClick.
    /// </summary>
    public void UpdateAfterComplete()
    {
        EventController.instance.UpgradeAccessoryClick(type);
    }
    /// <summary>
    /// refAccessoryClick is set before UpgradeAccessoryClick runs, so that call can work with this
    /// button.
    /// </summary>
    public void Press()
    {
        EventController.instance.refAccessoryClick = this;
        EventController.instance.UpgradeAccessoryClick(type);
        EventController.instance.accessoriesUpgradePanel.gameObject.SetActive(true);

        // Club buttons copy their label (child 0) and icon (child 1) into the second panel and
        // return early, so the personal panel's title is not touched.
        if (inClub)
        {
            EventController2.instance.accessoriesUpgradePanel2.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = transform.GetChild(0).GetComponent<Text>().text;
            EventController2.instance.accessoriesUpgradePanel2.transform.GetChild(1).GetComponent<Image>().sprite = transform.GetChild(1).GetComponent<Image>().sprite;
            EventController2.instance.accessoriesUpgradePanel2.gameObject.SetActive(true);
            EventController2.instance.UpdateNowBonusClubStadium();
            return;
        }
        EventController.instance.accessoriesUpgradePanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = transform.GetChild(0).GetComponent<Text>().text;
        EventController2.instance.UpdateNowBonusPersonalStadium();
        EventController.instance.accessoriesUpgradePanel.gameObject.SetActive(true);
    }
    /// <summary>
    /// Guards the cost rewrite in Start. Without it, a second Start call would multiply the costs
    /// and shift the material types again.
    /// </summary>
    public bool didUp;

    /// <summary>
    /// The markers are refreshed before the didUp check, so they update on every call even after
    /// the costs have been scaled.
    /// </summary>
    public void Start()
    {
        UpdateAccessory();
        if(didUp)
        return;
        didUp = true;
        for (int i = 0; i < accessoryLvl.Length; i++)
        {
            if (i > 0)
            {
                // Each level reads the previous level after it has already been scaled, so the
                // growth compounds. For example, a base of 5 becomes 5, 15, 45, and the inspector
                // amounts above level 0 are overwritten.
                accessoryLvl[i].amountMaterial1 = accessoryLvl[i - 1].amountMaterial1 * 3;
                accessoryLvl[i].amountMaterial2 = accessoryLvl[i - 1].amountMaterial2 * 3;
            }
            // Every level's two material type values drop by one, each on the first Start only.
            accessoryLvl[i].materialType1--;
            accessoryLvl[i].materialType2--;
        }
        // This runs after the threefold pass. The example 5, 15, 45 becomes 50, 150, 450 for a
        // club button.
        if (inClub)
        {
            for (int i = 0; i < accessoryLvl.Length; i++)
            {
                accessoryLvl[i].amountMaterial1 = accessoryLvl[i].amountMaterial1 * 10;
                accessoryLvl[i].amountMaterial2 = accessoryLvl[i].amountMaterial2 * 10;
            }
        }
    }

    /// <summary>
    /// Child 2 holds one marker per level. Marker i counts from 1 and has its first child shown
    /// only while i is no greater than the saved level for this type.
    /// </summary>
    public void UpdateAccessory()
    {
        for (int i = 1; i <= transform.GetChild(2).childCount; i++)
        {
            transform.GetChild(2).GetChild(i - 1).GetChild(0).gameObject.SetActive(false);

            if (!inClub)
            {
                // With a saved level of 3 and five markers, markers 1 to 3 are lit and 4 and 5 are
                // hidden. A level of 0 lights none.
                if (i <= GameManager.instance.gameData.falcilitiesLevel[(int)type])
                {
                    transform.GetChild(2).GetChild(i - 1).GetChild(0).gameObject.SetActive(true);
                }
            }
            else
            {
                if (i <= GameManager.instance.gameData.club.Ls[(int)type])
                {
                    transform.GetChild(2).GetChild(i - 1).GetChild(0).gameObject.SetActive(true);
                }
            }
        }
        // Sponsored rewards are refreshed after every marker update.
        EventController2.instance.UpdateRewardsSponsored();


    }
}

/// <summary>
/// Costs, material kinds and bonus fields for one accessory level.
/// </summary>
[System.Serializable]
public class InfoAccessory
{
    public int materialType1;
    public int amountMaterial1;
    public int materialType2;
    public int amountMaterial2;
    public TypeIncrease typeIncrease;
    public int speed;
    public int cost;
}
