/*
 * Sells cash for gold. Type 0 shop items label themselves in Start, and Buy copies their cost,
 * amount and name onto EventController's cashBuyingPanel, shows its parent and refreshes it.
 * BuyNow on that panel then closes it and either swaps gold for cash and refreshes the menus, or
 * calls EventController3.UpdateShopPress(0) and the insufficient-gold notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashBuying : MonoBehaviour
{
    /// <summary>
    /// This field hides the inherited Object.name, so this.name in this class reads the item label
    /// rather than the GameObject's name.
    /// </summary>
    public string name;
    public int amount;
    public int cost;
    public int type; //type 0: an item , type 1: button

    void Start()
    {
        if (type == 1)
        {
            return;
        }
        this.transform.GetChild(2).GetComponent<Text>().text = this.name;
        this.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = cost.ToString();
    }
    private void UpdateCashBuying()
    {
        if (cost > GameManager.instance.gameData.gold)
        {
            this.transform.GetChild(5).GetComponent<Text>().color = Color.red;
        }
        else
        {
            this.transform.GetChild(5).GetComponent<Text>().color = Color.white;
        }
    }
    public void UpdateCashBuyinPanel()
    {
        this.transform.GetChild(0).GetComponent<Text>().text = this.name;
        // Unity rich-text tags colour the amount yellow.
        this.transform.GetChild(4).GetComponent<Text>().text = "Do you want to get <color=yellow>" + amount.ToString() + "cash</color>?";
        this.transform.GetChild(3).GetChild(0).GetChild(1).GetComponent<Text>().text = cost.ToString();
        // The price turns red when gold is below cost and white otherwise.
        if (cost > GameManager.instance.gameData.gold)
        {
            this.transform.GetChild(3).GetChild(0).GetChild(1).GetComponent<Text>().color = Color.red;
        }
        else
        {
            this.transform.GetChild(3).GetChild(0).GetChild(1).GetComponent<Text>().color = Color.white;
        }
    }
    public void Buy()
    {
        EventController.instance.cashBuyingPanel.transform.parent.gameObject.SetActive(true);
        EventController.instance.cashBuyingPanel.GetComponent<CashBuying>().cost = cost;
        EventController.instance.cashBuyingPanel.GetComponent<CashBuying>().amount = amount;
        EventController.instance.cashBuyingPanel.GetComponent<CashBuying>().name = name;
        EventController.instance.cashBuyingPanel.GetComponent<CashBuying>().UpdateCashBuyinPanel();
        EventController.instance.cashBuyingPanel.transform.GetChild(1).GetComponent<Image>().sprite = this.transform.GetChild(4).GetComponent<Image>().sprite;
    }
    public void BuyNow()
    {
        EventController.instance.cashBuyingPanel.transform.parent.gameObject.SetActive(false);
        // The panel closes before the check, and gold equal to cost is enough to buy.
        if (GameManager.instance.gameData.gold < cost)
        {
            EventController3.instance.UpdateShopPress(0);
            EventController.instance.InsufficientGold();
        }
        else
        {
            GameManager.instance.gameData.gold = GameManager.instance.gameData.gold - cost;
            GameManager.instance.gameData.cash = GameManager.instance.gameData.cash + amount;
            EventController.instance.UpdateUIsMenu();
            EventController.instance.UpdateShopPanelUIs();
        }
    }
    private void Update()
    {

    }
}
