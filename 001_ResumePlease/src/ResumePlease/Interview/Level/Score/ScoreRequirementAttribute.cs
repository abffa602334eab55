/*
 * Marks a ScoreRequirement subclass with the score item it handles; ScoreRequirementHandler.Handle
 * and the ScoreRequirement constructor both read it.
 */
using System;
using GardeRen.AttributeType;

namespace ResumePlease.Interview.Level.Score
{
    public class ScoreRequirementAttribute : Attribute
    {
        public InterviewScoreItemEnum ScoreItemEnum { get; private set; }
        public ScoreRequirementAttribute(InterviewScoreItemEnum scoreItemEnum)
        {
            ScoreItemEnum = scoreItemEnum;
        }
    }
}
