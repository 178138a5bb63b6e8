/*
 * A serializable skill whose value grows linearly with its level; Level is capped at MaxLevel.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSkill
{
	public string Name;
	public Skill Type;

	public int Start;

	public int Increment;

	public int MaxLevel;

	private int m_Level;

	public int Level
	{
		get { return m_Level; }
		set
		{
			m_Level = Mathf.Min(value, MaxLevel);
		}
	}

	public int Value
	{
		get { return Start + Increment*Level; }
	}

	public int MaxValue
	{
		get { return Start + Increment*MaxLevel; }
	}

	public float NormalizedValue
	{
		get
		{
			// With Start 10, Increment 5, MaxLevel 4 and Level 2, this is 20/30, about 0.67.
			return (float) Value/MaxValue;
		}
	}
}
