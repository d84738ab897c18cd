/*
 * Groups a tactic name, its counter-tactic name, two required training types and an array of
 * Tactic entries.
 */
using UnityEngine;

[System.Serializable]
public class PackageOfTactics
{
    public TacticName mapToTactic;
    public TacticName mapToCoutnerTactic;
    public TrainType requiredTrain1;
    public TrainType requiredTrain2;
    public Tactic[] tactics;

    public PackageOfTactics()
    {

    }
}
