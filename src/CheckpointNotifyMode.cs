/// <summary>
/// How the next checkpoint is pointed at. None is 0, because SailboatPanel acts only on a change.
/// </summary>
public enum CheckpointNotifyMode
{
	None = 0,
	AlwaysVisible,
	OnCheckpoint
}
