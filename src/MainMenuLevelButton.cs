/*
 * Drives one level button in a 3D menu dialog. The Description setter sets the button's nodes,
 * medal material, stars and texts to a level's state at once. ApplyDescription is a coroutine that
 * animates from the description currently shown to a new one. Both share m_LastDescription as the
 * record of what is on screen, and ApplyDescription stores the new description only at its end, so
 * all of its comparisons see the old state. Awake wraps the TextMesh and Transform fields in
 * dialog controls, so it has to run before either path formats text.
 */
using UnityEngine;

public class MainMenuLevelButton : MonoBehaviour
{
  /// <summary>
  /// Gets the parent dialog.
  /// </summary>
  public GUIDialog3DScript Parent
  {
    get
    {
      // The dialog is looked up once on the transform three levels above this button and then
      // cached, so the button must stay at that depth in the hierarchy.
      if (m_Parent == null)
      {
        m_Parent = Util.GetComponent<GUIDialog3DScript>(transform.parent.parent.parent);
      }

      return m_Parent;
    }
  }

  SailboatLevelInfo.Description m_LastDescription;
  /// <summary>
  /// Gets or sets all necessary information about level.
  /// </summary>
  public SailboatLevelInfo.Description Description
  {
    get
    {
      // In the editor the getter reruns Awake, which rebuilds the controls and, when no
      // description was ever set, creates a placeholder description.
      if (Application.isEditor)
        Awake();
      return m_LastDescription;
    }
    set
    {
      m_LastDescription = value;
      m_Name.Format(value.FullName);
      // Tutorial levels show only the tutorial node and the medal, with no time, stars or
      // requirement labels.
      if (value.IsTutorial)
      {
        TutorialNode.gameObject.SetActiveRecursively(true);
        NonTutorialNode.gameObject.SetActiveRecursively(false);
        Medal.renderer.material = GlobalGameData.Get().GetMedal(value.Medal);
      }
      else
      {
        TutorialNode.gameObject.SetActiveRecursively(false);
        NonTutorialNode.gameObject.SetActiveRecursively(true);

        if (value.IsAvailable)
        {
          ActiveNode.gameObject.SetActiveRecursively(true);
          InactiveNode.gameObject.SetActiveRecursively(false);
          Medal.renderer.material = GlobalGameData.Get().GetMedal(value.Medal);
          // The best time is formatted with an empty second argument to FormatTime.
          m_Time.Format(GlobalGameData.FormatTime(value.BestTime, string.Empty));
          // Stars are cumulative, so Bronze lights one, Silver two and Gold all three; this relies
          // on the Medal ordering.
          Star0.renderer.enabled = (value.Medal >= global::Medal.Bronze);
          Star1.renderer.enabled = (value.Medal >= global::Medal.Silver);
          Star2.renderer.enabled = (value.Medal >= global::Medal.Gold);
        }
        else
        {
          ActiveNode.gameObject.SetActiveRecursively(false);
          InactiveNode.gameObject.SetActiveRecursively(true);
          Medal.renderer.material = GlobalGameData.Get().MaterialMedalUnavailable;

          // Both requirement labels are hidden first so that at most one is shown. XP wins over
          // points: with XPLeft 50 and PointsLeft 3 only the XP label shows, reading 50, and when
          // both are zero neither label shows.
          m_XPRequired.SetActiveRecursively(false);
          m_PointsRequired.SetActiveRecursively(false);

          if (value.XPLeft > 0)
          {
            m_XPRequired.GetCtrl("Text").Format(value.XPLeft);
            m_XPRequired.SetActiveRecursively(true);
          }
          else if (value.PointsLeft > 0)
          {
            m_PointsRequired.GetCtrl("Text").Format(m_LastDescription.PointsLeft);
            m_PointsRequired.SetActiveRecursively(true);
          }
        }
      }
    }
  }
  
  private GUIDialog3DScript.Ctrl m_Name;
  private GUIDialog3DScript.Ctrl m_XPRequired;
  private GUIDialog3DScript.Ctrl m_PointsRequired;
  private GUIDialog3DScript.Ctrl m_Time;

  GUIDialog3DScript m_Parent;

  public SailboatLevelInfo.Description TESTDESCRIPTION;
  [ContextMenu("TETS")]
  public void TEST()
  {
    StartCoroutine(ApplyDescription(this, TESTDESCRIPTION));
    TESTDESCRIPTION = new SailboatLevelInfo.Description();
  }

  /// <summary>
  /// source is the MonoBehaviour whose StartCoroutine runs each nested animation, and each step is
  /// awaited in turn. For a tutorial level the medal animates only the first time a best time
  /// appears, that is when the old time is at most 0 and the new one is above 0.
  /// </summary>
  public System.Collections.IEnumerator ApplyDescription(MonoBehaviour source, SailboatLevelInfo.Description description)
  {
    if (description.IsTutorial)
    {
      if (m_LastDescription.BestTime <= 0 && description.BestTime > 0)
      {
        yield return source.StartCoroutine(AnimateMedal(source, description));
      }
    }
    else
    {
      // First compare non-tutorial level's information
      bool bForceAll = false;
      // When the level becomes available, the medal animates, the inactive node plays in reverse
      // and the active node is shown. bForceAll is set so the time and medal blocks below run even
      // if their values did not change. When the level stays locked, the inactive node plays out,
      // the requirement labels are refreshed and the node plays back in.
      if (!m_LastDescription.IsAvailable)
      {
        if (description.IsAvailable)
        {
          Medal.gameObject.SetActiveRecursively(true);
          yield return source.StartCoroutine(AnimateMedal(source, description));

          InactiveNode.Revert = true;
          InactiveNode.enabled = true;
          yield return source.StartCoroutine(InactiveNode.WaitUntilFinished());

          ActiveNode.gameObject.active = true;

          bForceAll = true;
          InactiveStars.gameObject.SetActiveRecursively(true);
          InactiveStars.Revert = false;
          InactiveStars.enabled = true;
        }
        else
        {
          InactiveNode.Revert = true;
          InactiveNode.enabled = true;

          yield return source.StartCoroutine(InactiveNode.WaitUntilFinished());

          m_XPRequired.SetActiveRecursively(false);
          m_PointsRequired.SetActiveRecursively(false);

          if (description.XPLeft > 0)
          {
            m_XPRequired.GetCtrl("Text").Format(description.XPLeft);
            m_XPRequired.SetActiveRecursively(true);
          }
          else if (description.PointsLeft > 0)
          {
            m_PointsRequired.GetCtrl("Text").Format(description.PointsLeft);
            m_PointsRequired.SetActiveRecursively(true);
          }

          InactiveNode.Revert = false;
          InactiveNode.enabled = true;
          yield return source.StartCoroutine(InactiveNode.WaitUntilFinished());
        }
      }

      // Compare best time
      if (!Util.Approximately(m_LastDescription.BestTime, description.BestTime) || bForceAll)
      {
        m_Time.Active = true;
        GUICtrlAnim animTime = Util.GetComponent<GUICtrlAnim>(Time);
        if (m_LastDescription.BestTime > 0 && m_LastDescription.IsAvailable == description.IsAvailable)
        {
          animTime.Revert = true;
          animTime.enabled = true;
          yield return source.StartCoroutine(animTime.WaitUntilFinished());
        }

        m_Time.Format(GlobalGameData.FormatTime(description.BestTime, string.Empty));

        animTime.Revert = false;
        animTime.enabled = true;
        yield return source.StartCoroutine(animTime.WaitUntilFinished());
      }

      // Compare medal, show animation and then new stars if want to
      if (m_LastDescription.Medal != description.Medal || bForceAll)
      {
        // The medal is animated here only when availability is unchanged, because the unlock
        // branch above has already animated it.
        if (m_LastDescription.IsAvailable == description.IsAvailable)
        {
          Medal.gameObject.SetActiveRecursively(true);
          yield return source.StartCoroutine(AnimateMedal(source, description));
        }

        // Update stars
        Star0.transform.parent.gameObject.SetActive(true);
        Star0.gameObject.SetActive(true);
        Star1.gameObject.SetActive(true);
        Star2.gameObject.SetActive(true);
        // Stars count up with the medal: Silver enables the renderers and animations of Star0 and
        // Star1, and Gold enables all three.
        Star0.renderer.enabled = (description.Medal >= global::Medal.Bronze);
        Star1.renderer.enabled = (description.Medal >= global::Medal.Silver);
        Star2.renderer.enabled = (description.Medal >= global::Medal.Gold);
        Star0.enabled = Star0.renderer.enabled;
        Star1.enabled = Star1.renderer.enabled;
        Star2.enabled = Star2.renderer.enabled;

        // Wait for stars to finish

        GUICtrlAnim animToWait = Star2.enabled ? Star2 : (Star1.enabled ? Star1 : (Star0.enabled ? Star0 : null));
        if (animToWait)
        {
          yield return source.StartCoroutine(animToWait.WaitUntilFinished());
        }
      }
    }

    // Stored last so that every comparison above uses the previous description.
    m_LastDescription = description;
  }

  /// <summary>
  /// A reversed play hides the current medal, the material is swapped while it is hidden, and a
  /// forward play shows the new one. Locked levels get the unavailable material.
  /// </summary>
  System.Collections.IEnumerator AnimateMedal(MonoBehaviour source, SailboatLevelInfo.Description description)
  {
    this.Medal.Revert = true;
    this.Medal.enabled = true;
    yield return source.StartCoroutine(this.Medal.WaitUntilFinished());

    if (description.IsAvailable)
    {
      this.Medal.renderer.material = GlobalGameData.Get().GetMedal(description.Medal);
    }
    else
    {
      this.Medal.renderer.material = GlobalGameData.Get().MaterialMedalUnavailable;
    }

    this.Medal.Revert = false;
    this.Medal.enabled = true;
    yield return source.StartCoroutine(this.Medal.WaitUntilFinished());
  }

  private void Awake()
  {
    // Building the controls reads Parent, which triggers the lazy dialog lookup.
    m_Name = new GUIDialog3DScript.Ctrl(Name.transform, this.Parent);
    m_PointsRequired = new GUIDialog3DScript.Ctrl(PointsRequired.transform, this.Parent);
    m_XPRequired = new GUIDialog3DScript.Ctrl(XPRequired.transform, this.Parent);
    m_Time = new GUIDialog3DScript.Ctrl(Time.transform, this.Parent);
    // Editor-only placeholder, so the Description getter has something to return when nothing has
    // been assigned.
    if (Application.isEditor && m_LastDescription == null)
    {
      m_LastDescription = new SailboatLevelInfo.Description();
      m_LastDescription.FullName = "DDSA";
    }
  }

  public Transform TutorialNode, NonTutorialNode;
  public Transform ActiveNode;
  public GUICtrlAnim InactiveNode;
  public GUICtrlAnim Star0, Star1, Star2;
  public GUICtrlAnim Medal;
  public TextMesh Name;
  public TextMesh Time;
  public Transform XPRequired;
  public Transform PointsRequired;
  public GUICtrlAnim InactiveStars;

  /// <summary>
  /// Compares two ways, with object.Equals and with a null-aware check: two nulls are equal, and
  /// exactly one null is unequal. It throws if the two results differ and otherwise returns the
  /// manual result.
  /// </summary>
  public bool IsDescriptionEqual(SailboatLevelInfo.Description info)
  {
    bool bResult = object.Equals(m_LastDescription, info);
    bool bEqual = false;
    if (m_LastDescription == info)
      bEqual = true;
    else if (m_LastDescription != null && info != null)
      bEqual = m_LastDescription.Equals(info);
    else
      bEqual = false;

    if (bResult != bEqual)
      throw new System.Exception("Comparision fail!");

    return bEqual;
  }
}
