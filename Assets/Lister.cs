/*
 * Scrolls a vertical child named Lister. Touches forwarded from buttons set a target height,
 * LerpedY, which FixedUpdate clamps and eases the list toward. While the mouse is held the list
 * follows the drag velocity. On release it coasts with a decaying velocity that Vel2 samples every
 * 0.1 s, and once SleepTime passes three seconds with ScrolEnable set, it auto-scrolls.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Lister : MonoBehaviour
{
  public List<GameObject> Records;
  public GameObject[] prefab;
  public float ItemsDis = 0.5f;
  Vector3 OldPos;
  float Velocity;
  float Velocity2;
  float DeltaPos;
  Transform List;
  Vector2 FistPos ;
  
  public void Start()
  {
    List = transform.Find("Lister");
    InvokeRepeating("Vel2",0.1f,0.1f);
  }
  
  public void OnEnable()
  {
  }
  
  public void GoFirst()
  {
    SleepTime =0 ;
    LerpedY = 0 ;
  }
  Vector3 TouchPos;
  Vector3 OldTouchPos;
  
  public void FixedUpdate()
  {
    // When held, the target follows the drag; when released, it coasts by Velocity2, which shrinks
    // by about 2 × deltaTime of itself each step.
    if (Input.GetMouseButton(0))
      LerpedY -= Velocity;
    else
    {
      LerpedY +=Velocity2;
      Velocity2 = Mathf.Lerp(Velocity2,0,Time.deltaTime*2)
      ;
      Velocity = 0;
    }
    if (SleepTime <= 3)
      SleepTime +=Time.deltaTime;
    else 
      if (ScrolEnable)
        LerpedY += ScrolSpeed * Time.deltaTime;
    // The list never moves outside StartClamp to EndClamp, and it approaches the target at 5 ×
    // deltaTime per step instead of jumping.
    LerpedY = Mathf.Clamp(LerpedY,StartClamp,EndClamp);
    Vector3 pos = List.localPosition;
    pos.y = Mathf.Lerp(List.localPosition.y,LerpedY,5*Time.deltaTime);
    List.localPosition = pos;
  }
  
  public void TouchDown(Vector2 v)
  {
    FistPos =v;
    // DeltaPos keeps the touch's offset from the list at depth 10, so the list does not jump to
    // the finger when dragging starts.
    DeltaPos   = Camera.main.ScreenToWorldPoint(new Vector3(v.x,v.y,10)).y - List.position.y;
    OldTouchPos = v;
    TouchPos = v;
  }

  public void TouchUp(Vector2 v)
  {
  }

  public void TouchDrag(Vector2 v)
  {
    OldPos.y = Camera.main.ScreenToWorldPoint(new Vector3(v.x,v.y,10)).y - DeltaPos ;
    Velocity = List.position.y - OldPos.y ; 
    TouchPos = v;
  }

  public void Vel2()
  {
    if (Input.GetMouseButton(0))
    {
      Velocity2 = (Camera.main.ScreenToWorldPoint(new Vector3(TouchPos.x,TouchPos.y,10)).y - Camera.main.ScreenToWorldPoint(new Vector3(OldTouchPos.x,OldTouchPos.y,10)).y);
      // World-space vertical movement over the last 0.1 s, divided by 10, becomes the coasting
      // speed.
      Velocity2/=10;
      OldTouchPos = TouchPos;
    }
  }

  public void GoUp()
  {
    LerpedY-=3;
  }
  public void GoDown()
  {
    LerpedY+=3;
  }
  float LerpedY;
  public float StartClamp;
  public float EndClamp = 10;
  public float SleepTime;
  public bool ScrolEnable; 
  public float ScrolSpeed= 0.3f;
  
  public void Remove(int id)
  {
    // Children are named "0" plus the id, so id 7 removes "07".
    Object.Destroy(List.Find("0" + id.ToString()).gameObject);
  }
  public bool ComeFromDown ;
}
