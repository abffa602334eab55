using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease
{
    /// <summary>
    /// Gates Time.timeScale with isDefault. SetTimeScale applies only after ResetToDefault, and
    /// ResetToDefault acts only after a change. Because isDefault starts false, SetTimeScale does
    /// nothing until ResetToDefault has run once.
    /// </summary>
    public class GameTimeScaleManager : SingletonEntity<GameTimeScaleManager>
    {
        public bool isDefault = false;

        public void ResetToDefault()
        {
            if (isDefault)
            {
                return;
            }

            isDefault = true;
            Time.timeScale = 1;
        }

        public void SetTimeScale(float value)
        {
            if (!isDefault)
            {
                return;
            }

            isDefault = false;
            Time.timeScale = value;
        }
    }
}
