/*
 * Targets for tournament wins on each surface, plus the gold reward for meeting them.
 */
using System;
using UnityEngine;
[Serializable]
public class AllRoundPlayer
{
	public int winClay;
	public int winGrass;
	public int winHard;
	public int winIndoor;
	public int reward;
	public AllRoundPlayer() { }
}
