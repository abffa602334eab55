/*
 * Declares an empty class with no fields or methods.
 */
using GardeRen.Core;
using GardeRen.Core.Singletons;
namespace ResumePlease
{
    public class GameFeatureEntityManager
    {
    }
}
