/*
 * Shop list entry that reacts to touches forwarded to it. Presses and drags are passed on to the
 * Lister two levels up so the list scrolls. A release without a drag either buys myItem through
 * ShopManager or, when isItem is false, sends Func to Obj. After a purchase it refreshes level
 * lights, owned counts and, for skip items, the price and the disabled overlay. Start must run
 * first, since it caches the Lister, the overlay and the scale that the press effect returns to.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemBTN : MonoBehaviour
{
  bool Dragged;
  public bool isItem = true;
  public Item myItem;
  public int UpgradeIndex;
  public GameObject Obj;
  public string Func = "";
  public string Param = "";
  Transform ItemDisable;
  public float GrowScale = 1;
  private Lister RootLister;
  private Transform MyTrans;
  private Vector3 FirstScale;

  public void Start()
  {
    // The Lister must sit on the grandparent, because the button lives inside the list's moving
    // child.
    RootLister = (Lister)transform.parent.parent.GetComponent(typeof(Lister));
    ItemDisable = transform.Find("ItemDis");
    MyTrans = transform;
    FirstScale = MyTrans.localScale;
    UpdateUpgrades();
    CalculateSkipPrice();
  }

  public void OnEnable()
  {
    if (isItem == true)
      ((TextMesh)transform.Find("price").GetComponent(typeof(TextMesh))).text = myItem.price.ToString();
  }

  public void TouchDown(Vector2 v)
  {
    RootLister.TouchDown(v);
    // Shrinks the button to 95% while pressed; a drag or release restores FirstScale.
    MyTrans.localScale = FirstScale * 0.95f;
  }

  public void TouchDrag(Vector2 v)
  {
    Dragged = true;
    RootLister.TouchDrag(v);
    MyTrans.localScale = FirstScale;
  }

  public void TouchUp(Vector2 v)
  {
    MyTrans.localScale = FirstScale;
    // Only a tap counts as a choice; any drag before release makes the touch a scroll only, and
    // Dragged is cleared afterwards for the next touch.
    if (Dragged == false && isItem == true)
      StartCoroutine(DoScript());
    else if (Dragged == false && isItem == false)
      DoScriptItem();
    Dragged = false;
    RootLister.TouchUp(v);
  }

  public void DoScriptItem()
  {
    transform.localScale = FirstScale;
    // When Param is empty no argument is sent, so Func is called as a parameterless method on Obj.
    if (Obj && Func != string.Empty)
      if (Param == string.Empty)
        Obj.SendMessage(Func, SendMessageOptions.DontRequireReceiver);
      else
        Obj.SendMessage(Func, Param, SendMessageOptions.DontRequireReceiver);
  }

  public IEnumerator DoScript()
  {
    try
    {
      ShopManager.p.Buy(myItem);
      UpdateUpgrades();
      // Shows the ItemDis overlay after a purchase; CalculateSkipPrice may later hide it again for
      // skip items.
      ItemDisable.gameObject.renderer.enabled = true;
      CalculateSkipPrice();
    }
    catch (System.Exception ex)
    {
      System.Log.Logger.ErrorLog("Item Button Do Script" + ex.ToString());
    }
    yield return new WaitForSeconds(0.2f);
  }

  public void UpdateUpgrades()
  {
    if (myItem.name.Contains("Upgrade"))
    {
      int Level = ShopManager.p.MyItems[UpgradeIndex].Level;
      ChangePrice();
      // Hides all five level lights L1 to L5, then shows the first Level of them; for example,
      // Level 3 lights L1, L2 and L3.
      for (int i = 1; i < 6; i++)
        transform.Find("L" + i.ToString()).renderer.enabled = false;
      for (int i = 1; i < Level + 1; i++)
        transform.Find("L" + i.ToString()).renderer.enabled = true;
    }
    if (myItem.name.Contains("Item"))
    {
      // The stored count is negated for display and followed by the text Texts[8].
      string CountText = (-ShopManager.p.MyItems[UpgradeIndex].count.Get()).ToString() + ShopManager.p.Texts[8];
      ((TextMesh)transform.Find("Count").GetComponent(typeof(TextMesh))).text = CountText;
    }
  }

  public int i()
  {
    string a = myItem.name;
    if (object.Equals(a, ShopManager.p.MyItems[0].name))
      return 0;
    else if (object.Equals(a, ShopManager.p.MyItems[1].name))
      return 1;
    else if (object.Equals(a, ShopManager.p.MyItems[2].name))
      return 2;
    else
      return 0;
  }

  public void ChangePrice()
  {
    int Level = ShopManager.p.MyItems[UpgradeIndex].Level;
    // Levels 4 and 5 share a price of 20000; any other level leaves the current price unchanged.
    if (Level == 1)
      myItem.price = 6000;
    else if (Level == 2)
      myItem.price = 10000;
    else if (Level == 3)
      myItem.price = 15000;
    else if (Level == 4)
      myItem.price = 20000;
    else if (Level == 5)
      myItem.price = 20000;
    ((TextMesh)transform.Find("price").GetComponent(typeof(TextMesh))).text = myItem.price.ToString();
  }

  public void CalculateSkipPrice()
  {
    if (!myItem.name.Contains("Skip"))
      return;
    StartCoroutine(CheckEnable());
    // Other buttons under the same parent also re-check their skip state after this one changes.
    transform.parent.BroadcastMessage("CheckEnable");
  }

  public IEnumerator CheckEnable()
  {
    if (!myItem.name.Contains("Skip"))
    {
      yield break;
    }
    // Reads MissionManager 0.2 s later, after the purchase handling of this frame has finished.
    yield return new WaitForSeconds(0.2f);
    if (myItem.name == "Skip1")
      ItemDisable.gameObject.renderer.enabled = !MissionManager.p.CanSkip1();
    if (myItem.name == "Skip2")
      ItemDisable.gameObject.renderer.enabled = !MissionManager.p.CanSkip2();
    if (myItem.name == "Skip3")
      ItemDisable.gameObject.renderer.enabled = !MissionManager.p.CanSkip3();
    // The price grows by 100 per Multiply step; for example, Multiply 3 gives 1300.
    myItem.price = 1000 + MissionManager.p.Multiply * 100;
    ((TextMesh)transform.Find("price").GetComponent(typeof(TextMesh))).text = myItem.price.ToString();
  }
}
