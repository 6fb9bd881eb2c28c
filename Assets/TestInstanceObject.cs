/// <summary>
/// Creates 30 copies of BtnObject at startup, names them BTN0 to BTN29 and stacks them as a
/// vertical list under the child path Lister/Lister. Each copy is placed at local x 0, z -1 and y
/// equal to -1.4 times its index, so BTN2 sits at y -2.8, and each is put on layer 8.
/// </summary>
public class TestInstanceObject : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject BtnObject;
    
    public virtual void Start ()
    {
        for(int i = 0;i < 30;i++)
        {
            UnityEngine.GameObject numBtn = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(BtnObject, UnityEngine.Vector3.zero, this.transform.rotation);
            numBtn.name = ("BTN" + i.ToString());
            numBtn.transform.parent = this.transform.Find("Lister").Find("Lister");
            // Reparenting happens first, so the coordinates written below are relative to the
            // inner Lister.
            numBtn.transform.localPosition = new UnityEngine.Vector3(0, -(i * 1.4f), -1);
            numBtn.layer = 8;
        }
    }
    
    public virtual void Update ()
    {
    }
}
