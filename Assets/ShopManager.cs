/*
 * Drives the menu and shop UI of the game scene. It switches between numbered window objects,
 * shows coin and item totals, sells and applies consumable items, level upgrades and mission
 * skips, and lets the player preview, buy and select characters and carpets. Awake publishes the
 * instance in the static field p. Start then restores saved items, unlock flags and selections
 * through StaticsVars, and begins a once-per-second refresh of the score and awards text from
 * PlayerPrefs. Coin totals and item counts are kept as negated numbers and negated again for
 * display, so buying an item decrements its count and using one moves it toward zero.
 */
using UnityEngine;
using System.Collections;

using UnityPersianPatcher;
[System.Serializable]
public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts reach the shop through ShopManager.p; a second instance in the
    /// scene would replace the first.
    /// </summary>
    [System.NonSerialized]
    public static ShopManager p;
    /// <summary>
    /// Slots 0 to 3 are both the save index passed to StaticsVars and the items that Buy matches by
    /// name; each count is stored negated, so -3 means three held.
    /// </summary>
    public Item[] MyItems;
    /// <summary>
    /// SelectedCharacter is the character in use and the one saved; ShowingCharacter is the one
    /// being previewed, and the two differ while the player browses.
    /// </summary>
    public int SelectedCharacter = 1;
    public int ShowingCharacter;
    public Character[] Characters;
    public TextMesh[] CharacterTexts;
    public Window window;
    /// <summary>
    /// Index 0 is the common backdrop activated for any open window; indexes 1 to 6 are the
    /// character, shop, coin, high score, score and earn windows in the order Show uses them.
    /// </summary>
    public GameObject[] Windows;
    public GameObject BTNs;
    public TextMesh CoinsText;
    public TextMesh[] ItemsGUIText;
    public GameObject NoCashWindow;
    public GameObject NoCashWindow2;
    public GameObject ghaliWindow;
    public GameObject WaitingWindow;
    public GameObject WaitingWindowScore;
    public GameObject RegisterWindow;
    public GameObject CashModeWindow;
    public string WaitingText = string.Empty;
    public string RegisterText = string.Empty;
    /// <summary>
    /// Indexes 0 to 2 are suffixes for the three score lines, 3 prefixes the update time, 4, 5 and
    /// 6 label the action button for an unlocked, an already selected and a locked entry, and 7
    /// fills the character panel when no action is possible.
    /// </summary>
    public string[] Texts;
    public TextMesh ScoreTextMesh;
    public TextMesh AwardsTextMesh;
    public TextMesh LastUpdateTextMesh;
    /// <summary>
    /// f1 and e1 must each hold exactly one character, because char.Parse throws otherwise; each
    /// occurrence of f1 in the awards text is replaced by e1 before display.
    /// </summary>
    public string f1 = string.Empty;
    public string e1 = string.Empty;
    public TestText UserNameText;
    public TestText PhoneNumberText;
    bool ShowWarning;
    public GameObject ShowWarningCheck;

    /// <summary>
    /// Same selected and previewed pair as for characters, both indexing Carpets.
    /// </summary>
    public int SelectedCarpet;
    public int ShowingCarpet;
    public Carpet[] Carpets;
    public Material CarpetObjectMaterial;
    public GameObject CarpetObject;
    public TextMesh priceText;
    public TextMesh BtnText;

    public virtual void Awake()
    {
        // Awake runs before the Start methods of objects loaded with the scene, so ShopManager.p
        // is already set when they use it.
        ShopManager.p = this;
    }

    public virtual void Start()
    {
        CheckGooshi();
        // Texts[3] is left unpatched here and patched where it is used; the other labels are
        // patched once so later code can assign them directly.
        Texts[0] = UnityPersianPatcher.PersianCharacterPatcher.Patch(Texts[0]);
        Texts[1] = UnityPersianPatcher.PersianCharacterPatcher.Patch(Texts[1]);
        Texts[2] = UnityPersianPatcher.PersianCharacterPatcher.Patch(Texts[2]);
        Texts[4] = UnityPersianPatcher.PersianCharacterPatcher.Patch(Texts[4]);
        Texts[5] = UnityPersianPatcher.PersianCharacterPatcher.Patch(Texts[5]);
        Texts[6] = UnityPersianPatcher.PersianCharacterPatcher.Patch(Texts[6]);
        Texts[7] = UnityPersianPatcher.PersianCharacterPatcher.Patch(Texts[7]);
        Texts[8] = UnityPersianPatcher.PersianCharacterPatcher.Patch(Texts[8]);
        // Reopens whatever the window field holds from the Inspector; Show assigns it back.
        this.Show(window);
        this.LoadItems();
        // Refreshes the score panel every second from the third second on; GetEclipseCashes
        // returns at once off Android or during play.
        this.InvokeRepeating("GetEclipseCashes", 3f, 1f);
        // The awards text is split on '#': the first three fields are scores, each followed by its
        // Texts[0..2] suffix on its own line, and any further fields are awards, one per line. For
        // example "12#3#7#x" gives lines "12"+Texts[0], "3"+Texts[1], "7"+Texts[2] and the award
        // "x". Fewer than three fields would make tempArray[1] or [2] throw.
        string temp = PlayerPrefs.GetString("AwardsText", "0#0#0");
        print(temp);
        temp = temp.Replace(char.Parse(f1), char.Parse(e1));
        // Newlines inside stored fields become spaces, so the line layout built below comes only
        // from the separators.
        temp = temp.Replace(char.Parse("\n"), char.Parse(" "));
        string[] tempArray = temp.Split(char.Parse("#"));
        string tempString = tempArray[0] + Texts[0] + "\n" + tempArray[1] + Texts[1] + "\n" + tempArray[2] + Texts[2];
        ScoreTextMesh.text = tempString;
        AwardsTextMesh.text = string.Empty;
        for (int i = 3; i < tempArray.Length; ++i)
        {
            AwardsTextMesh.text += PersianCharacterPatcher.Patch(tempArray[i]) + "\n";
        }
        LastUpdateTextMesh.text = PlayerPrefs.GetString("LastUpdate", string.Empty);
        // Copies only the Unlocked flags from the saved characters onto the Inspector array,
        // keeping prefabs, prices and names from the scene; Characters must be at least as long as
        // the saved array.
        Character[] tempChars = StaticsVars.LoadChars();
        for (int i = 0; i < tempChars.Length; i++)
        {
            Characters[i].Unlocked = tempChars[i].Unlocked;
        }
        SelectedCharacter = StaticsVars.SelectedCharacter;
        // Spawns the saved character's prefab under the player object; see ChangeCharacter.
        StartCoroutine(ChangeCharacter());

        // Same restore for carpets, so Carpets must be at least as long as the saved array;
        // ShowingCarpet starts on the selection so the preview shows the carpet in use.
        Carpet[] tempCarpets = StaticsVars.LoadCarpets();
        for (int i = 0; i < tempCarpets.Length; i++)
        {
            Carpets[i].Unlocked = tempCarpets[i].Unlocked;
        }
        SelectedCarpet = StaticsVars.SelectedCarpet;
        ShowingCarpet = SelectedCarpet;
        ShowCarpet(ShowingCarpet.ToString());

    }

    // Galaxy S4 check
    public bool isGalaxyS4;
    /// <summary>
    /// Logs the device identifier and operating system, and sets isGalaxyS4 when the model name
    /// contains "I9500"; ShowCharacterInfo and SelectCharacter treat character 4 as unlocked while
    /// it is set.
    /// </summary>
    public virtual void CheckGooshi()
    {
        print("UDID is: " + SystemInfo.deviceUniqueIdentifier);
        print("Operation : " + SystemInfo.operatingSystem);
        if (SystemInfo.deviceModel.Contains("I9500"))
            isGalaxyS4 = true;
        else
            isGalaxyS4 = false;
    }

    public GameObject _userManager;

    /// <summary>
    /// Called by InvokeRepeating from Start. It works only on Android and outside play mode, and
    /// rebuilds the score and award text meshes from the AwardsText preference the same way Start
    /// does.
    /// </summary>
    public virtual void GetEclipseCashes()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        if (GameManager.p.GMode == GameMode.playing)
            return;
        int tempCash = 0;
        if (tempCash > 0)
        {
            StaticsVars.Earn(tempCash * 500);
            GameManager.p.ShowEarnWindow(tempCash * 500);
        }
        string tempAwards = string.Empty;
        if (tempAwards != string.Empty)
        {
            string tempAwardsCopy = tempAwards;
            tempAwards = tempAwards.Replace(char.Parse(f1), char.Parse(e1));
            tempAwards = tempAwards.Replace(char.Parse("\n"), char.Parse(" "));
            string[] tempArray = tempAwards.Split(char.Parse("#"));
            string tempString = tempArray[0] + Texts[0] + "\n" + tempArray[1] + Texts[1] + "\n" + tempArray[2] + Texts[2];
            PlayerPrefs.SetString("AwardsText", tempAwardsCopy);
            ScoreTextMesh.text = tempString;
            AwardsTextMesh.text = string.Empty;
            for (int i = 3; i < tempArray.Length; ++i)
            {
                AwardsTextMesh.text += PersianCharacterPatcher.Patch(tempArray[i]) + "\n";
            }
            LastUpdateTextMesh.text = PersianCharacterPatcher.Patch(Texts[3]) + "\n" + System.DateTime.Now.ToString("hh:mm");
            PlayerPrefs.SetString("LastUpdate", LastUpdateTextMesh.text);
        }
        else
        {
            // The default " # # " yields three blank score fields, so indexes 0 to 2 exist even
            // before anything is saved.
            tempAwards = PlayerPrefs.GetString("AwardsText", " # # ");
            tempAwards = tempAwards.Replace(char.Parse(f1), char.Parse(e1));
            tempAwards = tempAwards.Replace(char.Parse("\n"), char.Parse(" "));
            string[] tempArray = tempAwards.Split(char.Parse("#"));
            string tempString = tempArray[0] + Texts[0] + "\n" + tempArray[1] + Texts[1] + "\n" + tempArray[2] + Texts[2];
            ScoreTextMesh.text = tempString;
            AwardsTextMesh.text = string.Empty;
            for (int i = 3; i < tempArray.Length; ++i)
            {
                AwardsTextMesh.text += PersianCharacterPatcher.Patch(tempArray[i]) + "\n";
            }
        }
    }

    /// <summary>
    /// Loads coins first, then copies each slot's saved count and Level into MyItems by index;
    /// StaticsVars.LoadItems(i) must return an item for every index below MyItems.Length.
    /// </summary>
    public virtual void LoadItems()
    {
        Item tempItem = null;
        StaticsVars.LoadCoins();
        for (int i = 0; i < MyItems.Length; i++)
        {
            tempItem = StaticsVars.LoadItems(i);
            MyItems[i].count.Set(tempItem.count.Get());
            MyItems[i].Level = tempItem.Level;
        }
    }

    public virtual void Update()
    {
        // Escape closes every window only while the game is in ready mode; during play it is
        // ignored.
        if (Input.GetKeyDown("escape"))
            if (GameManager.p.GMode == GameMode.ready)
                this.Show(Window.off);
        // Display runs every frame so the totals follow changes made anywhere else.
        Display();
    }

    /// <summary>
    /// With a window open it shows the coin total; with all windows closed it shows the item counts
    /// instead. Values are negated back to positive, e.g. a stored count of -2 prints "2".
    /// </summary>
    public virtual void Display()
    {
        if (window != Window.off)
        {
            CoinsText.text = (-StaticsVars.MyCoins.Get()).ToString();
        }
        else
        {
            // ItemsGUIText must not be longer than MyItems, since both are indexed by i. A slot at
            // zero plays "GuiOut" on the parent of its text, and any other count plays "GuiIn".
            for (int i = 0; i < ItemsGUIText.Length; i++)
            {
                ItemsGUIText[i].text = (-MyItems[i].count.Get()).ToString();
                if (MyItems[i].count.Get() == 0)
                {
                    ItemsGUIText[i].transform.parent.animation.Play("GuiOut");
                }
                else
                {
                    ItemsGUIText[i].transform.parent.animation.Play("GuiIn");
                }
            }
        }
    }

    public virtual void AnimatedShowShop()
    {
    }

    /// <summary>
    /// Entry point for UI callbacks that pass a string. The text is parsed as the numeric value of
    /// a Window member, so "0" opens whichever member has value 0, and non-numeric text throws.
    /// </summary>
    public virtual void ShowWindow(string s)
    {
        this.Show((Window)int.Parse(s));
    }

    /// <summary>
    /// Records the window, hides the no-cash popup by scaling it to zero, re-enables the buttons
    /// and deactivates all Windows before activating the backdrop and the requested window.
    /// Window.off stops once everything is deactivated.
    /// </summary>
    public virtual void Show(Window s)
    {
        this.window = s;
        this.NoCashWindow.transform.localScale = Vector3.zero;
        this.BTNs.active = true;
        for (int i = 0; i < this.Windows.Length; ++i)
            this.Windows[i].SetActiveRecursively(false);
        if (s != Window.off)
            this.Windows[0].SetActiveRecursively(true);
        else
        {
            this.Windows[0].SetActiveRecursively(false);
            return;
        }
        // Any Window member not listed here leaves only the backdrop showing.
        switch (s)
        {
            case Window.character:
                this.ShowCharacterWindow();
                break;
            case Window.shop:
                this.ShowShopWindow();
                break;
            case Window.coin:
                this.ShowCoinWindow();
                break;
            case Window.highScore:
                this.ShowHighScoreWindow();
                break;
            case Window.score:
                this.ShowScoreWindow();
                break;
            case Window.earn:
                this.ShowEarnWindow();
                break;
        }
    }

    /// <summary>
    /// The character, high score and score windows hide BTNs; the others keep the buttons Show
    /// re-enabled.
    /// </summary>
    private void ShowCharacterWindow()
    {
        this.BTNs.active = false;
        this.Windows[1].SetActiveRecursively(true);
        SoundManager.p.PlayOther(1, 4);
    }

    private void ShowShopWindow()
    {
        this.Windows[2].SetActiveRecursively(true);
        SoundManager.p.PlayOther(1, 4);
    }

    private void ShowCoinWindow()
    {
        this.Windows[3].SetActiveRecursively(true);
        SoundManager.p.PlayOther(5, 7);
    }

    private void ShowHighScoreWindow()
    {
        this.BTNs.active = false;
        this.Windows[4].SetActiveRecursively(true);
        SoundManager.p.PlayOther(1, 4);
    }

    private void ShowScoreWindow()
    {
        this.BTNs.SetActiveRecursively(false);
        this.Windows[5].SetActiveRecursively(true);
    }

    private void ShowEarnWindow()
    {
        this.Windows[6].SetActiveRecursively(true);
    }

    /// <summary>
    /// First checks the balance, then dispatches by name to the four consumables, three mission
    /// skips and four upgrades, calling StaticsVars.Buy only when the handler reports success.
    /// Consumables and upgrades also report the price to MissionManager.SpendCoin; skips do not. A
    /// name matching none of these is neither handled nor charged, and an unaffordable price plays
    /// the no-cash window animation.
    /// </summary>
    public virtual void Buy(Item i)
    {
        if (this.CheckBuyAvaibility(i))
        {
            if (i.name == this.MyItems[0].name)
            {
                if (this.BuyItem00())
                {
                    StaticsVars.Buy(i.price);
                    MissionManager.p.SpendCoin(i.price);
                }
            }
            else if (i.name == this.MyItems[1].name)
            {
                if (this.BuyItem01())
                {
                    StaticsVars.Buy(i.price);
                    MissionManager.p.SpendCoin(i.price);
                }
            }
            else if (i.name == this.MyItems[2].name)
            {
                if (this.BuyItem02())
                {
                    StaticsVars.Buy(i.price);
                    MissionManager.p.SpendCoin(i.price);
                }
            }
            else if (i.name == this.MyItems[3].name)
            {
                if (this.BuyItem03())
                {
                    StaticsVars.Buy(i.price);
                    MissionManager.p.SpendCoin(i.price);
                }
            }
            else if (i.name == "Skip1")
            {
                if (this.Skip1())
                    StaticsVars.Buy(i.price);
            }
            else if (i.name == "Skip2")
            {
                if (this.Skip2())
                    StaticsVars.Buy(i.price);
            }
            else if (i.name == "Skip3")
            {
                if (this.Skip3())
                    StaticsVars.Buy(i.price);
            }
            else if (i.name == "Upgrade00")
            {
                if (this.Upgrade00())
                {
                    StaticsVars.Buy(i.price);
                    MissionManager.p.SpendCoin(i.price);
                }
            }
            else if (i.name == "Upgrade01")
            {
                if (this.Upgrade01())
                {
                    StaticsVars.Buy(i.price);
                    MissionManager.p.SpendCoin(i.price);
                }
            }
            else if (i.name == "Upgrade02")
            {
                if (this.Upgrade02())
                {
                    StaticsVars.Buy(i.price);
                    MissionManager.p.SpendCoin(i.price);
                }
            }
            else if (i.name == "Upgrade03")
            {
                if (this.Upgrade03())
                {
                    StaticsVars.Buy(i.price);
                    MissionManager.p.SpendCoin(i.price);
                }
            }
        }
        else
        {
            NoCashWindow.animation.Play("ShowWindowNoCash");
        }
    }

    /// <summary>
    /// Stops the popup animation and hides the popup by scaling it to zero, the same way Show hides
    /// NoCashWindow.
    /// </summary>
    public virtual void HideGhali()
    {
        ghaliWindow.animation.Stop();
        ghaliWindow.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Allows holding at most five of item 0. Buying from a stored -4 gives -5; at -5 the purchase
    /// is refused and the ghaliWindow animation plays instead, so Buy charges nothing.
    /// </summary>
    private bool BuyItem00()
    {
        if (this.MyItems[0].count.Get() > -5)
        {
            this.MyItems[0].count.Set(this.MyItems[0].count.Get() - 1);
            MissionManager.p.AddPickItem00();
            StaticsVars.SaveItems(this.MyItems[0], 0);
            return true;
        }
        else
        {
            ghaliWindow.animation.Play();
            return false;
        }
    }

    /// <summary>
    /// Items 1 to 3 have no holding limit: each purchase adds one, saves the slot and always
    /// reports success.
    /// </summary>
    private bool BuyItem01()
    {
        this.MyItems[1].count.Set(this.MyItems[1].count.Get() - 1);
        MissionManager.p.AddPickItem01();
        StaticsVars.SaveItems(this.MyItems[1], 1);
        return true;
    }

    private bool BuyItem02()
    {
        this.MyItems[2].count.Set(this.MyItems[2].count.Get() - 1);
        StaticsVars.SaveItems(this.MyItems[2], 2);
        return true;
    }

    private bool BuyItem03()
    {
        this.MyItems[3].count.Set(this.MyItems[3].count.Get() - 1);
        StaticsVars.SaveItems(this.MyItems[3], 3);
        return true;
    }

    /// <summary>
    /// Each skip succeeds only when MissionManager allows it, so Buy charges nothing when the
    /// mission cannot be skipped.
    /// </summary>
    private bool Skip1()
    {
        if (MissionManager.p.CanSkip1())
        {
            MissionManager.p.Skip1();
            return true;
        }
        else
            return false;
    }

    private bool Skip2()
    {
        if (MissionManager.p.CanSkip2())
        {
            MissionManager.p.Skip2();
            return true;
        }
        else
            return false;
    }

    private bool Skip3()
    {
        if (MissionManager.p.CanSkip3())
        {
            MissionManager.p.Skip3();
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Levels are capped at 5. From level 4 the level becomes 5 and the method returns true; from
    /// level 5 it is clamped back to 5 and returns false, so Buy charges nothing. The slot is saved
    /// in both cases.
    /// </summary>
    private bool Upgrade00()
    {
        bool tempRes = true;
        this.MyItems[0].Level++;
        if (this.MyItems[0].Level > 5)
        {
            tempRes = false;
            this.MyItems[0].Level = 5;
        }
        StaticsVars.SaveItems(this.MyItems[0], 0);
        return tempRes;
    }

    private bool Upgrade01()
    {
        bool tempRes = true;
        this.MyItems[1].Level++;
        if (this.MyItems[1].Level > 5)
        {
            tempRes = false;
            this.MyItems[1].Level = 5;
        }
        StaticsVars.SaveItems(this.MyItems[1], 1);
        return tempRes;
    }

    private bool Upgrade02()
    {
        bool tempRes = true;
        this.MyItems[2].Level++;
        if (this.MyItems[2].Level > 5)
        {
            tempRes = false;
            this.MyItems[2].Level = 5;
        }
        StaticsVars.SaveItems(this.MyItems[2], 2);
        return tempRes;
    }

    private bool Upgrade03()
    {
        bool tempRes = true;
        this.MyItems[3].Level++;
        if (this.MyItems[3].Level > 5)
        {
            tempRes = false;
            this.MyItems[3].Level = 5;
        }
        StaticsVars.SaveItems(this.MyItems[3], 3);
        return tempRes;
    }

    /// <summary>
    /// An item is affordable when its price does not exceed the positive balance; with a stored
    /// balance of -300, a price of 300 passes and 301 fails.
    /// </summary>
    private bool CheckBuyAvaibility(Item i)
    {
        if (i.price > -StaticsVars.MyCoins.Get())
            return false;
        else
            return true;
    }

    /// <summary>
    /// Fills the four character panel texts: action label, name, description and price. An empty
    /// name shows Texts[7] and blanks the rest. Characters 1 to 3 show Texts[7] with their name and
    /// description but no price. Others show the unlocked, selected or locked label and their
    /// price.
    /// </summary>
    public virtual void ShowCharacterInfo(int i)
    {
        this.ShowingCharacter = i;
        if (this.Characters[i].name == string.Empty)
        {
            this.CharacterTexts[0].text = this.Texts[7];
            this.CharacterTexts[1].text = string.Empty;
            this.CharacterTexts[2].text = string.Empty;
            this.CharacterTexts[3].text = string.Empty;
            return;
        }
        if (ShowingCharacter >= 1 && ShowingCharacter < 4)
        {
            this.CharacterTexts[0].text = Texts[7];
            this.CharacterTexts[1].text = PersianCharacterPatcher.Patch(Characters[i].name);
            this.CharacterTexts[2].text = PersianCharacterPatcher.Patch(Characters[i].Desc);
            this.CharacterTexts[3].text = string.Empty;
        }
        else
        {
            if (this.Characters[i].Unlocked || (isGalaxyS4 && ShowingCharacter == 4))
            {
                if (this.SelectedCharacter == i)
                    this.CharacterTexts[0].text = Texts[5];
                else
                    this.CharacterTexts[0].text = Texts[4];
            }
            else
            {
                this.CharacterTexts[0].text = Texts[6];
            }
            this.CharacterTexts[1].text = PersianCharacterPatcher.Patch(Characters[i].name);
            this.CharacterTexts[2].text = PersianCharacterPatcher.Patch(Characters[i].Desc);
            this.CharacterTexts[3].text = this.Characters[i].price.ToString();
        }
    }

    /// <summary>
    /// Acts on the previewed character. It does nothing for an empty name or for characters 1 to 3,
    /// selects an unlocked character that is not yet selected, and buys a locked one.
    /// </summary>
    public virtual void SelectCharacter()
    {
        if (this.Characters[this.ShowingCharacter].name == string.Empty)
        {
            this.CharacterTexts[0].text = this.Texts[7];
            this.CharacterTexts[1].text = string.Empty;
            this.CharacterTexts[2].text = string.Empty;
            this.CharacterTexts[3].text = string.Empty;
            return;
        }
        if (ShowingCharacter >= 1 && ShowingCharacter < 4)
        {
            return;
        }
        else
        {
            if (this.Characters[this.ShowingCharacter].Unlocked || (isGalaxyS4 && ShowingCharacter == 4))
            {
                if (this.SelectedCharacter == this.ShowingCharacter)
                {
                    print("Nothing");
                }
                else
                {
                    print("Select");
                    StartCoroutine(SelectCharacter(this.ShowingCharacter));
                }
            }
            else
            {
                print("Buy");
                // StartCoroutine runs BuyCharacter up to its first yield at once, so after a
                // successful purchase the unlock flag, and any selection made by
                // SelectCharacter(int), are already set when SaveChars runs below.
                StartCoroutine(BuyCharacter(this.ShowingCharacter));
            }
            StaticsVars.SaveChars(Characters, this.SelectedCharacter);
        }
    }

    /// <summary>
    /// Coroutine overload of the same name. It changes SelectedCharacter only when the previewed
    /// character is 0 or 4, refreshes the panel, plays "Tiger" on the character's Obj for one
    /// second, then crossfades back to "look" and rebuilds the player model.
    /// </summary>
    IEnumerator SelectCharacter(int i)
    {

        if (this.Characters[this.ShowingCharacter].name == string.Empty)
        {
            this.CharacterTexts[0].text = this.Texts[7];
            this.CharacterTexts[1].text = string.Empty;
            this.CharacterTexts[2].text = string.Empty;
            this.CharacterTexts[3].text = string.Empty;
            yield break;
        }
        if (this.ShowingCharacter == 0 || this.ShowingCharacter == 4)
            this.SelectedCharacter = i;
        this.ShowCharacterInfo(i);
        this.Characters[i].Obj.animation.CrossFade("Tiger");
        yield return new WaitForSeconds(1f);
        this.Characters[i].Obj.animation.CrossFade("look");
        StartCoroutine(ChangeCharacter());
    }

    /// <summary>
    /// Rebuilds the player model from SelectedCharacter; it is skipped when the previewed character
    /// has an empty name or is one of 1 to 3.
    /// </summary>
    IEnumerator ChangeCharacter()
    {
        if (this.Characters[this.ShowingCharacter].name == string.Empty)
        {
            this.CharacterTexts[0].text = this.Texts[7];
            this.CharacterTexts[1].text = string.Empty;
            this.CharacterTexts[2].text = string.Empty;
            this.CharacterTexts[3].text = string.Empty;
            yield break;
        }
        if (ShowingCharacter >= 1 && ShowingCharacter < 4)
        {
            yield break;
        }
        else
        {
            GameObject Player = GameManager.p.Player;
            // The spawned model is named "Player" below, so this lookup finds and removes the
            // previous model on the next call.
            Transform oldPlayer = Player.transform.Find("Player");
            if (oldPlayer)
                Destroy(oldPlayer.gameObject);
            GameObject newPlayer = (GameObject)Instantiate(this.Characters[SelectedCharacter].pref, Player.transform.position, Quaternion.identity);
            newPlayer.transform.parent = Player.transform;
            newPlayer.name = "Player";
            // Destroy takes effect at the end of the frame, so waiting one frame lets the old
            // model disappear before the player object re-initialises its mesh.
            yield return null;
            Player.SendMessage("InitPlayerMesh");
            GameManager.p.characterName = this.Characters[this.SelectedCharacter].name;
            SoundManager.p.InitSounds();
        }
    }

    /// <summary>
    /// Builds a throwaway Item only to reuse the balance check. On success it calls
    /// StaticsVars.Buy, unlocks the character and starts selecting it; otherwise it shows
    /// NoCashWindow2's renderer for two seconds.
    /// </summary>
    IEnumerator BuyCharacter(int i)
    {
        Item tempItem = new Item();
        tempItem.price = this.Characters[i].price;
        if (this.CheckBuyAvaibility(tempItem))
        {
            StaticsVars.Buy(this.Characters[i].price);
            this.Characters[i].Unlocked = true;
            StartCoroutine(SelectCharacter(i));
        }
        else
        {
            print("adasdasd");
            this.NoCashWindow2.renderer.enabled = true;
            yield return new WaitForSeconds(2f);
            this.NoCashWindow2.renderer.enabled = false;
        }
    }

    /// <summary>
    /// Takes the slot as text "0", "1" or "2"; any other value does nothing. Each slot needs at
    /// least one item held (a stored count below zero) before the UserManager notification runs and
    /// the matching UseItem0x method applies the item.
    /// </summary>
    public virtual void UseItem(string i)
    {
        if (i == "0")
        {
            if (this.MyItems[0].count.Get() >= 0)
                return;

            ((UserManager)_userManager.GetComponent(typeof(UserManager))).useGaliche();
            this.UseItem00();
        }
        else
        {
            if (i == "1")
            {
                if (this.MyItems[1].count.Get() >= 0)
                    return;
                ((UserManager)_userManager.GetComponent(typeof(UserManager))).useAhan();
                this.UseItem01();
            }
            else
            {
                if (i == "2")
                {
                    if (this.MyItems[2].count.Get() >= 0)
                        return;
                    ((UserManager)_userManager.GetComponent(typeof(UserManager))).useChakme();
                    this.UseItem02();
                }
            }
        }
    }

    /// <summary>
    /// Shows the waiting message for two seconds. Only in the editor or the desktop players does it
    /// then store the amount t and start the purchase through BuyWithShetab; on other platforms
    /// nothing further happens here.
    /// </summary>
    public virtual IEnumerator BuyCoin(string param, int t)
    {
        ShowWaitingWindow(PersianCharacterPatcher.Patch(this.WaitingText));
        yield return new WaitForSeconds(2f);
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            wantedCash = t;
            BuyWithShetab();
        }
    }

    /// <summary>
    /// Uses one item by moving the stored count toward zero (e.g. -2 to -1), saves the slot and
    /// switches the object tagged "Player" to fly mode. UseItem02 does the same with extra-jump
    /// mode, and UseItem01 grants a magnet through GameManager.
    /// </summary>
    private void UseItem00()
    {
        if (this.MyItems[0].count.Get() >= 0)
            return;
        this.MyItems[0].count.Set(this.MyItems[0].count.Get() + 1);
        StaticsVars.SaveItems(this.MyItems[0], 0);
        GameObject ghalich = GameObject.FindWithTag("Player");
        ghalich.SendMessage("SetCtrlMode", CtrlMode.fly);
    }

    private void UseItem01()
    {
        if (this.MyItems[1].count.Get() >= 0)
            return;
        this.MyItems[1].count.Set(this.MyItems[1].count.Get() + 1);
        StaticsVars.SaveItems(this.MyItems[1], 1);
        GameManager.p.GiveMagnet();
    }

    private void UseItem02()
    {
        if (this.MyItems[2].count.Get() >= 0)
            return;
        this.MyItems[2].count.Set(this.MyItems[2].count.Get() + 1);
        StaticsVars.SaveItems(this.MyItems[2], 2);
        GameObject ghalich = GameObject.FindWithTag("Player");
        ghalich.SendMessage("SetCtrlMode", CtrlMode.extraJump);
    }

    /// <summary>
    /// GoHome and ResetGame both reload the current scene, differing only in the autoGameStart
    /// flag, which is false here and true in ResetGame.
    /// </summary>
    public virtual void GoHome()
    {
        StaticsVars.autoGameStart = false;
        Application.LoadLevel(Application.loadedLevel);
    }

    public virtual void ResetGame()
    {
        StaticsVars.autoGameStart = true;
        Application.LoadLevel(Application.loadedLevel);
    }

    public virtual void WantRegisterThis()
    {
        this.RegisterThis();
    }

    public virtual void RegisterThisBTN()
    {
        if (ShowWarning)
            PlayerPrefs.SetInt("ShowSmsWarning", 0);
        else
            PlayerPrefs.SetInt("ShowSmsWarning", 0);
        HideRegisterWindow();
        this.RegisterThis();
    }

    /// <summary>
    /// Requires the UserManager user id to parse as a number of zero or more; otherwise a fixed
    /// prompt appears in the score waiting window. The submitted total is the score plus four
    /// points per coin after un-negating both, e.g. a stored score of -100 and coins of -20 give
    /// 180.
    /// </summary>
    public virtual void RegisterThis()
    {
        if (int.Parse(((UserManager)_userManager.GetComponent(typeof(UserManager))).getUserId()) >= 0)
        {
            ShowWaitingWindow2(PersianCharacterPatcher.Patch(this.RegisterText));
            int tempScore = -GameManager.p.Score + -GameManager.p.Coins.Get() * 4;
            int ver = (int)IntenetCheck.p.MyVersion;
            string tempCS = CheckSum.CalculateScore(-GameManager.p.Coins.Get(), -GameManager.p.Score, GameManager.p.time, ver);
            // RegisterScore receives the total, coins, score and time, all as strings.
            StartCoroutine(((UserManager)_userManager.GetComponent(typeof(UserManager))).RegisterScore(tempScore.ToString(), (-GameManager.p.Coins.Get()).ToString(), (-GameManager.p.Score).ToString(), GameManager.p.time.ToString()));
        }
        else
        {
            ShowWaitingWindow2(PersianCharacterPatcher.Patch("لطفا در ابتدا بازی وارد سيستم شويد"));
        }
    }

    /// <summary>
    /// CanExit is cleared while the registration popup is up and restored by HideRegisterWindow.
    /// </summary>
    public virtual void ShowRegisterWindow()
    {
        this.RegisterWindow.animation.Play();
        StaticsVars.CanExit = false;
    }

    public virtual void HideRegisterWindow()
    {
        this.RegisterWindow.animation.Stop();
        this.RegisterWindow.transform.localScale = Vector3.zero;
        StaticsVars.CanExit = true;
    }

    /// <summary>
    /// Writes the message into the "Text" child, plays the popup and deactivates any object named
    /// "VerifyBuy" found in the scene.
    /// </summary>
    public virtual void ShowWaitingWindow(string s)
    {
        ((TextMesh)WaitingWindow.transform.Find("Text").GetComponent(typeof(TextMesh))).text = s;
        this.WaitingWindow.animation.Play();
        GameObject verifyBuy = GameObject.Find("VerifyBuy");
        if (verifyBuy != null)
            verifyBuy.SetActiveRecursively(false);
    }

    public virtual void ShowWaitingWindow2(string s)
    {
        ((TextMesh)WaitingWindowScore.transform.Find("Text").GetComponent(typeof(TextMesh))).text = s;
        this.WaitingWindowScore.animation.Play();
    }

    public int wantedCash;
    /// <summary>
    /// Stores the requested amount for BuyWithShetab, closes the waiting popup by scaling it to
    /// zero and opens the payment mode popup.
    /// </summary>
    public virtual void ShowCashModeWindow(int t)
    {
        wantedCash = t;
        this.WaitingWindow.animation.Stop();
        this.WaitingWindow.transform.localScale = Vector3.zero;
        this.CashModeWindow.animation.Play();
    }

    public virtual void HideCashWindowMode()
    {
    }

    public virtual void HideWaitingWindow()
    {
        this.WaitingWindow.transform.localScale = Vector3.zero;
    }

    public virtual void BuyWithUssd()
    {
        HideCashWindowMode();
    }

    /// <summary>
    /// wantedCash must already be set by ShowCashModeWindow or BuyCoin; UserManager.BuyCoin
    /// receives it together with WaitingWindow.
    /// </summary>
    public virtual void BuyWithShetab()
    {
        HideCashWindowMode();
        StartCoroutine(((UserManager)_userManager.GetComponent(typeof(UserManager))).BuyCoin(wantedCash,WaitingWindow));
    }

    /// <summary>
    /// When the round has finished, it reloads through GoHome; otherwise it opens the window whose
    /// value is 0.
    /// </summary>
    public virtual void Exit()
    {
        if (GameManager.p.GMode == GameMode.finished)
        {
            this.GoHome();
        }
        else
        {
            this.ShowWindow("0");
        }
    }
    public virtual void ToggleShowWarning()
    {
        ShowWarning = false;
        ShowWarningCheck.SetActiveRecursively(ShowWarning);
    }

    #region Carpet
    /// <summary>
    /// Takes the index as text from UI callbacks. It shows the carpet's texture on the shared
    /// material, its price and the action label, then restarts the preview animation from the
    /// beginning.
    /// </summary>
    public virtual void ShowCarpet(string s)
    {
        this.ShowingCarpet = int.Parse(s);
        this.CarpetObjectMaterial.mainTexture = Carpets[ShowingCarpet].tex;
        this.priceText.text = Carpets[ShowingCarpet].price.ToString();
        if (this.Carpets[ShowingCarpet].Unlocked)
        {
            if (this.ShowingCarpet == this.SelectedCarpet)
                this.BtnText.text = Texts[5];
            else
                this.BtnText.text = Texts[4];
        }
        else
        {
            this.BtnText.text = Texts[6];
        }
        this.CarpetObject.animation.Rewind();
        this.CarpetObject.animation.Play();
    }

    /// <summary>
    /// Selects an unlocked carpet or starts buying a locked one, then refreshes the preview and
    /// saves.
    /// </summary>
    public virtual void SelectCarpet()
    {
        if (this.Carpets[ShowingCarpet].Unlocked)
        {
            if (this.ShowingCarpet == this.SelectedCarpet)
            {
            }
            else
            {
                this.SelectedCarpet = ShowingCarpet;
            }
        }
        else
        {
            // StartCoroutine runs BuyCarpet to its first yield immediately. On success that
            // unlocks the carpet and calls SelectCarpet again, which selects and saves it, so the
            // refresh and save below then run a second time with the same result.
            StartCoroutine(BuyCarpet(this.ShowingCarpet));
        }

        ShowCarpet(this.ShowingCarpet.ToString());
        StaticsVars.SaveCarpets(this.Carpets, this.SelectedCarpet);
    }

    /// <summary>
    /// Uses the same throwaway-Item balance check as BuyCharacter; a failed purchase shows
    /// NoCashWindow2 for two seconds and leaves the carpet locked.
    /// </summary>
    public virtual IEnumerator BuyCarpet(int i)
    {
        Item tempItem = new Item();
        tempItem.price = this.Carpets[i].price;
        if (this.CheckBuyAvaibility(tempItem))
        {
            StaticsVars.Buy(this.Carpets[i].price);
            this.Carpets[i].Unlocked = true;
            this.SelectCarpet();
        }
        else
        {
            print("adasdasd");
            this.NoCashWindow2.renderer.enabled = true;
            yield return new WaitForSeconds(2f);
            this.NoCashWindow2.renderer.enabled = false;
        }
    }
    #endregion
}
