/*
 * Shows the end-of-day settlement. ShowSettlement receives a SettlementModel and writes the share
 * of accurate answers as a whole-number percentage. It then picks a rating sprite from the
 * configured rating table, using the same percentage. Entering the panel switches the background
 * music to the settlement track, and leaving it switches the music off. The next-day button
 * returns the game to its start state.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core;
using GardeRen.UI;
using static ResumePlease.Interview.InterviewManager;

namespace ResumePlease.UI.Settlement
{
    public class CustomSettlementPanel : GameUIPanelBhv
    {
        public override UIPanelEnum PanelType => UIPanelEnum.CustomSettlementPanel;

        [SerializeField] private Image ratingImage;//评级图片
        [SerializeField] private TextMeshProUGUI totalPerformanceText;//总体表现百分比文本
        [SerializeField] private Button nextDay;//进入下一天按钮

        /// <summary>
        /// Holds the model passed to the last ShowSettlement call.
        /// </summary>
        public SettlementModel settlement;

        public override void OnStart()
        {
            base.OnStart();
            nextDay.onClick.AddListener(NextDay);
        }

        /// <summary>
        /// 下一天
        /// </summary>
        void NextDay()
        {
            GameManager.Instance.ToStart();
        }

        public override void OnEnter(params object[] list)
        {
            GameAudioManager.Instance.SwitchBgm(BGMTagEnum.Settlement, true);
            base.OnEnter(list);
        }

        public override void OnExit()
        {
            GameAudioManager.Instance.SwitchBgm(BGMTagEnum.None, true);
            base.OnExit();
        }

        /// <summary>
        /// 展示结算信息
        /// </summary>
        /// <param name="settlement"></param>
        public void ShowSettlement(SettlementModel settlement)
        {
            this.settlement = settlement;

            // 先计算总成功率
            if (settlement.totalCount == 0)
            {
                // With no attempts, the text reads 0% and the division below is skipped.
                totalPerformanceText.text = "0%";
            }
            else
            {
                // 总成功率 = 正确次数 / 总次数 * 100%
                float totalSuccessRate = (float)settlement.accurateCount / settlement.totalCount * 100f;
                // For example, 7 accurate out of 9 gives 77.78, which F0 rounds to "78%".
                totalPerformanceText.text = $"{totalSuccessRate:F0}%";
            }

            SetRating(settlement);//设置评级
        }

        private void SetRating(SettlementModel settlement)
        {
            // 计算准确率
            // 获取配置好的评级配置表
            var ratingConfigs = GameManager.Setting.settlementRatingModel;

            // This is the same 0–100 percentage as the text, and it is compared against each
            // config's threshold.
            float accuracy = ((float)settlement.accurateCount / settlement.totalCount) * 100;

            // 根据准确率匹配评级
            for (int i = 0; i < ratingConfigs.Count; i++)
            {
                if (accuracy >= ratingConfigs[i].ratingRatingThresholds)
                {
                    ratingImage.sprite = ratingConfigs[i].ratingRatingImages;
                    return;
                }
            }
            // 如果都没匹配到，使用最后一个配置
            ratingImage.sprite = ratingConfigs.Last().ratingRatingImages;
        }
    }
}
