/// <summary>
/// Each physics step, the coin measures its distance to the player and plays its Cylinder child's
/// animation only within 70 units. While GameManager.p.HasMagnet is set, it also pulls itself
/// toward the player once closer than 10 units. Touching the player awards pitch through AddCoin
/// and destroys the coin.
/// </summary>
public class CoinTrigger : UnityEngine.MonoBehaviour
{
    private UnityEngine.Vector3 FirstPos;
    private float dis;
    private UnityEngine.Transform PlayerTrans;
    private UnityEngine.Transform MyTrans;
    private UnityEngine.GameObject mesh;
    /// <summary>
    /// Amount passed to GameManager.p.AddCoin on pickup; the constructor sets it to 1.
    /// </summary>
    public float pitch;
    public CoinTrigger()
    {
        this.pitch = 1;
    }
    
    public virtual void Start ()
    {
        this.FirstPos = this.transform.position;
        this.PlayerTrans = GameManager.p.Player.transform;
        this.MyTrans = this.transform;
        this.mesh = this.MyTrans.Find("Cylinder").gameObject;
    }
    
    public virtual void FixedUpdate ()
    {
        this.dis = UnityEngine.Vector3.Distance(this.PlayerTrans.position, this.MyTrans.position);
        if (this.dis > 70) {
            if(this.mesh.animation.isPlaying)
                    this.mesh.animation.Stop();
        }
        else {
            this.mesh.animation.Play();
        }
            try {
                if (!GameManager.p.HasMagnet)             return ;
                // The target is one unit above and one unit ahead of the player. The Lerp factor
                // grows as the coin nears: at distance 7 it is deltaTime times 10, and at distance
                // 2 it is deltaTime times 15.
                if (this.dis < 10)                 this.MyTrans.position = UnityEngine.Vector3.Lerp(this.MyTrans.position, (this.PlayerTrans.position + new UnityEngine.Vector3(0, 1, 0) + this.PlayerTrans.forward), UnityEngine.Time.deltaTime * (17 - this.dis));
            }
            catch (System.Exception e){
                System.Log.Logger.ErrorLog(e.ToString());
            }
    }
    
    public virtual void OnTriggerEnter (UnityEngine.Collider other)
    {
        if (other.tag != "Player")         return ;
        GameManager.p.AddCoin(this.pitch);
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
