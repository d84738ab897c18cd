/*
 * Serializable record of public fields that Unity can save and edit in the inspector; it holds no
 * logic.
 */
using System;
using UnityEngine;

[Serializable]
public class InfoPractise
{
	public int expIncrease;

	public int energyCost;

	public int cost;

	public int goldToReduceTrainingTime;

	public FormatTime trainingTime;

	public Trainer require1;

	public Trainer require2;

	public int levelrequired1;

	public int levelrequired2;
}
