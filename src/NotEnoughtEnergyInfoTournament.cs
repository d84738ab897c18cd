/*
 * Shows the energy bar while energy is below 40 and hides itself once energy reaches 40.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughtEnergyInfoTournament : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        if (GameManager.instance.gameData.energy >= 40)
        {
            this.gameObject.SetActive(false);
        }
        // Energy of 55 scales the bar to 0.55 and shows 55/100; the animation is requested every
        // frame.
        transform.GetChild(0).transform.localScale = new Vector3(GameManager.instance.gameData.energy * 0.01f, 1, 1);
        transform.GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.energy.ToString("0") + "/100";

        transform.GetChild(0).GetComponent<Animator>().Play("NoE");
    }

    public void ClickToAdd()
    {
        EventController.instance.GetMoreEnergy();
    }
}
