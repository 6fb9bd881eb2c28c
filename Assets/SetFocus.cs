/*
 * Hands this object's TextMesh to KeyBoard.p as the input target on tap or click.
 */
using UnityEngine;

[System.Serializable]
public class SetFocus : MonoBehaviour
{
  public void Start()
  {
    t = (TextMesh)GetComponent(typeof(TextMesh));
  }
  public TextMesh t;

  public void TouchUp()
  {
    KeyBoard.p.SetFocus(t);
  }

  public void OnMouseUpAsButton()
  {
    KeyBoard.p.SetFocus(t);
  }
}
