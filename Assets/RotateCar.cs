/*
 * Turns a ring of characters by horizontal drags and snaps it to one of them. floatindex is the
 * target angle in degrees and m the step between characters (360 over their count, 72 for five).
 * The touch methods move floatindex, LateUpdate eases Obj toward it, and each snap reports index
 * to the grandparent's ShowCharacterInfo. ManageScales enlarges characters near the spot the first
 * one held at Start.
 */
using UnityEngine;

[System.Serializable]
public class RotateCar : MonoBehaviour
{
  Vector2 oldPos;
  public GameObject Obj;
  public float speed = 30;
  float RotateVel;

  public void Start()
  {
    SelectPos = Characters[0].transform.position;
    m = (360f) / Characters.Length;
    transform.parent.parent.SendMessage("ShowCharacterInfo", index);
    Characters[index].animation.CrossFadeQueued("look", 0.3f, QueueMode.CompleteOthers);
    // Unity runs OnEnable before Start on first enable, so this repeat places the ring again now
    // that m is set.
    OnEnable();
  }

  public void OnEnable()
  {
    try
    {
      index = ShopManager.p.SelectedCharacter;
      floatindex = (index * m);
      transform.parent.parent.SendMessage("ShowCharacterInfo", index);
    }
    catch (System.Exception ex)
    {
      System.Log.Logger.ErrorLog(ex.ToString());
    }
  }

  public void TouchDown(Vector2 v)
  {
    oldPos = v;
  }

  public void TouchDrag(Vector2 v)
  {
    // The pixel change is taken as a share of screen width, so with speed 360 a drag across the
    // whole screen turns one full circle, and dragging right lowers the angle.
    RotateVel = v.x - oldPos.x;
    RotateVel = RotateVel / Screen.width;
    floatindex -= RotateVel * speed;
    floatindex %= 360;
    oldPos = v;
  }

  public void TouchUp(Vector2 v)
  {
    // Snaps to the nearest step: with m 72, an angle of 357 becomes 360 and index 5, which the
    // next check wraps to 0.
    floatindex = Mathf.Round(floatindex / m) * (m);
    index = (int)Mathf.Round(floatindex / m);
    if (index == Characters.Length)
      index = 0;
    transform.parent.parent.SendMessage("ShowCharacterInfo", index);
    Characters[index].animation.CrossFade("Hello");
    Characters[index].animation.CrossFadeQueued("look", 0.3f, QueueMode.CompleteOthers);
  }

  public void LateUpdate()
  {
    Vector3 angles = Obj.transform.eulerAngles;
    angles.y = Mathf.LerpAngle(Obj.transform.eulerAngles.y, floatindex, 7 * Time.deltaTime);
    Obj.transform.eulerAngles = angles;
    RotateVel = Mathf.Lerp(RotateVel, 0, Time.deltaTime);
    if (floatindex < 0)
      floatindex += 360;
    ManageScales();
  }
  public float m;
  public GameObject[] Characters;

  public void ManageScales()
  {
    foreach (GameObject GO in Characters)
    {
      if (Vector3.Distance(GO.transform.position, SelectPos) < 2)
      {
        GO.transform.localScale = (Mathf.Lerp(0.8f, 0.5f, Vector3.Distance(GO.transform.position, SelectPos) / 2)) * Vector3.one;
      }
      else
      {
        GO.transform.localScale = (Vector3.one * 0.5f);
      }
    }
  }
  public int index;
  public float floatindex;
  private Vector3 SelectPos;
}
