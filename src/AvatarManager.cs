/*
 * Avatar editor. currentType selects a face part from 1 to 13, and currentStyle and currentColor
 * mirror that part's pair in avt. Each change is written back through AssignNew and redrawn on
 * tmpAvatar through Avatar.UpdateDisplayAvatar. SetupBackGroundChoose points avt at the saved
 * gameData.avatar object, so edits change the saved data directly, and then selects type 1.
 */
using UnityEngine;
using UnityEngine.UI;
public class AvatarManager : MonoBehaviour
{
	public GameObject tmpAvatar;
	public AvatarInfo avt;
	public int currentStyle;
	public int currentType;
	public int currentColor;
	public GameObject styles;
	public GameObject colors;
	public int maxStyles;
	public void PreviousStyle()
	{
		// Steps back and clamps to 1..maxStyles, so at 1 it stays 1. NextStyle clamps the same
		// way, holding at 5 when maxStyles is 5.
		currentStyle--;
		currentStyle = Mathf.Clamp(currentStyle, 1, maxStyles);
		UpdateCurrentStyleColor();
		AssignNew();
		UpdateAvatar();
	}
	public void NextStyle()
	{
		currentStyle++;
		currentStyle = Mathf.Clamp(currentStyle, 1, maxStyles);
		UpdateCurrentStyleColor();
		AssignNew();
		UpdateAvatar();
	}
	public void ChangeType(int i)
	{
		// Reselecting the same type does nothing. If currentType is already 1,
		// SetupBackGroundChoose's ChangeType(1) does not reload the style from the newly assigned
		// avt.
		if (currentType == i)
			return;
		currentType = i;
		UpdateStyles();
		UpdateNewColors();
		UpdateNewStyles();
		UpdateCurrentStyleColor();
		UpdateType();
	}
	public void UpdateNewStyles()
	{
		// Fixes the style count at 5. Extra entries are destroyed from the front, and missing ones
		// are cloned from the first entry, so at least one entry must exist. The second loop ends
		// only if each clone lands under styles.
		maxStyles = 5;
		while (styles.transform.childCount > maxStyles)
		{
			DestroyImmediate(styles.transform.GetChild(0).gameObject);
		}
		while (styles.transform.childCount < maxStyles)
		{
			GameManager.instance.InstantiateGameObjectUI(styles.transform.GetChild(0).gameObject);
		}
	}
	public void UpdateNewColors()
	{
		// Same rebuild for the colour entries, with a fixed count of 3.
		int maxColors = 3;
		while (colors.transform.childCount > maxColors)
		{
			DestroyImmediate(colors.transform.GetChild(0).gameObject);
		}
		while (colors.transform.childCount < maxColors)
		{
			GameManager.instance.InstantiateGameObjectUI(colors.transform.GetChild(0).gameObject);
		}
	}
	public void UpdateType()
	{
		// Only type 1 writes its style back here, and the colour is left as it is.
		if (currentType == 1)
			avt.h = currentStyle;
	}
	public void UpdateCurrentStyleColor()
	{
		for (int i = 0; i < styles.transform.childCount; i++)
		{
			styles.transform.GetChild(i).GetComponent<Image>().color = Color.white;
		}
		// A style of 0 or -1, as set by the defaults, or past the entries, as the avatar grid can
		// set, has no entry to highlight.
		if (currentStyle >= 1 && currentStyle <= styles.transform.childCount)
			styles.transform.GetChild(currentStyle - 1).GetComponent<Image>().color = Color.red;
	}
	public void BasePress(int i)
	{
		// Sets f, which UpdateAvatar passes to tmpAvatar before redrawing.
		avt.f = i;
		UpdateAvatar();
	}
	void Start()
	{

	}
	public void UpdateAvatar()
	{
		tmpAvatar.transform.GetComponent<Avatar>().avt = avt;
		tmpAvatar.transform.GetComponent<Avatar>().UpdateDisplayAvatar(true);
	}
	public void SetupBackGroundChoose()
	{
		GameManager.instance.avatarPanel.gameObject.SetActive(true);
		avt = GameManager.instance.gameData.avatar;
		UpdateAvatar();
		ChangeType(1);
	}
	void Update()
	{

	}
	/// <summary>
	/// Loads the style/colour pair of the selected part. A type outside 1..13 leaves both values
	/// unchanged.
	/// </summary>
	void UpdateStyles()
	{
		if (currentType == 1)
		{
			currentStyle = avt.h;
			currentColor = avt.hC;
		}
		if (currentType == 2)
		{
			currentStyle = avt.e;
			currentColor = avt.eC;
		}
		if (currentType == 3)
		{
			currentStyle = avt.eb;
			currentColor = avt.ebC;
		}
		if (currentType == 4)
		{
			currentStyle = avt.n;
			currentColor = avt.nC;
		}
		if (currentType == 5)
		{
			currentStyle = avt.m;
			currentColor = avt.mC;
		}
		if (currentType == 6)
		{
			currentStyle = avt.fH;
			currentColor = avt.fHC;
		}
		if (currentType == 7)
		{
			currentStyle = avt.j;
			currentColor = avt.jC;
		}
		if (currentType == 8)
		{
			currentStyle = avt.ha;
			currentColor = avt.haC;
		}
		if (currentType == 9)
		{
			currentStyle = avt.s;
			currentColor = avt.sC;
		}
		if (currentType == 10)
		{
			currentStyle = avt.nL;
			currentColor = avt.nLC;
		}
		if (currentType == 11)
		{
			currentStyle = avt.er;
			currentColor = avt.erC;
		}
		if (currentType == 12)
		{
			currentStyle = avt.nT;
			currentColor = avt.nTC;
		}
		if (currentType == 13)
		{
			currentStyle = avt.fT;
			currentColor = avt.fTC;
		}
	}
	/// <summary>
	/// The reverse of UpdateStyles: it stores currentStyle and currentColor into the selected
	/// part's pair in avt.
	/// </summary>
	public void AssignNew()
	{
		if (currentType == 1)
		{
			avt.h = currentStyle;
			avt.hC = currentColor;
		}
		if (currentType == 2)
		{
			avt.e = currentStyle;
			avt.eC = currentColor;
		}
		if (currentType == 3)
		{
			avt.eb = currentStyle;
			avt.ebC = currentColor;
		}
		if (currentType == 4)
		{
			avt.n = currentStyle;
			avt.nC = currentColor;
		}
		if (currentType == 5)
		{
			avt.m = currentStyle;
			avt.mC = currentColor;
		}
		if (currentType == 6)
		{
			avt.fH = currentStyle;
			avt.fHC = currentColor;
		}
		if (currentType == 7)
		{
			avt.j = currentStyle;
			avt.jC = currentColor;
		}
		if (currentType == 8)
		{
			avt.ha = currentStyle;
			avt.haC = currentColor;
		}
		if (currentType == 9)
		{
			avt.s = currentStyle;
			avt.sC = currentColor;
		}
		if (currentType == 10)
		{
			avt.nL = currentStyle;
			avt.nLC = currentColor;
		}
		if (currentType == 11)
		{
			avt.er = currentStyle;
			avt.erC = currentColor;
		}
		if (currentType == 12)
		{
			avt.nT = currentStyle;
			avt.nTC = currentColor;
		}
		if (currentType == 13)
		{
			avt.fT = currentStyle;
			avt.fTC = currentColor;
		}
	}
}
