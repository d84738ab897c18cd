/*
 * Draws an avatar from an AvatarInfo onto child Images. UpdateDisplayAvatar hides every child,
 * then either asks GameManager to fetch the Facebook picture into the last child, or shows the
 * third-from-last child with a head sprite from Resources. GetAvatarFromFacebook downloads a
 * profile picture and caches it as a Sprite in GameManager.instance.avatars, keyed by user id.
 * Slots are found by counting back from the last child, so the child order must be kept.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Avatar : MonoBehaviour
{
	public AvatarInfo avt;
	public Image head;
	public Image hair;
	public Image hairBehind;
	public Image eyes;
	public Image eyebrows;
	public Image nose;
	public Image mouth;
	public Image facialHair;
	public Image jersey;
	public Image headAccessories;
	public Image sunGlasses;
	public Image neckLake;
	public Image earrings;
	public Image neckTatoo;
	public Image facialTattoo;

	void Start()
	{

	}
	/// <summary>
	/// On a cache hit, the cached sprite goes into the last child and the coroutine stops. On a
	/// miss, a 128x128 picture is downloaded into a texture, and one sprite made from it is
	/// displayed while a second is added to the cache under userId.
	/// </summary>
	IEnumerator GetAvatarFromFacebook(string userId)
	{
		if (GameManager.instance.avatars.ContainsKey(userId))
		{
			Debug.Log("Contains");
			transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);
			transform.GetChild(transform.childCount - 1).GetComponent<Image>().sprite = GameManager.instance.avatars[userId];
			yield break;
		}
		WWW url = new WWW("https://graph.facebook.com/" + userId + "/picture?type=large&redirect=true&width=128&height=128");
		Texture2D textFb2 = new Texture2D(128, 128, TextureFormat.DXT1, false);
		yield return url;
		Debug.Log("ADD A AVATARS! 1");
		url.LoadImageIntoTexture(textFb2);
		transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);
		transform.GetChild(transform.childCount - 1).GetComponent<Image>().sprite = Sprite.Create(textFb2, new Rect(0, 0, textFb2.width, textFb2.height), new Vector2(.5f, .5f));
		GameManager.instance.avatars.Add(userId, Sprite.Create(textFb2, new Rect(0, 0, textFb2.width, textFb2.height), new Vector2(.5f, .5f)));
		Debug.Log("ADD A AVATARS 2!");
	}
	public void UpdateDisplayAvatar(bool useBorder)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}

		// When iF is set, the picture for idF fills the last child and the drawn head is skipped.
		if (avt.iF)//dung avatar facebook
		{
			GameManager.instance.GetImage(avt.idF, transform.GetChild(transform.childCount - 1).gameObject);
			return;
		}
		//Head
		transform.GetChild(transform.childCount - 3).gameObject.SetActive(true);
		// h of -1 falls back to avatarprofile/King. Any other value loads avatarsss/ plus the
		// number, so h = 3 loads avatarsss/3.
		if (avt.h != -1)
			transform.GetChild(transform.childCount - 3).GetComponent<Image>().sprite = Resources.Load<Sprite>("avatarsss/" + avt.h);
		else
			transform.GetChild(transform.childCount - 3).GetComponent<Image>().sprite = Resources.Load<Sprite>("avatarprofile/King");
	}
	// Update is called once per frame
	void Update()
	{
	}
}
/// <summary>
/// Serializable avatar description kept in game data. iF selects a Facebook picture by idF. The int
/// fields are read and written in style/colour pairs by AvatarManager, for example h with hC.
/// </summary>
[System.Serializable]
public class AvatarInfo
{
	public bool iF;//facebook
	public string idF;
	public SexType sexType;
	public int f;
	public int fC;
	public int h;
	public int hC;
	public int e;
	public int eC;
	public int eb;
	public int ebC;
	public int n;
	public int nC;
	public int m;
	public int mC;
	public int fH;
	public int fHC;
	public int j;
	public int jC;
	public int ha;
	public int haC;
	public int s;
	public int sC;
	public int nL;
	public int nLC;
	public int er;
	public int erC;
	public int nT;
	public int nTC;
	public int fT;
	public int fTC;
	public int background;
	public int pin;

	/// <summary>
	/// A new AvatarInfo starts as Male with every number at 0.
	/// </summary>
	public AvatarInfo()
	{
		sexType = SexType.Male;
	}
	public void SetDefaultMale()
	{
		sexType = SexType.Male;
		f = 1;
		h = 0;
	}
	public void SetDefaultFemale()
	{
		SetDefaultMale();
		sexType = SexType.Male;
	}
}
