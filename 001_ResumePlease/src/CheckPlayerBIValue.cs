/*
 * Dialog condition node that compares the player's BI value from the save data against a
 * threshold, using an operator chosen in the inspector.
 */
using System;
using ResumePlease;
using UnityEngine;
using GardeRen.Core.Singletons;
using BrabeLio.DialogSystem;
using XNode;

[CreateNodeMenu("宿舍/判断/检查玩家崩溃值")]
[NodeWidthAttribute(250)]
public class CheckPlayerBIValue : DialogSystemBoolConditionNode
{
    [SerializeField] private ValueCompareType compareType;
    [SerializeField] private float compareValue;
    
    private void Reset()
    {
        name = "判断玩家崩溃值";
    }

    public override bool GetCondition()
    {
        float playerBIValue =SingletonEntity<GameSaveManager>.Instance.GameData.BI;
        switch (compareType)
        {
            case ValueCompareType.Greater:
                return playerBIValue > compareValue;
            case ValueCompareType.GreaterOrEqual:
                return playerBIValue >= compareValue;
            case ValueCompareType.Less:
                return playerBIValue < compareValue;
            case ValueCompareType.LessOrEqual:
                return playerBIValue <= compareValue;
            case ValueCompareType.Equal:
                // Floats are compared with a 0.0001 tolerance, so a BI of 2.99995 counts as equal
                // to a threshold of 3.
                return Math.Abs(playerBIValue - compareValue) < 0.0001f;
        } 
        // Reached only by an enum value outside the five cases, which yields false.
        return false;
    }
    
    public enum ValueCompareType
    {
        Greater,
        GreaterOrEqual,
        Less,
        LessOrEqual,
        Equal
    }
}
