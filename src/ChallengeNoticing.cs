/*
 * Counts the challenge entries whose child at index 10 is active and shows that number on the
 * challenge button's badge, hiding the badge when the count is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeNoticing : MonoBehaviour
{
    public static ChallengeNoticing instance;
    public GameObject Avatar;
    public GameObject contentChallengesPanel;
    public GameObject challengeButton;
    /// <summary>
    /// Set in Awake, so instance exists before other scripts' Start methods call UpdateNoticing.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void UpdateNoticing()
    {
        int count = 0;
        //reset count
        for (int i = 0; i < contentChallengesPanel.transform.childCount; i++)
        {
            if (contentChallengesPanel.transform.GetChild(i).GetChild(10).gameObject.activeSelf == true)
            {
                count++;
            }
        }
        if (count > 0)
        {
            challengeButton.transform.GetChild(0).gameObject.SetActive(true);
            challengeButton.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = count.ToString();
        }
        else
        {
            challengeButton.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
