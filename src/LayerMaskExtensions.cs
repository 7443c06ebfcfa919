using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension methods for LayerMask.
/// </summary>
public static class LayerMaskExtensions
{
	/// <summary>
	/// The indices of the layers set in the mask, lowest first. For example, a mask of 0x120 gives
	/// 5 and 8; an empty mask gives an empty array.
	/// </summary>
	public static int[] MaskToIndcies(this LayerMask mask)
	{
		List<int> indices = new List<int>(32);
		int value = mask.value;
		for (int index = 0; index < 32; ++index)
		{
			if ((value & (1 << index)) != 0)
			{
				indices.Add(index);
			}
		}
		return indices.ToArray();
	}
}
