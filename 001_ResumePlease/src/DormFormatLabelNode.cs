/*
 * Dialog label node whose text takes positional parameters that are filled when the text is
 * requested. The designer lists FormatType entries, and each entry becomes the string at the same
 * index in the config's objParams. Values come from the dorm context, the current day's settlement
 * model or the save statistics. The base config supplies the rest of the text setup.
 */
using System.Collections.Generic;
using ResumePlease;
using ResumePlease.DormSystem;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen.Localization;
using BrabeLio.DialogSystem;
using XNode;

[CreateNodeMenu("Core/填值对话节点")]
[NodeWidthAttribute(250)]
public class DormFormatLabelNode : DialogSystemLabelNode
{
    public enum FormatType
    {
        PlayerBI,//玩家BI
        Weather,//天气
        AddBI, //一天结束后玩家BI增加的值
        FaultAddBI, //新增错误BI
        InterviewTotalCount, //当天面试总数
        InterviewFaultCount, //当天面试错误数
        TotalInterviewCount, //玩家总面试数
        TotalPerformanceScore, //考核总绩效
    }

    /// <summary>
    /// Order matters: entry i fills parameter i, and the same type may appear more than once; an
    /// empty list gives an empty parameter array.
    /// </summary>
    public List<FormatType> formatTypes = new List<FormatType>();

    private void Reset()
    {
        name = "填值对话节点";
    }

    protected override DialogTextConfig GetDialogTextConfig()
    {
        var config = base.GetDialogTextConfig();
        // The array is sized to the list so every index exists; a type that falls into the default
        // case leaves its slot null after the error log.
        config.objParams = new string[formatTypes.Count];
        for (int i = 0; i < formatTypes.Count; i++)
        {
            switch (formatTypes[i])
            {
                case FormatType.PlayerBI:
                    // BI values use two decimals, so 3.5 becomes "3.50".
                    config.objParams[i] = SingletonEntity<DormContext>.Instance.BI.ToString("F2");
                    break;
                case FormatType.Weather:
                    // Weather becomes a localized string from the Dialog table, keyed by the
                    // prefix plus the enum name of the current weather.
                    config.objParams[i] =
                        GameLocalizationManager.GetTranslation("Dialog",
                            "Dialog_Dorm_Auto_" + SingletonEntity<DormContext>.Instance.currentWeather.ToString());
                    break;
                case FormatType.AddBI:
                    config.objParams[i] = SingletonEntity<DormContext>.Instance.currentDaySettlementModel.addBi.ToString("F2");
                    break;
                case FormatType.FaultAddBI:
                    config.objParams[i] = SingletonEntity<DormContext>.Instance.currentDaySettlementModel.faultAddBi.ToString("F2");
                    break;
                case FormatType.InterviewFaultCount:
                    config.objParams[i] = SingletonEntity<DormContext>.Instance.currentDaySettlementModel.faultCount.ToString();
                    break;
                case FormatType.InterviewTotalCount:
                    config.objParams[i] = SingletonEntity<DormContext>.Instance.currentDaySettlementModel.totalCount.ToString();
                    break;
                case FormatType.TotalInterviewCount:
                    config.objParams[i] = SingletonEntity<GameSaveManager>.Instance.GameData.statistics.totalInterviewCount.ToString();
                    break;
                case FormatType.TotalPerformanceScore:
                    // Shows the rating level computed from the save statistics rather than a raw
                    // score.
                    config.objParams[i] = SingletonEntity<GameSaveManager>.Instance.GameData.statistics.GetRating().ratingLevel.ToString();
                    break;
                default:
                    Log.Error($"未处理的填值类型: {formatTypes[i]}");
                    break;
            }
        }

        return config;
    }
}
