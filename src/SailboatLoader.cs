/*
 * Runs a loading screen. Start stops the background animations and hides the text, and
 * LoadSceneCoroutine waits for the logo animation, adds the scene chosen by SailboatPrefs.Scene
 * and sets m_bLoaded. Update then waits for WaitTime to pass or, if ProceedOnInput is set, for a
 * click. It then plays the screen's animations out and destroys this object once the first
 * background finishes. Input stays disabled from loading until that destruction.
 */
using System.Collections;
using UnityEngine;

public class SailboatLoader : MonoBehaviour
{
  public bool ProceedOnInput;
  public float WaitTime;
  public GUICtrlAnim[] Backgrounds;
  public GUICtrlAnim Logo;
  public GUICtrlAnim Text;
  public GUICtrlAnim TextBackground;
  public GameObject LoadingText;
  float m_fStartTime;
  bool m_bLoaded = false;

  void Awake()
  {
  	  print("SailboatLoader !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
      Application.targetFrameRate = 60; ///для того чтоб анимации corutin-ы выполнялись немного быстрее
  }

  void Start()
  {
    StartCoroutine(PostStatisticsCoroutine());

    foreach (var anim in Backgrounds)
    {
      anim.enabled = false;
    }

    if (Text != null)
    {
      Text.gameObject.SetActiveRecursively(false);
    }

    // The text animation is left enabled only when it loops.
    if (null != Text && Text.EndType != GUICtrlAnim.FinishedAction.Loop)
    {
      Text.enabled = false;
    }

    if (LoadingText != null)
    {
      LoadingText.SetActiveRecursively(true);
    }

    StartCoroutine(LoadSceneCoroutine());
  }

  void Update()
  {
    if (m_bLoaded)
    {
      if (LoadingText != null)
      {
        LoadingText.SetActiveRecursively(false);
      }

      // A negative WaitTime turns off the timeout so that only a click can proceed. With WaitTime
      // 2, the screen proceeds 2 seconds after loading.
      var bTimemOut = (WaitTime >= 0 && Time.time - m_fStartTime >= WaitTime);

      // Input is enabled just long enough to read the click count, then disabled again until the
      // fade-out finishes.
      PlatformInput.IsEnabled = true;
      bool bClicked = ProceedOnInput && PlatformInput.ClickCount > 0;
      PlatformInput.IsEnabled = false;

      if (bTimemOut || bClicked)
      {
        Logo.enabled = false;
        Logo.Revert = true;

        FinishAnim(Logo);
        FinishAnim(Text);
        FinishAnim(TextBackground);

        foreach (var anim in Backgrounds)
        {
          anim.enabled = true;
        }

        // Backgrounds must have at least one element. When the first one finishes, the loader is
        // destroyed and input is re-enabled.
        StartCoroutine(Backgrounds[0].WaitUntilFinished(delegate()
        {
          Destroy(this.gameObject);
          PlatformInput.IsEnabled = true;
        }));
        // Disabling the component stops Update from starting this sequence a second time.
        enabled = false;

      }
    }
  }

  

  System.Collections.IEnumerator PostStatisticsCoroutine()
  {
      print("postStatistics");
      WWW www = new WWW("http://www.stats.example/stats/sailboatPRO_iPhone_stat.html");
      yield return www;

  }


  System.Collections.IEnumerator LoadSceneCoroutine()
  {
    if (LoadingText != null)
    {
      LoadingText.SetActiveRecursively(true);
    }

    yield return StartCoroutine(Logo.WaitUntilFinished());
    
    // Initialize scene and level
    Scene scene = SailboatPrefs.Scene;
    SailboatPrefs.ShowFlashLoadingScreen = false;
    SailboatPrefs.ShowLoadingScreen = false;
      

    PlatformInput.IsEnabled = false;

    print("SailboatLoader scene = " + scene);

    // Any scene value other than Menu, Turorial or Game loads the flight scene.
    if (scene == Scene.Menu)
    {
       Application.LoadLevelAdditive("SailboatRacing_menu_PRO");
    }
    else if (scene == Scene.Turorial)
    {
      Application.LoadLevelAdditive("SailboatRacing_tutorial");
    }
    else if (scene == Scene.Game)
    {
      Application.LoadLevelAdditive("SailboatRacing_game_PRO");
    }
    else
    {
        Application.LoadLevelAdditive("SailboatRacing_flight_PRO");
    }
    
    m_bLoaded = true;
    m_fStartTime = Time.time;
    
    if (Text != null)
    {
      Text.gameObject.SetActiveRecursively(true);
    }

  }

  /// <summary>
  /// Null is ignored. An animation that is not running is started. A running one is set to disable
  /// itself at the end, switched to forward, and sent back to its beginning.
  /// </summary>
  void FinishAnim(GUICtrlAnim anim)
  {
    if (anim != null)
    {
      if (!anim.enabled)
      {
        anim.enabled = true;
      }
      else
      {
        anim.EndType = GUICtrlAnim.FinishedAction.Disable;
        anim.Revert = false;
        anim.ReturnToBeginning();
      }
    }
  }
} // SailboatLoader
