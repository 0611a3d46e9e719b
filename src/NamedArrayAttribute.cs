/*
 * Holds display labels for array elements, either given directly, built from a prefix and count,
 * or preset for Level2Rare.
 */
using UnityEngine;

public class NamedArrayAttribute : PropertyAttribute 
{
    public readonly string[] names;
    public NamedArrayAttribute(string[] names) { this.names = names; }

	public enum Type
	{
		None,
		Level2Rare,
	}

	public NamedArrayAttribute(Type type)
	{
		if(type == Type.Level2Rare)
		{
			// Level2Rare yields 20 labels: eight for [0], eight for [1], then four for [R], each
			// numbered from Level_1. Any other type leaves names null.
			names = new string[8 + 8 + 4];

			int i = 0;
			int num = 0;

			for(int count = 0; count < 8; count++, i++)
			{
				num = count + 1;
				names[i] = ("[0]: Level_" + num);
			}

			for(int count = 0; count < 8; count++, i++)
			{
				num = count + 1;
				names[i] = ("[1]: Level_" + num);
			}

			for(int count = 0; count < 4; count++, i++)
			{
				num = count + 1;
				names[i] = ("[R]: Level_" + num);
			}
		}
	}

    public NamedArrayAttribute(string prefix, int max)
	{
		names = new string[max];

		// For example, prefix "Stage" with max 3 gives Stage_1, Stage_2 and Stage_3.
		for(int n = 0; n < names.Length; n++)
		{
			names[n] = prefix + "_" + (n + 1);
		}
	}
}
