/// <summary>
/// The device kinds that Platform.Device tells apart.
/// </summary>
public enum Device
{
	/// <summary>
	/// Any device that is not an iPad.
	/// </summary>
	Other = 0,
	iPad
}
