/*
 * Runs the button handlers for donating materials to a club, previewing and applying personal and
 * club stadium bonus upgrades, switching sound, music and push settings, flying collected cash or
 * gold icons into the main counters, stepping through story pages and filling a country picker.
 * Nearly every value is read from and written straight to GameManager.instance.gameData, with no
 * local copy. The selected upgrade comes from EventController.instance.refAccessoryClick. The
 * preview methods only rewrite label text, and the Add methods only change stored values, so
 * neither refreshes the other. Each FAQ and location panel opens by adding its close handler to
 * GameManager.instance.actions, and that handler removes it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public partial class EventController2 : MonoBehaviour
{
	/// <summary>
	/// Checks the donation against the player's own stock of the chosen type. On a shortfall it
	/// only fills and shows the insufficient panel. Otherwise it moves the amount from the player's
	/// stock into club.As, announces it with a system message and saves the club.
	/// </summary>
	public void Donate () {
        // The player's own stock: craftAmount below 10, materialAmount[typeDonate % 10] from 10 up.
        int owned = typeDonate < 10 ? GameManager.instance.gameData.craftAmount[typeDonate] : GameManager.instance.gameData.materialAmount[typeDonate % 10];
        // An amount equal to the stock passes this test, so the player can donate everything they
        // hold of that type.
        if(amountDonate > owned)
        {
            insuffiientDonate.gameObject.SetActive(true);
            insuffiientDonate.gameObject.SetActive(true);
            // The gold price of the shortfall is (needed - owned) * costPerItem. With 3 owned, 5
            // asked and a cost of 10, the panel shows 20.
            insuffiientDonate.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>().text = ((-owned + amountDonate) * GameManager.instance.costPerItem).ToString();
			// Stores the same price that the label shows, so the field and the text agree.
			tmpAmountGold = ((-owned + amountDonate) * GameManager.instance.costPerItem);
            // Inside the insufficient panel, child 2 is hidden and child 1 is shown, and child 1
            // then gets the item sprite and the count of missing items.
            insuffiientDonate.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(2).gameObject.SetActive(false);
            insuffiientDonate.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).gameObject.SetActive(true);
            // The sprite follows the same split as the stock lookup, so a type of 13 loads the
            // upgrade sprite for index 3.
            insuffiientDonate.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = (typeDonate < 10) ? GameManager.instance.LoadSpriteCraft(typeDonate) : GameManager.instance.LoadSpriteUpgrade(typeDonate % 10);
            insuffiientDonate.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().text = (-owned + amountDonate).ToString();
            // Returning here leaves the stock, the club and the open donate panels as they were.
            return;
        }
        confirmDonatePanel.gameObject.SetActive(false);
        donatePanel.gameObject.SetActive(false);

        // club.As is indexed by the full typeDonate and not by typeDonate % 10. A type of 13
        // therefore lands in As[13] while the stock taken is materialAmount[3].
        GameManager.instance.gameData.club.As[typeDonate] += amountDonate;
		// The deduction uses the same split as the check above, so the stock checked is always the
		// stock that is reduced.
		if(typeDonate < 10)
			GameManager.instance.gameData.craftAmount[typeDonate] -= amountDonate;
		else
			GameManager.instance.gameData.materialAmount[typeDonate % 10] -= amountDonate;

		// Builds one line from the coloured nickname, the coded amount and the formatted enum
		// name. Below 10 the name is also wrapped by CodeMaterial, while from 10 up the
		// UpgradeMaterial name is added as plain text.
		GameManager.instance.SendSystemMessage(GameManager.instance.ColorText(GameManager.instance.codeVersion, GameManager.instance.gameData.myNickName) + " has donated to clan "
		 + GameManager.instance.CodeMaterial(typeDonate, amountDonate) + " " + (typeDonate < 10 ? GameManager.instance.CodeMaterial(typeDonate, EventController.instance.FormatFromEnum(((CraftMaterial)typeDonate).ToString())) :
		EventController.instance.FormatFromEnum (((UpgradeMaterial)(typeDonate % 10)).ToString()) ));
		// Saving comes after both the club total and the player's stock have changed, so the two
		// are stored together.
		GameManager.instance.SaveClub ();
	}

	/// <summary>
	/// Points every entry of both resource lists at type 4 and then calls Start by hand. Unity runs
	/// Start on its own only once per component, so this direct call is what makes an existing
	/// entry set itself up again with the new type.
	/// </summary>
	public void UpdateResourcesClub () {
		foreach(Transform child in contentResources1.transform)
		{
			child.GetComponent <MaterialUpgrade>().type = 4;
			child.GetComponent <MaterialUpgrade>().Start();
		}

		foreach(Transform child in contentResources2.transform)
		{
			child.GetComponent <MaterialUpgrade>().type = 4;
			child.GetComponent <MaterialUpgrade>().Start();
		}
	}

	/// <summary>
	/// Opens the second resources panel, then refreshes both lists so the entries match the current
	/// club data.
	/// </summary>
	public void RecourcesPress2 () {
		clubResources2.gameObject.SetActive (true);
		UpdateResourcesClub ();
	}

	/// <summary>
	/// Without a joined club the labels keep their old text. Text children 3 to 7 of the panel show
	/// B.a to B.e in that order, and the local names are reused from the personal stadium labels.
	/// </summary>
	public void UpdateBosnusClubStadium1 () {
		if(!GameManager.instance.gameData.joinedClubs)
			return;
        Text matchRevenuePersonalStadium = clubStadiumStatPanel1.transform.GetChild(3).GetComponent <Text>();
        Text trainingSpeedPersonalStadium = clubStadiumStatPanel1.transform.GetChild(4).GetComponent <Text>();
        Text sponsorBoostPersonalStadium = clubStadiumStatPanel1.transform.GetChild(5).GetComponent <Text>();
        Text recoveryEnerySpeedPersonalStadium = clubStadiumStatPanel1.transform.GetChild(6).GetComponent <Text>();
        Text drainEnergySpeedPersonalStadium = clubStadiumStatPanel1.transform.GetChild(7).GetComponent <Text>();

        matchRevenuePersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.a + "%";
        trainingSpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.b + "%";
        sponsorBoostPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.c + "%";
        recoveryEnerySpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.d + "%";
        drainEnergySpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.e + "%";
	}

	/// <summary>
	/// Does the same as the panel 1 version but on clubStadiumStatPanel2, which the club upgrade
	/// preview also writes to.
	/// </summary>
	public void UpdateBosnusClubStadium2 () {
		if(!GameManager.instance.gameData.joinedClubs)
			return;
        Text matchRevenuePersonalStadium = clubStadiumStatPanel2.transform.GetChild(3).GetComponent <Text>();
        Text trainingSpeedPersonalStadium = clubStadiumStatPanel2.transform.GetChild(4).GetComponent <Text>();
        Text sponsorBoostPersonalStadium = clubStadiumStatPanel2.transform.GetChild(5).GetComponent <Text>();
        Text recoveryEnerySpeedPersonalStadium = clubStadiumStatPanel2.transform.GetChild(6).GetComponent <Text>();
        Text drainEnergySpeedPersonalStadium = clubStadiumStatPanel2.transform.GetChild(7).GetComponent <Text>();

        matchRevenuePersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.a + "%";
        trainingSpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.b + "%";
        sponsorBoostPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.c + "%";
        recoveryEnerySpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.d + "%";
        drainEnergySpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.e + "%";
	}

	/// <summary>
	/// Writes the five stored personal stadium values into the label fields with no preview part.
	/// The preview below calls this first so that any earlier preview text is cleared.
	/// </summary>
	public void UpdateBonusStadium () {
		matchRevenuePersonalStadium.text = "+ " + GameManager.instance.gameData.personalStadium.matchRevenueBoost.ToString() + "%";
        trainingSpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.personalStadium.trainingSpeedReduction.ToString() + "%";
        sponsorBoostPersonalStadium.text = "+ " + GameManager.instance.gameData.personalStadium.sponsorBoost.ToString() + "%";
        recoveryEnerySpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.personalStadium.recoveryEnergySpeedBoost.ToString() + "%";
        drainEnergySpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.personalStadium.drainEnergySpeedReduction.ToString() + "%";
	}

	/// <summary>
	/// Finds the accessoryLvl entry at the selected accessory's current facility level and adds its
	/// speed to the one stat that matches the entry's typeIncrease. For example, at level 2 with an
	/// entry of Revenue and speed 5, a matchRevenueBoost of 10 becomes 15. There is no level cap
	/// here, so the level must index a valid entry.
	/// </summary>
	public void AddBonusUpgradePersonalStadium () {
        if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]].typeIncrease == TypeIncrease.Revenue)
		{
            int compare = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]].speed;
            GameManager.instance.gameData.personalStadium.matchRevenueBoost += compare;
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]].typeIncrease == TypeIncrease.DrainingEnergy)
		{
            int compare2 = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]].speed;
            GameManager.instance.gameData.personalStadium.drainEnergySpeedReduction += compare2;
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]].typeIncrease == TypeIncrease.Recovery)
		{
            int compare3 = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]].speed;
            GameManager.instance.gameData.personalStadium.recoveryEnergySpeedBoost += compare3;
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]].typeIncrease == TypeIncrease.Sponsor)
		{
            int compare4 = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]].speed;
            GameManager.instance.gameData.personalStadium.sponsorBoost += compare4;
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]].typeIncrease == TypeIncrease.TrainingSpeed)
		{
            int compare5 = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int)EventController.instance.refAccessoryClick.type]].speed;
            GameManager.instance.gameData.personalStadium.trainingSpeedReduction += compare5;
		}
	}

	/// <summary>
	/// Works like the personal version, but indexes accessoryLvl by GameManager.LevelFalcilites().
	/// It maps SponsorClub to B.a, clubBon to B.b, troBon to B.c, legenBon to B.d and Bon to B.e,
	/// matching the child 3 to 7 labels of the club panels.
	/// </summary>
	public void AddBonusUpgradeClubStadium () {
		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].typeIncrease == TypeIncrease.SponsorClub)
		{
            int compare = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].speed;
            GameManager.instance.gameData.club.B.a += compare;
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].typeIncrease == TypeIncrease.clubBon)
		{
            int compare2 = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].speed;
            GameManager.instance.gameData.club.B.b += compare2;
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].typeIncrease == TypeIncrease.troBon)
		{
            int compare3 = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].speed;
            GameManager.instance.gameData.club.B.c += compare3;
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].typeIncrease == TypeIncrease.legenBon)
		{
            int compare4 = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].speed;
            GameManager.instance.gameData.club.B.d += compare4;
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].typeIncrease == TypeIncrease.Bon)
		{
            int compare5 = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].speed;
            GameManager.instance.gameData.club.B.e += compare5;
		}
	}

	/// <summary>
	/// First resets all five labels to their plain values. It then rewrites the one label whose
	/// typeIncrease matches the entry at the current level as current, arrow, current plus
	/// increment, and the increment on a new line.
	/// </summary>
	public void UpdateNowBonusPersonalStadium () {
		UpdateBonusStadium ();

		// At level 5 or above the plain labels stay and accessoryLvl is not indexed at all.
		if(GameManager.instance.gameData.falcilitiesLevel[(int) EventController.instance.refAccessoryClick.type] >= 5)
			return;

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int) EventController.instance.refAccessoryClick.type]].typeIncrease == TypeIncrease.Revenue)
		{
			int plusValue = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int) EventController.instance.refAccessoryClick.type]].speed;
			// With a boost of 10 and a speed of 5 this gives "+ 10% => +15%" and then "( + 5% )"
			// on the next line. The string added to the sum makes the ToString call a no-op.
			matchRevenuePersonalStadium.text = "+ " + GameManager.instance.gameData.personalStadium.matchRevenueBoost.ToString() + "% => +" + ((GameManager.instance.gameData.personalStadium.matchRevenueBoost + plusValue) + "%") .ToString() + "\n( + " + plusValue.ToString() + "% )";
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int) EventController.instance.refAccessoryClick.type]].typeIncrease == TypeIncrease.DrainingEnergy)
		{
			int plusValue = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int) EventController.instance.refAccessoryClick.type]].speed;
			drainEnergySpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.personalStadium.drainEnergySpeedReduction.ToString() + "% => +" + ((GameManager.instance.gameData.personalStadium.drainEnergySpeedReduction + plusValue) + "%") .ToString() + "\n( + " + plusValue.ToString() + "% )";
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int) EventController.instance.refAccessoryClick.type]].typeIncrease == TypeIncrease.Recovery)
		{
			int plusValue = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int) EventController.instance.refAccessoryClick.type]].speed;
			recoveryEnerySpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.personalStadium.recoveryEnergySpeedBoost.ToString() + "% => +" + ((GameManager.instance.gameData.personalStadium.recoveryEnergySpeedBoost + plusValue) + "%") .ToString() + "\n( + " + plusValue.ToString() + "% )";
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int) EventController.instance.refAccessoryClick.type]].typeIncrease == TypeIncrease.Sponsor)
		{
			int plusValue = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int) EventController.instance.refAccessoryClick.type]].speed;
			sponsorBoostPersonalStadium.text = "+ " + GameManager.instance.gameData.personalStadium.sponsorBoost.ToString() + "% => +" + ((GameManager.instance.gameData.personalStadium.sponsorBoost + plusValue) + "%") .ToString() + "\n( + " + plusValue.ToString() + "% )";
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int) EventController.instance.refAccessoryClick.type]].typeIncrease == TypeIncrease.TrainingSpeed)
		{
			int plusValue = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.gameData.falcilitiesLevel[(int) EventController.instance.refAccessoryClick.type]].speed;
			trainingSpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.personalStadium.trainingSpeedReduction.ToString() + "% => +" + ((GameManager.instance.gameData.personalStadium.trainingSpeedReduction + plusValue) + "%").ToString() + "\n( + " + plusValue.ToString() + "% )";
		}
	}

	/// <summary>
	/// Gives the club preview on panel 2. Unlike the personal preview, it has no level cap before
	/// accessoryLvl is indexed by LevelFalcilites().
	/// </summary>
	public void UpdateNowBonusClubStadium () {
		UpdateBosnusClubStadium2 ();

        // Fetches the same five labels of panel 2 by child index and writes their plain values.
        // This happens whatever the joinedClubs check in the call above decided, so the preview
        // below always starts from plain text.
        Text matchRevenuePersonalStadium = clubStadiumStatPanel2.transform.GetChild(3).GetComponent <Text>();
        Text trainingSpeedPersonalStadium = clubStadiumStatPanel2.transform.GetChild(4).GetComponent <Text>();
        Text sponsorBoostPersonalStadium = clubStadiumStatPanel2.transform.GetChild(5).GetComponent <Text>();
        Text recoveryEnerySpeedPersonalStadium = clubStadiumStatPanel2.transform.GetChild(6).GetComponent <Text>();
        Text drainEnergySpeedPersonalStadium = clubStadiumStatPanel2.transform.GetChild(7).GetComponent <Text>();

        matchRevenuePersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.a + "%";
        trainingSpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.b + "%";
        sponsorBoostPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.c + "%";
        recoveryEnerySpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.d + "%";
        drainEnergySpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.e + "%";

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].typeIncrease == TypeIncrease.SponsorClub)
		{
			int plusValue = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].speed;
			// With B.a at 4 and a speed of 2 the label reads "+ 4% => +6%" followed by "( + 2% )".
			matchRevenuePersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.a + "% => +" + ((GameManager.instance.gameData.club.B.a + plusValue) + "%") .ToString() + "\n( + " + plusValue.ToString() + "% )";
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].typeIncrease == TypeIncrease.clubBon)
		{
			int plusValue = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].speed;
			trainingSpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.b + "% => +" + ((GameManager.instance.gameData.club.B.b + plusValue) + "%") .ToString() + "\n( + " + plusValue.ToString() + "% )";
		}

		// troBon goes with the child 5 text and field c, legenBon with child 6 and field d, as
		// AddBonusUpgradeClubStadium adds them.
		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].typeIncrease == TypeIncrease.troBon)
		{
			int plusValue = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].speed;
			sponsorBoostPersonalStadium.text = "+ " +GameManager.instance.gameData.club.B.c + "% => +" + ((GameManager.instance.gameData.club.B.c + plusValue) + "%") .ToString() + "\n( + " + plusValue.ToString() + "% )";
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].typeIncrease == TypeIncrease.legenBon)
		{
			int plusValue = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].speed;
			recoveryEnerySpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.d + "% => +" + ((GameManager.instance.gameData.club.B.d + plusValue) + "%") .ToString() + "\n( + " + plusValue.ToString() + "% )";
		}

		if(EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].typeIncrease == TypeIncrease.Bon)
		{
			int plusValue = EventController.instance.refAccessoryClick.accessoryLvl[GameManager.instance.LevelFalcilites()].speed;
			drainEnergySpeedPersonalStadium.text = "+ " + GameManager.instance.gameData.club.B.e + "% => +" + ((GameManager.instance.gameData.club.B.e + plusValue) + "%").ToString() + "\n( + " + plusValue.ToString() + "% )";
		}
	}

	public void LeaveClubPress () {
		leaveClub.gameObject.SetActive (true);
	}

	/// <summary>
	/// Adds the close handler at the end of actions, and DeactiveFAQProtour removes that entry when
	/// it runs.
	/// </summary>
	public void FaqProTourPress () {
		faqProTourPanel.gameObject.SetActive (true);
		GameManager.instance.actions.AddLast(DeactiveFAQProtour);
	}

	public void DeactiveFAQProtour () {
		faqProTourPanel.gameObject.SetActive (false);
		GameManager.instance.actions.Remove(DeactiveFAQProtour);
	}

	/// <summary>
	/// Uses the same open and close pairing as the Pro Tour FAQ, here with DeactiveFAQarena.
	/// </summary>
	public void FaqArenaPress () {
		faqArena.gameObject.SetActive (true);
		GameManager.instance.actions.AddLast(DeactiveFAQarena);
	}

	public void DeactiveFAQarena () {
		faqArena.gameObject.SetActive (false);
		GameManager.instance.actions.Remove(DeactiveFAQarena);
	}

	/// <summary>
	/// Swaps the multiplayer buttons for the ranked 1v1 panel. While a tutorial is running, it also
	/// tells the tutorial that this step was reached.
	/// </summary>
	public void Ranked1vs1PanelPress () {
		multiplayer1vs1.gameObject.SetActive (true);

		buttonsMultiplayerPanel.gameObject.SetActive (false);

		if(TutorialController.instance.activing)
			TutorialController.instance.FirstEvent1vs1Press ();
	}

	/// <summary>
	/// The coroutine is started on this component, so its lifetime follows this object rather than
	/// GameManager.
	/// </summary>
	public void ClaimVip () {
		StartCoroutine(GameManager.instance.CollectVipGoldCR ());
	}

	/// <summary>
	/// Each switch flips the stored flag first and then redraws from it, so the icons always show
	/// the saved state.
	/// </summary>
	public void SwitchSFX () {
		GameManager.instance.gameData.sfx = !GameManager.instance.gameData.sfx;
		UpdateSFX ();
	}

	public void SwitchMusic () {
		GameManager.instance.gameData.music = !GameManager.instance.gameData.music;
		UpdateMusic ();
	}

	public void SwitchPushnotification () {
		GameManager.instance.gameData.pushnotification = !GameManager.instance.gameData.pushnotification;
		UpdatePushnotification ();
	}

	/// <summary>
	/// Exactly one of the on and off icons is active after this call, chosen from the stored flag.
	/// </summary>
	public void UpdatePushnotification () {
		if(GameManager.instance.gameData.pushnotification)
		{
			onPushnotification.gameObject.SetActive (true);
			offPushnotification.gameObject.SetActive (false);
		}
		else
		{
			onPushnotification.gameObject.SetActive (false);
			offPushnotification.gameObject.SetActive (true);
		}
	}

	public void UpdateSFX () {
		if(GameManager.instance.gameData.sfx)
		{
			onSFX.gameObject.SetActive (true);
			offSFX.gameObject.SetActive (false);
		}
		else
		{
			onSFX.gameObject.SetActive (false);
			offSFX.gameObject.SetActive (true);
		}
		// The sound system is restarted after the icons are set, in both the on and the off case.
		SoundController.instance.StartSoundSystem ();
	}

	public void UpdateMusic () {
		if(GameManager.instance.gameData.music)
		{
			onMusic.gameObject.SetActive (true);
			offMusic.gameObject.SetActive (false);
		}
		else
		{
			onMusic.gameObject.SetActive (false);
			offMusic.gameObject.SetActive (true);
		}
		SoundController.instance.StartSoundSystem ();
	}

	/// <summary>
	/// Flies a coin icon from a collect icon to the main cash or gold icon, then credits a tenth of
	/// amount. GameManager.tmpAds picks the route: 1 to 3 go from a cash collect icon to
	/// mainCashIcon, and 4 and 5 go from a gold collect icon to mainGoldIcon. Any other value
	/// leaves both objects null.
	/// </summary>
	public IEnumerator AddCashToMainCash (int amount) {
		GameObject tmpObj = null;
		GameObject toObj = null;
		if(GameManager.instance.tmpAds == 1)
		{
			toObj = mainCashIcon;
			tmpObj = iconCashCollect;
		}
		
		if(GameManager.instance.tmpAds == 2) 
		{
			toObj = mainCashIcon;
			tmpObj = iconCashCollect2;
		}			

		if(GameManager.instance.tmpAds == 3) 
		{		
			toObj = mainCashIcon;
			tmpObj = iconCashCollect3;
		}			


		if(GameManager.instance.tmpAds == 4) 
		{
			toObj = mainGoldIcon;
			tmpObj = iconGoldCollect;
		}
		
		if(GameManager.instance.tmpAds == 5) 
		{
			toObj = mainGoldIcon;
			tmpObj = iconGoldCollect2;
		}
		
		// Both positions are taken in the main canvas space, which is also where the flying copy
		// is parented, so localPosition can use them directly.
		Vector3 fromPosition = EventController.instance.PositionInSpecificTransform(EventController.instance.mainCanvas.transform, tmpObj);
		Vector3 toPosition = EventController.instance.PositionInSpecificTransform(EventController.instance.mainCanvas.transform, toObj);
		// The curves run over keys 0 to 0.5, and progress is elapsed time times a random speed of
		// 0.4 to 0.6. A speed of 0.5 gives a flight of one second, and the range gives about 0.83
		// to 1.25 seconds.
		AnimationCurve curveX = new AnimationCurve (new Keyframe (0.0f, fromPosition.x), new Keyframe (0.5f, toPosition.x));
		AnimationCurve curveY = new AnimationCurve (new Keyframe (0.0f, fromPosition.y), new Keyframe (0.5f, toPosition.y));
		float startTime = Time.time;
		float speed = UnityEngine.Random.Range (0.4f, 0.6f);
		float distCovered = 0.0f;
		GameObject tmp = null;
		// Uses the same below 4 split that later decides between cash and gold, so the flying
		// prefab matches the currency credited.
		if(GameManager.instance.tmpAds < 4)
			tmp = GameManager.instance.InstantiateGameObjectUI(MultiplayerManager.instance.tmpMoney);
		else
			tmp = GameManager.instance.InstantiateGameObjectUI(MultiplayerManager.instance.tmpGold);
		tmp.transform.SetParent(EventController.instance.mainCanvas.transform);
		tmp.gameObject.SetActive (true);
		// Steps once per fixed update, but the position comes from Time.time, so the length of the
		// flight doesn't depend on the step rate.
		while (distCovered < 0.5f) {
			distCovered = (Time.time - startTime) * speed;
			tmp.transform.localPosition = new Vector3 (curveX.Evaluate (distCovered), curveY.Evaluate (distCovered), 0.0f);

			// The size moves from the source icon's sizeDelta to the target's rect size.
			// Vector2.Lerp clamps its factor, so a last step that passes 0.5 stops at the target
			// size.
			tmp.transform.GetComponent <RectTransform>().sizeDelta = Vector2.Lerp (tmpObj.GetComponent <RectTransform>().sizeDelta, toObj.GetComponent <RectTransform>().rect.size, distCovered / 0.5f);
			yield return new WaitForFixedUpdate ();
		}
		// Integer division drops the remainder: an amount of 95 credits 9, and any amount under 10
		// credits nothing.
		int value = amount / 10;
		// The pop animation is started before the credit, and the credit itself happens in the
		// same frame.
		StartCoroutine(AnimateMoney (tmp));

		if(GameManager.instance.tmpAds < 4)
			GameManager.instance.gameData.cash += value;
		else
			GameManager.instance.gameData.gold += value;
		// Redraws the counters only after the stored value has changed, then plays the sound.
		EventController.instance.UpdateGoldCash ();
		SoundController.instance.PlayMoneyCame ();
	}

	/// <summary>
	/// Plays the MoneyAdded state on the copy's first child, then destroys the copy 0.2 seconds
	/// later, so the animation has that long to show.
	/// </summary>
	public IEnumerator AnimateMoney (GameObject tmp) {
		tmp.transform.GetChild (0).GetComponent <Animator>().Play("MoneyAdded");
		yield return new WaitForSeconds(0.2f);
		DestroyImmediate (tmp.gameObject);
	}

	/// <summary>
	/// Hides every story page and shows only the first, so a restarted story always begins at page
	/// 0.
	/// </summary>
	public void StartStory () {
		storyPanel.gameObject.SetActive (true);

		foreach (Transform child in storyPanel.transform) {
			child.gameObject.SetActive (false);
		}

		storyPanel.transform.GetChild (0).gameObject.SetActive (true);
	}

	/// <summary>
	/// Hides page i and shows page i + 1. When i is the last child index or beyond, it closes the
	/// panel and starts the tutorial instead. With 4 pages, i = 3 ends the story.
	/// </summary>
	public void NextOnStory (int i) {
		storyPanel.transform.GetChild (i).gameObject.SetActive (false);
		if(i >= storyPanel.transform.childCount - 1)
		{
			storyPanel.gameObject.SetActive (false);
			TutorialController.instance.StartTutorial ();
		}
		else
			storyPanel.transform.GetChild (i + 1).gameObject.SetActive (true);
	}

	public void ChooseLocationPress () {
		chooseLocaltionPanel.gameObject.SetActive (true);
		GameManager.instance.actions.AddLast(DeactiveLocationPress);

		// Each Country value gets one row, and casting i to Country assumes the enum values run
		// from 0 to count - 1 with no gaps.
		int count = Enum.GetValues(typeof(Country)).Length;

		GameObject content = chooseLocaltionPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).gameObject;

		// Clones the first row until there are enough. The content must therefore already hold at
		// least one row, and rows beyond count are left as they are.
		while(content.transform.childCount < count) {
			GameManager.instance.InstantiateGameObjectUI (content.transform.GetChild(0).gameObject).transform.SetAsLastSibling ();
		}

		for (int i = 0; i < count; i++) {
			// Indexes 1 to 5 and 207 are always hidden. Index 0 is hidden only while the create
			// club panel is active, and otherwise it is shown below as "Any".
			if(i == 0 && createClubPanel.gameObject.activeInHierarchy)
				content.transform.GetChild(i).gameObject.SetActive (false);
			else if(i == 2 )
				content.transform.GetChild(i).gameObject.SetActive (false);
			else if(i == 3 )
				content.transform.GetChild(i).gameObject.SetActive (false);
			else if(i == 4 )
				content.transform.GetChild(i).gameObject.SetActive (false);
			else if(i == 1 )
				content.transform.GetChild(i).gameObject.SetActive (false);
			else if(i == 5 )
				content.transform.GetChild(i).gameObject.SetActive (false);
			else if(i == 207 )
				content.transform.GetChild(i).gameObject.SetActive (false);
			else
			{
				content.transform.GetChild(i).gameObject.SetActive (true);
				content.transform.GetChild(i).GetChild(0).GetComponent <Text>().text = ((Country)i).ToString();
				if(i == 0)
					content.transform.GetChild(i).GetChild(0).GetComponent <Text>().text = "Any";
				// Generation.countrySprites must have an entry for every shown index, because
				// sprites are taken by the same i.
				content.transform.GetChild(i).GetChild(1).GetComponent <Image>().sprite = Generation.instance.countrySprites[i];
				// Stores the row index on the row's ChooseLocation component, which is the only
				// place the chosen country number is kept.
				content.transform.GetChild(i).GetComponent <ChooseLocation>().i = i;
			}
		}
	}

	public void DeactiveLocationPress () {
		GameManager.instance.actions.Remove(DeactiveLocationPress);
		chooseLocaltionPanel.gameObject.SetActive (false);
	}

	/// <summary>
	/// Turning itemCollected off and then on makes Unity run its enable step again, so it restarts
	/// even when it was already showing. The mission menu and the counters are redrawn afterwards.
	/// </summary>
	public void ClaimMissionReward () {
		rewardMisstionPanel.gameObject.SetActive (false);
		itemCollected.gameObject.SetActive (false);
		itemCollected.gameObject.SetActive (true);
		SoundController.instance.PlayStartGame ();
		
		EventController.instance.UpdateMissionMenu ();
		EventController.instance.UpdateGoldCash ();
	}

	public void RewardMissionNormal () {

	}
}
