/*
 * Saved state of the world number one goal: whether it is complete, and a reward value.
 */
using System;
using UnityEngine;
[Serializable]
public class BecomeWorldNumberOne
{
	public bool complete;
	public int reward;
	public BecomeWorldNumberOne() { }
}
