/// <summary>
/// A callback with no arguments and no result, e.g. "when the fade has finished".
/// </summary>
public delegate void NoArgsMethod();
