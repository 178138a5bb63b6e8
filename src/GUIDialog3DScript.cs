using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Skrypt dialogu 3D. 
/// </summary>
/// <remarks>
/// <para>
/// Widoczny dopoki gra GameObject jest aktywny.
/// </para>
/// <para>
/// Każdy schowany element ma <see cref="GUIRectC::Enabled"/> na false.
/// </para>
/// <para>
/// W Dialogu nie mogą być dzieci, które zawierają kontrolki(lub jakiekolwiek sub-dialogi).
/// </para>
/// <para>
/// Dialogi 3D interpretują prefaby po swojemku, choć rzutowanie na klasę prefaba GameObject jak najbardziej jest możliwe.
/// </para>
/// </remarks>
[AddComponentMenu("Scripts/GUI/GUIDialog3DScript")]
[RequireComponent(typeof(BoxCollider))]
public class GUIDialog3DScript : MonoBehaviour 
{
    /// <summary>
    /// Raised after a button press is resolved, once Result and PressedButton have been set.
    /// </summary>
    public delegate void ButtonClickedDelegate(GUIDialog3DScript dialog);
    private event ButtonClickedDelegate m_ButtonClicked;
    public event ButtonClickedDelegate ButtonClicked
    {
        add { m_ButtonClicked += value; }
        remove { m_ButtonClicked -= value; }
    }

    #region Publiczne
    #region Publiczne - pola inspektora
    /// <summary>
    /// Czy dialog ma się automatycznie zamykać po przyciśnięciu któregoś przycisku
    /// </summary>
    public bool AutoClose;
    /// <summary>
    /// Przyciski użytkownika
    /// </summary>
    /// <remarks>
    /// Lista działa w ten sposób, że jeżeli zostanie przyciśnięty przycisk to wtedy w oknie wyników pojawi się
    /// <see cref="GUIDialogResult::Custom"/> oraz ustawi się pole property <see cref="PressedButtonIndex"/>
    /// </remarks>
    public Collider[] CustomButtons;
    /// <summary>
    /// Obiekty które nie pozwalają na przesunięcie okna dialogowego.
    /// </summary>
    /// <remarks>
    /// Jeżeli na kontroli znajduje się którykolwiek z tych obiektów to nie przejmuje ona kontroli nad zwojem.
    /// </remarks>
    public Collider[] DontDrag;
    /// <summary>
    /// Screen distance a touch must move from its starting point before it counts as a drag and
    /// stops clicking buttons.
    /// </summary>
    public float MinDragRequired;
    /// <summary>
    /// Kamera za którą dialog uznaje kliknięcia jako swoje.
    /// </summary>
    /// <remarks>
    /// Jeżeli kamera jest nullem wtedy wykorzystywana jest pierwsza kamera, która znajduje się w warstwie GUI.
    /// </remarks>
    [NullIsOK]
    public Camera Camera;
    #endregion
    #region Publiczne - properties

    public KineticScrollBase Scroll
    {
        get { return m_Scroll; }
    }

    public GUICtrlAnim Anim
    {
        get { return GetComponent<GUICtrlAnim>(); }
    }

    /// <summary>
    /// Zwraca kontrolkę po jej nazwie.
    /// </summary>
    /// <remarks>
    /// Dostępne są takze kontrolki rzutowane na same sobie: <code>dialog["CTRL"].animation.Play("ANIM_SHOW");</code>
    /// </remarks>
    public Transform this[string name]
    {
        // Looks only at direct children, or at a slash-separated path; returns null when there is
        // no match.
        get { return transform.FindChild(name); }
    }

    /// <summary>
    /// Wynik ostatniego wyboru użytkownika.
    /// </summary>
    public GUIDialogResult Result
    {
        get { return m_eResult; }
        set { m_eResult = value; }
    }

    /// <summary>
    /// Który przycisk został ostatnio przyciśnięty.
    /// </summary>
    public Collider PressedButton
    {
        get { return m_PressedButton; }
        set { m_PressedButton = value; }
    }

    /// <summary>
    /// Czy dialog jest widoczny.
    /// </summary>
    public bool Visible
    {
        get { return gameObject.active; }
    }

    /// <summary>
    /// Zwraca index przyciska na którym ostatnio kliknęło kółeczko myszki.
    /// </summary>
    public int PressedButtonIndex
    {
        // Returns -1 when the last press was Yes, No or nothing at all.
        get { return Array.IndexOf(CustomButtons, PressedButton); }
    }
    #endregion

    #region Publiczne - metody
    #region Publiczne, metody inicjalizacyjne i animacyjne
    public void Awake()
    {
        // wstępnie brak wyników
        m_eResult = GUIDialogResult.None;

        // inicjalizacja scroll view - zgodność z klasami bazowymi
        m_Scroll = GetComponent<KineticScrollBase>();
        // Must be found before GetButton is called, because button lookup falls back to the scroll
        // pane.
        m_ScrollPane = transform.FindChild("#ScrollPane");
        
        // szybka podmiana przycisków - ładowanie dla innych funkcji
        m_ButtonYes = GetButton("YesButton");
        m_ButtonNo = GetButton("NoButton");

        // zdobycie jakiejś kamery
        if (Camera == null)
        {
            // Runs in Awake so that Start, which initializes scrolling, already has a camera.
            GameObject GUICam = GameObject.FindGameObjectWithTag("GUICamera");

            if (GUICam != null && GUICam.camera != null)
                Camera = GUICam.camera;
            else
                Camera = Camera.mainCamera;
        }
    }

    public void Start()
    {
        // inicjalizacja przewijania
        if (m_Scroll != null)
            m_Scroll.InitScroll(Camera);
    }
    #endregion

    #region Publiczne, metody główne komponentu
    public void Update()
    {
        // The dialog's own collider decides whether a touch belongs to the dialog.
        m_Touch = PlatformInput.UpdateClick(m_Touch, collider, Camera);

        // przesuwanie dialogu za kursor
        if (m_Touch != null)
        {
            if (m_Touch.ClickPhase == PlatformInput.ClickPhase.Move)
            {
                // obsługa scrollowania i dialog tracker
                if (!m_bDontDrag && m_Scroll != null && !m_bDragged)
                {
                    // The start point is rebuilt from the first movement delta, because the Begin
                    // phase does not record it.
                    if (m_objDragStartPosition == null)
                    {
                        m_objDragStartPosition = m_Touch.Position - m_Touch.DeltaPosition;
                    }

                    Vector2 pos = (Vector2)m_objDragStartPosition;

                    // After the threshold is crossed, m_bDragged stays set until the finger is
                    // lifted, so releasing does not press a button.
                    if (Vector2.Distance(pos, m_Touch.Position) > MinDragRequired)
                    {
                        m_bDragged = true;
                    }
                }
            }
            else if (m_Touch.ClickPhase == PlatformInput.ClickPhase.Begin)
            {
                // obsługa DontDrag
                if (DontDrag.Length != 0)
                {
                    Ray clickRay = Camera.ScreenPointToRay(m_Touch.Position);
                    m_Hits = Physics.RaycastAll(clickRay);
                    // Cleared on every new touch so a previous DontDrag touch does not keep
                    // blocking scrolling.
                    m_bDontDrag = false;
                    for (int i = 0; i < m_Hits.Length; i++)
                    {
                        RaycastHit hit = m_Hits[i];
                        if (Array.IndexOf(DontDrag, hit.collider) != -1)
                        {
                            m_bDontDrag = true;
                            break;
                        }
                    }
                }
                else if (!m_bDragged)
                {
                    // przyciśnięcie buttonów
                    Ray clickRay = Camera.ScreenPointToRay(m_Touch.Position);
                    m_Hits = Physics.RaycastAll(clickRay);

                    // Only the first hit collider is tested here, and the result is ignored.
                    if (m_Hits.Length > 0)
                    {
                        IsButtonHit(m_Hits[0].collider);
                    }
                    
                    // Empty bodies stop the chain at the first hit button: Yes, then No, then
                    // custom buttons in array order.
                    if (IsButtonHit(m_ButtonYes)) {}
                    else if (IsButtonHit(m_ButtonNo)) {}
                    else if (CustomButtons != null)
                        for (int i = 0; i < CustomButtons.Length; i++)
                        {
                            Collider coButton = CustomButtons[i];
                            if (IsButtonHit(coButton))
                                break;
                        }
                }
            }
            else if (m_Touch.ClickPhase == PlatformInput.ClickPhase.End)
            {
                // A press counts only on release and only if the touch was not a drag.
                if (!m_bDragged)
                {
                    Ray clickRay = Camera.ScreenPointToRay(m_Touch.Position);
                    m_Hits = Physics.RaycastAll(clickRay);
                    if (CheckButton(m_ButtonYes, GUIDialogResult.Yes)) {}
                    else if (CheckButton(m_ButtonNo, GUIDialogResult.No)) {}
                    else if (CustomButtons != null)
                        for (int i = 0; i < CustomButtons.Length; i++)
                        {
                            Collider coButton = CustomButtons[i];
                            if (CheckButton(coButton, GUIDialogResult.Custom))
                                break;
                        }
                    // Hits are cleared so they are not reused outside this release.
                    m_Hits = null;
                }
            }
        }
        // finger up
        else
        {
            // No touch is active, so the drag state resets for the next touch.
            m_bDragged = false;
            m_objDragStartPosition = null;
        }

        // obsługa scrollowania
        if (m_Scroll != null)
        {
            // While DontDrag is active, the scroller receives null as if no touch were present.
            if (!m_bDontDrag)
                m_Scroll.UpdateScroll(m_Touch);
            else
                m_Scroll.UpdateScroll(null);
        }
    }
    #endregion

    #region Metody GUI
    public System.Collections.IEnumerator WaitForAnimation(bool bRevertAnim, bool bClose)
    {
        // reset animacji
        if (Anim != null)
        {
            // Toggling enabled off and on restarts the animation with the new direction.
            Anim.enabled = false;
            Anim.Revert = bRevertAnim;
            Anim.enabled = true;

            // nieblokowane czekanie
            yield return StartCoroutine(Anim.WaitUntilFinished());
        }
        // The dialog closes only after the animation has finished, or straight away when there is
        // no GUICtrlAnim.
        if (bClose)
            Close();
    }

    public System.Collections.IEnumerator WaitForAnimation(bool bRevertAnim)
    {
        return WaitForAnimation(bRevertAnim, false);
    }

    public void FormatLabel(Transform label, params object[] values)
    {
        TextMesh tx = label.GetComponent<TextMesh>();
        if (tx == null)
        {
            Debug.LogError(name + "." + label.name + " to nie etykieta!");
            return;
        }
        // The first call stores the label's current text as a format template per TextMesh, so
        // later calls format that template rather than the previous output.
        string frmt = string.Empty;
        if (m_Formats.Contains(tx))
        { 
            frmt = (string)m_Formats[tx];
        }
        else
        {
            frmt = tx.text;
            m_Formats[tx] = tx.text;
        }
        // Template placeholders must match the number of values given, or string.Format throws.
        tx.text = string.Format(frmt, values);
    }

    public void FormatLabel(string labelName, params object[] values)
    {
        Transform label = this[labelName];
        if (label == null)
        {
            Debug.LogError(name + " nie zawiera etykiety " + labelName);
            return;
        }
        FormatLabel(label, values);
    }

    public void SetLabel(string labelName, string strText)
    {
        Transform label = this[labelName];
        if (label == null)
        {
            Debug.LogError(name + " nie zawiera etykiety " + labelName);
            return;
        }
        TextMesh tx = label.GetComponent<TextMesh>();
        if (tx == null)
        {
            Debug.LogError(name + "." + label.name + " to nie etykieta!");
            return;
        }
        tx.text = strText;
    }

    public void SetLabelVisible(string labelName, bool bVisible)
    {
        Transform label = this[labelName];
        // A missing label is ignored here, unlike SetLabel, which logs an error.
        if (label)
            label.gameObject.SetActive(bVisible);
    }

    /// <summary>
    /// Ukrywa rendering kontrolki
    /// </summary>
    /// <param name="controlName">nazwa kontrolki</param>
    public void Hide(string controlName)
    {
        Transform ctrl = this[controlName];
        if (ctrl != null && ctrl.renderer != null)
        {
            ctrl.renderer.enabled = false;
        }
    }

    /// <summary>
    /// Włącza okienko dialogowe.
    /// </summary>
    public void Show()
    {
        // Opening a dialog clears the previous result and pressed button, so old answers are not
        // read again.
        gameObject.SetActiveRecursively(true);
        enabled = true;
        m_eResult = GUIDialogResult.None;
        m_PressedButton = null;
    }

    public void Show(bool bRecursivly)
    {
        if (bRecursivly)
        {
            gameObject.SetActiveRecursively(true);
        }
        else
        {
            gameObject.active = true;
        }
        enabled = true;
        m_eResult = GUIDialogResult.None;
        m_PressedButton = null;
    }
    
    /// <summary>
    /// Wyłącza okienko dialogowe.
    /// </summary>
    public void Close()
    {
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Czyści wynik dialogu.
    /// </summary>
    public void ClearResult()
    {
        m_eResult = GUIDialogResult.None;
        m_PressedButton = null;
    }

    /// <summary>
    /// Dodaje przycisk do dialogu.
    /// </summary>
    /// <remarks>
    /// Jeżeli dodamy przycisk po wczytaniu scene to prefaby tak jakby wrócą na stan wjazdowy, więc przeszukiwanie dzieci takiego panelu może powracać nieudanie. Przyciski statyczne dodawać jako dzieci dialogu, dynamiczne mogą być dodawane na tak zwane pływające pane.
    /// </remarks>
    public void AddButton(Collider button, Vector3 vPosition, Quaternion qRotation, bool bToScrollPane)
    {
        // Throws if CustomButtons is null. With bToScrollPane set, m_ScrollPane is the parent
        // used.
        button.transform.parent = bToScrollPane ? m_ScrollPane : transform;
        button.transform.localPosition = vPosition;
        button.transform.localRotation = qRotation;
        Collider[] newArray = new Collider[CustomButtons.Length + 1];
        Array.Copy(CustomButtons, newArray, CustomButtons.Length);
        newArray[CustomButtons.Length] = button;
        CustomButtons = newArray;
    }

    public void AddButtons(Collider[] buttons, Vector3 vPosition, Quaternion qRotation, Vector3 vOffset, bool bToScrollPane)
    {
        Transform parent = bToScrollPane ? m_ScrollPane : transform;
        for (int i = 0; i < buttons.Length; i++)
        {
            Collider button = buttons[i];
            button.transform.parent = parent;
            // Buttons are laid out from vPosition in steps of vOffset; e.g. the third button sits
            // at vPosition + 2 * vOffset.
            button.transform.localPosition = vPosition + vOffset*i;
            button.transform.localRotation = qRotation;
        }

        Collider[] newArray = new Collider[CustomButtons.Length + buttons.Length];
        Array.Copy(CustomButtons, newArray, CustomButtons.Length);
        Array.Copy(buttons, 0, newArray, CustomButtons.Length, buttons.Length);

        CustomButtons = newArray;
    }

    /// <summary>
    /// Dyssaktywuje jakiś przycisk na dialogu.
    /// </summary>
    /// <remarks>
    /// Dyssaktywacja ma niejawny wpływ na jego widoczność oraz włanie go z tablicy przycisków
    /// </remarks>
    public void DisableButton(string name, bool bHide)
    {
        Transform ctrl = this[name];
        if (ctrl != null)
        {
            if (ctrl.collider != null)
                DisableButton(ctrl.collider);
            // The collider is taken out of the button list first, so a hidden button can no longer
            // set a result.
            if(bHide)
                ctrl.gameObject.SetActiveRecursively(false);
        }
    }

    public void DisableButton(Collider button)
    {
        int index = Array.IndexOf(CustomButtons, button);
        if (index >= 0)
        {
            // Only the first occurrence is removed.
            CustomButtons = (Collider[])ArrayUtil.Remove(CustomButtons, index, typeof(Collider));
        }
    }

    public void DisableButtons(Collider[] buttons)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            Collider button = buttons[i];
            DisableButton(button);
        }
    }

    public void DeleteButtons()
    {
        for (int i = 0; i < CustomButtons.Length; i++)
        {
            Collider button = CustomButtons[i];
            // Destroys each button's whole game object and then empties the list.
            Destroy(button.gameObject);
        }
        CustomButtons = new Collider[0];
    }

    public bool GetClickable(Collider button)
    {
        return Array.IndexOf(CustomButtons, button) != -1;
    }

    public void SetClickable(Collider button, bool value)
    {
        int index = Array.IndexOf(CustomButtons, button);
        if (value)
        {
            // Adding is skipped when the collider is already in the list, so it is never added
            // twice.
            if (index == -1)
                CustomButtons = (Collider[])ArrayUtil.Add(CustomButtons, button, typeof(Collider));
        }
        else
        {
            if (index != -1)
                DisableButton(button);
        }
    }

    /// <summary>
    /// Zwraca kontrolkę dialogu po jej nazwie.
    /// </summary>
    public Ctrl GetCtrl(string name)
    {
        Transform ctrl = this[name];
        // Ctrl reads obj.gameObject, so a name that does not exist throws here.
        return new Ctrl(ctrl, this);
    }
    #endregion

    #region klasa pomocnicza
    /// <summary>
    /// Struktura enkapsulująca referencję do obiektu
    /// </summary>
    /// <remarks>
    /// Działanie tej strktury jest bardzo podobne do <see cref="Transform"> z tym, że jest ona ograniczona to wsparcia GUI dialogu (s<see cref="GUIDialog3DScript">).
    /// </remarks>
    public struct Ctrl
    {
        private Transform m_Object;
        private GameObject m_GameObject;
        private GUIDialog3DScript m_Parent;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="obj">Transform obiektu.</param>
        /// <param name="dialog">Dialog do którego przynależy obiekt.</param>
        public Ctrl(Transform obj, GUIDialog3DScript dialog)
        {
            m_Object = obj;
            m_GameObject = obj.gameObject;
            m_Parent = dialog;
        }

        /// <summary>
        /// Własność oznaczająca czy obiekt jest widoczny. Obiekt nie jest renderowany - nie widać go, ale cały czas jest aktywny.
        /// </summary>
        public bool Visible
        {
            // An object with no renderer reports as not visible; setting the value throws instead.
            get { return m_Object.renderer ? m_Object.renderer.enabled : false; }
            set
            {
                if (m_Object.renderer)
                    m_Object.renderer.enabled = value;
                else
                    throw new InvalidOperationException("Obiekt nie może stać się widoczny/niewidoczny");
            }
        }

        /// <summary>
        /// Czy obiekt jest aktywny.
        /// </summary>
        /// <remarks>
        /// Self explanatory.
        /// </remarks>
        public bool Active
        {
            get { return m_GameObject ? m_GameObject.active : false; }
            set
            {
                if (m_GameObject)
                    m_GameObject.active = value;
                else
                    throw new InvalidOperationException("Obiekt nie ma game objectu (prefab?)");
            }
        }

        /// <summary>
        /// Czy obiekt wratz ze swoimi dziećmi są aktywne.
        /// </summary>
        /// <remarks>
        /// Self explanatory.
        /// </remarks>
        public bool ActiveResursively
        {
            set
            {
                if(m_GameObject)
                    m_GameObject.SetActiveRecursively(value);
                else
                    throw new InvalidOperationException("Obiekt nie ma game objectu (prefab?)");
            }
        }

        /// <summary>
        /// Wartość oznaczająca czy obiekt jest klikalny.
        /// </summary>
        /// <remarks>
        /// Wartość zwracaja true, jeżeli obiekt stanowi niejawny przycisk dialogu.
        /// </remarks>
        public bool Clickable
        {
            // A null collider is not in the list, so an object with no collider reports as not
            // clickable.
            get { return m_Parent.GetClickable(m_Object.collider); }
            set 
            {
                Collider coli = m_Object.collider;
                if (value && coli == null)
                    throw new InvalidOperationException("Obiekt nie może być przyciskiem (nie ma collidera)");
                m_Parent.SetClickable(coli, value);
            }
        }

        /// <summary>
        /// Material użyty do wyświetlenia obiektu.
        /// </summary>
        public Material Material
        {
            get { return m_Object.renderer ? m_Object.renderer.material : null; }
            set
            {
                if (m_Object.renderer)
                    m_Object.renderer.material = value;
                else
                    throw new InvalidOperationException("Obiekt nie może posiadać materiału");
            }
        }

        /// <summary>
        /// Pakuje <see cref="GUIDialog3DScript::Ctrl"> na <see cref="GUICtrlAnim">, jeżeli dany game object posiada zamontowany kontroler animacji.
        /// </summary>
        public GUICtrlAnim Anim
        {
            // Null when the object has no GUICtrlAnim component.
            get { return (GUICtrlAnim)this; }
        }

        /// <summary>
        /// Metoda - kaskada pozwalająca na ustawienie widoczności w łańcuchu przywoływań metod.
        /// </summary>
        /// <param name="value">Wartość widoczności.</param>
        /// <returns>Zawsze ten sam obiekt typu <see cref="GUIDialog3DScript::Ctrl">.</returns>
        public Ctrl SetVisible(bool value)
        {
            Visible = value;
            return this;
        }

        /// <summary>
        /// Metoda - kaskada pozwalająca na ustawienie aktywności w łańcuchu przywoływań metod.
        /// </summary>
        /// <param name="value">Wartość aktywności.</param>
        /// <returns>Zawsze ten sam obiekt typu <see cref="GUIDialog3DScript::Ctrl">.</returns>
        public Ctrl SetActive(bool value)
        {
            Active = value;
            return this;
        }

        /// <summary>
        /// Metoda - kaskada pozwalająca na ustawienie aktywności w łańcuchu przywoływań metod z rekurencją do wszystkich dzieci.
        /// </summary>
        /// <param name="value">Wartość aktywności.</param>
        /// <returns>Zawsze ten sam obiekt typu <see cref="GUIDialog3DScript::Ctrl">.</returns>
        public Ctrl SetActiveRecursively(bool value)
        {
            ActiveResursively = value;
            return this;
        }

        public Ctrl SetClickable(bool value)
        {
            Clickable = value;
            return this;
        }

        /// <summary>
        /// Formatuje obiekt w celu prezentacji informacji dynamicznychh.
        /// </summary>
        public Ctrl Format(params object[] values)
        {
            m_Parent.FormatLabel(m_Object, values);
            return this;
        }

        public Component GetComponent(Type type)
        {
            return m_Object.GetComponent(type);
        }

        public Ctrl SetMaterial(Material mat)
        {
            Material = mat;
            return this;
        }

        /// <summary>
        /// Zwraca Corutinę do czekania na zakończenie sie animacji.
        /// </summary>
        /// <param name="target">Obiekt wykonujący corutinę</param>
        /// <returns>Corutine czekająca na zakończenie animacji. Null gdy obiekt nie ma animacji</returns>
        public Coroutine GetWaitCorouitne(MonoBehaviour target)
        {
            GUICtrlAnim anim = (GUICtrlAnim)this;
            // Returns null when the object has no animation or is not currently playing one.
            if (anim != null && anim.IsAnimating)
            {
                return target.StartCoroutine(anim.WaitUntilFinished());
            }
            return null;
        }

        /// <summary>
        /// Zwraca kontrolkę po jej nazwie.
        /// </summary>
        /// <remarks>
        /// Dostępne są takze kontrolki rzutowane na same sobie: <code>dialog["CTRL"].animation.Play("ANIM_SHOW");</code>
        /// </remarks>
        public Ctrl GetCtrl(string path)
        {
            Transform ctrl = m_Object.FindChild(path);
            return new Ctrl(ctrl, m_Parent);
        }

        #region operatory rzutujące
        public static implicit operator Transform(GUIDialog3DScript.Ctrl ctrl)
        {
            return ctrl.m_Object;
        }

        public static implicit operator GUIRectC(GUIDialog3DScript.Ctrl ctrl)
        {
            return (GUIRectC)ctrl.GetComponent(typeof(GUIRectC));
        }

        public static implicit operator GUICtrlProgressBar(GUIDialog3DScript.Ctrl ctrl)
        {
            return (GUICtrlProgressBar)ctrl.GetComponent(typeof(GUICtrlProgressBar));
        }

        public static implicit operator GUICtrlAnim(GUIDialog3DScript.Ctrl ctrl)
        {
            return (GUICtrlAnim)ctrl.GetComponent(typeof(GUICtrlAnim));
        }

        public static implicit operator Renderer(GUIDialog3DScript.Ctrl ctrl)
        {
            return ctrl.m_Object.renderer;
        }
        #endregion
        #endregion
    }
    #endregion
    #endregion
    #region Prywatne
    #region Prywatne - zmienne
    /// <summary>
    /// Wynik działania dialogu.
    /// </summary>
    private GUIDialogResult m_eResult;

    private Collider m_ButtonYes;
    private Collider m_ButtonNo;
    private Collider m_PressedButton;

    private RaycastHit[] m_Hits;

    /// <summary>
    /// Czy przycisk mnie klikać.
    /// </summary>
    /// <remarks>
    /// Powodem jest to czy wykonano czynność przesuwania dialogu.
    /// </remarks>
    private bool m_bDragged;

    private Transform m_ScrollPane;
    private KineticScrollBase m_Scroll;
    private PlatformInput.Cursor m_Touch;

    /// <summary>
    /// Maps each TextMesh to its original format string on first use.
    /// </summary>
    private Hashtable m_Formats = new Hashtable();
    private bool m_bDontDrag;

    /// <summary>
    /// Punkt z którego zaczęło być przesuwane okienko dialogowe.
    /// </summary>
    /// <remarks>
    /// Wartość tego pola jest nullem, gdy prze okienko dialogowe nie jest przesuwane.
    /// </remarks>
    private System.Object m_objDragStartPosition;
    #endregion

    #region Prywatne - metody

    /// <summary>
    /// Handles one press: stores the result, optionally closes, plays a sound, then notifies
    /// listeners. Returns true if the button was among the hits.
    /// </summary>
    private bool CheckButton(Collider button, GUIDialogResult result)
    {
        if (button != null)
        {
            for (int i = 0; i < m_Hits.Length; i++)
            {
                RaycastHit hit = m_Hits[i];
                if (hit.collider == button)
                {
                    Debug.Log("GUIDialog3D: " + name + "." + button.name + " clicked");

                    m_eResult = result;
                    m_PressedButton = button;
                    if (AutoClose)
                        Close();

                    PlaySound(button);

                    if(m_ButtonClicked != null)
                        m_ButtonClicked(this);
                    
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Only checks whether the button was hit; it plays no sound.
    /// </summary>
    private bool IsButtonHit(Collider coButton)
    {
        if (coButton != null)
        {
            for (int i = 0; i < m_Hits.Length; i++)
            {
                RaycastHit hit = m_Hits[i];
                if (hit.collider == coButton)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The button's own sound is preferred; the dialog's sound is used only when the button has
    /// none.
    /// </summary>
    private void PlaySound(Collider coButton)
    {
        ManagedSound ms = coButton.GetComponent<ManagedSound>();
        if (ms != null)
        {
            ms.Play();
        }
        else
        {
            ms = GetComponent<ManagedSound>();
            if (ms != null)
            {
                ms.Play();
            }
        }
    }

    private Collider GetButton(string name)
    {
        Transform button = transform.FindChild(name);
        if (button == null && m_ScrollPane != null)
        {
            button = m_ScrollPane.FindChild(name);
        }
        // Null when the child is missing or has no collider.
        return button ? button.collider : null;
    }
    #endregion
    #endregion
}
