/// <summary>
/// How the plane is steered. None is 0, because SailboatPanel acts only on a change.
/// </summary>
public enum PlaneControlMode
{
	None = 0,
	Accelerometer,
	Cursor
}
