/*
 * Records a chosen country on the shared EventController, shows it in one of two licence panels,
 * then hides the country picker. The EventController.isGetLicences flag picks the panel:
 * getLicencesPanel when it is set, updateLicencesPanel otherwise. Press uses this component's own
 * country field, while the static Press2 takes the country as an argument and runs the same steps.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class SelectCountry : MonoBehaviour
{
    public Country country;

    void Start()
    {
        
    }

    public void Press()
    {
        

        SoundController.instance.PlayPos();
        EventController.instance.tmpCountry = country;

        if (EventController.instance.isGetLicences)
        {

            // Casting the enum to int indexes countrySprites, so the array order must match
            // Country's values; a value past the array's end throws.
            EventController.instance.getLicencesPanel.transform.GetChild(2).GetChild(4).GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)country];
            EventController.instance.getLicencesPanel.transform.GetChild(2).GetChild(2).GetComponent<Text>().text = country.ToString();



            // Children are found by position under child 2, so reordering this panel's hierarchy
            // breaks these lookups; child 6 is shown and child 7 hidden.
            EventController.instance.getLicencesPanel.transform.GetChild(2).GetChild(6).gameObject.SetActive(true);

            EventController.instance.getLicencesPanel.transform.GetChild(2).GetChild(7).gameObject.SetActive(false);



        }
        else
        {
            // This panel uses different child positions (3 for the image, 0 for the label) than
            // getLicencesPanel.
            EventController.instance.updateLicencesPanel.transform.GetChild(2).GetChild(3).GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)country];
            EventController.instance.updateLicencesPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = country.ToString();
        }

        EventController.instance.selectCountryPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same steps as Press, but static, so callers can pass any country without a SelectCountry
    /// instance.
    /// </summary>
    public static void Press2(Country countr)
    {


        SoundController.instance.PlayPos();
        EventController.instance.tmpCountry = countr;

        if (EventController.instance.isGetLicences)
        {

            EventController.instance.getLicencesPanel.transform.GetChild(2).GetChild(4).GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)countr];
            EventController.instance.getLicencesPanel.transform.GetChild(2).GetChild(2).GetComponent<Text>().text = countr.ToString();



            EventController.instance.getLicencesPanel.transform.GetChild(2).GetChild(6).gameObject.SetActive(true);

            EventController.instance.getLicencesPanel.transform.GetChild(2).GetChild(7).gameObject.SetActive(false);



        }
        else
        {
            EventController.instance.updateLicencesPanel.transform.GetChild(2).GetChild(3).GetComponent<Image>().sprite = Generation.instance.countrySprites[(int)countr];
            EventController.instance.updateLicencesPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = countr.ToString();
        }

        EventController.instance.selectCountryPanel.gameObject.SetActive(false);
    }

    void Update()
    {
        
    }
}
