/*
 * Lays out one season page as a column of week rows, one per week of the season, filled from saved
 * week data. The page deletes itself once the season scroller's z is two or more away from nr, so
 * only neighbouring seasons stay alive.
 */
using UnityEngine;

public class ResizeWithParent : MonoBehaviour
{
	public int nr;

	public void UpdateTheSeason()
	{
		GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.parent.parent.GetComponent<RectTransform>().rect.width, GetComponent<RectTransform>().rect.height);
		float height = transform.GetChild(0).GetComponent<RectTransform>().rect.height;
		// DestroyImmediate is needed because childCount must drop inside the loop, or the loop
		// would never end; child 0 stays as the row template.
		while (transform.childCount > 1)
		{
			Object.DestroyImmediate(transform.GetChild(1).gameObject);
		}
		for (int i = 0; i < GameManager.instance.numWeeksPerSeason; i++)
		{
			GameObject gameObject = transform.GetChild(0).gameObject;
			if (i > 0)
			{
				gameObject = GameManager.instance.InstantiateGameObjectUI(transform.GetChild(0).gameObject);
				gameObject.transform.SetParent(transform);
				gameObject.transform.SetAsLastSibling();
				gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, (float)(-i) * height - height / 2f - (float)(i * 7));
			}
			// Rows sit one row height apart plus a 7-unit gap: with a height of 100, row 2 lands
			// at y = -214.
			gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, (float)(-i) * height - (float)(i * 7));
			Debug.Log(nr + " " + i + 1);
			Debug.Log(GameManager.instance.gameData.seasons[nr].weeks.Length + " " + transform.childCount);
			// Week entries are read from index 1, so week i+1 fills row i.
			gameObject.GetComponent<WeekPanel>().ws = GameManager.instance.gameData.seasons[nr].weeks[i + 1];
			gameObject.GetComponent<WeekPanel>().UpdateWeekResultPanel();
			if (nr == GameManager.instance.gameData.season && i + 1 == GameManager.instance.gameData.week)
			{
				// For the week being played, the live weekResult replaces the stored entry before
				// the row is marked current.
				if (GameManager.instance.gameData.weekResult.isPlaying)
				{
					gameObject.GetComponent<WeekPanel>().ws = GameManager.instance.gameData.weekResult;
					gameObject.GetComponent<WeekPanel>().UpdateWeekResultPanel();
				}
				gameObject.GetComponent<WeekPanel>().CurrentAt();
			}
		}
		// The height covers every row plus 147 units, and it is set on both this page and its
		// parent.
		GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, (float)GameManager.instance.numWeeksPerSeason * height + 147f);
		transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x, (float)GameManager.instance.numWeeksPerSeason * height + 147f);
	}

	private void Update()
	{
		if (Mathf.Abs(transform.parent.parent.parent.GetComponent<ScrollRectSnapSeasons>().z - nr) >= 2)
		{
			Object.DestroyImmediate(base.gameObject);
		}
	}
}
