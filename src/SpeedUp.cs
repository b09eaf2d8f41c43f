/*
 * Serializable speed boost: Add replaces the multiplier and extends the duration, so (2, 30)
 * followed by Add(3, 10) gives ×3 for 40; Reset returns to ×1 with no time left.
 */
using System;
using UnityEngine;

/// <summary>
/// 加速
/// </summary>
[Serializable]
public class SpeedUp
{
	public SpeedUp(int mult,int durationTime)
	{
		this.mult = mult;
		this.durationTime = durationTime;
	}
	public void Add(int mult, int durationTime)
	{
		this.mult = mult;
		this.durationTime += durationTime;
	}

	public void Reset()
	{
		this.mult = 1;
		this.durationTime = 0f;
	}

	public float durationTime;
	public int mult = 1;
}
