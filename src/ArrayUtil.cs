using System;

/// <summary>
/// Grows and shrinks typed arrays by one element.
/// </summary>
public static class ArrayUtil
{
	/// <summary>
	/// A new array of elemType with the items of arr (none if null) and item at the end.
	/// </summary>
	public static Array Add(Array arr, object item, Type elemType)
	{
		int nLength = arr != null ? arr.Length : 0;
		Array result = Array.CreateInstance(elemType, nLength + 1);
		if (arr != null)
		{
			Array.Copy(arr, result, nLength);
		}
		result.SetValue(item, nLength);
		return result;
	}
	
	/// <summary>
	/// A new array of elemType with the items of arr but the one at index.
	/// </summary>
	public static Array Remove(Array arr, int index, Type elemType)
	{
		Array result = Array.CreateInstance(elemType, arr.Length - 1);
		Array.Copy(arr, 0, result, 0, index);
		Array.Copy(arr, index + 1, result, index, arr.Length - index - 1);
		return result;
	}
}
