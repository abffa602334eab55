/*
 * Empty abstract base for requirement config types; it adds no members.
 */
using UnityEngine;
using GardeRen;

namespace ResumePlease.Interview.Level.Requirements
{
    public abstract class BaseRequirementConfig
    {
    }
}
