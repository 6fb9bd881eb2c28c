/// <summary>
/// Runs the daily letter challenge. A word is fetched from GetWordUrl, split into single characters
/// and collected one letter at a time, and progress is kept in the PlayerPrefs keys todayString,
/// CollectedIndex, Completed, lastDay and dayNumber. Start waits for Load, which resumes, continues
/// or restarts the day, then builds the letter and day displays. Daily.GetModel obtains the letter
/// pickup through GetModel, and each pickup returns through Pick. Every group of PlayerPrefs writes
/// ends with Cipher.Digest.SaveNewDigest.
/// </summary>
public class DailyChalange : UnityEngine.MonoBehaviour
{
    [System.NonSerialized()]
    public static DailyChalange p;
    public string GetWordUrl;
    public string Str;
    public string[] chars;
    public CharModel[] charsModel;
    /// <summary>
    /// Count of letters already collected, which is also the position in chars of the next letter
    /// to offer.
    /// </summary>
    public int index;
    public int dayNumber;
    public UnityEngine.GameObject[] GUIBoxes;
    public UnityEngine.GameObject MDL;
    public UnityEngine.Texture2D activeDay;
    public UnityEngine.Texture2D inActiveDay;
    public UnityEngine.GameObject[] DayGUIBox;
    public UnityEngine.GameObject Day5GuiTick;
    /// <summary>
    /// Reward per streak day, indexed by dayNumber minus 1, so day 3 earns DayScores[2].
    /// </summary>
    public int[] DayScores;
    public DailyChalange()
    {
        this.dayNumber = 1;
    }
    
    public virtual void Awake ()
    {
        p = this;
    }
    
    public virtual System.Collections.IEnumerator Start()
    {
        yield return this.StartCoroutine_Auto(this.Load());
        this.Split();
        this.ShowGUI();
        this.ShowDaysGUI();
    }
    
    public virtual void Update ()
    {
    }
    
    /// <summary>
    /// On any request error, Str becomes empty, which makes CreateNewDay, Completed and Save return
    /// early. Otherwise the whole response text becomes the word.
    /// </summary>
    public virtual System.Collections.IEnumerator GetNewStr()
    {
        UnityEngine.WWWForm form = new UnityEngine.WWWForm();
        form.AddField("Version", (int)IntenetCheck.p.MyVersion);
        UnityEngine.MonoBehaviour.print("startNotification");
        UnityEngine.WWW download = new UnityEngine.WWW(this.GetWordUrl, form);
        UnityEngine.MonoBehaviour.print("end");
        yield return download;
        if (!(string.IsNullOrEmpty(download.error))) {
            UnityEngine.MonoBehaviour.print("Error downloading: " + download.error);
            this.Str = string.Empty;
            yield break;
        }
        UnityEngine.Debug.Log(download.text);
        this.Str = download.text;
    }
    
    public virtual void CreateNewDay ()
    {
        if (this.Str == string.Empty) {
            UnityEngine.MonoBehaviour.print("no Str");
            return ;
        }
        // The stored value is read before it is incremented and stops at 5. From the fifth day on,
        // Completed keeps paying DayScores[4].
        this.dayNumber = UnityEngine.PlayerPrefs.GetInt("dayNumber", 0);
        UnityEngine.PlayerPrefs.SetString("todayString", this.Str);
        UnityEngine.PlayerPrefs.SetInt("CollectedIndex", 0);
        UnityEngine.PlayerPrefs.SetInt("Completed", 0);
        UnityEngine.PlayerPrefs.SetInt("lastDay", System.DateTime.Now.DayOfYear);
        if (this.dayNumber < 5) {
            UnityEngine.PlayerPrefs.SetInt("dayNumber", this.dayNumber + 1);
        }
        Cipher.Digest.SaveNewDigest(StaticsVars.AppName);
        UnityEngine.MonoBehaviour.print("new day");
    }
    
    public virtual void Completed ()
    {
        if (this.Str == string.Empty) {
            UnityEngine.MonoBehaviour.print("no Str");
            return ;
        }
        // For example, a stored value of 2 pays DayScores[1] and shows that amount in the earn
        // window.
        this.dayNumber = UnityEngine.PlayerPrefs.GetInt("dayNumber", 1);
        StaticsVars.Earn(this.DayScores[this.dayNumber - 1]);
        GameManager.p.ShowEarnWindow(this.DayScores[this.dayNumber - 1]);
        UnityEngine.PlayerPrefs.SetInt("Completed", 1);
        Cipher.Digest.SaveNewDigest(StaticsVars.AppName);
        UnityEngine.MonoBehaviour.print("Completed");
    }
    
    public virtual void Save ()
    {
        if (this.Str == string.Empty) {
            UnityEngine.MonoBehaviour.print("no Str");
            return ;
        }
        UnityEngine.PlayerPrefs.SetInt("CollectedIndex", this.index);
        Cipher.Digest.SaveNewDigest(StaticsVars.AppName);
    }
    
    /// <summary>
    /// Resetting dayNumber to 0 makes the next CreateNewDay start the streak again at day 1. Str
    /// and index in memory are not touched.
    /// </summary>
    public virtual void Cancel ()
    {
        UnityEngine.PlayerPrefs.SetString("todayString", string.Empty);
        UnityEngine.PlayerPrefs.SetInt("CollectedIndex", 0);
        UnityEngine.PlayerPrefs.SetInt("Completed", 0);
        UnityEngine.PlayerPrefs.SetInt("lastDay", 0);
        UnityEngine.PlayerPrefs.SetInt("dayNumber", 0);
        Cipher.Digest.SaveNewDigest(StaticsVars.AppName);
        UnityEngine.MonoBehaviour.print("Canceled");
    }
    
    /// <summary>
    /// Chooses by comparing lastDay with today's day of the year. If lastDay was yesterday and that
    /// day was completed, a new word is fetched and the streak continues. If lastDay is today, the
    /// stored word and index are resumed; a finished day resumes with index at the word length, so
    /// no letter spawns. Any other case cancels the streak and fetches a new word. For example,
    /// lastDay 40 with Completed 1 continues on day 41 but restarts on day 42.
    /// </summary>
    public virtual System.Collections.IEnumerator Load()
    {
        int lastDay = UnityEngine.PlayerPrefs.GetInt("lastDay", 0);
        int completed = UnityEngine.PlayerPrefs.GetInt("Completed", 0);
        string lastStr = UnityEngine.PlayerPrefs.GetString("todayString", string.Empty);
        int lastIndex = UnityEngine.PlayerPrefs.GetInt("CollectedIndex", 0);
        if (lastDay == System.DateTime.Now.AddDays(-1).DayOfYear) {
            UnityEngine.MonoBehaviour.print("continue");
            if (completed == 1) {
                yield return this.StartCoroutine_Auto(this.GetNewStr());
                this.CreateNewDay();
                yield break;
            }
        }
        if (lastDay == System.DateTime.Now.DayOfYear) {
            UnityEngine.MonoBehaviour.print("other enter");
            this.Str = lastStr;
            this.index = lastIndex;
            yield break;
        }
        UnityEngine.MonoBehaviour.print("new chalange");
        this.Cancel();
        yield return this.StartCoroutine_Auto(this.GetNewStr());
        this.CreateNewDay();
    }
    
    public virtual void Split ()
    {
        // One string per character, so "CAT" becomes "C", "A", "T". ShowGUI and GetTexture index
        // chars in step with index.
        this.chars = new string[this.Str.Length];
        for(int i = 0; i < this.Str.Length; i++)
        {
            this.chars[i] = this.Str[i].ToString();
        }
        UnityEngine.MonoBehaviour.print("Splitted");
    }
    
    /// <summary>
    /// Returns null while any object tagged Letter exists, so only one letter is offered at a time.
    /// It also returns null once the word is done. Otherwise it textures MDL with the next letter
    /// and returns MDL's parent itself, not a copy.
    /// </summary>
    public virtual UnityEngine.GameObject GetModel()
    {
        UnityEngine.GameObject old = UnityEngine.GameObject.FindWithTag("Letter");
        if (old) {
            return null;
        }
        if (this.index < this.chars.Length) {
            this.MDL.renderer.material.mainTexture = this.GetTexture();
            return this.MDL.transform.parent.gameObject;
        }
        return null;
    }
    
    public virtual UnityEngine.GameObject GetModel(string s)
    {
        for(int i = 0; i < this.charsModel.Length; i++)
        {
            CharModel c = this.charsModel[i];
            if (c.character == s) {
                return c.MDL[0];
            }
        }
        return null;
    }
    
    public virtual UnityEngine.Texture2D GetTexture ()
    {
        if (this.index >= this.chars.Length) {
            return null;
        }
        return this.GetTexture(this.chars[this.index], true);
    }
    
    /// <summary>
    /// Unknown characters give null, which ShowGUI reports with a print.
    /// </summary>
    public virtual UnityEngine.Texture2D GetTexture(string s, bool active)
    {
        for(int i = 0; i < this.charsModel.Length; i++)
        {
            CharModel c = this.charsModel[i];
            if (c.character == s) {
                if (active) {
                    return c.activeTex;
                }
                return c.inactiveTex;
            }
        }
        return null;
    }
    
    public virtual void Pick ()
    {
        // index is incremented first, so reaching chars.Length means the last letter was just
        // taken. Save then stores the full count and Completed pays the day's reward.
        this.index++;
        if (this.index < this.chars.Length) {
            this.Save();
            this.ShowGUI();
        }
        else {
            this.Save();
            this.Completed();
        }
    }
    
    public virtual void ShowGUI ()
    {
        // All boxes are first moved to z 1000 and spaced 0.5 apart, starting at half the word's
        // span. A 5-letter word places boxes at 1, 0.5, 0, -0.5 and -1.
        float pos = ((float)((this.chars.Length - 1) * 0.5)) / 2;
        foreach (UnityEngine.GameObject item in this.GUIBoxes)
        {
            UnityEngine.Vector3 boxPos = item.transform.localPosition;
            boxPos.z = 1000;
            boxPos.x = pos;
            item.transform.localPosition = boxPos;
            pos -= 0.5f;
        }
        // Only the first chars.Length boxes return to z 0, so GUIBoxes needs at least one box
        // per letter. Letters before index get the active texture, and the rest get the
        // inactive one.
        for (int i = 0; i < this.chars.Length; i++)
        {
            UnityEngine.Vector3 boxPos = this.GUIBoxes[i].transform.localPosition;
            boxPos.z = 0;
            this.GUIBoxes[i].transform.localPosition = boxPos;
            UnityEngine.Texture2D tex = null;
            if (i < this.index) {
                tex = this.GetTexture(this.chars[i], true);
                if (tex == null) UnityEngine.MonoBehaviour.print("texture is Null:" + this.chars[i]);
                this.GUIBoxes[i].renderer.material.mainTexture = tex;
            }
            else {
                tex = this.GetTexture(this.chars[i], false);
                if (tex == null) UnityEngine.MonoBehaviour.print("texture is Null:" + this.chars[i]);
                this.GUIBoxes[i].renderer.material.mainTexture = tex;
            }
        }
    }
    
    public virtual void ShowDaysGUI ()
    {
        foreach (UnityEngine.GameObject item in this.DayGUIBox)
        {
            item.renderer.material.mainTexture = this.inActiveDay;
        }
        // After every box is reset to inActiveDay, stored days 1 to 4 highlight DayGUIBox[0] to
        // [3], and day 5 enables Day5GuiTick instead. Day 0 (no word could be fetched) leaves them all off.
        int dayNumber = UnityEngine.PlayerPrefs.GetInt("dayNumber", 0) - 1;
        if (dayNumber < 0) return;
        if (dayNumber <= 3)         this.DayGUIBox[dayNumber].renderer.material.mainTexture = this.activeDay; else         this.Day5GuiTick.renderer.enabled = true;
    }
}
