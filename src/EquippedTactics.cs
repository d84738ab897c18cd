/*
 * Fills allTacticPanel with the tactic cards of one star level each time the object is enabled,
 * and removes the generated cards when it is disabled. The panel's first four children act as
 * templates. InitTacticsCR deletes extra children, re-anchors the templates, then walks the 24
 * tactic indices of the current star. For each tactic whose level matches, it reuses or clones a
 * card through InstantiateCard, one per frame. Cards are laid out in columns spaced by the
 * distance between templates 0 and 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class EquippedTactics : MonoBehaviour
{
    public bool[] isObjs;
    public GameObject[] listObjs;
    public int[] a;
    public float widthS;
    public float widthC;
    public float spaceH;
    public float spaceW;
    public bool isShowingTactic;
    /// <summary>
    /// Number of cards activated by the most recent init run.
    /// </summary>
    int count;
    /// <summary>
    /// Selects the block of indices star*24 to star*24+23 in Generation.instance.tactics, so that
    /// array needs at least (star+1)*24 entries.
    /// </summary>
    public int star = 0;
    public GameObject allTacticPanel;
    void Start()
    {
    }
    public GameObject InstantiateCard(int count2)
    {
        float width = allTacticPanel.transform.GetChild(3).GetComponent<RectTransform>().anchoredPosition.x - allTacticPanel.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x;
        float height = allTacticPanel.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition.y;
        float heightC = allTacticPanel.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y;
        GameObject go;
        // The slot is count2 % 24. Slots 0 to 3 use the templates themselves. Higher slots clone
        // template slot % 3 and shift it right by slot / 3 columns. For example, slot 10 clones
        // template 1 and places it at template 1's x plus 3 widths.
        if (count2 % 24 > 3)
        {
            go = GameManager.instance.InstantiateGameObjectUI(allTacticPanel.transform.GetChild(count2 % 24 % 3).gameObject);
            go.transform.SetAsLastSibling();
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(allTacticPanel.transform.GetChild(count2 % 24 % 3).GetComponent<RectTransform>().anchoredPosition.x + ((count2 % 24) / 3) * width, allTacticPanel.transform.GetChild(count2 % 24 % 3).GetComponent<RectTransform>().anchoredPosition.y);
        }
        else
        {
            go = allTacticPanel.transform.GetChild(count2 % 24).gameObject;
        }
        // Child 5 of each card holds the TacticCard. It receives the absolute tactic index before
        // GetAvatar runs, and it ignores parent CanvasGroups so the panel's group settings do not
        // apply to it.
        go.transform.GetChild(5).GetComponent<TacticCard>().index = count2;
        go.transform.GetChild(5).GetComponent<TacticCard>().GetAvatar();
        go.transform.GetChild(5).GetComponent<CanvasGroup>().ignoreParentGroups = true;
        return go;
    }

    IEnumerator InitTacticsCR()
    {
        float width1, height1, heightC;
        GameManager.instance.PlayCardNumberOfTime(4);
        // Children from index 4 on are generated cards. DestroyImmediate lowers childCount at
        // once, which lets this loop end; a deferred Destroy would leave the count unchanged.
        while (allTacticPanel.transform.childCount > 4)
        {
            DestroyImmediate(allTacticPanel.transform.GetChild(4).gameObject);
        }
        for (int i = 0; i < 4; i++)
        {
            var size = allTacticPanel.transform.GetChild(i).GetComponent<RectTransform>().rect.size;
            var pos2 = allTacticPanel.transform.GetChild(i).localPosition;
            // Size and localPosition are captured before the anchors move to left-middle and
            // applied again after, so each template keeps its on-screen place under the new
            // anchors.
            allTacticPanel.transform.GetChild(i).GetComponent<RectTransform>().anchorMax = new Vector2(0, 0.5f);
            allTacticPanel.transform.GetChild(i).GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.5f);
            allTacticPanel.transform.GetChild(i).GetComponent<RectTransform>().sizeDelta = size;
            allTacticPanel.transform.GetChild(i).localPosition = pos2;
            // All templates start hidden; only slots with a matching tactic are reactivated below.
            allTacticPanel.transform.GetChild(i).gameObject.SetActive(false);
        }
        width1 = allTacticPanel.transform.GetChild(3).GetComponent<RectTransform>().anchoredPosition.x - allTacticPanel.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x;
        height1 = allTacticPanel.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition.y;
        heightC = allTacticPanel.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y;
        int l = Generation.instance.tactics.Length;
        count = 0;
        count = 0;
        // Eight columns fit every slot, because the highest slot, 23, lands in column 23 / 3 = 7.
        allTacticPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(8f * width1, 0);
        for (int i = star * 24; i < (star + 1) * 24; i++)
        {
            // Indices whose level differs from star are skipped, so their template stays hidden or
            // no clone is made.
            if ((int)Generation.instance.tactics[i].level == star)
            {
                GameObject go = InstantiateCard(i);
                go.gameObject.SetActive(true);
                count++;
                go.transform.GetChild(5).GetComponent<Animator>().Play("Init");
                // Yielding after each card spreads the "Init" animations over consecutive frames.
                yield return null;
            }
        }
        yield return null;
    }

    IEnumerator EnableCR()
    {
        yield return StartCoroutine(InitTacticsCR());
    }
    void OnEnable()
    {
        // Started on every enable. Unity stops it if the object is disabled, and OnDisable then
        // clears any cards that were already made.
        StartCoroutine(EnableCR());
    }
    void OnDisable()
    {
        // Same cleanup as the start of InitTacticsCR, so a half-built panel is not left behind.
        while (allTacticPanel.transform.childCount > 4)
        {
            DestroyImmediate(allTacticPanel.transform.GetChild(4).gameObject);
        }
        isShowingTactic = false;
        isObjs = null;
        listObjs = null;
    }
    // Update is called once per frame
    void Update()
    {
    }
    public void UpdateEquippedTactics()
    {
    }
}
