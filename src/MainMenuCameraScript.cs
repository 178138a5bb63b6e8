/*
 * Drives the main menu by moving the camera between dialogs along RNS paths. Each frame the path
 * position m_fPosition eases toward 1 when moving forward or toward 0 when going back, and a
 * sinusoidal bob and roll is added on top. Awake wires every dialog's click event through a
 * wrapper that blocks PlatformInput, waits ButtonClickedWaitTime and then runs the handler. Each
 * handler then sets m_ActiveRNS, m_fPosition, m_bGoBack and m_eSelectedDialog to pick the next
 * screen, and Escape reuses those handlers with Result set to No. Start builds the mode, level and
 * boat lists from the settings singletons and SailboatPrefs. When the stored screen is Level, the
 * level buttons are animated from a saved mode snapshot to the current state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuCameraScript : MonoBehaviour 
{
    /// <summary>
    /// Pro-only behaviour hangs on this flag: the boat-selector click handler, the auto-sail
    /// checkbox, the stored auto-sail choice when a level loads, and leaving the yachtman button
    /// out of the mode list.
    /// </summary>
    public bool ProMode;

	/// <summary>
	/// Each Frequency/PhaseShift/Amplitude triple feeds Update as Amplitude * sin(Frequency *
	/// Time.time + PhaseShift); for example amplitude 0.1 and frequency 2 gives an offset of ±0.1
	/// on X that repeats every π seconds.
	/// </summary>
	public float XFrequency;
	public float XPhaseShift;
	public float XAmplitude;
	
	public float YFrequency;
	public float YPhaseShift;
	public float YAmplitude;
	
	public float ZFrequency;
	public float ZPhaseShift;
	public float ZAmplitude;
	
	/// <summary>
	/// Roll wobble, applied to the local Z Euler angle in degrees.
	/// </summary>
	public float ZRollFrequency;
	public float ZRollPhaseShift;
	public float ZRollAmplitude;
	
	/// <summary>
	/// Camera paths; Awake maps each Dialog value to one of them in m_Paths, and Update samples the
	/// active one at m_fPosition for position and yaw.
	/// </summary>
	public RNS PathToSelectMode;
	public RNS PathToSelectLevel;
	public RNS PathToMain;
	public RNS PathToAbout;
	public RNS PathToHelp;
    public RNS PathToSelectBoat;
    public RNS PathToTraining;
    public RNS _PathToNews;
	
	/// <summary>
	/// Dialog components whose ButtonClicked events Awake subscribes; HireSailorDialog is a popup
	/// over ModeDialog rather than a camera stop.
	/// </summary>
	public GUIDialog3DScript ModeDialog;
	public GUIDialog3DScript LevelDialog;
	public GUIDialog3DScript MainDialog;
	public GUIDialog3DScript HelpDialog;
	public GUIDialog3DScript AboutDialog;
    public GUIDialog3DScript TrainingDialog;
    public GUIDialog3DScript SelectBoatDialog;
    public GUIDialog3DScript HireSailorDialog;
    public GUIDialog3DScript NewsDialog;
	
	/// <summary>
	/// Rate for the Lerp of m_fPosition: each frame covers the fraction Speed * deltaTime of the
	/// remaining distance, so Speed 2 at 60 fps covers about 3.3% per frame.
	/// </summary>
	public float Speed;
	/// <summary>
	/// Seconds before the credits start scrolling; zero or less starts them at once.
	/// </summary>
	public float AboutWaitTime;
	
	/// <summary>
	/// Collected-points threshold compared in IsProModeUnlocked and shown on the locked Pro label.
	/// </summary>
	public int StartsToUnlockPro;
	
	public GameMode Mode;
    public GameObject LevelButtonPrefab;

    /// <summary>
    /// Shown when a downloaded news id is newer than the stored "NewsIDLoaded" value, and hidden
    /// once the News screen is opened.
    /// </summary>
    public GameObject _NewsExclamation;
	
	/// <summary>
	/// ModeDialog_ButtonClicked compares PressedButton by reference against these colliders;
	/// ButtonAutoSail must also hold "#Checked", "#Unchecked" and "Skill" children for
	/// ForcedAutoSailChecked.
	/// </summary>
	public Collider ButtonCaptain;
    public Collider ButtonSteerman;
	public Collider ButtonYachtman;
	public Collider ButtonBoatSelector;
    public Collider ButtonTraining;
	public Collider ButtonAutoSail;

    /// <summary>
    /// SetiCloudButton activates element 0 when the flag is true and element 1 otherwise, so at
    /// least two entries are required.
    /// </summary>
    public GameObject[] _iCloudButtons;
	
	/// <summary>
	/// Loop condition of ScrollCreditsCoroutine; the About back handler clears it to end the loop.
	/// </summary>
	public bool ScrollCredits;
	
	public string URLLiteVersion;
	public string URLHomepage;

    /// <summary>
    /// May be left unassigned; IsEnterNameVisible skips it when null.
    /// </summary>
    public GameObject m_EnterName;
	
	/// <summary>
	/// Delay between a click and its handler, during which PlatformInput stays disabled.
	/// </summary>
	public float ButtonClickedWaitTime = 0.33f;
    /// <summary>
    /// Used both for the fade-in in StartMusic and for the fade-out when a level starts loading.
    /// </summary>
    public float MusicFadeTime = 1.0f;

    public IDNews _News;
    /// <summary>
    /// Holds the "Select" button of every boat page; rebuilt by FillSailboatsList so a selection
    /// can uncheck all of them before checking the chosen one.
    /// </summary>
    private List<Transform> boatButtonsList = new List<Transform>();
    /// <summary>
    /// Guards SailboatAchivements.OnHelpClicked so it runs once per reach of the last help page;
    /// the Ranking button clears it again.
    /// </summary>
    private bool m_bHelpAchivementUnlocked = false;
	
	/// <summary>
	/// Direction of travel on m_ActiveRNS: false eases m_fPosition to 1, true eases it to 0. Back
	/// handlers also set m_fPosition to 1 so the camera retraces the path from its end.
	/// </summary>
	private bool m_bGoBack = false;
    /// <summary>
    /// Set when the captain button opens the hire-sailor popup, so closing the popup replays the
    /// captain click and continues to level selection.
    /// </summary>
    private bool m_bGoToPortoRock = false; // Aby klikn¹æ 'TutoPortoRock' po tym jak zatwierdzi³em ¿e chcê pomoc przy ancorze.
	/// <summary>
	/// Becomes true on the first touch; after that UpdateLevelButtonsCoroutine stops auto-scrolling
	/// to changed buttons.
	/// </summary>
	private bool m_bWasUserInput = false;
	/// <summary>
	/// Set once a level starts loading so Escape can no longer act on the menu.
	/// </summary>
	private bool m_bLockInput = false;
	/// <summary>
	/// Screen that Escape acts on in Update.
	/// </summary>
	private Dialog m_eSelectedDialog;
	/// <summary>
	/// Keyed by Dialog; Start reads m_Paths with the stored SailboatPrefs.MainMenuDialog to choose
	/// the first camera path.
	/// </summary>
	private Hashtable m_Paths = new Hashtable();
	private Hashtable m_Dialogs = new Hashtable();
	/// <summary>
	/// Path parameter in the range 0..1 passed to the active RNS.
	/// </summary>
	private float m_fPosition = 0.0f;
	/// <summary>
	/// Wobble applied last frame; Update recomputes it from Time.time each frame and adds it in
	/// local space after the base pose is set.
	/// </summary>
	private Vector3 m_Shift;
	private Vector3 m_Euler;
	/// <summary>
	/// Arrow objects found in Start, or null when the child is missing; HandlePrevNextArrows does
	/// nothing for a null arrow.
	/// </summary>
	private GameObject m_BoatButtonPrev;
	private GameObject m_BoatButtonNext;
	private GameObject m_HelpButtonPrev;
	private GameObject m_HelpButtonNext;
	/// <summary>
	/// Path the camera currently follows; each handler replaces it when switching screens.
	/// </summary>
	private RNS m_ActiveRNS;
    /// <summary>
    /// Renderers per boat page that HideInvisibleBoats disabled; the page shown at that time gets
    /// an empty array. UnhideBoats enables them again, and the outer array is sized once from
    /// PagesCount.
    /// </summary>
    private Component[][] m_BoatSelectorMeshRenderers; // Przechowuje liste boatów w dlgBoatSelector. oczywiœcie wszystkie boaty na raz s¹ niepotrzebne wiêc przed schowak pamiêtamy które muszê uaktywniæ.


    public static event System.Action<bool> EventBtniCloudPressed;

	/// <summary>
	/// The getter reads the state back from whether "#Checked" is active. The setter switches both
	/// children and refreshes the "Skill" label with the current Sails skill value.
	/// </summary>
	public bool ForcedAutoSailChecked 
	{
		get
		{
			return ButtonAutoSail.transform.FindChild("#Checked").gameObject.active;
		}
		set
		{
			ButtonAutoSail.transform.FindChild("#Checked").gameObject.SetActiveRecursively(value);
			ButtonAutoSail.transform.FindChild("#Unchecked").gameObject.SetActiveRecursively(!value);
			PlayerSkill Sails = GlobalGameData.Get ().GetSkill (Skill.Sails);
            ModeDialog.FormatLabel(ButtonAutoSail.transform.FindChild("Skill"), Sails.Value);
		}
	}
	
	/// <summary>
	/// Fills the lookup tables and subscribes the click handlers before Start or any click can use
	/// them.
	/// </summary>
	void Awake()
	{
        // Tutorial
        if (SailboatPrefs.PlayerBoatName == "SerenityTut") SailboatPrefs.PlayerBoatName = "Serenity";

        SailboatAchivements.IsPRO = this.ProMode;
		
		m_Dialogs[Dialog.About] = AboutDialog;
		m_Dialogs[Dialog.Help] = HelpDialog;
		m_Dialogs [Dialog.Level] = LevelDialog;
		m_Dialogs [Dialog.Main] = MainDialog;
		m_Dialogs [Dialog.Mode] = ModeDialog;
        m_Dialogs[Dialog.Training] = TrainingDialog;
        m_Dialogs[Dialog.SelectBoat] = SelectBoatDialog;

		m_Paths[Dialog.About] = PathToAbout;
        m_Paths[Dialog.Help] = PathToHelp;
        m_Paths[Dialog.Level] = PathToSelectLevel;
		m_Paths[Dialog.Main] = PathToMain;
		m_Paths[Dialog.Mode] = PathToSelectMode;
        m_Paths[Dialog.Training] = PathToTraining;
        m_Paths[Dialog.SelectBoat] = PathToSelectBoat;
        m_Paths[Dialog.News] = _PathToNews;

        // Each handler is wrapped, so a click starts a coroutine and the handler runs
        // ButtonClickedWaitTime later with input blocked in between.
        ModeDialog.ButtonClicked += GetButtonClickedDelegate(ModeDialog_ButtonClicked);
        LevelDialog.ButtonClicked += GetButtonClickedDelegate(LevelDialog_ButtonClicked);
        MainDialog.ButtonClicked += GetButtonClickedDelegate(MainDialog_ButtonClicked);
        HelpDialog.ButtonClicked += GetButtonClickedDelegate(HelpDialog_ButtonClicked);
        AboutDialog.ButtonClicked += GetButtonClickedDelegate(AboutDialog_ButtonClicked);
        HireSailorDialog.ButtonClicked += GetButtonClickedDelegate(HireSailorDialog_ButtonClicked);
        NewsDialog.ButtonClicked += GetButtonClickedDelegate(NewsDialog_ButtonClicked);
        // Boat-selector clicks get a handler only in ProMode; Escape on that screen still calls
        // SelectBoatDialog_ButtonClicked directly.
        if (ProMode)
        {
            SelectBoatDialog.ButtonClicked += GetButtonClickedDelegate(SelectBoatDialog_ButtonClicked);
        }

        // A static event keeps a reference to this instance, so the matching unsubscribe in
        // OnDestroy is needed once the menu is destroyed.
        IDNews.EventTextureDownloaded += EvNewsTextureDownloaded;
	}

    void OnDestroy()
    {
        IDNews.EventTextureDownloaded -= EvNewsTextureDownloaded;
    }
	
	// Use this for initialization
	void Start () 
	{
		// Hides main-dialog custom buttons 8, 9 and 1 at startup; the indexes follow the order of
		// MainDialog.CustomButtons.
		MainDialog.CustomButtons[8].gameObject.SetActive (false);
		MainDialog.CustomButtons[9].gameObject.SetActive (false);
		
		MainDialog.CustomButtons[1].gameObject.SetActive(false);

		m_bWasUserInput = false;
		// Music starts after a fixed delay, independent of the camera move.
		StartCoroutine(StartMusic());

        if (Application.isEditor)
        {
            // Force update layouts and modes in editor.
            SailboatLevelsSettings.Instance.Restore();
        }

		// In the regular mode the Pro entry shows the required stars and either its locked or its
		// unlocked subtree, depending on IsProModeUnlocked.
		if (!this.ProMode)
		{
			MainDialog.FormatLabel("6.Pro/Locked/TextStars", StartsToUnlockPro);
			MainDialog["6.Pro/Locked"].gameObject.SetActiveRecursively(!this.IsProModeUnlocked);
			MainDialog["6.Pro/UnLocked"].gameObject.SetActiveRecursively(this.IsProModeUnlocked);
		}
		else
		{
			// In ProMode the checkbox is restored from the saved preference instead.
			this.ForcedAutoSailChecked = SailboatPrefs.ForcedAutoSail;
		}
        
		// Resumes on the path of the stored screen; with m_fPosition at 0 and m_bGoBack false, the
		// camera travels from that path's start to its end.
		m_ActiveRNS = m_Paths[SailboatPrefs.MainMenuDialog] as RNS;

        // FillLevelsList still sees the stored SailboatPrefs.MainMenuDialog here, because it is
        // reset to Main only below; returning to the Level screen can therefore use the saved
        // snapshot.
        this.FillModeList();
        this.FillLevelsList();
		this.FillSailboatsList();

        HireSailorDialog.gameObject.SetActiveRecursively(false);        

        // On any other screen the boat scroll jumps to the player's boat and the other hulls are
        // hidden. When returning to SelectBoat, the saved page is restored and all hulls stay
        // visible.
        if (SailboatPrefs.MainMenuDialog != Dialog.SelectBoat)
        {
            KineticPageScroll scroll = SelectBoatDialog.Scroll as KineticPageScroll;
            scroll.CurrentPage = SailboatBoatSettings.Instance.GetMenuBoatNo( SailboatPrefs.PlayerBoatName );

            this.HideInvisibleBoats();            
        }
        else
        {
            KineticPageScroll scroll = SelectBoatDialog.Scroll as KineticPageScroll;
            scroll.CurrentPage = SailboatPrefs.SelectBoatDialogPageNumber;
        }

        // The stored screen is consumed once; the next menu entry opens on Main unless something
        // stores a different screen first.
        m_eSelectedDialog = SailboatPrefs.MainMenuDialog;
		SailboatPrefs.MainMenuDialog = Dialog.Main;

		IsEnterNameVisible = false;
		UpdatePlayerNameButtonDiscription();

		Transform tmpTransform = null;
		// Each line compares the previously found transform with the newly found one. A found
		// child differs from the previous value, so its gameObject is used, while two missing
		// lookups compare null with null and yield null. For example, previous null and
		// "ButtonPrev" found gives that button's object.
		m_BoatButtonPrev = tmpTransform != (tmpTransform = SelectBoatDialog.transform.FindChild("ButtonPrev")) ? tmpTransform.gameObject : null;
		m_BoatButtonNext = tmpTransform != (tmpTransform = SelectBoatDialog.transform.FindChild("ButtonNext")) ? tmpTransform.gameObject : null;
		m_HelpButtonNext = tmpTransform != (tmpTransform = HelpDialog.transform.FindChild("ButtonNext")) ? tmpTransform.gameObject : null;
		m_HelpButtonPrev = tmpTransform != (tmpTransform = HelpDialog.transform.FindChild("ButtonPrev")) ? tmpTransform.gameObject : null;
		
		// A fresh player who has no XP and has not pressed the tutorial button sees the mode
		// dialog with custom buttons 0 and 2 to 5 hidden.
		if (!SailboatPrefs.MainMenuBtnTutorialPressed && SailboatPrefs.PlayerXP == 0)
		{
			ModeDialog.CustomButtons[0].gameObject.SetActive(false);
			ModeDialog.CustomButtons[2].gameObject.SetActive(false);
			ModeDialog.CustomButtons[3].gameObject.SetActive(false);
			ModeDialog.CustomButtons[4].gameObject.SetActive(false);
			ModeDialog.CustomButtons[5].gameObject.SetActive(false);
		}
		else
		{
			// Any player with XP counts as past the tutorial. Button 0 needs 100 XP, and button 5
			// needs 1550 XP or 24 collected points, so 1000 XP with 30 points still shows it.
			SailboatPrefs.MainMenuBtnTutorialPressed = true;

            if (SailboatPrefs.PlayerXP < 100)
            {
                ModeDialog.CustomButtons[0].gameObject.SetActive(false); // Layout
            }

            if (SailboatPrefs.PlayerXP < 1550 && SailboatLevelsSettings.Instance.CollectedPoints < 24)
            {
                ModeDialog.CustomButtons[5].gameObject.SetActive(false); // skryjemy na poczatku puzzla
            }
		}        
	}

    /// <summary>
    /// Waits two seconds, then fades the ManagedSound on this object in over MusicFadeTime.
    /// </summary>
    private IEnumerator StartMusic()
    {
        yield return new WaitForSeconds(2.0f);
        yield return StartCoroutine(Util.GetComponent<ManagedSound>(this).GetFadeCoroutine(this.MusicFadeTime, true));
    }

    /// <summary>
    /// Write-only switch for the optional name-entry object.
    /// </summary>
    private bool IsEnterNameVisible
    {
        set
        {
            if (m_EnterName != null)
            {
                m_EnterName.SetActiveRecursively(value);
            }
        }
    }
	
	/// <summary>
	/// Waits one frame and then fDelay, and opens the platform keyboard with the saved name cut to
	/// PLAYER_NAME_LENGTH (a 20-character name with length 12 is cut to its first 12). It stores
	/// whatever comes back, marks the name as entered, refreshes the label and finally runs the
	/// optional callback.
	/// </summary>
	private IEnumerator EnterPlayerNameCoroutine(float fDelay, bool showEnterName, NoArgsMethod onAfterEntered)
	{
		yield return null;
		yield return new WaitForSeconds(fDelay);
		IsEnterNameVisible = showEnterName;
		string playerName = SailboatPrefs.PlayerName;
		playerName = playerName.Substring(0, System.Math.Min(SailboatPrefs.PLAYER_NAME_LENGTH, playerName.Length));
		yield return StartCoroutine(PlatformKeyboard.GetInput(playerName, SailboatPrefs.PLAYER_NAME_LENGTH));
		playerName = PlatformKeyboard.Instance.InputString;
		
		SailboatPrefs.PlayerNameEntered = true;
		SailboatPrefs.PlayerName = playerName;
		UpdatePlayerNameButtonDiscription();
		IsEnterNameVisible = false;
		
		if (onAfterEntered != null) {
			onAfterEntered();
		}
	}

	// Update is called once per frame
	void Update () 
	{
        // The first touch is latched so level-button animations stop steering the scroll.
        if (Input.touchCount > 0 && !m_bWasUserInput)
        {
            m_bWasUserInput = true;
        }
		transform.localPosition -= m_Shift;
		transform.localEulerAngles -= m_Euler;
		
		// Fresh wobble offsets from absolute time, so the motion does not depend on frame rate.
		m_Shift.x = XAmplitude * Mathf.Sin(XFrequency * Time.time + XPhaseShift);
		m_Shift.y = YAmplitude * Mathf.Sin(YFrequency * Time.time + YPhaseShift);
		m_Shift.z = ZAmplitude * Mathf.Sin(ZFrequency * Time.time + ZPhaseShift);
		m_Euler.z = ZRollAmplitude * Mathf.Sin(ZRollFrequency * Time.time + ZRollPhaseShift);
		
		// Exponential approach: from 0 with a factor of 0.05 the values are 0.05, then 0.0975 and
		// so on, nearing the target without ever quite reaching it.
		if (!m_bGoBack)
		{
			m_fPosition = Mathf.Lerp(m_fPosition, 1.0f, Speed * Time.deltaTime);
		}
		else
		{
			m_fPosition = Mathf.Lerp(m_fPosition, 0.0f, Speed * Time.deltaTime);
		}
		
		// The base pose comes from the path, with yaw only from GetAngle; the wobble is then added
		// in local space on top.
		transform.rotation = Quaternion.Euler(0.0f, m_ActiveRNS.GetAngle(m_fPosition), 0.0f);
		transform.position = m_ActiveRNS.GetPosition(m_fPosition);
		
		transform.localPosition += m_Shift;
		transform.localEulerAngles += m_Euler;
		
		// Unlocks the help achievement the first time the help scroll stands on its last page.
		if (!m_bHelpAchivementUnlocked)
		{
			KineticPageScroll scroll = HelpDialog.Scroll as KineticPageScroll;
			if (scroll != null && scroll.CurrentPage == (scroll.PagesCount - 1))
			{
				SailboatAchivements.OnHelpClicked();
				m_bHelpAchivementUnlocked = true;
			}
		}
		
		// Keeps the prev/next arrows of both paged dialogs in step with the current page every
		// frame.
		this.HandlePrevNextArrows(SelectBoatDialog.Scroll as KineticPageScroll, m_BoatButtonPrev, m_BoatButtonNext);
		this.HandlePrevNextArrows(HelpDialog.Scroll as KineticPageScroll, m_HelpButtonPrev, m_HelpButtonPrev);

		this.HandlePrevNextArrows(SelectBoatDialog.Scroll as KineticPageScroll, m_BoatButtonPrev, m_BoatButtonNext);
		this.HandlePrevNextArrows(HelpDialog.Scroll as KineticPageScroll, m_HelpButtonPrev, m_HelpButtonNext);

		// Escape calls the current screen's handler directly with Result No, skipping the click
		// delay; on Main it quits the application.
		if (!m_bLockInput && Input.GetKeyDown(KeyCode.Escape))
		{
            switch (m_eSelectedDialog)
            {
                case Dialog.Main:
                    Application.Quit();
                    break;
                case Dialog.Help:
                    HelpDialog.Result = GUIDialogResult.No;
                    HelpDialog_ButtonClicked(HelpDialog);
                    break;
                case Dialog.About:
                    AboutDialog.Result = GUIDialogResult.No;
                    AboutDialog_ButtonClicked(AboutDialog);
                    break;
                case Dialog.News:
                    NewsDialog.Result = GUIDialogResult.No;
                    NewsDialog_ButtonClicked(NewsDialog);
                    break;
                case Dialog.SelectBoat:
                    SelectBoatDialog.Result = GUIDialogResult.No;
                    SelectBoatDialog_ButtonClicked(SelectBoatDialog);
                    break;
                case Dialog.Training:
                    TrainingDialog.Result = GUIDialogResult.No;
                    TrainingDialog_ButtonClicked(TrainingDialog);
                    break;
                case Dialog.Level:
                    LevelDialog.Result = GUIDialogResult.No;
                    LevelDialog_ButtonClicked(LevelDialog);                    
                    break;
                case Dialog.Mode:
                    // ModeDialog is disabled while the hire-sailor popup is open, so Escape then
                    // closes the popup instead of going back.
                    if (!ModeDialog.enabled) { HideSailor_Dialog(); break; }
                    ModeDialog.Result = GUIDialogResult.No;
                    ModeDialog_ButtonClicked(ModeDialog);                    
                    break;
            }
		}
	}

	/// <summary>
	/// True once the total collected points reach StartsToUnlockPro, so 24 points with a threshold
	/// of 24 unlocks it.
	/// </summary>
	public bool IsProModeUnlocked
	{
		get
		{
			return (SailboatLevelsSettings.Instance.CollectedPoints >= StartsToUnlockPro);
		}
	}

    /// <summary>
    /// Result No hides the other hulls again and goes back toward the Mode screen. Otherwise arrows
    /// change the page, and "Select" applies only when PlayerXP meets the boat's XPRequired. The
    /// clamp keeps the page in range, so with 5 pages a step past page 4 returns to 4.
    /// </summary>
    private void SelectBoatDialog_ButtonClicked(GUIDialog3DScript dialog)
    {
        if (dialog.Result == GUIDialogResult.No)
        {
            this.HideInvisibleBoats();

            m_bGoBack = true;
            m_fPosition = 1.0f;
            m_eSelectedDialog = Dialog.Mode;
        }
        else
        {
            KineticPageScroll scroll = dialog.GetComponent<KineticPageScroll>();
            if (scroll != null)
            {
                if (dialog.PressedButton.name == "ButtonNext")
                {
                    scroll.CurrentPage++;
                }
                else if (dialog.PressedButton.name == "ButtonPrev")
                {
                    scroll.CurrentPage--;
                }
                else if (dialog.PressedButton.name == "Select")
                {
                    SailboatBoatInfo boatInfo = SailboatBoatSettings.Instance.GetMenuBoat(scroll.CurrentPage);
                    if (SailboatPrefs.PlayerXP >= boatInfo.XPRequired)
                    {
                        foreach(Transform boatButton in this.boatButtonsList)
                        {
                            this.SwitchBoatButton(boatButton, false);
                        }
                        // Clears every checkmark before checking the pressed button, so only one
                        // boat is marked as chosen at a time.
                        this.SwitchBoatButton(dialog.PressedButton.transform, true);
                        SailboatPrefs.PlayerBoatName = boatInfo.Name;
                        this.UpdateBoatSelectorButtonDiscription();
                    }
                }

                scroll.CurrentPage = Mathf.Clamp(scroll.CurrentPage, 0, scroll.PagesCount - 1);
            }
        }
    }

    /// <summary>
    /// Result No goes back along the current path; any other result opens URLLiteVersion.
    /// </summary>
    private void TrainingDialog_ButtonClicked(GUIDialog3DScript dialog)
    {
        if (dialog.Result == GUIDialogResult.No)
        {
            m_bGoBack = true;
            m_fPosition = 1.0f;
        }
        else
        {
            Application.OpenURL(this.URLLiteVersion);
        }
    }

    /// <summary>
    /// Result No goes back; otherwise only a button named "BuyFullGame" opens a fixed external
    /// page.
    /// </summary>
    private void RankingDialog_ButtonClicked(GUIDialog3DScript dialog)
    {
        if (dialog.Result == GUIDialogResult.No)
        {
            m_bGoBack = true;
            m_fPosition = 1.0f;
        }
        else if (dialog.PressedButton.name == "BuyFullGame")
        {
            Application.OpenURL("http://www.game-studio.example/redirect/sailboat09_free_buyfull.html");
        }
    }
	
	/// <summary>
	/// Goes back from News to the Main screen.
	/// </summary>
	private void NewsDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		if (dialog.Result == GUIDialogResult.No)
		{
			m_bGoBack = true;
			m_fPosition = 1.0f;
			m_eSelectedDialog = Dialog.Main;
		}
	}

	/// <summary>
	/// Re-enables ModeDialog and plays the popup animation set to deactivate the popup when it
	/// finishes. "YesButton" and "NoButton" set and save forced auto-sail, while other buttons
	/// leave it unchanged. If the captain button opened the popup, that click is replayed; the pref
	/// was already cleared, so it now leads to level selection.
	/// </summary>
	private void HireSailorDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		ModeDialog.enabled = true;
        GUICtrlAnim anim = HireSailorDialog.GetComponent<GUICtrlAnim>();
        if (anim)
        {
            anim.Type = GUICtrlAnim.AnimType.Popup;
            anim.EndType = GUICtrlAnim.FinishedAction.Deactivate;
            anim.Restart(true);
            anim.enabled = true;
        }

        bool forcedAutosail = false;
        if (dialog.PressedButton.name == "YesButton")
        {
            forcedAutosail = true;
            this.ForcedAutoSailChecked = forcedAutosail;
            SailboatPrefs.ForcedAutoSail = forcedAutosail;
        }
        else if (dialog.PressedButton.name == "NoButton")
        {
            forcedAutosail = false;
            this.ForcedAutoSailChecked = forcedAutosail;
            SailboatPrefs.ForcedAutoSail = forcedAutosail;
        }

        m_eSelectedDialog = Dialog.Mode;

        if (m_bGoToPortoRock)
        {
            m_bGoToPortoRock = false;
            ModeDialog.Result = GUIDialogResult.None;
            ModeDialog.PressedButton = this.ButtonCaptain;
            this.ModeDialog_ButtonClicked(this.ModeDialog);
        }
	}
    /// <summary>
    /// Escape variant of closing the hire-sailor popup: the same closing animation and captain
    /// replay, but forced auto-sail is always switched off and saved.
    /// </summary>
    private void HideSailor_Dialog()
    {
        ModeDialog.enabled = true;
        GUICtrlAnim anim = HireSailorDialog.GetComponent<GUICtrlAnim>();
        if (anim)
        {
            anim.Type = GUICtrlAnim.AnimType.Popup;
            anim.EndType = GUICtrlAnim.FinishedAction.Deactivate;
            anim.Restart(true);
            anim.enabled = true;
        }

        bool forcedAutosail = false;
        SailboatPrefs.ForcedAutoSail = forcedAutosail;
        this.ForcedAutoSailChecked = forcedAutosail;

        m_eSelectedDialog = Dialog.Mode;

        if (m_bGoToPortoRock)
        {
            m_bGoToPortoRock = false;
            ModeDialog.Result = GUIDialogResult.None;
            ModeDialog.PressedButton = this.ButtonCaptain;
            this.ModeDialog_ButtonClicked(this.ModeDialog);
        }
    }

	/// <summary>
	/// Result No goes back to Main, and ScrollHelpCoroutine hides the pane and resets the help page
	/// after 0.33 s. Other results page the help with the same clamping used by the boat dialog.
	/// </summary>
	private void HelpDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		if (dialog.Result == GUIDialogResult.No)
		{
			m_bGoBack = true;
			m_fPosition = 1.0f;
			StartCoroutine(this.ScrollHelpCoroutine());
            m_eSelectedDialog = Dialog.Main;
		}
		else
		{
			KineticPageScroll scroll = dialog.GetComponent<KineticPageScroll>();
			if (scroll != null)
			{
				
				if (dialog.PressedButton.name == "ButtonNext")
				{
					scroll.CurrentPage++;
				}
				else if (dialog.PressedButton.name == "ButtonPrev")
				{
					scroll.CurrentPage--;
				}
				
				scroll.CurrentPage = Mathf.Clamp(scroll.CurrentPage, 0, scroll.PagesCount - 1);
			}
		}
	}

	/// <summary>
	/// Leaving About clears ScrollCredits, so the credits loop ends and restores the scroll
	/// position.
	/// </summary>
	private void AboutDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		if (dialog.Result == GUIDialogResult.No)
		{
			m_bGoBack = true;
			m_fPosition = 1.0f;
			ScrollCredits = false;
            m_eSelectedDialog = Dialog.Main;
		}
	}
	
	/// <summary>
	/// Runs after name entry and replays a press of the main dialog's first custom button, so the
	/// Play step continues once a name exists.
	/// </summary>
	private void EvNameEntered()
	{
		MainDialog.PressedButton = MainDialog.CustomButtons[0];
		MainDialog_ButtonClicked(MainDialog);
	}

    /// <summary>
    /// The current direction and position are saved and the camera is set to move forward from 0.
    /// Buttons that keep the main screen restore both values so the camera does not restart its
    /// move.
    /// </summary>
    private void MainDialog_ButtonClicked(GUIDialog3DScript dialog)
    {
        bool goBack = m_bGoBack; float fPosition = m_fPosition;
        m_bGoBack = false;
        m_fPosition = 0.0f;
        switch (dialog.PressedButton.name)
        {
            // Without a saved name the keyboard opens first and EvNameEntered repeats the press
            // afterwards; with a name the camera moves on to mode selection.
            case "1.Play":
                if (!SailboatPrefs.PlayerNameEntered)
                {
                    m_bGoBack = goBack;
                    m_fPosition = fPosition;
                    StartCoroutine(EnterPlayerNameCoroutine(0.0f, false, delegate
                    {
                        EvNameEntered();
                    }));
                }
                else
                {
                    m_ActiveRNS = PathToSelectMode;
                    m_eSelectedDialog = Dialog.Mode;
                }
                break;

            // Submits scores in the background, stays on Main and allows the help achievement to
            // fire again.
            case "2.Ranking":
                StartCoroutine(SailboatAchivements.GetSubmitScoresCoroutine());

                m_bGoBack = goBack;
                m_fPosition = fPosition;
                m_bHelpAchivementUnlocked = false;
                break;

            // The help scroll pane is activated here and switched off again by ScrollHelpCoroutine
            // when leaving.
            case "3.Help":
                m_ActiveRNS = PathToHelp;
                HelpDialog.transform.FindChild("#ScrollPane").gameObject.SetActiveRecursively(true);
                m_eSelectedDialog = Dialog.Help;
                break;

            case "4.About":
                m_ActiveRNS = PathToAbout;
                ScrollCredits = true;
                StartCoroutine(this.ScrollCreditsCoroutine());
                m_eSelectedDialog = Dialog.About;
                break;

			// Opening News while the exclamation shows saves the current NewsVersion as seen, so
			// EvNewsTextureDownloaded shows it again only for newer ids.
			case "6.News":
				m_ActiveRNS = _PathToNews;
				if (_NewsExclamation.active)
				{
					SecurePrefs.SetInt("NewsIDLoaded", _News.NewsVersion);
					_NewsExclamation.SetActive(false);
				}
				m_eSelectedDialog = Dialog.News;
				break;
                
            case "7.iCloud":
                
                break;

            // Stays on Main and runs MoreGamesCoroutine with input blocked.
            case "5.MoreGames":
                m_bGoBack = goBack;
                m_fPosition = fPosition;

                StartCoroutine(this.MoreGamesCoroutine());
                break;

            // Reopens name entry without a follow-up action and stays on Main.
            case "7.PlayersName":
                this.IsEnterNameVisible = false;
                m_bGoBack = goBack;
                m_fPosition = fPosition;
                StartCoroutine(EnterPlayerNameCoroutine(0.0f, false, null));
                break;

            // Leaves the menu by loading the named scene directly.
            case "8.Flight":
                Application.LoadLevel("SailboatRacing_flight_PRO");
                break;

            // Stays on Main and opens a fixed external gift page.
            case "9.Gift":
                m_bGoBack = goBack;
                m_fPosition = fPosition;
                Application.OpenURL("https://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/giftSongsWizard?gift=1&salableAdamId=YOUR_APP_ID&productType=C&pricingParameter=STDQ");
                break;
        }
    }

	/// <summary>
	/// goBack is kept so buttons that leave the camera on the mode screen can restore its
	/// direction. Result No returns along the select-mode path from its end to Main.
	/// </summary>
	private void ModeDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
        var goBack = m_bGoBack;
		if (dialog.Result == GUIDialogResult.No)
		{
			m_ActiveRNS = PathToSelectMode;
			m_fPosition = 1.0f;
			m_bGoBack = true;
			m_eSelectedDialog = Dialog.Main;
		}
		else
		{
			m_bGoBack = false;
			
			// The first captain press after the tutorial shows the hire-sailor popup instead. It
			// disables ModeDialog, which blocks its clicks and makes Escape close the popup, and
			// clears the pref so the popup appears only once.
			if (dialog.PressedButton == ButtonCaptain)
			{
                print("ButtonCaptain !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                if (SailboatPrefs.ShowHireSailorDialogInMenu && SailboatPrefs.MainMenuBtnTutorialPressed)
                {
                    m_bGoBack = goBack;
                    this.m_bGoToPortoRock = true;
                    HireSailorDialog.Show();
                    ModeDialog.enabled = false;
                    SailboatPrefs.ShowHireSailorDialogInMenu = false;
                }
                else
                {
                    // Stores the chosen mode, gives GlobalGameData that mode's info, rebuilds the
                    // level buttons and moves the camera from the start of the level path.
                    this.Mode = GameMode.Default;
                    m_fPosition = 0.0f;
                    m_ActiveRNS = PathToSelectLevel;

                    SailboatPrefs.GameMode = this.Mode;
                    GlobalGameData.Get().ModeInfo = SailboatLevelsSettings.Instance[this.Mode];
                    this.FillLevelsList();
                    m_eSelectedDialog = Dialog.Level;
                }
			}
			else if (dialog.PressedButton == ButtonSteerman)
			{
				this.Mode = GameMode.Steerman;
				m_fPosition = 0.0f;
				m_ActiveRNS = PathToSelectLevel;
				
				SailboatPrefs.GameMode = this.Mode;
				GlobalGameData.Get ().ModeInfo = SailboatLevelsSettings.Instance[this.Mode];
				this.FillLevelsList();
				m_eSelectedDialog = Dialog.Level;
			}
			else if (dialog.PressedButton == ButtonYachtman)
			{
				this.Mode = GameMode.NewMode;
				m_fPosition = 0.0f;
				m_ActiveRNS = PathToSelectLevel;
				
				SailboatPrefs.GameMode = this.Mode;
				GlobalGameData.Get ().ModeInfo = SailboatLevelsSettings.Instance[this.Mode];
				this.FillLevelsList();
				m_eSelectedDialog = Dialog.Level;
			}
            else if (dialog.PressedButton == ButtonTraining)
            {
                this.Mode = GameMode.Tutorial;

                SailboatPrefs.GameMode = this.Mode;
                GlobalGameData.Get().ModeInfo = SailboatLevelsSettings.Instance[this.Mode];

                FillLevelsList();
                LevelDialog.Scroll.CurrentScroll = 0.0f;
                ((KineticScroll)LevelDialog.Scroll).WantedScroll = 0.0f;

                m_fPosition = 0.0f;
                m_ActiveRNS = PathToTraining;                

                m_eSelectedDialog = Dialog.Level;

                // The first training press also reveals mode buttons 2 to 4, which Start hid for a
                // fresh player.
                if (!SailboatPrefs.MainMenuBtnTutorialPressed)
                {
                    SailboatPrefs.MainMenuBtnTutorialPressed = true;
                    ModeDialog.CustomButtons[2].gameObject.SetActive(true);
                    ModeDialog.CustomButtons[3].gameObject.SetActive(true);
                    ModeDialog.CustomButtons[4].gameObject.SetActive(true);
                }
            }
            else if (dialog.PressedButton == ButtonBoatSelector)
			{
				KineticPageScroll scroll = this.SelectBoatDialog.Scroll as KineticPageScroll;
                scroll.CurrentPage = SailboatBoatSettings.Instance.GetMenuBoatNo(SailboatPrefs.PlayerBoatName);

                this.UnhideBoats();

				m_fPosition = 0.0f;
				m_ActiveRNS = PathToSelectBoat;
				m_eSelectedDialog = Dialog.SelectBoat;                
			}
            else if (dialog.PressedButton == ButtonAutoSail)
            {
                m_bGoBack = goBack;
				if (ModeDialog.enabled)
				{
                    if (SailboatPrefs.ShowHireSailorDialogInMenu && SailboatPrefs.MainMenuBtnTutorialPressed)
                    {
                        m_bGoBack = goBack;
                        HireSailorDialog.Show();
                        ModeDialog.enabled = false;
                        SailboatPrefs.ShowHireSailorDialogInMenu = false;
                    }
                    else
                    {
                        SailboatPrefs.ForcedAutoSail = ForcedAutoSailChecked = !ForcedAutoSailChecked;
                    }
				}
            }
			else if (dialog.PressedButton.name == "ButtonHelp")
			{
				GUICtrlAnim anim = HireSailorDialog.GetComponent<GUICtrlAnim>();
                anim.enabled = false;
                anim.Type = GUICtrlAnim.AnimType.Popup;
                anim.EndType = GUICtrlAnim.FinishedAction.Nothing;
                anim.Restart(false);
				HireSailorDialog.Show();
				dialog.enabled = false;
                m_bGoBack = goBack;				
			}
			else
			{
				// Any other pressed button is treated as an error.
				throw new System.Exception("Nieznana pozycja w menu.");
			}
		}
	}

	/// <summary>
	/// Result No returns along the select-level path to Mode. Otherwise the button index selects
	/// the level in the current mode, and only available levels start.
	/// </summary>
	private void LevelDialog_ButtonClicked(GUIDialog3DScript dialog)
	{
		if (dialog.Result == GUIDialogResult.No)
		{
            m_ActiveRNS = PathToSelectLevel;
			m_fPosition = 1.0f;
			m_bGoBack = true;
			m_eSelectedDialog = Dialog.Mode;
		}
		else
		{
			Debug.Log(("Level dialog clicked, index : " + dialog.PressedButtonIndex));
			SailboatLevelInfo levelInfo = GlobalGameData.Get().ModeInfo[dialog.PressedButtonIndex];
			if (levelInfo.IsAvailable)
			{
				// Before loading, input is locked, forced auto-sail is saved (read from the
				// checkbox in ProMode, false otherwise) and the mode description is saved so the
				// menu can animate changes when it comes back.
				m_bLockInput = true;
				
				if (this.ProMode)
				{
					SailboatPrefs.ForcedAutoSail = ButtonAutoSail.transform.FindChild("#Checked").gameObject.active;
				}
				else
				{
					SailboatPrefs.ForcedAutoSail = false;
				}

                SailboatPrefs.ModeSnapshot = GlobalGameData.Get().ModeInfo.GetDecription();
                
                GlobalGameData.Get().LoadLevel(dialog.PressedButtonIndex);
                StartCoroutine(Util.GetComponent<ManagedSound>(this).GetFadeCoroutine(this.MusicFadeTime, false));
			}
		}
	}

	/// <summary>
	/// Does nothing unless the scroll and both arrows exist. Page 0 hides prev and the last page
	/// hides next; with a single page the first branch wins, so next stays visible.
	/// </summary>
	private void HandlePrevNextArrows(KineticPageScroll scroll, GameObject PrevArrow, GameObject NextArrow)
	{
		if (scroll && PrevArrow && NextArrow)
		{
			if (scroll.CurrentPage == 0)
			{
				NextArrow.active = true;
				PrevArrow.active = false;
			}
			else if (scroll.CurrentPage == scroll.PagesCount - 1)
			{
				NextArrow.active = false;
				PrevArrow.active = true;
			}
			else
			{
				NextArrow.active = true;
				PrevArrow.active = true;
			}
		}
	}

	/// <summary>
	/// Blocks input, reports the click, waits one frame, opens URLHomepage and then unblocks input.
	/// </summary>
	private IEnumerator MoreGamesCoroutine()
	{
		PlatformInput.IsEnabled = false;
		
		SailboatAchivements.OnMoreGamesClicked();
		
		yield return null;
		
		Application.OpenURL(URLHomepage);
		
		PlatformInput.IsEnabled = true;

	}
	
	/// <summary>
	/// The short delay lets the camera start leaving before the help pane is hidden and reset to
	/// page 0.
	/// </summary>
	private IEnumerator ScrollHelpCoroutine()
	{
		yield return new WaitForSeconds(0.33f);
		HelpDialog.transform.FindChild("#ScrollPane").gameObject.SetActiveRecursively(false);
		HelpDialog.GetComponent<KineticPageScroll>().CurrentPage = 0;
	}
	
	/// <summary>
	/// Remembers the starting scroll, then advances 0.5 units per second and wraps to 0 at
	/// MaxScroll, so MaxScroll 4 gives an 8-second loop. Negative positions are shifted up by
	/// MaxScroll first, and after the flag clears the start position is restored half a second
	/// later.
	/// </summary>
	private IEnumerator ScrollCreditsCoroutine()
	{
		KineticScroll scroll = AboutDialog.GetComponent<KineticScroll>();
		float fScroll = scroll.CurrentScroll;
		
		// 1. initial wait time
		if (AboutWaitTime > 0.0f)
		{
			yield return new WaitForSeconds(AboutWaitTime);
		}
		
		// 2. cycle
		while (ScrollCredits)
		{
			if (scroll.CurrentScroll < 0.0f)
			{
				scroll.CurrentScroll += scroll.MaxScroll;
			}
			
			if (scroll.CurrentScroll < scroll.MaxScroll)
			{
				scroll.CurrentScroll = Mathf.Min(scroll.CurrentScroll + Time.deltaTime * 0.5f, scroll.MaxScroll);
			}
			else
			{
				scroll.CurrentScroll = 0.0f;
			}
			
			yield return null;
		}
		
		// 3. return back
		yield return new WaitForSeconds(0.5f);
		scroll.CurrentScroll = fScroll;
	}
	
	/// <summary>
	/// Started by name from FillLevelsList, so StopCoroutine with the same name can cancel it. It
	/// requires matching names, non-null level arrays of equal length and enough buttons, then
	/// waits half a second. Each changed level is set to its old look and animated to the new one,
	/// one after another.
	/// </summary>
	private System.Collections.IEnumerator UpdateLevelButtonsCoroutine(SailboatModeInfo.Description[] fromTo)
	{
		SailboatModeInfo.Description from = fromTo[0], to = fromTo[1];
		// 0. check arguments
		if (from.FullName != to.FullName)
		{
			throw new System.ArgumentException(from.FullName + "!=" + to.FullName);
		}
		
		if (from.Levels == null || to.Levels == null)
		{
			throw new System.ArgumentException("from.Levels == null || to.Levels == null");
		}
		
		if (from.Levels.Length != to.Levels.Length)
		{
			throw new System.ArgumentException(from.Levels.Length + "!=" + to.Levels.Length);
		}
		
		if (LevelDialog.CustomButtons.Length < from.Levels.Length)
		{
			throw new System.ArgumentException(from.Levels.Length + ">" + LevelDialog.CustomButtons.Length);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		KineticScroll scroll = LevelDialog.GetComponent<KineticScroll>();
		
		for (int index = 0; index < from.Levels.Length; ++index)
		{
			SailboatLevelInfo.Description fromDesc = from.Levels[index];
			SailboatLevelInfo.Description toDesc = to.Levels[index];
			
			Transform button = LevelDialog.CustomButtons[index].transform;
			MainMenuLevelButton script = button.GetComponent<MainMenuLevelButton>();
			
			if (SailboatLevelInfo.Description.RequiresUpdate(fromDesc, toDesc))
			{
				script.Description = fromDesc;
				
				if (!m_bWasUserInput)
				{
					// Scrolls to the changing button unless the user has touched the screen; the
					// 1.1 spacing matches the MaxScroll formula in FillLevelsList.
					scroll.WantedScroll = index * 1.1f;
				}
				
				yield return StartCoroutine(script.ApplyDescription(this, toDesc));
			}
		}
	}

	/// <summary>
	/// Activates the whole button subtree before giving it the description to show.
	/// </summary>
	private void UpdateLevelButton(Transform button, SailboatLevelInfo.Description desc)
	{
		button.gameObject.SetActiveRecursively(true);
		button.GetComponent<MainMenuLevelButton>().Description = desc;
	}
    
	/// <summary>
	/// Locked modes show their name and required points with the unavailable medal. Available modes
	/// show collected and maximum points, such as "12/30", with the gold medal. "SpriteMedal" is
	/// optional.
	/// </summary>
	private void UpdateModeButton(GameObject button, SailboatModeInfo info)
	{
		Transform transform = button.transform;
		
		Transform tAvailable = transform.FindChild("#Available");
		Transform tUnavailable = transform.FindChild("#Unavailable");
		
		MeshRenderer mMedal = null;
		if (transform.FindChild("SpriteMedal") != null)
		{
			mMedal = (MeshRenderer)transform.FindChild("SpriteMedal").renderer;
		}
		
		if (!info.IsAvailable)
		{
			tAvailable.gameObject.SetActiveRecursively(false);
			transform = tUnavailable;
			
			TextMesh tm1 = transform.FindChild("TextName").GetComponent<TextMesh>();
			TextMesh tm2 = transform.FindChild("TextStars").GetComponent<TextMesh>();

			tm1.text = info.FullName;
			tm2.text = info.PointsRequired.ToString();

			if (mMedal != null)
			{
				mMedal.material = GlobalGameData.Get().MaterialMedalUnavailable;
			}
		}
		else
		{
			tUnavailable.gameObject.SetActiveRecursively(false);
			transform = tAvailable;
			
			TextMesh tm1 = transform.FindChild("TextName").GetComponent<TextMesh>();
			TextMesh tm2 = transform.FindChild("TextStars").GetComponent<TextMesh>();

			tm1.text = info.FullName; 

			tm2.text = string.Format("{0}/{1}", info.CollectedPoints, info.MaxPoints);

			if (mMedal != null)
			{
				mMedal.material = GlobalGameData.Get().MaterialMedalGold;
			}
		}
	}
	
	/// <summary>
	/// Wraps a handler so the click event only starts GetButtonClickedCoroutine on this component.
	/// </summary>
	private GUIDialog3DScript.ButtonClickedDelegate GetButtonClickedDelegate(GUIDialog3DScript.ButtonClickedDelegate del)
	{
		return delegate(GUIDialog3DScript dialog)
		{
			this.StartCoroutine(GetButtonClickedCoroutine(dialog, del));
		};
	}
	
	/// <summary>
	/// Input stays off for the whole delay and is turned back on after the handler returns.
	/// </summary>
	private IEnumerator GetButtonClickedCoroutine(GUIDialog3DScript dialog, GUIDialog3DScript.ButtonClickedDelegate del)
	{
		PlatformInput.IsEnabled = false;
		
		yield return new WaitForSeconds(ButtonClickedWaitTime);
		
		del(dialog);
		PlatformInput.IsEnabled = true;
	}

	/// <summary>
	/// A missing key reads as -1, so the first download of any id from 0 upward shows the
	/// exclamation; with 3 stored, id 4 shows it and id 3 does not.
	/// </summary>
	private void EvNewsTextureDownloaded(int nNewsID)
	{
		if (SecurePrefs.GetInt("NewsIDLoaded", -1) < nNewsID)
		{
			_NewsExclamation.SetActive(true);
		}
	}

    /// <summary>
    /// Marks the name as entered and writes it straight into the "7.PlayersName" text mesh.
    /// </summary>
    private void EvPlayerNameChanged()
    {
        SailboatPrefs.PlayerNameEntered = true;
        MainDialog["7.PlayersName"].GetComponent<TextMesh>().text = SailboatPrefs.PlayerName;
    }

	/// <summary>
	/// Reloads the data, refreshes the level buttons and mode buttons, and reapplies the rule for
	/// mode button 5 (1550 XP or 24 points).
	/// </summary>
	private void EvRefreshLevels()
	{
		this.RefreshLevelList();
        this.FillModeList();
        if (SailboatPrefs.PlayerXP < 1550 && SailboatLevelsSettings.Instance.CollectedPoints < 24)
        {
            ModeDialog.CustomButtons[5].gameObject.SetActive(false); // skryjemy na poczatku puzzla
        }
        else
        {
            ModeDialog.CustomButtons[5].gameObject.SetActive(true);
        }
	}
	
	/// <summary>
	/// Reveals buttons 2 to 4 once and then reapplies the same XP thresholds as Start, for example
	/// button 0 appears at 100 XP.
	/// </summary>
	private void EvXPChanged()
	{
        if(!SailboatPrefs.MainMenuBtnTutorialPressed)
        {
            SailboatPrefs.MainMenuBtnTutorialPressed = true;
            ModeDialog.CustomButtons[2].gameObject.SetActive(true);
            ModeDialog.CustomButtons[3].gameObject.SetActive(true);
            ModeDialog.CustomButtons[4].gameObject.SetActive(true);
        }
        if (SailboatPrefs.PlayerXP != 0)
            SailboatPrefs.MainMenuBtnTutorialPressed = true;
        if (SailboatPrefs.PlayerXP < 100)
            ModeDialog.CustomButtons[0].gameObject.SetActive(false); // Layout, zostanie wlaczony na poczatku PortoRock
        else
            ModeDialog.CustomButtons[0].gameObject.SetActive(true);
        if (SailboatPrefs.PlayerXP < 1550 && SailboatLevelsSettings.Instance.CollectedPoints < 24)
            ModeDialog.CustomButtons[5].gameObject.SetActive(false); // skryjemy na poczatku puzzla
        else
            ModeDialog.CustomButtons[5].gameObject.SetActive(true);
    }

	private void EvRefreshSkills()
	{
		this.FillSailboatsList();
	}

    #region ICloudDialog

    /// <summary>
    /// Shows exactly one of the two buttons for the given state.
    /// </summary>
    private void SetiCloudButton(bool iCloudActive)
    {
        _iCloudButtons[0].active = iCloudActive;
        _iCloudButtons[1].active = !iCloudActive;
    }
    #endregion

	/// <summary>
	/// Maps each mode button to its mode info, with the yachtman button left out in ProMode.
	/// Missing modes are skipped, and unavailable ones are labelled and have their collider
	/// disabled in ModeDialog.
	/// </summary>
	private void FillModeList()
	{
		Hashtable buttonMode = new Hashtable();
		
		buttonMode.Add(this.ButtonCaptain, SailboatLevelsSettings.Instance.Captain);

        buttonMode.Add(this.ButtonSteerman, SailboatLevelsSettings.Instance.Steerman);
		if (!this.ProMode)
		{
			buttonMode.Add(this.ButtonYachtman, SailboatLevelsSettings.Instance.NewMode);
		}
		
		if (this.ProMode)
		{
			this.UpdateBoatSelectorButtonDiscription();
		}
		
		foreach (DictionaryEntry row in buttonMode)
		{
			GameObject button = ((Collider)row.Key).gameObject;
			SailboatModeInfo mode = (SailboatModeInfo)row.Value;
			
			if (mode != null)
			{
				UpdateModeButton(button, mode);
				if (!mode.IsAvailable)
				{
					ModeDialog.DisableButton(button.collider);
				}
			}
		}
	}

    /// <summary>
    /// Walks a fixed child path from the mode dialog to the boat selector's stars text and writes
    /// the boat name there; a missing child along the path ends in a NullReferenceException.
    /// </summary>
    private void UpdateBoatSelectorButtonDiscription()
    {
		Transform t = this.ModeDialog.transform.FindChild("#ScrollPane");
		t = t.FindChild("ButtonBoatSelector");
		t = t.FindChild("#Available");
		t = t.FindChild("TextStars");
		
        TextMesh tm = t.GetComponent<TextMesh>();
        tm.text = SailboatPrefs.PlayerBoatName;
    }

    public void UpdatePlayerNameButtonDiscription()
    {
        MainDialog.FormatLabel("7.PlayersName", SailboatPrefs.PlayerName);
    }

    // pokazuje (lub ukrywa) guzik, i ustawia jego atrybuty (lock/unlock) w formie jaka chcê.
    // xp - playerXP
    // neededXP - ile xp musi miec gracz, aby ten guzik byl 'unlocked'
    private void LockBoatButton(Transform button, int playerXP, int neededXP)
    {
        Transform checkedT = button.FindChild("#Checked");
        Transform lockedT = button.FindChild("#Locked");

        bool unlocked = playerXP >= neededXP;
        if (unlocked)
        {
            lockedT.gameObject.SetActiveRecursively(false);
            checkedT.gameObject.SetActiveRecursively(true);
        }
        else
        {
            lockedT.gameObject.SetActiveRecursively(true);
            checkedT.gameObject.SetActiveRecursively(false);
            Transform textReqT = lockedT.FindChild("TextReq");
            SelectBoatDialog.FormatLabel(textReqT, neededXP - playerXP);
        }
    }

    // zmienia button (przy pomocy napisu 'checked', 'unchecked')
    // z chosen lub nie chosen
    // on - czy boat ma byc wybrany czy nie
    private void SwitchBoatButton(Transform button, bool on)
    {
        Transform checkedT = button.FindChild("#Checked");

        if (checkedT.gameObject.active)
        {
            Transform checkedCheckbox = checkedT.FindChild("checked");
            Transform textName = checkedT.FindChild("TextName");
            if (on)
            {
                textName.gameObject.active = true;
                checkedCheckbox.gameObject.active = true;
            }
            else
            {
                textName.gameObject.active = false;
                checkedCheckbox.gameObject.active = false;
            }
        }
    }

    /// <summary>
    /// An empty boat name defaults to menu boat 0. Each menu boat fills one page and needs a
    /// placeholder page, then PagesCount shrinks to the number of boats. With 8 placeholders and 6
    /// boats, PagesCount becomes 6 and children 6 and 7 are deactivated.
    /// </summary>
    public void FillSailboatsList()
	{
		
		SailboatBoatSettings settings = SailboatBoatSettings.Instance;
		
		if (SailboatPrefs.PlayerBoatName == string.Empty)
		{
			SailboatPrefs.PlayerBoatName = settings.GetMenuBoat(0).Name;
			UpdateBoatSelectorButtonDiscription();
		}
		
		KineticPageScroll scroll = this.SelectBoatDialog.Scroll as KineticPageScroll;
		
		if (scroll == null)
		{
			throw new System.Exception("SailboatDialog nie ma PageScrolla");
		}
		
		int index = 0;

        // wyczyscmy liste przyciskow prawo/lewo
		boatButtonsList.Clear();

		foreach (SailboatBoatInfo boatInfo in settings.GetMenuBoats())
		{
			if (index >= scroll.PagesCount)
			{
				throw new System.Exception("SailboatDialog - za malo placeholderow na zaglowki!");
			}

            UpdateBoatPage(boatInfo, scroll, index);

			++index;
		}
		
		scroll.PagesCount = index;
		
		// Deactivates the placeholder children left over past the last filled page.
		for (int i = scroll.Target.childCount, j = index; j < i; ++j)
		{
			Transform child = scroll.Target.GetChild(j);
			child.gameObject.SetActiveRecursively(false);
		}
	}
	
	// Schowa boaty spoza zakresu widzialnoœci w dialogu SelectBoat.
	private void HideInvisibleBoats()
	{
		KineticPageScroll scroll = SelectBoatDialog.Scroll as KineticPageScroll;
		if (this.m_BoatSelectorMeshRenderers == null)
		{
			this.m_BoatSelectorMeshRenderers = new Component[scroll.PagesCount][];
		}

		for (int i = scroll.PagesCount; i > 0; --i)
		{
			if (i == scroll.CurrentPage + 1)
			{
				this.m_BoatSelectorMeshRenderers[i - 1] = new Component[0];
			}
			else
			{
				string boatName = "Boat_" + ((i < 10) ? "0" : string.Empty) + i;
				Transform transform = scroll.Target.FindChild(boatName);
				this.m_BoatSelectorMeshRenderers[i - 1] = transform.GetComponentsInChildren<Renderer>();
			
				foreach (Renderer mesh in this.m_BoatSelectorMeshRenderers[i - 1])
				{
					mesh.enabled = false;
				}
			}
		}
	}

    // Pokazuje wszystkie boaty na scenie, dzieki tej metodzie:
    // HideInvisibleBoats()
    private void UnhideBoats()
    {
        for (int i = this.m_BoatSelectorMeshRenderers.Length - 1; i >= 0; --i)
        {
            foreach (Renderer mesh in this.m_BoatSelectorMeshRenderers[i])
            {
                mesh.enabled = true;
            }
        }
    }
	
	// Uaktualnia stronê scroll'a zwi¹zan¹ z konkretnym boatem.
	private void UpdateBoatPage(SailboatBoatInfo boatInfo, KineticPageScroll pageScroll, int pageNo) 
	{
		Transform child = pageScroll.Target.GetChild(pageNo);
		Transform button = child.FindChild("Select");

        this.boatButtonsList.Add(button);

		int playerXP = SailboatPrefs.PlayerXP;
		this.LockBoatButton(button, playerXP, boatInfo.XPRequired);
		
		if (SailboatPrefs.PlayerBoatName == boatInfo.Name)
		{
			this.SwitchBoatButton(button, true);
		}
		else
		{
			this.SwitchBoatButton(button, false);
		}
		
		int nNoOfBoats = SailboatBoatSettings.Instance.MenuBoatsNo;
		
		Transform text = child.FindChild("Text1");
		this.SelectBoatDialog.FormatLabel(text, pageNo + 1, nNoOfBoats);
		
		text = child.FindChild("Text2");
		TextMesh textMesh= text.GetComponent<TextMesh>();
		textMesh.text = boatInfo.Name;

		text = child.FindChild("Boat");
		Vector3 boatScale = text.localScale;
		Vector3 boatPosition = text.localPosition;
		Quaternion boatRotation = text.localRotation;
		
		text.gameObject.SetActiveRecursively(false);
		
		GameObject ghostHull = SailboatBoatSettings.Instance.GhostHull;
		GameObject boat = null;
		
		if (playerXP >= boatInfo.XPRequired || ghostHull == null)
		{
			boat = Object.Instantiate(boatInfo.MenuHullPrefab) as GameObject;			
		}
		else
		{			
			boat = Object.Instantiate(ghostHull) as GameObject;			
		}
		
		boat.transform.parent = child;
		boat.transform.localScale = boatScale;
		boat.transform.localPosition = boatPosition;
		boat.transform.localRotation = boatRotation;
		
		Transform progressBars = child.FindChild("ProgressBars");
		if (progressBars != null)
		{
			GUIProgressBar accelerationProgressBar = progressBars.FindChild("AccelerationProgressBar").GetComponent<GUIProgressBar>();
			GUIProgressBar speedProgressBar = progressBars.FindChild("SpeedProgressBar").GetComponent<GUIProgressBar>();
			GUIProgressBar steeringProgressBar = progressBars.FindChild("SteeringProgressBar").GetComponent<GUIProgressBar>();
			
			accelerationProgressBar.Ratio = boatInfo.Acceleration / 100.0f;
			speedProgressBar.Ratio = boatInfo.Speed / 100.0f;
			steeringProgressBar.Ratio = boatInfo.Steering / 100.0f;
			
			PlayerSkill accel = GlobalGameData.Get().GetSkill(Skill.Acceleration);
			PlayerSkill speed = GlobalGameData.Get().GetSkill(Skill.Speed);
			PlayerSkill agil = GlobalGameData.Get().GetSkill(Skill.Agility);
			
			Transform progressTexts = progressBars.FindChild("upgradesTexts");
			
			Transform tAcceleration = progressTexts.FindChild("AccUpg");
			Transform tSpeed = progressTexts.FindChild("SpeedUpg");
			Transform tSteering = progressTexts.FindChild("SteerUpg");
			
			tAcceleration.GetComponent<TextMesh>().text = "+" + accel.Value + " %"; 
			tSpeed.GetComponent<TextMesh>().text = "+" + speed.Value + " %"; 
			tSteering.GetComponent<TextMesh>().text = "+" + agil.Value + " %"; 
		}
		
	}

    /// <summary>
    /// Restarts the list animation, sets the scroll and cancels a running button animation. Buttons
    /// whose saved state differs first show the old state, and the coroutine then animates them.
    /// MaxScroll is (count-1)*1.1 when there are more than two levels, so 6 levels give 5.5, and 0
    /// otherwise.
    /// </summary>
    public void FillLevelsList(float fScrollPos)
    {
        SailboatModeInfo info = GlobalGameData.Get().ModeInfo;
        if (LevelDialog.CustomButtons.Length < info.LevelsNo)
            throw new System.ArgumentException("Brakuje guzików w LevelDialog!\n" +
                                               info.LevelsNo + ">" + LevelDialog.CustomButtons.Length);

        LevelDialog["#Animation"].animation.Stop();
        LevelDialog["#Animation"].animation.Play();
        LevelDialog.Scroll.CurrentScroll = fScrollPos;
        StopCoroutine("UpdateLevelButtonsCoroutine");

        SailboatModeInfo.Description snapshot = null;
        SailboatModeInfo.Description current = null;

        current = info.GetDecription();

        // The snapshot is used only while the stored screen is still Level (as in Start before the
        // reset) and only when its version, name and level count match the current mode.
        if (SailboatPrefs.MainMenuDialog == Dialog.Level)
        {
            snapshot = SailboatPrefs.ModeSnapshot;

            if (snapshot != null)
            {
                if (snapshot.Version != current.Version ||
                    snapshot.FullName != current.FullName ||
                    snapshot.Levels.Length != current.Levels.Length)
                {
                    snapshot = null;
                }
            }
        }

        int index = 0;
        foreach (SailboatLevelInfo.Description currentDesc in current.Levels)
        {
            var button = LevelDialog.CustomButtons[index].transform;

            SailboatLevelInfo.Description previousDesc =
                (snapshot != null) && (snapshot.Levels.Length > index) ? snapshot.Levels[index] : null;

            if (previousDesc != null && SailboatLevelInfo.Description.RequiresUpdate(previousDesc, currentDesc))
            {
                this.UpdateLevelButton(button, previousDesc);
            }
            else
            {
                this.UpdateLevelButton(button, currentDesc);
            }

            ++index;
        }

        for (int i = index; i < LevelDialog.CustomButtons.Length; ++i)
        {
            LevelDialog.CustomButtons[i].gameObject.SetActiveRecursively(false);
        }

        if (index > 2)
        {
            KineticScroll scroll = LevelDialog.GetComponent<KineticScroll>();
            scroll.MaxScroll = (index - 1) * 1.1f;
        }
        else
        {
            KineticScroll scroll = LevelDialog.GetComponent<KineticScroll>();
            scroll.MaxScroll = 0f;
        }

        // Animates from the snapshot to the current state only when a usable snapshot was kept.
        if (snapshot != null && snapshot.FullName == current.FullName)
        {
            StartCoroutine("UpdateLevelButtonsCoroutine", new SailboatModeInfo.Description[] { snapshot, current });
        }
    }

    /// <summary>
    /// Fills the list with the scroll at the top.
    /// </summary>
    private void FillLevelsList()
    {
        this.FillLevelsList(0f);
    }

    /// <summary>
    /// Reloads GlobalGameData and refills the buttons with the same snapshot rule. Unlike
    /// FillLevelsList, it leaves the animation, scroll, MaxScroll and the update coroutine
    /// untouched.
    /// </summary>
    public void RefreshLevelList()
    {
        GlobalGameData.Get().Restore();

        SailboatModeInfo info = GlobalGameData.Get().ModeInfo;
        
        if (LevelDialog.CustomButtons.Length < info.LevelsNo)
            throw new System.ArgumentException("Brakuje guzików w LevelDialog!\n" +
                                               info.LevelsNo + ">" + LevelDialog.CustomButtons.Length);

        SailboatModeInfo.Description snapshot = null;
        SailboatModeInfo.Description current = null;

        current = info.GetDecription();

        if (SailboatPrefs.MainMenuDialog == Dialog.Level)
        {
            snapshot = SailboatPrefs.ModeSnapshot;

            if (snapshot != null)
            {
                if (snapshot.Version != current.Version ||
                    snapshot.FullName != current.FullName ||
                    snapshot.Levels.Length != current.Levels.Length)
                {
                    snapshot = null;
                }
            }
        }

        int index = 0;
        foreach (SailboatLevelInfo.Description currentDesc in current.Levels)
        {
            var button = LevelDialog.CustomButtons[index].transform;

            SailboatLevelInfo.Description previousDesc =
                (snapshot != null) && (snapshot.Levels.Length > index) ? snapshot.Levels[index] : null;

            if (previousDesc != null && SailboatLevelInfo.Description.RequiresUpdate(previousDesc, currentDesc))
            {
                this.UpdateLevelButton(button, previousDesc);
            }
            else
            {
                this.UpdateLevelButton(button, currentDesc);
            }

            ++index;
        }

        for (int i = index; i < LevelDialog.CustomButtons.Length; ++i)
        {
            LevelDialog.CustomButtons[i].gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Screen identifiers, used as keys in m_Paths and stored in SailboatPrefs.MainMenuDialog so
    /// the menu can resume on a screen.
    /// </summary>
    public enum Dialog
    {
        Main,
        Mode,
        Level,
        Help,
        About,
        Training,
        SelectBoat,
        News,
    }
}
