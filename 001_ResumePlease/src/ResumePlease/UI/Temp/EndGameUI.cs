/*
 * Wires the back-home button to reload the Game scene. In the load callback, it pushes the Start
 * panel through the UI manager.
 */
using ResumePlease;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Temp
{
    public class EndGameUI : UIBehaviour
    {
        public Button backHome;



        protected override void Awake()
        {
            backHome.onClick.AddListener(() =>
            {
                SingletonEntity<GameSceneManager>.Instance.LoadScene("Game", () =>
                {
                    SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Start);
                });
            });
        }
    }
}
