/*
 * Drives one power-item card in the UI, with behaviour chosen by type. Type 1 entries sit in a
 * scrolling list and use their sibling position as the card index, type 0 are deck slots that read
 * their card from gameData.powerItems, and type -1 keeps a preset index. GetAvatar draws the card.
 * The pointer handlers run a drag from one item onto another through GameManager's
 * firstPowerItemDrag, secondPowerItemDrag and onDrag. On release, the source item swaps or assigns
 * cards and refreshes both items by calling Start again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class PowerItem : MonoBehaviour, IPointerDownHandler,
IBeginDragHandler, IEndDragHandler, IPointerUpHandler, IPointerEnterHandler, IDragHandler, IPointerExitHandler {
    public int type;
    public int index;
    public bool touchedDown;
    public bool onDrag;
    public bool isLock;
    // Start is called before the first frame update
    public void Start () {
        // Removing Press before adding it keeps repeated Start calls from the drop logic from
        // stacking duplicate click listeners.
        if (GetComponent<Button>() == null) {
            gameObject.AddComponent<Button>();
        }
        gameObject.GetComponent<Button>().onClick.RemoveListener(Press);
        gameObject.GetComponent<Button>().onClick.AddListener(Press);
        GetAvatar();
    }
    // Update is called once per frame
    void Update () {
    }
    public void Press () {
        // An index of -1 means an empty slot, which gives no sound and no info panel.
        if (index == -1) {
            return;
        }
        SoundController.instance.PlayPos();
        GameManager.instance.ShowInfoPowerulItem(index);
    }
    public void GetAvatar () {
        // An object named "Info" keeps whatever index was set on it.
        if (gameObject.name != "Info") {
            if (type == 1) {
                index = transform.GetSiblingIndex();
            } else {
                if (type != -1){
                    index = GameManager.instance.gameData.powerItems[transform.GetSiblingIndex()];
                }
            }
        }
        // Child 0 is the card face. OnPointerEnter shows child 1 over a target that will accept a
        // drop and child 2 over one that refuses.
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);
        if (index == -1) {
            transform.GetChild(0).gameObject.SetActive(false);
            return;
        }
        transform.GetChild(0).gameObject.SetActive(true);
        // Unlocked cards, type -1 and "Info" use the plain sprite, and locked cards add a "_"
        // suffix. The file name is the card's enum value plus one, so value 0 loads "PowerItem/1"
        // or "PowerItem/1_".
        if (type == -1 || GameManager.instance.gameData.unlockedPowerItem[index] || name == "Info") {
            transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("PowerItem/" + ((int) Generation.instance.powerItemCards[index].name+1).ToString());
            transform.GetChild(0).GetChild(1).GetChild(1).gameObject.SetActive(true);
        } else {
            transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("PowerItem/" + ((int) Generation.instance.powerItemCards[index].name+1).ToString() + "_");
            transform.GetChild(0).GetChild(1).GetChild(1).gameObject.SetActive(false);
        }
        transform.GetChild(0).GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>(((int) Generation.instance.powerItemCards[index].level+1).ToString());
        // bonusRating is scaled by 0.1 and shown with one decimal, so 25 displays "Rating: + 2.5".
        transform.GetChild(0).GetChild(3).GetComponent<Text>().text = "Rating: + " + (Generation.instance.powerItemCards[index].bonusRating * 0.1f).ToString("0.0");
        transform.GetChild(0).GetChild(0).GetComponent<Text>().text =  EventController.instance.FormatFromEnum(Generation.instance.powerItemCards[index].name.ToString());
        // With maxLevel at 0, the lock applies only when expLevel is negative.
        int maxLevel = 0;
        if (GameManager.instance.gameData.expLevel < maxLevel) {
            isLock = true;
            EventController.instance.ApplyLockToImage(gameObject, maxLevel, false);
        }
    }
    public void OnBeginDrag (PointerEventData eventData) {
        if (type == 1) {
            // List items forward drag events to the ScrollRect three levels up, so the list still
            // scrolls while a finger starts on an item.
            transform.parent.parent.parent.GetComponent<ScrollRect>().SendMessage("OnBeginDrag", eventData);
        }
    }
    public void OnDrag (PointerEventData eventData) {
        if (type == 1) {
            transform.parent.parent.parent.GetComponent<ScrollRect>().SendMessage("OnDrag", eventData);
        }
        // A deck slot begins a card drag on any touch movement after a valid press. A list item
        // needs a downward swipe: delta y below -5 and a normalized y below -0.5. For example, a
        // delta of (10,-6) gives about -0.51 and starts a drag, while (20,-6) gives about -0.29
        // and keeps scrolling. Only touches count, not mouse input.
        if (type == 0) {
            if (Input.touches.Length != 0 && touchedDown) {
                GameManager.instance.onDrag = true;
            }
        } else if (type == 1) {
            if (Input.touches.Length != 0) {
                if (Input.touches[0].deltaPosition.y < -5) {
                    if (Input.touches[0].deltaPosition.normalized.y < -0.5f && touchedDown) {
                        GameManager.instance.onDrag = true;
                    }
                }
            }
        }
    }
    public void OnEndDrag (PointerEventData eventData) {
        if (type == 1) {
            transform.parent.parent.parent.GetComponent<ScrollRect>().SendMessage("OnEndDrag", eventData);
        }
    }
    public void OnPointerDown (PointerEventData eventData) {
        // Only types 7, 1 and 0 can start a drag. Empty or locked cards, and deck slots holding
        // -1, are refused. Clearing the second item stops a stale target from a previous drag
        // being used.
        if (type == 7 || type == 1 || type == 0) {
            if (index == -1 || !GameManager.instance.gameData.unlockedPowerItem[index]) {
                return;
            }
            if (type == 0 && GameManager.instance.gameData.powerItems[transform.GetSiblingIndex()] == -1) {
                return;
            }
            GameManager.instance.firstPowerItemDrag = this;
            GameManager.instance.secondPowerItemDrag = null;
            touchedDown = true;
        }
    }
    public void OnPointerEnter (PointerEventData eventData) {
        // A list item never accepts a card from another list item and accepts a deck card only
        // when unlocked. A deck slot always accepts.
        if (GameManager.instance.onDrag) {
            if (GetComponent<PowerItem>() == GameManager.instance.firstPowerItemDrag) {
                return;
            }
            if (GetComponent<PowerItem>().type == 1) {
                if (GameManager.instance.firstPowerItemDrag.type == 1) {
                    transform.GetChild(2).gameObject.SetActive(true);
                    return;
                } else if (GameManager.instance.gameData.unlockedPowerItem[index]) {
                    transform.GetChild(1).gameObject.SetActive(true);
                    GameManager.instance.secondPowerItemDrag = this;
                } else {
                    transform.GetChild(2).gameObject.SetActive(true);
                }
            } else if (GetComponent<PowerItem>().type == 0) {
                GameManager.instance.secondPowerItemDrag = this;
                transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }
    public void OnPointerExit (PointerEventData eventData) {
        // Leaving any item other than the source clears its highlights and the pending drop
        // target.
        if (GetComponent<PowerItem>() != GameManager.instance.firstPowerItemDrag) {
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            GameManager.instance.secondPowerItemDrag = null;
        }
    }
    public void OnPointerUp (PointerEventData eventData) {
        onDrag = false;
        if (type == 11 || type == 12) {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        if (EventController.instance.firstCardDraged != null) {
            if (EventController.instance.firstCardDraged.type == 7 && touchedDown) {
                EventController.instance.tacticTemplate.gameObject.SetActive(false);
            }
        }
        // touchedDown is set only on the item where the press began, so only the drag source
        // completes the drop.
        if (touchedDown == true) {
            touchedDown = false;
            GameManager.instance.onDrag = false;
            PowerItem pwOne = GameManager.instance.firstPowerItemDrag;
            PowerItem pwTwo = GameManager.instance.secondPowerItemDrag;
            if (pwOne != null && pwTwo != null) {
                // Dropping a card onto the same card index changes nothing and skips the refresh.
                if (pwTwo.index != pwOne.index) {
                    // Two deck slots swap cards in both gameData and the components. Slots holding
                    // 3 and 5 end up holding 5 and 3.
                    if (pwOne.type == 0 && pwTwo.type == 0) {
                        int tmp = pwOne.index;
                        GameManager.instance.gameData.powerItems[pwOne.transform.GetSiblingIndex()]= pwTwo.index;
                        pwOne.index = pwTwo.index;
                        GameManager.instance.gameData.powerItems[pwTwo.transform.GetSiblingIndex()] = tmp;
                        pwTwo.index = tmp;
                        pwOne.Start();
                        pwTwo.Start();
                    } else if (pwOne.type == 0 && pwTwo.type == 1) {
                        // A deck slot dropped on a list item takes that card, and any other of the
                        // first five deck entries holding it is cleared. With a deck of [2,4,...],
                        // dragging slot 0 onto list card 4 gives [4,-1,...].
                        if (!GameManager.instance.gameData.unlockedPowerItem[pwTwo.index]) {
                            Debug.Log("not unloked");
                            return;
                        }
                        GameManager.instance.gameData.powerItems[pwOne.transform.GetSiblingIndex()] = pwTwo.index;
                        pwOne.index = pwTwo.index;
                        pwOne.Start();
                        for (int i = 0; i < 5; i ++) {
                            if (i != pwOne.transform.GetSiblingIndex()) {
                                if (GameManager.instance.gameData.powerItems[i] == pwOne.index) {
                                    GameManager.instance.gameData.powerItems[i] = -1;
                                }
                            }
                        }
                    } else if (pwOne.type == 1 && pwTwo.type == 0) {
                        // pwTwo.index is not set here. Its Start calls GetAvatar, which rereads
                        // the index from gameData because it is a deck slot. The loop then clears
                        // the same card from every other deck entry.
                        GameManager.instance.gameData.powerItems[pwTwo.transform.GetSiblingIndex()] = pwOne.index;
                        pwOne.Start();
                        pwTwo.Start();
                        for (int i = 0; i < GameManager.instance.maxNumCardDesk; i ++) {
                            if (i != pwTwo.transform.transform.GetSiblingIndex()) {
                                if (GameManager.instance.gameData.powerItems[i] == pwOne.index) {
                                    GameManager.instance.gameData.powerItems[i] = -1;
                                }
                            }
                        }
                    }
                    // Runs after any drop between different indices, but not after the early
                    // return for a locked card.
                    GameManager.instance.UpdateAllAccessories();
                }
            }
        }
    }
}
