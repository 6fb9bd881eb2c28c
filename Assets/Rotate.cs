/*
 * Spins this object by RotationVector degrees per second on every physics step.
 */
using UnityEngine;

[System.Serializable]
public class Rotate : MonoBehaviour
{
  public Vector3 RotationVector;
  private Transform mTrans;

  public void Start()
  {
    mTrans = transform;
  }

  public void FixedUpdate()
  {
    mTrans.Rotate(RotationVector * Time.deltaTime);
  }
}
