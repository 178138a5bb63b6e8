using System;

/// <summary>
/// Marks an inspector reference that may be left empty, so that a check for missing references
/// passes it by.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class NullIsOK : Attribute
{
}
