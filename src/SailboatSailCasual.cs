/*
 * Sail controller driven by a kinetic scroll slider. Each Control call maps the slider to a
 * desired sail angle, clamps it through the boat and eases the boat's sail toward it. It can then
 * show an arrow toward the optimal angle, shake the slider while the sail is optimal outside the
 * dead angle, and stretch the slider along x with its value. Start records the slider's original
 * position and scale, which shaking and scaling are based on.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatSailCasual")]
class SailboatSailCasual
	: SailboatBoatController
{
	#region unity API

	private void
	Start()
	{
		m_SliderTransform = Slider.transform;
		m_vOriginalScale = m_SliderTransform.localScale;
		m_vOriginalPosition = m_SliderTransform.localPosition;
		
		if(UpArrow != null && DownArrow != null)
		{
			UpArrow.active = false;
			DownArrow.active = false;
		}
	}
	
	public override void
	Control(SailboatBoat boat, float timeDelta)
	{
		if(AutoDir == false)
		{
			// Manual mode maps slider values 0..1 to -90..90, so 0.25 gives -45. The sign is
			// flipped around GetClampedAngle and the Lerp, so clamping works on the negated angle.
			float desiredSailAngle90 = 180 * (Slider.NormalizedValue - 0.5f);
			float clampedDesiredSailAngle90 = -boat.GetClampedAngle(-desiredSailAngle90);

			// The Lerp factor timeDelta*ChangeSpeed covers part of the gap per call, about 1/60 at
			// 60 fps with ChangeSpeed 1. Factors above 1 snap straight to the target.
			var interpolatedSailAngle90 = Mathf.Lerp(-boat.SailAngle, clampedDesiredSailAngle90, timeDelta * ChangeSpeed);
			boat.SailAngle = -interpolatedSailAngle90;
		}
		else
		{
			// Auto-direction uses 0..90 and takes the side from the wind. A positive
			// BoatAgainstWindAngle negates it, so 0.5 gives -45.
			float desiredSailAngle90 = (90 * Slider.NormalizedValue);
			
			if(boat.BoatAgainstWindAngle > 0)
			{
				desiredSailAngle90 = -desiredSailAngle90;
			}
		
			float clampedDesiredSailAngle90 = -boat.GetClampedAngle(-desiredSailAngle90);
		
			var interpolatedSailAngle90 = Mathf.Lerp(-boat.SailAngle, clampedDesiredSailAngle90, timeDelta * ChangeSpeed);
			boat.SailAngle = -interpolatedSailAngle90;
		}
		
		if(m_Data.LevelInfo.ShowLineSteeringArrows == true  
			&& UpArrow != null 
			&& DownArrow != null
			)
		{
			if(boat.IsOptimalSailAngle)
			{
				DownArrow.active = false;
				UpArrow.active = false;
			}
			else
			{
				var desiredAngleDelta = Mathf.DeltaAngle(boat.SailAngle, boat.OptimalSailAngle);
				
				if(AutoDir == true && boat.BoatAgainstWindAngle > 0)
				{
					// On that side the slider sense is mirrored, so the arrow choice is mirrored
					// too.
					desiredAngleDelta *= -1;
				}
				
				if(desiredAngleDelta < 0)
				{
					UpArrow.active = true;
					DownArrow.active = false;
				}
				else
				{
					DownArrow.active = true;
					UpArrow.active = false;
				}
			}
		}

		if(Shakes == true)
		{
			if(boat.IsOptimalSailAngle && !boat.IsInDeadAngle)
			{
				m_fShakeTime += Time.deltaTime;
				
				// The x and y frequencies are in a 1 : 1.1 ratio, so ShakeFreq 5 gives 5 Hz and
				// 5.5 Hz.
				var shakeOffsetX = ShakeAmplitude * Mathf.Sin(ShakeFreq * m_fShakeTime * Mathf.PI * 2.0f);
				var shakeOffsetY = ShakeAmplitude * Mathf.Sin(ShakeFreq * m_fShakeTime * Mathf.PI * 2.2f);
				
				var pos = m_vOriginalPosition;
				pos.x += shakeOffsetX;
				pos.y += shakeOffsetY;
				
				// Offsets are taken from the position captured in Start, so they do not add up.
				m_SliderTransform.localPosition = pos;
			}
		}

		if(Scales)
		{
			// With ScaleAtMin 1, ScaleAtMax 2 and value 0.5, x becomes 1.5 times its original,
			// while y and z stay unchanged.
			var scale = Mathf.Lerp(ScaleAtMin, ScaleAtMax, Slider.NormalizedValue);
			var scaleNew = m_vOriginalScale;
			scaleNew.x *= scale;

			m_SliderTransform.localScale = scaleNew;
		}
	}

	#endregion

	#region public API

	public KineticScroll Slider;
	public float ChangeSpeed = 1f;
	public bool AutoDir = false;

	public float ScaleAtMin = 1;
	public float ScaleAtMax = 1;

	public bool Shakes = true;
	public float ShakeAmplitude = 1f;
	public float ShakeFreq = 5f;

	public bool Scales = false;

	public GameObject UpArrow;
	public GameObject DownArrow;

	public override bool Enabled
	{
		set
		{
			base.Enabled = value;
			
			if(Ctrl != null)
			{
				Ctrl.enabled = false;
			}
			
			Slider.enabled = value;
		}
	}
    #endregion

	#region private
	
    Vector3 m_vOriginalScale = Vector3.zero;
    Vector3 m_vOriginalPosition = Vector3.zero;
	float m_fShakeTime = 0f;

	Transform m_SliderTransform;
	#endregion
}
