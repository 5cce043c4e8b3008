/*
 * Specializes the generic multi-dimensional array base to hold AudioClip values, passing the size
 * straight to the base constructor.
 */
using System;
using EduUtils.Common;
using UnityEngine;

[Serializable]
public class MultiDimensionalAudioArray : MultiDimensionalArray<AudioClip>
{
	public MultiDimensionalAudioArray(int size)
		: base(size)
	{
	}
}
