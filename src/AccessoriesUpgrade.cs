/*
 * Shows and performs the upgrade of one accessory, whose level is stored in GameManager's
 * gameData.falcilitiesLevel at the index given by type. UpdateInfo reads that level and fills the
 * sprites, level labels, material counts and gold cost from lvl[level], marking in red whatever
 * the player lacks. UpgradeByGold and Upgrade each check the current entry's cost, deduct gold or
 * both materials, raise the stored level, ask refAccessoryClick to refresh, then call UpdateInfo.
 * The cached level is set only in UpdateInfo, so it must run before either upgrade method, or they
 * price level 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AccessoriesUpgrade : MonoBehaviour
{
	public TypeAccessory type;
	/// <summary>
	/// Indexed by the current level; each entry prices the step from that level to the next.
	/// </summary>
	public InfoAccessory[] lvl;
	/// <summary>
	/// Cached copy of the stored level, refreshed only by UpdateInfo.
	/// </summary>
	private int level;
	public Image materialAvatar1;
	public Image materialAvatar2;
	public Image accessoryAvatar1;
	public Image accessoryAvatar2;
	public Text amountMaterial1;
	public Text amountMaterial2;
	public Text speedIncreasedFrom1;
	public Text speedIncreasedFrom2;
	public Text speedIncreasedTo1;
	public Text speedIncreasedTo2;
	public Text levelFrom;
	public Text levelTo;
	public Text notEnough;
	public Text byMaterials;
	public Text byGolds;
	// Start is called before the first frame update
	void Start()
	{
		
	}

	/// <summary>
	/// Shows notEnough for two seconds, then hides it; Upgrade does not start it again while it is
	/// visible, so repeated taps don't stack coroutines.
	/// </summary>
	private IEnumerator NotEnoughCo()
	{
		notEnough.gameObject.SetActive(true);
		yield return new WaitForSeconds(2f);
		notEnough.gameObject.SetActive(false);
	}

	public void UpgradeByGold()
	{
		// At the last level in lvl there is no further upgrade, so nothing is charged or raised.
		if (level + 1 >= lvl.Length)
		{
			return;
		}
		// Too little gold opens the shop panel instead, and no gold is taken.
		if (GameManager.instance.gameData.gold < lvl[level].cost)
		{
			EventController.instance.gotoShopPanel.gameObject.SetActive(true);
			return;
		}
		GameManager.instance.gameData.gold -= lvl[level].cost;
		GameManager.instance.gameData.falcilitiesLevel[(int)type]++;
		EventController.instance.refAccessoryClick.UpdateAccessory();
		UpdateInfo();
	}

	public void Upgrade()
	{
		if (level + 1 >= lvl.Length)
		{
			return;
		}
		// Either material falling short blocks the upgrade; for example, needing 5 and 3 while
		// holding 5 and 2 is refused.
		if(GameManager.instance.gameData.materialAmount[lvl[level].materialType1] < lvl[level].amountMaterial1 || GameManager.instance.gameData.materialAmount[lvl[level].materialType2] < lvl[level].amountMaterial2)
		{
			if(notEnough.gameObject.activeInHierarchy)
			{
				return;
			}
			StartCoroutine(NotEnoughCo());
			return;
		}
		// Both amounts are deducted only after both checks passed.
		GameManager.instance.gameData.materialAmount[lvl[level].materialType1] -= lvl[level].amountMaterial1;
		GameManager.instance.gameData.materialAmount[lvl[level].materialType2] -= lvl[level].amountMaterial2;
		GameManager.instance.gameData.falcilitiesLevel[(int)type]++;
		EventController.instance.refAccessoryClick.UpdateAccessory();
		UpdateInfo();
	}

	public void UpdateInfo()
	{
		// Re-read here so that after an upgrade the labels and costs show the new level.
		level = GameManager.instance.gameData.falcilitiesLevel[(int)type];
		accessoryAvatar1.sprite = Resources.Load<Sprite>("/accessories/" + ((int)type));
		accessoryAvatar2.sprite = Resources.Load<Sprite>("/accessories/" + ((int)type));
		materialAvatar1.sprite = Resources.Load<Sprite>("materials/" + lvl[level].materialType1);
		materialAvatar2.sprite = Resources.Load<Sprite>("materials/" + lvl[level].materialType2);

		levelFrom.text = "Level " + level;
		levelTo.text = "Level " + (level + 1);

		amountMaterial1.color = Color.white;
		amountMaterial2.color = Color.white;
		amountMaterial1.text = GameManager.instance.gameData.materialAmount[lvl[level].materialType1] 
			+ "/" + lvl[level].amountMaterial1;
		amountMaterial2.text = GameManager.instance.gameData.materialAmount[lvl[level].materialType2]
			+ "/" + lvl[level].amountMaterial2;
		byMaterials.color = Color.white;
		byGolds.color = Color.white;
		// Each short material turns its own count red and also byMaterials, so byMaterials stays
		// white only when both suffice.
		if(GameManager.instance.gameData.materialAmount[lvl[level].materialType1] < lvl[level].amountMaterial1)
		{
			byMaterials.color = Color.red;
			amountMaterial1.color = Color.red;
		}
		if (GameManager.instance.gameData.materialAmount[lvl[level].materialType2] < lvl[level].amountMaterial2)
		{
			byMaterials.color = Color.red;
			amountMaterial2.color = Color.red;
		}
		byGolds.text = lvl[level].cost.ToString();
		if(GameManager.instance.gameData.gold < lvl[level].cost)
		{
			byGolds.color = Color.red;
		}
	}
	// Update is called once per frame
	void Update()
	{
		
	}
}
