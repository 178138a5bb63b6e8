/*
 * Each frame rotates the wind indicator about the vertical axis to the negated wind angle of the
 * current level.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatWindController")]
public class SailboatWindController : MonoBehaviour
{
    public Transform CtrlWind;
    protected GlobalGameData m_Data = null;
    protected Transform m_CameraTransform;

    void Update()
    {
        CtrlWind.eulerAngles = Vector3.up * (-SailboatLevel.Current.WindAngle);
    }
}
