/// <summary>
/// The bloom image effect's render method.
/// </summary>
public enum BloomRenderMethod
{
	Off = 0,
	Fast,
	Old,
	Full,
	Ext,
	Ext2
}
