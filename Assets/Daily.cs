/// <summary>
/// Keeps a sequence of item challenges and exposes the instance as the static p, set in Awake.
/// Start restores each challenge's PickedCount through StaticsVars.LoadChallenges. GetIndex then
/// selects the first unfinished challenge, and Dispaly shows its texture and count. GetModel
/// randomly picks which pickup to spawn, and Pick hands letter pickups on to DailyChalange.
/// </summary>
public class Daily : UnityEngine.MonoBehaviour
{
    [System.NonSerialized()]
    public static Daily p;
    public int AllowedIndex;
    public int CurrentIndex;
    public UnityEngine.TextMesh Text;
    public UnityEngine.GameObject DisplayPlane;
    public DailyItem[] Challenge;
    public UnityEngine.ParticleEmitter ChangeParticle;
    public UnityEngine.GameObject LastItemCreator;
    public UnityEngine.GameObject[] Items;
    public UnityEngine.AudioClip PickSound;
    public UnityEngine.GameObject SunMDL;
    
    public virtual void Awake ()
    {
        p = this;
    }
    
    public virtual void Start ()
    {
        for (int i = 0; i < Challenge.Length; i++)
        {
            this.Challenge[i].PickedCount = StaticsVars.LoadChallenges(i);
        }
        this.CurrentIndex = this.GetIndex();
        this.Dispaly();
    }
    
    /// <summary>
    /// Scans only indices below AllowedIndex and keeps CurrentIndex when all of them are complete.
    /// Dispaly runs before the caller stores the new index, so it still shows the previous
    /// challenge; Start calls Dispaly again after assigning.
    /// </summary>
    public virtual int GetIndex ()
    {
        int i = 0;
        for(; i < this.AllowedIndex; i++)
        {
            if (this.Challenge[i].PickedCount < this.Challenge[i].TotalCount) {
                this.Dispaly();
                if (i != this.CurrentIndex)                 this.ShowParticle();
                return i;
            }
        }
        return this.CurrentIndex;
    }
    
    public virtual void ShowParticle ()
    {
        this.ChangeParticle.Emit();
        if (this.LastItemCreator) {
            UnityEngine.Object.Destroy(this.LastItemCreator);
        }
    }
    
    public virtual UnityEngine.GameObject GetModel (UnityEngine.GameObject g)
    {
        // The integer overload yields 0 to 14. A roll of 1 or 2 gives Items[0], and 3 to 5 give
        // Items[1] to Items[3]. A roll of 10 to 12 asks DailyChalange for the letter model. Every
        // other roll returns null, so at least 7 of 15 rolls spawn nothing.
        int roll = UnityEngine.Random.Range(0, 15);
        if (roll == 1 || roll == 2)         return this.Items[0]; else if (roll == 3)         return this.Items[1]; else if (roll == 4)         return this.Items[2]; else if (roll == 5)         return this.Items[3]; else if (roll > 9 && roll < 13) {
            UnityEngine.GameObject model = DailyChalange.p.GetModel();
            if (model) {
                return model;
            }
        }
        return null;
    }
    
    public virtual void Pick ()
    {
        SoundManager.p.PlayPick();
        DailyChalange.p.Pick();
    }
    
    public virtual void PickItem (UnityEngine.GameObject m)
    {
        DailyItem c = this.Challenge[this.CurrentIndex];
        if (c.MDL != m || c.PickedCount >= c.TotalCount)         return;
        c.PickedCount++;
        StaticsVars.SaveChallenges(c, this.CurrentIndex);
        this.CurrentIndex = this.GetIndex();
        this.Dispaly();
    }
    
    public virtual void Dispaly ()
    {
        this.DisplayPlane.renderer.material.mainTexture = this.Challenge[this.CurrentIndex].tex;
        // For example, PickedCount 3 and TotalCount 10 show as "3 /10".
        this.Text.text = this.Challenge[this.CurrentIndex].PickedCount + " /" + this.Challenge[this.CurrentIndex].TotalCount;
    }
}
