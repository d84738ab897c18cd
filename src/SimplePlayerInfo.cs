/*
 * Fills one player row of a list from either a SimpleInfo or a PlayerWinning, choosing the child
 * layout by type. On click it hands that player's id and name to GameManager to open the profile.
 * UpdateDisplay only reads simpleInfo or playerWinning, role, nr and type, so those must be set
 * before it is called. Each type uses its own child order, so a row's prefab has to match its
 * type: type 0 puts the avatar first, while types 1 and 2 put the flag first and the rank badge at
 * child 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimplePlayerInfo : MonoBehaviour
{
    /// <summary>
    /// nr is the row's position in the list; it is shown as text and, for types 1 and 2, it also
    /// picks the rank badge.
    /// </summary>
    public SimpleInfo simpleInfo;public RoleClub role; public int nr;
    public int type; //0-role, 1-clubRanking , 2-playerWining
    public PlayerWinning playerWinning;




    // Start is called before the first frame update

    void Start()
    {
        
    }
    
    public void SimpleInfoClick()
    {
        SoundController.instance.PlayPos();

        // Types 0 and 1 open the profile by simpleInfo.gameID. Type 2 uses playerWinning.id
        // instead. The name goes with it for the block and unblock panels and the block list.
        if (type < 2)
        {
            // A new SimpleInfo is built on each click, so the profile panel gets only gameID and
            // name and not this row's own object.
            GameManager.instance.tmpINFOPlayer = new SimpleInfo();
            GameManager.instance.tmpINFOPlayer.gameID = simpleInfo.gameID;
            GameManager.instance.tmpINFOPlayer.name = simpleInfo.name;
            GameManager.instance.ShowInfoPlayer();
            return;
        }

        GameManager.instance.tmpINFOPlayer = new SimpleInfo();
        GameManager.instance.tmpINFOPlayer.gameID = playerWinning.id;
        GameManager.instance.tmpINFOPlayer.name = playerWinning.name;
        GameManager.instance.ShowInfoPlayer();
    }

    public void UpdateDisplay()
    {
        if (type == 0)
        {
            transform.GetChild(1).GetComponent<Text>().text = simpleInfo.name;
                      
            // A positive remains replaces the MMR with a placeholder, so remains 3 shows "---(3)";
            // zero or less shows the MMR.
            if(simpleInfo.remains <= 0)
            transform.GetChild(2).GetChild(0).GetComponent<Text>().text = simpleInfo.MMR.ToString();
            else transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "---(" + simpleInfo.remains + ")";

            // country is used as an array index, so it must lie within Generation's
            // countrySprites.
            transform.GetChild(3).GetComponent<Image>().sprite = Generation.instance.countrySprites[simpleInfo.country];
            EventController.instance.ApplyAvatarToImage(transform.GetChild(0).gameObject,GameManager.instance.DecodeAvatar (simpleInfo.encodedAvt),true );

            // These three children are counted from the end, so extra children placed before them
            // don't shift them: the role name, a child that is hidden, and the position number.
            transform.GetChild(transform.childCount - 3).GetComponent<Text>().text = role.ToString();
            transform.GetChild(transform.childCount - 2).gameObject.SetActive(false);
            transform.GetChild(transform.childCount - 1).GetChild(0).GetComponent<Text>().text = nr.ToString();

            return;
        }


        if (type == 1)
        {

            transform.GetChild(2).GetComponent<Text>().text = simpleInfo.name;
            transform.GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[simpleInfo.country];
            EventController.instance.ApplyAvatarToImage(transform.GetChild(1).gameObject, GameManager.instance.DecodeAvatar(simpleInfo.encodedAvt), true);

            // Uses the same remains rule as type 0, but the MMR gets an "x " prefix, e.g. "x
            // 1500".
            if (simpleInfo.remains <= 0)
                transform.GetChild(transform.childCount - 1).GetChild(0).GetComponent<Text>().text = "x " + simpleInfo.MMR.ToString();
            else transform.GetChild(transform.childCount - 1).GetChild(0).GetComponent<Text>().text = "---(" + simpleInfo.remains.ToString() + ")";

            transform.GetChild(4).GetChild(0).GetComponent<Text>().text = nr.ToString();
            transform.GetChild(transform.childCount - 2).GetComponent<Text>().text = simpleInfo.clubN;

            // Badge choice: ranks 1, 2 and 3 get rS1 to rS3 and anything above 3 gets rS4; an nr
            // of 0 or less leaves the badge sprite unchanged.
            if(nr > 3)
            {
                transform.GetChild(4).GetComponent<Image>().sprite = GameManager.instance.rS4;
                return;
            }


            if(nr == 3)
            {
                transform.GetChild(4).GetComponent<Image>().sprite = GameManager.instance.rS3;
                return;
            }

            if (nr == 2)
            {
                transform.GetChild(4).GetComponent<Image>().sprite = GameManager.instance.rS2;
                return;
            }

            if (nr == 1)
            {
                transform.GetChild(4).GetComponent<Image>().sprite = GameManager.instance.rS1;
                return;
            }


            return;
        }


        if (type == 2)
        {
            transform.GetChild(2).GetComponent<Text>().text = playerWinning.name;
            transform.GetChild(0).GetComponent<Image>().sprite = Generation.instance.countrySprites[playerWinning.country];
            EventController.instance.ApplyAvatarToImage(transform.GetChild(1).gameObject, GameManager.instance.DecodeAvatar(playerWinning.encodedAvt), true);

            // totalWining takes the place of the MMR, with no remains check and no prefix.
            transform.GetChild(transform.childCount - 1).GetChild(0).GetComponent<Text>().text =  playerWinning.totalWining.ToString();


            transform.GetChild(4).GetChild(0).GetComponent<Text>().text = nr.ToString();
            // The club text reads simpleInfo.clubN, so simpleInfo has to be assigned for this type
            // as well.
            transform.GetChild(transform.childCount - 2).GetComponent<Text>().text = simpleInfo.clubN;

            // Uses the same badge rule as type 1.
            if (nr > 3)
            {
                transform.GetChild(4).GetComponent<Image>().sprite = GameManager.instance.rS4;
                return;
            }


            if (nr == 3)
            {
                transform.GetChild(4).GetComponent<Image>().sprite = GameManager.instance.rS3;
                return;
            }

            if (nr == 2)
            {
                transform.GetChild(4).GetComponent<Image>().sprite = GameManager.instance.rS2;
                return;
            }

            if (nr == 1)
            {
                transform.GetChild(4).GetComponent<Image>().sprite = GameManager.instance.rS1;
                return;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
