/*
 * Empty component whose only effect is to make sure a SailboatLevel is on the same GameObject.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Levels/SailboatRaceController")]
[RequireComponent(typeof(SailboatLevel))]
public class SailboatRaceController : MonoBehaviour
{
}
