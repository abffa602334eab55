/*
 * Shows its toggle only once the save data marks the game as cleared. Otherwise it hides itself
 * and forces the toggle off, so the hidden option never reads as checked.
 */
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Start
{
    public class ClearedGameShowActiveToggle : GameUIComponentBhv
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
