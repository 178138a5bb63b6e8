using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Skrypt obsługujący poziom postępu za pomocą zbioru tekstur.
/// </summary>
/// <remarks>
/// Skrypt przyjmuje na wejście hierarchię w postaci <code>GameObject::transform::GameObject::[On1..On{N}],[Off1..Off{N}]]*</code>, które są typu <see cref="GUIRectC"/>. Nadaje je On1..OnN (włączenie), a Off1..OffN (wyłączenie) w zależności od procentowej prezentacji.
/// </remarks>
[AddComponentMenu("Scripts/GUI/GUIProgressBarRects")]
public class GUIProgressBarRects : GUIProgressBar
{
    /// <summary>
    /// Procentowy postęp.
    /// </summary>
    public float m_fRatio;

    private int m_nChilds;
    private List<GameObject> m_lOn = new List<GameObject>();
    private List<GameObject> m_lOff = new List<GameObject>();

    /// <summary>
    /// Postęp w procentach, ograniczony zakresem do 0..1
    /// </summary>
    public override float Ratio
    {
        get { return m_fRatio; }
        set 
        {
            // The stored value is clamped to 0..1 before the segments update.
            m_fRatio = Mathf.Clamp01(value);
            SetRatio(m_fRatio);
        }
    }

	// Use this for initialization
	void Start () 
    {
        bool bEnd = false;

        // Pairs are counted On1/Off1, On2/Off2, ... and counting stops at the first index missing
        // either object, so any later pairs are ignored.
        while (!bEnd)
        {
            // zdobądź On(i+1) i Off(i+1)
            Transform onObj = transform.FindChild("On" + (m_nChilds + 1));
            Transform offObj = transform.FindChild("Off" + (m_nChilds + 1));
            if (onObj != null && offObj != null)
            {
                m_lOn.Add(onObj.gameObject);
                m_lOff.Add(offObj.gameObject);
                m_nChilds++;
            }
            else
            {
                bEnd = true;
            }
        }

        SetRatio(m_fRatio);
	}

    /// <summary>
    /// Ustawienie wartości procentowej.
    /// </summary>
    /// <param name="ratio">Nowa wartość.</param>
    private void SetRatio(float ratio)
    {
        // Number of lit segments. The small epsilon keeps values like 0.3 * 10 from flooring to 2
        // through rounding error; e.g. ratio 0.35 with 10 segments lights 3.
        int border = Mathf.FloorToInt(ratio * m_nChilds + 0.0001f);

        for (int i = 0; i < m_nChilds; i++)
        {
            GameObject on = m_lOn[i];
            GameObject off = m_lOff[i];
            if (i < border)
            {
                on.active = true;
                off.active = false;
            }
            else
            {
                on.active = false;
                off.active = true;
            }
        }
    }

    private void OnDrawGizmos()
    {
        // Applies the inspector value in the editor as well; before Start has run, m_nChilds is 0
        // and nothing changes.
        SetRatio(m_fRatio);
    }
}
