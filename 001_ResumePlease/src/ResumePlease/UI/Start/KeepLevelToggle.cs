/*
 * Shows the keep-level toggle only after the game has been cleared. Otherwise it hides the object
 * and unchecks the toggle, so a hidden toggle never stays on.
 */
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Start
{
    public class KeepLevelToggle : GameUIComponentBhv
    {
        [SerializeField] private Toggle toggle;
        
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            if (SingletonEntity<GameSaveManager>.Instance.PlayerData.hasClearedGame)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
                toggle.isOn = false;
            }
            
        }
    }
}
