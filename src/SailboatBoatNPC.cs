/*
 * NPC boat that adjusts steering toward path targets. Yachts set the sail to the optimal angle and
 * turn out of the dead angle, while other boats run at Thrust 1.
 */
using UnityEngine;

[AddComponentMenu("Scripts/BOAT/SailboatBoatNPC")]
public class SailboatBoatNPC : SailboatBoat
{	
    bool m_bIsRotatingFromDeadAngle = false;
    float m_fDeadAngleRotation;
    float m_fDeadAngleTime;

	protected override void MoveTowards(Vector3 position)
	{
		base.MoveTowards(position);
        if (Type == SailboatBoatType.Yacht)
        {
            SailAngle = OptimalSailAngle;

            float fBoatAngle = BoatAgainstWindAngle;

            // Entering the dead angle with steering under 30 degrees commits to a 90-degree turn
            // opposite the steering sign, re-chosen every 2 seconds (timed by fixedDeltaTime per
            // call). On leaving the dead angle, the turn continues while within 10 degrees of it;
            // after that, steering is 0 until 2 seconds have passed.
            if (Physics.IsDeadAngle(fBoatAngle) && Mathf.Abs(SteerAngle) < 30)
            {
                if (!m_bIsRotatingFromDeadAngle)
                {
                    m_fDeadAngleTime = 0.0f;
                    m_bIsRotatingFromDeadAngle = true;
                    if (SteerAngle < 0)
                    {
                        m_fDeadAngleRotation = 90;
                    }
                    else
                    {
                        m_fDeadAngleRotation = -90;
                    }
                }

                SteerAngle = m_fDeadAngleRotation;
                m_fDeadAngleTime += Time.fixedDeltaTime;
                if (m_fDeadAngleTime > 2)
                {
                    m_bIsRotatingFromDeadAngle = false;
                }
            }
            else if (m_bIsRotatingFromDeadAngle)
            {
                m_fDeadAngleTime += Time.fixedDeltaTime;
                if (DistanceFromDeadAngle < 10)
                {
                    SteerAngle = m_fDeadAngleRotation;
                }
                else
                {
                    SteerAngle = 0;
                    if (m_fDeadAngleTime > 2)
                    {
                        m_bIsRotatingFromDeadAngle = false;
                    }
                }
            }
        }
        else
        {
            Thrust = 1;
        }
	}
}
