/*
 * Runs an energy-drink shop widget. Drink spends one bottle for 20 energy, and BuyABottle trades
 * 200 cash for a bottle. UpdateEnergyDrink redraws the bottle count, the price color and the
 * energy bars on this object and on panels held by EventController. All state lives in
 * GameManager.instance.gameData. Both actions finish by calling UpdateEnergyDrink and then
 * EventController's UpdateShopPanelUIs. The type field picks which child layout is refreshed: 0
 * for the full shop layout, any other value for a compact layout that also updates the in-game
 * tactic panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class EnergyBuying : MonoBehaviour
{
    /// <summary>
    /// Set in Start so that OnEnable skips the first enable, which Unity runs before Start; every
    /// later re-enable refreshes the display.
    /// </summary>
    bool isStarted;
    /// <summary>
    /// 0 selects the shop hierarchy (bottle text under child 1, price under child 3, bar under
    /// child 4); any other value selects the compact one (warning at child 2, count at child 1).
    /// </summary>
    public int type = 0;
    void Start()
    {
        isStarted = true;
        UpdateEnergyDrink();
    }
    void OnEnable()
    {
        if (isStarted == true)
        {
            UpdateEnergyDrink();
        }
    }
    public void Drink()
    {
        // Drinking is refused while maxEnergy is positive or energy is 98 or more. The warning
        // child is switched off and then on, so it is activated again even if it is already
        // showing.
        if (GameManager.instance.gameData.maxEnergy > 0 || GameManager.instance.gameData.energy >= 98)
        {
            if (type == 1)
            {
                this.transform.GetChild(2).gameObject.SetActive(false);
                this.transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                this.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
                this.transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
            }
            return;
        }
        // With no bottles left, the player is sent to EventController's get-more-energy flow
        // instead of drinking.
        if (GameManager.instance.gameData.energyBottle <= 0)
        {
            EventController.instance.GetMoreEnergy();
            return;
        }
        GameManager.instance.gameData.energyBottle--;
        GameManager.instance.gameData.energy += 20f;
        // Clamping caps the gain, e.g. 90 + 20 = 110 becomes 100; the 98 check above means at most
        // 2 points can be cut.
        GameManager.instance.gameData.energy = Mathf.Clamp(GameManager.instance.gameData.energy, 0, 100);
        if (GameManager.instance.gameState == GameState.Playing)
        {
            if (GameManager.instance.gameMode == GameMode.Multiplayer)
            {
                int id1 = MultiplayerManager.instance.id;
                int id2 = MultiplayerManager.instance.opponentID;
            }
            GameManager.instance.gameData.energy = GameManager.instance.gameData.energy;
        }
        UpdateEnergyDrink();
        EventController.instance.UpdateShopPanelUIs();
    }
    public void BuyABottle()
    {
        // Exactly 200 cash is enough and leaves 0.
        if (GameManager.instance.gameData.cash < 200)
        {
            EventController.instance.InsufficientCash();
            return;
        }
        GameManager.instance.gameData.cash -= 200;
        GameManager.instance.gameData.energyBottle++;
        UpdateEnergyDrink();
        EventController.instance.UpdateShopPanelUIs();
    }
    public void UpdateEnergyDrink()
    {
        // The bar reads "MAX" at full scale when maxEnergy is 1 or more or energy is exactly 100.
        // Otherwise energy 45.6 shows "46/100", because ToString("0") rounds, and the bar gets an
        // x-scale of 0.456.
        if (GameManager.instance.gameData.maxEnergy >= 1 || GameManager.instance.gameData.energy == 100)
        {
            EventController.instance.getMoreEnergyPanel.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = "MAX";
            EventController.instance.getMoreEnergyPanel.transform.GetChild(1).GetChild(0).localScale = new Vector3(1, 1, 1);
        }
        else
        {
            EventController.instance.getMoreEnergyPanel.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.energy.ToString("0") + "/100";
            EventController.instance.getMoreEnergyPanel.transform.GetChild(1).GetChild(0).localScale = new Vector3(GameManager.instance.gameData.energy * 0.01f, 1, 1);
        }
        if (this.type == 0)
        {
            // Hides the warning that Drink may have shown.
            this.transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
            this.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = "x" + GameManager.instance.gameData.energyBottle.ToString();
            // The price label turns red below 200 cash, the same threshold BuyABottle checks.
            if (GameManager.instance.gameData.cash < 200)
            {
                this.transform.GetChild(3).GetChild(0).GetChild(1).GetComponent<Text>().color = Color.red;
            }
            else
            {
                this.transform.GetChild(3).GetChild(0).GetChild(1).GetComponent<Text>().color = Color.white;
            }
            if (GameManager.instance.gameData.maxEnergy >= 1 || GameManager.instance.gameData.energy == 100)
            {
                this.transform.GetChild(4).GetChild(1).GetComponent<Text>().text = "MAX";
                this.transform.GetChild(4).GetChild(0).localScale = new Vector3(1, 1, 1);
            }
            else
            {
                this.transform.GetChild(4).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.energy.ToString("0") + "/100";
                this.transform.GetChild(4).GetChild(0).localScale = new Vector3(GameManager.instance.gameData.energy * 0.01f, 1, 1);
            }
        }
        else
        {
            // Compact layout: the warning and the count sit directly under this object, and the
            // bar shown is the one on the in-game tactic panel.
            this.transform.GetChild(2).gameObject.SetActive(false);
            this.transform.GetChild(1).GetComponent<Text>().text = "x" + GameManager.instance.gameData.energyBottle.ToString();
            if (GameManager.instance.gameData.maxEnergy >= 1 || GameManager.instance.gameData.energy == 100)
            {
                EventController.instance.inGameTacticUsingPanel.transform.GetChild(3).GetChild(1).GetComponent<Text>().text = "MAX";
                EventController.instance.inGameTacticUsingPanel.transform.GetChild(3).GetChild(0).localScale = new Vector3(1, 1, 1);
            }
            else
            {
                EventController.instance.inGameTacticUsingPanel.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.energy.ToString("0") + "/100";
                EventController.instance.inGameTacticUsingPanel.transform.GetChild(2).GetChild(0).localScale = new Vector3(GameManager.instance.gameData.energy * 0.01f, 1, 1);
            }
        }
        // Runs last, after this object's own labels are updated.
        EventController.instance.UpdateUIsMenu();
    }
    void Update()
    {

    }
}
