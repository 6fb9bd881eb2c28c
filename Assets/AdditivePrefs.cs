/// <summary>
/// At startup passes this object's patternGroups to RoadManager.p.AddPrefabs; any exception from
/// that call is logged through Logger.ErrorLog instead of escaping Start.
/// </summary>
public class AdditivePrefs : UnityEngine.MonoBehaviour
{
    public PatternGroup[] patternGroups;
    
    public virtual void Start ()
    {
            try {
                this.Add();
            }
            catch (System.Exception e){
                System.Log.Logger.ErrorLog(e.ToString());
            }
    }
    
    public virtual void Add ()
    {
        RoadManager.p.AddPrefabs(patternGroups);
    }
}
