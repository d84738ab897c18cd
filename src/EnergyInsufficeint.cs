/*
 * Refreshes an energy display (number label, bar scale, warning color and animator state) from one
 * of several energy sources. Start caches the first child's Animator and Image and that Image's
 * starting color. Update then works only on frames where frameCount % 60 equals 1. A type of 0
 * reads the local saved energy from gameData. A type of 1 reads GamePlayController,
 * MultiplayerManager or the parent PlayerInGame, chosen by game mode, team and whether a legend
 * match is on. Energy below 40 turns the image red and plays "NoE"; otherwise "OkE" plays and the
 * cached color is restored. Child 0 is the bar, child 1 the text and child 2 an extra marker shown
 * or hidden per side.
 */
using UnityEngine;
using UnityEngine.UI;
public class EnergyInsufficeint : MonoBehaviour
{
    Animator animator;
    /// <summary>
    /// Overwritten in Start with child 0's Image color, so any value set in the Inspector is
    /// replaced before the first use.
    /// </summary>
    public Color baseColor;
    public Image img;
    public int type = 0;
    public int team = 0;
    /// <summary>
    /// Filled from the parent only when type is 1; the non-multiplayer branch of Update reads it.
    /// </summary>
    public PlayerInGame playerInGame;
    void Start()
    {
        animator = this.transform.GetChild(0).GetComponent<Animator>();
        baseColor = this.transform.GetChild(0).GetComponent<Image>().color;
        img = this.transform.GetChild(0).GetComponent<Image>();
        if (type == 1)
        {
            playerInGame = this.transform.parent.GetComponent<PlayerInGame>();
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Frames 1, 61, 121 and so on pass this check, so the display refreshes once every 60
        // frames.
        if (Time.frameCount % 60 != 1) return;
        if (type == 0)
        {
            if (this.transform.GetChild(1) != null && this.transform.GetChild(1).GetComponent<Text>() != null)
            {
                // Energy of 98 or more already shows "Max", the same cutoff at which EnergyBuying
                // refuses a drink.
                this.transform.GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.energy >= 98 ? "Max" : GameManager.instance.gameData.energy.ToString("0");
                if (GameManager.instance.gameData.maxEnergy >= 1) { this.transform.GetChild(1).GetComponent<Text>().text = "Max"; }
                // For the object named "MAIN", maxEnergy is shown as a match count: 1 gives "Max
                // (1 Match)", 3 gives "Max (3 Matches)", and anything above 1000 gives "Max
                // (Unlimited Matches)".
                if (GameManager.instance.gameData.maxEnergy >= 1 && this.transform.name == "MAIN") { this.transform.GetChild(1).GetComponent<Text>().text = "Max (" + GameManager.instance.gameData.maxEnergy + (GameManager.instance.gameData.maxEnergy > 1 ? " Matches)" : " Match)"); if (GameManager.instance.gameData.maxEnergy > 1000) { this.transform.GetChild(1).GetComponent<Text>().text = "Max (" + "Unlimited Matches)"; } }

            }

            if (this.transform.childCount > 0)
            {
                // The x-scale is the fill fraction (energy 60 gives 0.6, or 1 while maxEnergy is
                // active). The y and z scales are the reciprocals of this object's own scale,
                // which cancels the parent's scale on those axes.
                this.transform.GetChild(0).localScale = new Vector3(GameManager.instance.gameData.maxEnergy >= 1 ? 1 : GameManager.instance.gameData.energy * 0.01f, 1 / this.transform.localScale.y, 1 / this.transform.localScale.z);
            }


            if (type == 0)
            {
                // The warning is skipped entirely while maxEnergy is active, whatever energy value
                // is stored.
                if (GameManager.instance.gameData.maxEnergy <= 0 && GameManager.instance.gameData.energy < 40)
                {
                    img.color = Color.red;
                    animator.Play("NoE");
                }
                else
                {
                    animator.Play("OkE");
                    img.color = baseColor;
                }
            }

            else if (type == 1)
            {
                if (GamePlayController.instance.p2Energy < 40)
                {
                    img.color = Color.red;
                    animator.Play("NoE");
                }
                else
                {
                    animator.Play("OkE");
                    img.color = baseColor;
                }
            }
        }
        else if (type == 1)
        {
            // In multiplayer, team 2 shows the opponent's p2Energy and hides child 2; any other
            // team shows the local energy and shows child 2.
            if (GameManager.instance.gameMode == GameMode.Multiplayer)
            {
                if (team == 2)
                {
                    if (this.transform.GetChild(1) != null && this.transform.GetChild(1).GetComponent<Text>() != null)
                    {
                        this.transform.GetChild(1).GetComponent<Text>().text = GamePlayController.instance.p2Energy.ToString("0");
                    }
                    // isP2EnergyMax replaces only the text; the bar below still scales from
                    // p2Energy.
                    if (GamePlayController.instance.isP2EnergyMax && this.transform.GetChild(1) != null && this.transform.GetChild(1).GetComponent<Text>() != null) { this.transform.GetChild(1).GetComponent<Text>().text = "Max"; }

                    if (this.transform.childCount > 0)
                    {
                        this.transform.GetChild(0).localScale = new Vector3(GamePlayController.instance.p2Energy * 0.01f, 1 / this.transform.localScale.y, 1 / this.transform.localScale.z);
                    }
                    this.transform.GetChild(2).gameObject.SetActive(false);
                    if (GamePlayController.instance.p2Energy < 40)
                    {
                        img.color = Color.red;
                        animator.Play("NoE");
                    }
                    else
                    {
                        animator.Play("OkE");
                        img.color = baseColor;
                    }
                }
                else
                {
                    if (this.transform.GetChild(1) != null && this.transform.GetChild(1).GetComponent<Text>() != null)
                    {
                        this.transform.GetChild(1).GetComponent<Text>().text = GameManager.instance.gameData.energy.ToString("0");
                    }
                    if (GameManager.instance.gameData.maxEnergy >= 1 && this.transform.GetChild(1) != null && this.transform.GetChild(1).GetComponent<Text>() != null) { this.transform.GetChild(1).GetComponent<Text>().text = "Max"; }

                    if (this.transform.childCount > 0)
                    {
                        this.transform.GetChild(0).localScale = new Vector3(GameManager.instance.gameData.energy * 0.01f, 1 / this.transform.localScale.y, 1 / this.transform.localScale.z);
                    }
                    this.transform.GetChild(2).gameObject.SetActive(true);
                    if (GameManager.instance.gameData.energy < 40)
                    {
                        img.color = Color.red;
                        animator.Play("NoE");
                    }
                    else
                    {
                        // Recovering to 40 or more also hides GamePlayController's tiredGameObj;
                        // dropping below 40 here does not show it again.
                        GamePlayController.instance.tiredGameObj.gameObject.SetActive(false);
                        animator.Play("OkE");
                        img.color = baseColor;
                    }
                }
            }
            else
            {
                // Outside multiplayer, team 2 in a legend match shows the coach's energy from
                // MultiplayerManager rather than a player's.
                if (playerInGame.team == 2 && MultiplayerManager.instance.isLegendMatch == true)
                {
                    if (this.transform.GetChild(1) != null && this.transform.GetChild(1).GetComponent<Text>() != null)
                    {
                        this.transform.GetChild(1).GetComponent<Text>().text = MultiplayerManager.instance.energyTennisCoach.ToString("0");
                    }
                    // The coach bar is scaled by the coach's own maximum, not by 100: 30 of 150
                    // gives 0.2. The threshold below uses the same ratio as a percentage, so 30 *
                    // 100 / 150 = 20 is under 40 and turns red.
                    this.transform.GetChild(0).localScale = new Vector3(MultiplayerManager.instance.energyTennisCoach * 1.0f / GameManager.instance.gameData.legendCoach.maxEnergy, 1 / this.transform.localScale.y, 1 / this.transform.localScale.z);
                    if (MultiplayerManager.instance.energyTennisCoach * 100.0f / GameManager.instance.gameData.legendCoach.maxEnergy < 40)
                    {
                        img.color = Color.red;
                        animator.Play("NoE");
                    }
                    else
                    {
                        animator.Play("OkE");
                        img.color = baseColor;
                    }
                    this.transform.GetChild(2).gameObject.SetActive(false);
                }
                else
                {
                    // The other side reads the energy stored on PlayerInGame's mineMatchData;
                    // while that is null, this display is left unchanged.
                    if (playerInGame.mineMatchData != null)
                    {
                        if (this.transform.childCount > 0)
                        {
                            if (this.transform.GetChild(1) != null && this.transform.GetChild(1).GetComponent<Text>() != null)
                            {
                                this.transform.GetChild(1).GetComponent<Text>().text = playerInGame.mineMatchData.energy.ToString("0");
                            }
                            this.transform.GetChild(0).localScale = new Vector3(playerInGame.mineMatchData.energy * 0.01f, 1 / this.transform.localScale.y, 1 / this.transform.localScale.z);
                        }
                        if (playerInGame.mineMatchData.energy < 40)
                        {
                            img.color = Color.red;
                            animator.Play("NoE");
                        }
                        else
                        {
                            animator.Play("OkE");
                            img.color = baseColor;
                        }
                        // Child 2 is hidden when the data belongs to a player whose id differs
                        // from the local MultiplayerManager id; this branch never re-shows it.
                        if (playerInGame.mineMatchData.id != MultiplayerManager.instance.id)
                        {
                            this.transform.GetChild(2).gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }
}
