/*
 * Waits for resources to finish loading, then pushes the Start panel and records a StartGame
 * statistic. Start and Update poll until loading completes. A static flag makes this happen once
 * for all instances, including ones created after a scene reload.
 */
using ResumePlease.Statistic;
using UnityEngine;
using GardeRen.Core;
using GardeRen.UI;

namespace ResumePlease.UI.Start
{
    /// <summary>
    /// 等待资源加载完成后，推出开始界面（只执行一次）
    /// </summary>
    public class StartInitiator : MonoBehaviour
    {
        /// <summary>
        /// Static, so it is shared by every instance and stays set once the panel has been pushed.
        /// </summary>
        private static bool _hasInitiated;

        private void Start()
        {
            if (_hasInitiated)
            {
                return;
            }
            TryInitIfNeed();
        }

        private void TryInitIfNeed()
        {
            if (_hasInitiated)
            {
                return;
            }

            if (!GameResourceManager.Instance.isLoadComplete)
            {
                return;
            }

            _hasInitiated = true;
            GameUIManager.Instance.PushPanel(UIPanelEnum.Start);
            GameStatisticManager.Instance.SetStatistic(GameStatisticType.StartGame, 1, false);
            Debug.Log("Start界面初始化完成");
        }

        private void Update()
        {
            // Keeps polling each frame until the resource manager reports loading complete.
            if (!_hasInitiated)
            {
                TryInitIfNeed();
            }
        }
    }
}
