/*
 * Fills a staff contract dialog from Generation.instance.staffs[index]. Type 1 shows the extension
 * terms with EventController.extendMoney, type 2 shows the termination cost with
 * EventController.terminalMoney, and any other type leaves the dialog untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContractModify : MonoBehaviour
{
    public int index;
    public int type;
    public HiringStaff refer;
    private void Start()
    {
    }
    /// <summary>
    /// Maps 0 to 3 onto words; every other value, negatives included, yields five.
    /// </summary>
    public string ToStar(int i)
    {
        if (i == 0)
        {
            return "one";
        }
        if (i == 1)
        {
            return "two";
        }
        if (i == 2)
        {
            return "three";
        }
        if (i == 3)
        {
            return "four";
        }
        return "five";
    }
    public void UpdateModify()
    {
        //type 1 : extend
        if (type == 1)
        {
            this.transform.GetChild(5).GetComponent<Text>().text = Generation.instance.staffs[index].name;
            this.transform.GetChild(8).GetComponent<Text>().text = "Level " + ToStar((int)Generation.instance.staffs[index].star);
            this.transform.GetChild(23).GetComponent<Text>().text = Generation.instance.staffs[index].salaryPercentPerMatch+"% of your match revenue";
            // Reads as remaining weeks over the full contract length, e.g. 3/10.
            this.transform.GetChild(24).GetComponent<Text>().text = GameManager.instance.gameData.remainingContractWeek[index]+"/"+ Generation.instance.staffs[index].contractDuration;
            this.transform.GetChild(15).GetChild(2).GetComponent<Text>().text = EventController.instance.extendMoney.ToString();
            return;
        }
        //type 2 : terminal
        else if (type == 2)
        {
            this.transform.GetChild(5).GetComponent<Text>().text = Generation.instance.staffs[index].name;
            this.transform.GetChild(8).GetComponent<Text>().text = "Level " + ToStar((int)Generation.instance.staffs[index].star);
            this.transform.GetChild(15).GetChild(2).GetComponent<Text>().text = EventController.instance.terminalMoney.ToString();
            // The cost is shown as negative and red through a rich-text colour tag.
            this.transform.GetChild(23).GetComponent<Text>().text = "<color=#ff0000ff>-" + EventController.instance.terminalMoney.ToString() + "</color> (Based on contract remaining time)";
            return;
        }
    }
    private void Update()
    {
    }
}
