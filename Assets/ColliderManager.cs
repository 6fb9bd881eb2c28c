/// <summary>
/// Handles the character controller's hits and ignores contacts whose normal points downward. A hit
/// on tag A sends GoToOldLine to this object and marks the enemy near. A hit on tag B destroys the
/// hit object when GameManager.p.isSuper is set. Otherwise it marks the enemy near and runs
/// GameManager.p.Finish as a coroutine on this object.
/// </summary>
public class ColliderManager : UnityEngine.MonoBehaviour
{
    private UnityEngine.CharacterController ctrl;
    public UnityEngine.AnimationClip DestroyAnim;
    
    public virtual void Start ()
    {
        this.ctrl = ((UnityEngine.CharacterController)(this.GetComponent(typeof(UnityEngine.CharacterController))));
    }
    
    public virtual void OnControllerColliderHit (UnityEngine.ControllerColliderHit hit)
    {
        if (hit.normal.y < 0)         return ;
        if (this.ctrl.collisionFlags != UnityEngine.CollisionFlags.None) {
            string hitTag = hit.gameObject.tag;
            if (hitTag == "A")
            {
                this.A();
            }
            else
            {
                if (hitTag == "B")
                {
                    if (GameManager.p.isSuper)                 this.DestroyItem(hit.gameObject); else this.B();
                }
            }
        }
    }
    
    public virtual void A ()
    {
        this.SendMessage("GoToOldLine");
        GameManager.p.SetEnemyNear();
    }
    
    public virtual void B ()
    {
        GameManager.p.SetEnemyNear();
        this.StartCoroutine_Auto(GameManager.p.Finish());
    }
    
    public virtual void DestroyItem (UnityEngine.GameObject g)
    {
        // Only objects named Mive or Bread_01 are removed; any other B-tagged object stays in
        // place, even in super mode.
        if (g.transform.name == "Mive")         UnityEngine.Object.Destroy(g);
        if (g.transform.name == "Bread_01")         UnityEngine.Object.Destroy(g);
    }
}
