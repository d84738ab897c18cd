/*
 * Tactic describes one playable tactic: its type, level, two training requirements, and a
 * favorable and an unfavorable context. For each of the default, favorable and unfavorable cases
 * it holds two VectorEffectType entries, two Vector2Int values and a duration. VectorEffectType
 * holds two EffectType values that start as None.
 */
using UnityEngine;

[System.Serializable]
public class VectorEffectType
{
    public EffectType First = EffectType.None;
    public EffectType Second = EffectType.None;
    public VectorEffectType()
    {

    }
}

[System.Serializable]
public class Tactic
{    
    public TypePlayingTactic typePlayingTactic;
    
    public Star level;
    public TrainType requireTrain1;
    public int required1TrainLevel;
    public TrainType requireTrain2;
    public int required2TrainLevel;

    public Context favorableContext;
    public Context unfavorateContext;

    public VectorEffectType meDefaultVector;
    public VectorEffectType opDefaultVector;
    public  Vector2Int defaultMe;
    public Vector2Int defaultOpponent;
    
    public VectorEffectType meFavorableVector;
    public VectorEffectType opFavorableVector;
    public Vector2Int favorableMe;
    public Vector2Int favorableOpponent;

    public VectorEffectType meUnfavorableVector;
    public VectorEffectType opUnfavorableVector;
    public Vector2Int unfavorableMe;
    public Vector2Int unfavorableOpponent;

    public int defaultDuration;
    public int favorableDuration;
    public int unfavorableDuration;     

    public TacticName nameTactic;
    public TacticName nameCoutnerTactic;

    /// <summary>
    /// Copies the default, favorable and unfavorable sets.
    /// </summary>
    public Tactic (Tactic tmp)
    {
        // Every field is copied. VectorEffectType is a class, so the copy and the source share
        // those objects, and changing First or Second on one shows in the other. Vector2Int is a
        // struct and is copied by value.
        nameTactic = tmp.nameTactic;
        typePlayingTactic = tmp.typePlayingTactic;
        level = tmp.level;
        nameCoutnerTactic = tmp.nameCoutnerTactic;
        requireTrain1 = tmp.requireTrain1;
        requireTrain2 = tmp.requireTrain2;
        required1TrainLevel = tmp.required1TrainLevel;
        required2TrainLevel = tmp.required2TrainLevel;
        meDefaultVector=tmp.meDefaultVector;
        opDefaultVector = tmp.opDefaultVector;
        defaultMe = tmp.defaultMe;
        defaultOpponent = tmp.defaultOpponent;
        defaultDuration = tmp.defaultDuration;
        favorableDuration = tmp.favorableDuration;
        favorableContext=tmp.favorableContext;
        meFavorableVector=tmp.meFavorableVector;
        opFavorableVector = tmp.opFavorableVector;

        favorableMe = tmp.favorableMe;
        favorableOpponent = tmp.favorableOpponent;
        unfavorableDuration = tmp.unfavorableDuration;
        unfavorateContext = tmp.unfavorateContext;
        meUnfavorableVector = tmp.meUnfavorableVector;
        opUnfavorableVector = tmp.opUnfavorableVector;
        unfavorableMe = tmp.unfavorableMe;
        unfavorableOpponent = tmp.unfavorableOpponent;
    }


}
