/*
 * Fills one material slot in the UI from game data, writing a name, sprite and count into fixed
 * child positions. The type field selects the layout: 0 is craft, 1 is upgrade, 3 is either of
 * these without a count, and 4 is a list where the sibling position picks craft or upgrade. Start
 * draws only types 3 and 4 itself. FromData and FromReward use the stored index instead, and
 * FromReward also credits the reward to the player's stock.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialUpgrade : MonoBehaviour
{
    public int type;
    public int index;
    public int amountReward;
    public bool notAdd;
    public void DisplayMaterial()
    {
        // The slot's position among its siblings is the material id: 0-9 are craft and 10 and up
        // are upgrade, with index % 10 as the enum value.
        index = transform.GetSiblingIndex();
        var add = false;
        if (type == 4)
        {
            if (index < 10)
            {
                transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatFromEnum(((CraftMaterial)(index % 10)).ToString());
                transform.GetChild(3).GetComponent<Image>().sprite = GameManager.instance.LoadSpriteCraft(index % 10);
            }
            else
            {
                transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatFromEnum(((UpgradeMaterial)(index % 10)).ToString());
                transform.GetChild(3).GetComponent<Image>().sprite = GameManager.instance.LoadSpriteUpgrade(index % 10);
            }
            // The count uses the unreduced index. For example, sibling 13 shows UpgradeMaterial 3
            // but reads entry 13.
            transform.GetChild(4).GetComponent<Text>().text = "x " + GameManager.instance.gameData.club.As[index];
            return;
        }
        else if (type == 3)
        {
            add = true;
            if (index >= 10)
            {
                // type is overwritten, so a later call draws this slot as plain type 0 or 1 with a
                // count. For example, sibling 12 becomes type 1 with index 2.
                type = 1;
            }
            else
            {
                type = 0;
            }

            index %= 10;
        }
        if (type == 0)
        {
            transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatFromEnum(((CraftMaterial)index).ToString());

            transform.GetChild(3).GetComponent<Image>().sprite = GameManager.instance.LoadSpriteCraft(index);
            // Type-3 slots stop here, before the count is written to child 7.
            if (add)
            {
                return;
            }
            transform.GetChild(7).GetComponent<Text>().text = "x " + GameManager.instance.gameData.craftAmount[index];

        }
        else
        {
            transform.GetChild(2).GetComponent<Text>().text = EventController.instance.FormatFromEnum(((UpgradeMaterial)index).ToString());
            transform.GetChild(3).GetComponent<Image>().sprite = GameManager.instance.LoadSpriteUpgrade(index);
            if (add)
            {
                return;
            }
            transform.GetChild(7).GetComponent<Text>().text = "x " + GameManager.instance.gameData.materialAmount[index];
        }
    }

    public void FromData() {
        transform.GetChild(3).GetComponent<Image>().sprite = Resources.Load<Sprite>("material/" + index.ToString());
        // Here the raw enum name is shown without FormatFromEnum, and the count goes into the last
        // child.
        transform.GetChild(2).GetComponent<Text>().text = ((MaterialUpgradeType)index).ToString();
        transform.GetChild(transform.childCount - 1).GetComponent<Text>().text = "x" +GameManager.instance.gameData.materialAmount[index].ToString();
    }

    public void FromReward() {
        // Reward ids put all craft materials first. With N craft values, index N+2 means
        // UpgradeMaterial 2, and the field keeps the reduced value after the call.
        if (index < System.Enum.GetValues(typeof(CraftMaterial)).Length) {
            GetComponent<Image>().sprite = GameManager.instance.LoadSpriteCraft(index);
            transform.GetChild(1).GetComponent<Text>().text = EventController.instance.FormatFromEnum(((CraftMaterial)index).ToString());
            transform.GetChild(0).GetComponent<Text>().text = "x" + amountReward.ToString();
            // When notAdd is false, each call adds amountReward to the stock again.
            if (!notAdd)
            {
                GameManager.instance.gameData.craftAmount[index] += amountReward;
            }
        }
        else
        {
            index -= System.Enum.GetValues(typeof(CraftMaterial)).Length;
            GetComponent<Image>().sprite = GameManager.instance.LoadSpriteUpgrade(index);
            transform.GetChild(1).GetComponent<Text>().text = EventController.instance.FormatFromEnum(((UpgradeMaterial)index).ToString());
            transform.GetChild(0).GetComponent<Text>().text = "x" + amountReward.ToString();
            if (!notAdd)
            {
                GameManager.instance.gameData.materialAmount[index] += amountReward;
            }
        }
    }

    void GetAvatar() {

    }
    // Start is called before the first frame update
    public void Start()
    {
        if (type == 3 || type == 4)
        {
            DisplayMaterial();

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }


}
