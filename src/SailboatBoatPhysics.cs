/*
 * Holds a boat's sail speed table and drives the boat each physics step. SpeedData stores one row
 * per SailAngles entry and one column per BoatAngles entry. BuildCurves turns each column into a
 * curve keyed by sail angle, held in static fields shared by every boat. GetSpeed and
 * GetOptimalAngle blend the two curves that bracket a boat angle, and FixedUpdate hands the step
 * to the parent SailboatBoat.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/BOAT/SailboatBoatPhysics")]
public class SailboatBoatPhysics : MonoBehaviour
{
    [NullIsOK]public static AnimationCurve[] Curves;
    [NullIsOK]public static Keyframe[][] Keyframes;
	[HideInInspector]public float BoatAngle0;
	[HideInInspector]public float BoatAngle45;
	[HideInInspector]public float BoatAngle90;
	[HideInInspector]public float BoatAngle135;
	[HideInInspector]public float BoatAngle180;
    public float DeadAngle;
    public float[] BoatAngles;
    public float[] SailAngles;
    public float[] SpeedData;   
    
    public float SlowRotateSpeed;
    public float FastRotateSpeed;
    public float FastSpeedValue;

    public float MaxSpeed;

    private SailboatBoat m_Boat;
	
	/// <summary>
	/// Writes the shared curves back into SpeedData by sampling them at each SailAngles entry.
	/// </summary>
	public void SaveCurves()
	{
		int nAngleLength = BoatAngles.Length;
		int nSamples = SailAngles.Length;
		for (int i = 0; i < Curves.Length; ++i)
		{
			AnimationCurve curve = Curves[i];
			for (int j = 0; j < nSamples; ++j)
			{
				SpeedData[j * nAngleLength + i] = curve.Evaluate(SailAngles[j]);
			}
		}
	}
	
    public void BuildCurves()
    {
        Curves = new AnimationCurve[BoatAngles.Length];
        Keyframes = new Keyframe[BoatAngles.Length][];
        for (int i = 0; i < Curves.Length; ++i)
        {
            AnimationCurve curve = new AnimationCurve();
            foreach (Vector2 key in GetRawKeyframes(i))
			{
                curve.AddKey(key.x, key.y);
			}
            Curves[i] = curve;
            Keyframes[i] = curve.keys;
        }
    }

    /// <summary>
    /// Returns 0 in the dead angle and throws above the last BoatAngles entry. Non-negative sail
    /// angles read the curves directly, and negative ones go through InterpolateSpeed. The two
    /// results are blended by fLerp, which Mathf.Lerp clamps to 0..1.
    /// </summary>
    public float GetSpeed(float fBoatAngle, float fSailAngle)
    {
        if (IsDeadAngle(fBoatAngle))
            return 0.0f;

        int nMin, nMax;
        float fLerp;
        GetRange(fBoatAngle, out nMin, out nMax, out fLerp);
        if (nMin == -1 || nMax == -1)
            throw new ArgumentException("Nie da się wyznaczyć kąta");


        if (Curves[nMin] == null || Curves[nMax] == null)
        {            
            throw new ArgumentException("A gdzie są krzywe?");
        }

        float a = 0f, b = 0f;
        if (fSailAngle < 0)
        {
            a = InterpolateSpeed(fSailAngle, nMin);
            b = InterpolateSpeed(fSailAngle, nMax);
        }
        else
        {
            a = Curves[nMin].Evaluate(fSailAngle);
            b = Curves[nMax].Evaluate(fSailAngle);
        }
        return Mathf.Lerp(a, b, fLerp);
    }

    /// <summary>
    /// The angle is dead when 180 minus its absolute value is under DeadAngle: with DeadAngle 30,
    /// 160 is dead and 150 is not.
    /// </summary>
    public bool IsDeadAngle(float fBoatAngle)
    {
        return Mathf.DeltaAngle(Mathf.Abs(fBoatAngle), 180.0f) < DeadAngle;
    }

    /// <summary>
    /// Picks the key time, which is a sampled sail angle, with the highest blended value; ties keep
    /// the earlier key.
    /// </summary>
    public float GetOptimalAngle(float fBoatAngle)
    {
        int nMin, nMax;
        float fLerpBoat;
        GetRange(fBoatAngle, out nMin, out nMax, out fLerpBoat);

        float fMax = Single.MinValue;
        float fMaxAngle = 0;
        Keyframe[] keysMin = Keyframes[nMin];
        Keyframe[] keysMax = Keyframes[nMax];
        for (int i = 0; i < keysMin.Length; ++i)
        {
            Keyframe keyMin = keysMin[i];
            Keyframe keyMax = keysMax[i];
            if (fMax < Mathf.Lerp(keyMin.value, keyMax.value, fLerpBoat))
            {
                fMaxAngle = keyMin.time;
                fMax = Mathf.Lerp(keyMin.value, keyMax.value, fLerpBoat);
            }
        }
        return fMaxAngle;
    }

   
    
    public IEnumerable GetSpeeds(int nAngle)
    {
        int nStep = BoatAngles.Length;
        int nSamples = SailAngles.Length;
        for (int i = 0; i < nSamples; ++i)
        {
            yield return SpeedData[nStep * i + nAngle];
        }
    }
    
    public IEnumerable GetRawKeyframes(int nAngle)
    {
        int nStep = BoatAngles.Length;
        int nSamples = SailAngles.Length;
        for (int i = 0; i < nSamples; ++i)
        {            
            yield return new Vector2(SailAngles[i], SpeedData[nStep * i + nAngle]);
        }
    }
    
    /// <summary>
    /// Curves are built only while the static array is null, so later instances reuse the first
    /// instance's table.
    /// </summary>
    public void Awake()
    {
        m_Boat = Util.GetComponent<SailboatBoat>(transform.parent);
        if (Curves == null)        
            BuildCurves();
    }
	
	public void FixedUpdate()
	{		
        m_Boat.SetTimeDelta(Time.deltaTime);
		if (m_Boat.Path != null)
		{
			m_Boat.FallowSpline(m_Boat.Path);
		}
		else
		{
	        m_Boat.ApplyPhisics();
		}		
	}
    
    /// <summary>
    /// Editor defaults: five boat angles, ten sail samples, and a table of 10 rows by 5 columns.
    /// </summary>
    private void Reset() 
    {
        BoatAngles = new float[] { 0, 45, 90, 135, 180 };
        SailAngles = new float[] { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90 };
        SpeedData = new float[] {
                0.12820514f, 0.17948718f, 0.51282054f, 0.7692308f, 0,
                0.12820514f, 0.20512821f, 0.5769231f, 0.8333333f, 0,
                0.14102565f, 0.24358974f, 0.6666667f, 0.74358976f, 0,
                0.16025642f, 0.2820513f, 0.7948718f, 0.6282051f, 0,
                0.17948718f, 0.32051283f, 1f, 0.525641f, 0,
                0.1923077f, 0.35897437f, 1f, 0.44871795f, 0,
                0.23076923f, 0.41025642f, 0.8076923f, 0.37179488f, 0,
                0.2948718f, 0.53846157f, 0.64102566f, 0.2948718f, 0,
                0.43589744f, 0.8333333f, 0.4871795f, 0.23076923f, 0,
                0.64102566f, 0.64102566f, 0.32051283f, 0.17948718f, 0};
    }
    /// <summary>
    /// The top of the last bracket is lowered by DeadAngle, so fLerp reaches 1 at the dead-zone
    /// edge. With the defaults and DeadAngle 30, an angle of 140 falls in 135..150 with fLerp 1/3.
    /// Angles above the last entry yield -1.
    /// </summary>
    private void GetRange(float fBoatAngle, out int nMin, out int nMax, out float fLerp)
    {
        for (int i = 1; i < BoatAngles.Length; ++i)
        {
            if (fBoatAngle <= BoatAngles[i])
            {
                nMax = i;
                nMin = i - 1;
                float fMinAngle = BoatAngles[nMin];
                float fMaxAngle = BoatAngles[nMax];
                if (nMax == BoatAngles.Length - 1)
                    fMaxAngle -= DeadAngle;
                fLerp = (fBoatAngle - fMinAngle) / (fMaxAngle - fMinAngle);
                return;
            }
        }
        nMax = -1;
        nMin = -1;
        fLerp = 0.0f;
    }
    /// <summary>
    /// Below the boat angle, the offset ramps linearly from 0 to the curve's value at 0; beyond it,
    /// the curve is read at the excess. Example: boat 90 and sail -30 give an offset of 60, which
    /// yields 2/3 of that value.
    /// </summary>
    private float InterpolateSpeed(float fSailAngle, int nBoatAngle)
    {
        float fBoatAngle = BoatAngles[nBoatAngle];
        float fAngle = Mathf.Abs(fSailAngle + fBoatAngle);
        if (fAngle < fBoatAngle)
        {
            return Mathf.Lerp(0, Curves[nBoatAngle].Evaluate(0), fAngle / fBoatAngle);
        }
        return Curves[nBoatAngle].Evaluate(fAngle - fBoatAngle);
    }
}
