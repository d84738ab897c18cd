/*
 * Runs a bag shop slot and the shared purchase panel. Each refresh hides children 4 to 7 and then
 * shows one state: a rank lock when myRank exceeds requiredRank, the buy button when the slot's
 * cooldown in gameData.remainingBagBuyingTime has lapsed, or a countdown otherwise. Type 0 items
 * refresh themselves in Start. When pressed, they copy their settings onto EventController's
 * bagBuyingPanel and refresh it, while other types skip Start and also set description text for
 * each index. Cooldowns are kept as seconds measured from gameData.previousLoginTime: OnDisable
 * writes them, UpdateBagBuying reads them, and Update clears them at zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BagBuying : MonoBehaviour
{
    public int type;//type 0: normal bagbuying, type = 1 gotobag button
    public int requiredRank;
    public int cost;
    public int amount;
    /// <summary>
    /// Cooldown length in hours, minutes and seconds; it is also handed to EventController.BuyBag
    /// on purchase.
    /// </summary>
    public FormatTime timeNextToBuy;
    public bool ableToBuy;
    /// <summary>
    /// Slot in gameData.remainingBagBuyingTime; for non-zero types it also picks the description
    /// text for indexes 0 to 5.
    /// </summary>
    public int index;
    public bool isTimeLockRuning = false;
    /// <summary>
    /// Seconds left on the countdown, decremented every frame while isTimeLockRuning is set.
    /// </summary>
    public double time = 0;

    /// <summary>
    /// Saving here lets the countdown outlive the object being hidden; the next UpdateBagBuying
    /// resumes from the stored value.
    /// </summary>
    private void OnDisable()
    {
        if (isTimeLockRuning == true)
        {
            // Only an active countdown is stored; a slot left at 0 reads as unlocked. It is stored
            // from the previousLoginTime stamp, which the refresh subtracts again.
            GameManager.instance.gameData.remainingBagBuyingTime[index] = time + DateTime.UtcNow.Subtract(DateTime.FromFileTimeUtc(GameManager.instance.gameData.previousLoginTime)).TotalSeconds;
        }
    }
    private void Start()
    {
        if (type == 1)
        {
            return;
        }
        UpdateBagBuying();
    }

    public void UpdateBagBuying()
    {
        if (type == 0)
        {
            ableToBuy = false;
            //turn off all buying then open only need
            this.transform.GetChild(4).gameObject.SetActive(false);
            this.transform.GetChild(5).gameObject.SetActive(false);
            this.transform.GetChild(6).gameObject.SetActive(false);
            this.transform.GetChild(7).gameObject.SetActive(false);

            // The rank lock is checked first, so a locked slot never shows the buy button or a
            // countdown.
            if (GameManager.instance.gameData.myRank > requiredRank)
            {
                this.transform.GetChild(4).gameObject.SetActive(true);
                this.transform.GetChild(5).gameObject.SetActive(true);
                this.transform.GetChild(5).GetChild(1).GetComponent<Text>().text = requiredRank.ToString();
            }
            else if (GameManager.instance.gameData.remainingBagBuyingTime[index] == 0 || (DateTime.UtcNow.Subtract(DateTime.FromFileTimeUtc(GameManager.instance.gameData.previousLoginTime)).TotalSeconds >= GameManager.instance.gameData.remainingBagBuyingTime[index]))
            {
                // Reached when no cooldown is stored or the time elapsed since previousLoginTime
                // has passed the stored value; e.g. stored 600 and elapsed 650 open the buy
                // button.
                this.transform.GetChild(7).gameObject.SetActive(true);
                this.transform.GetChild(7).GetChild(0).GetChild(1).GetComponent<Text>().text = cost.ToString();
                ableToBuy = true;
                // Only the price colour reflects a shortfall; ableToBuy stays true and Buy sends
                // the player to the shop instead.
                if (GameManager.instance.gameData.cash < cost)
                {
                    this.transform.GetChild(7).GetChild(0).GetChild(1).GetComponent<Text>().GetComponent<Text>().color = Color.red;
                }
            }
            else
            {
                this.transform.GetChild(6).gameObject.SetActive(true);
                isTimeLockRuning = true;
                //start countdown to buy
                if (GameManager.instance.gameData.remainingBagBuyingTime[index] == 0)
                {
                    time = timeNextToBuy.h * 60 * 60 + timeNextToBuy.m * 60 + timeNextToBuy.s;
                }
                else
                {
                    // The time left is the stored value minus the time elapsed since
                    // previousLoginTime; e.g. stored 600 and elapsed 400 give 200 seconds.
                    time = GameManager.instance.gameData.remainingBagBuyingTime[index] - (DateTime.UtcNow.Subtract(DateTime.FromFileTimeUtc(GameManager.instance.gameData.previousLoginTime)).TotalSeconds);
                }
            }
        }
        else
        {
            // Clearing the flag first keeps a countdown left over from the item this panel showed
            // before from ticking on.
            ableToBuy = false;
            isTimeLockRuning = false;
            //turn off all buying then open only need
            this.transform.GetChild(4).gameObject.SetActive(false);
            this.transform.GetChild(5).gameObject.SetActive(false);
            this.transform.GetChild(6).gameObject.SetActive(false);
            this.transform.GetChild(7).gameObject.SetActive(false);

            if (GameManager.instance.gameData.myRank > requiredRank)
            {
                this.transform.GetChild(4).gameObject.SetActive(true);
                this.transform.GetChild(5).gameObject.SetActive(true);
                this.transform.GetChild(5).GetChild(1).GetComponent<Text>().text = requiredRank.ToString();
            }
            else if (GameManager.instance.gameData.remainingBagBuyingTime[index] == 0 || (DateTime.UtcNow.Subtract(DateTime.FromFileTimeUtc(GameManager.instance.gameData.previousLoginTime)).TotalSeconds >= GameManager.instance.gameData.remainingBagBuyingTime[index]))
            {
                this.transform.GetChild(7).gameObject.SetActive(true);
                this.transform.GetChild(7).GetChild(0).GetChild(1).GetComponent<Text>().text = cost.ToString();
                if (GameManager.instance.gameData.cash < cost)
                {
                    this.transform.GetChild(7).GetChild(0).GetChild(1).GetComponent<Text>().GetComponent<Text>().color = Color.red;
                }
                ableToBuy = true;
            }
            else
            {
                this.transform.GetChild(6).gameObject.SetActive(true);
                isTimeLockRuning = true;
                //start countdown to buy
                if (GameManager.instance.gameData.remainingBagBuyingTime[index] == 0)
                {
                    time = timeNextToBuy.h * 60 * 60 + timeNextToBuy.m * 60 + timeNextToBuy.s;
                }
                else
                {
                    time = GameManager.instance.gameData.remainingBagBuyingTime[index] - (DateTime.UtcNow.Subtract(DateTime.FromFileTimeUtc(GameManager.instance.gameData.previousLoginTime)).TotalSeconds);
                }
            }
            // Only indexes 0 to 5 have description text; any other index keeps whatever child 2's
            // labels already held.
            if (index == 0)
            {
                this.transform.GetChild(2).GetChild(4).GetComponent<Text>().text = "2";
                this.transform.GetChild(2).GetChild(5).GetComponent<Text>().text = "1( high %), 2(very low %)";
            }
            else if (index == 1)
            {
                this.transform.GetChild(2).GetChild(4).GetComponent<Text>().text = "2-3";
                this.transform.GetChild(2).GetChild(5).GetComponent<Text>().text = "1( high %), 2(high %), 3(ultra low %)";
            }
            else if (index == 2)
            {
                this.transform.GetChild(2).GetChild(4).GetComponent<Text>().text = "3";
                this.transform.GetChild(2).GetChild(5).GetComponent<Text>().text = "2( high %), 3(medium %), 4(very low %)";
            }
            else if (index == 3)
            {
                this.transform.GetChild(2).GetChild(4).GetComponent<Text>().text = "3-4";
                this.transform.GetChild(2).GetChild(5).GetComponent<Text>().text = "3(high %), 4(high %), 5(very low %)";
            }
            else if (index == 4)
            {
                this.transform.GetChild(2).GetChild(4).GetComponent<Text>().text = "4";
                this.transform.GetChild(2).GetChild(5).GetComponent<Text>().text = "3(low %), 4(high %), 5(low %), 6(ultra low %)";
            }
            else if (index == 5)
            {
                this.transform.GetChild(2).GetChild(4).GetComponent<Text>().text = "4-5";
                this.transform.GetChild(2).GetChild(5).GetComponent<Text>().text = "3(very low %), 4(high %), 5(high %), 6(low %)";
            }
        }
    }

    /// <summary>
    /// Only type 0 items open the panel. The fields are copied before the panel is shown and
    /// refreshed, so its UpdateBagBuying works on this item's slot, cost and rank.
    /// </summary>
    public void BuyPress()
    {
        if (type == 0)
        {
            EventController.instance.bagBuyingPanel.GetComponent<BagBuying>().index = index;
            EventController.instance.bagBuyingPanel.GetComponent<BagBuying>().requiredRank = requiredRank;
            EventController.instance.bagBuyingPanel.GetComponent<BagBuying>().cost = cost;
            EventController.instance.bagBuyingPanel.GetComponent<BagBuying>().amount = amount;
            EventController.instance.bagBuyingPanel.GetComponent<BagBuying>().timeNextToBuy = timeNextToBuy;
            EventController.instance.bagBuyingPanel.SetActive(true);
            EventController.instance.bagBuyingPanel.GetComponent<BagBuying>().UpdateBagBuying();
            // The panel's picture is taken from this item's child 3 image.
            EventController.instance.bagBuyingPanel.transform.GetChild(1).GetComponent<Image>().sprite = this.transform.GetChild(3).GetComponent<Image>().sprite;
        }
    }
    /// <summary>
    /// Cost equal to cash is accepted; on a shortfall nothing is deducted and the go-to-shop panel
    /// opens instead.
    /// </summary>
    public void Buy()
    {
        if (cost <= GameManager.instance.gameData.cash)
        {
            GameManager.instance.gameData.cash = GameManager.instance.gameData.cash - cost;
            EventController.instance.BuyBag(index, timeNextToBuy, amount);
        }
        else
        {
            EventController.instance.gotoShopPanel.SetActive(true);
        }
    }
    private void Update()
    {
        if (isTimeLockRuning == true)
        {
            time = time - Time.deltaTime;
            // Shows the remaining seconds as days, hours, minutes and seconds; e.g. 3903 seconds
            // reads 0d1h5m3s.
            this.transform.GetChild(6).GetChild(1).GetChild(1).GetComponent<Text>().text = TimeSpan.FromSeconds(time).Days + "d" + TimeSpan.FromSeconds(time).Hours + "h" + TimeSpan.FromSeconds(time).Minutes + "m" + TimeSpan.FromSeconds(time).Seconds + "s";
            // At zero the stored slot is cleared, so the refresh takes the unlocked branch and
            // shows the buy button unless the rank lock applies.
            if (time <= 0)
            {
                GameManager.instance.gameData.remainingBagBuyingTime[index] = 0;
                isTimeLockRuning = false;
                UpdateBagBuying();
            }
        }
    }
}
