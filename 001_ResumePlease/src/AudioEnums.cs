/// <summary>
/// 背景音乐
/// </summary>
public enum BGMTagEnum
{
    /// <summary>
    /// None is first, so it is the value 0 that unset fields start with.
    /// </summary>
    None,
    MainMenu,
    Interview,
    Settlement,
}

/// <summary>
/// 音效
/// </summary>
public enum AudioTagEnum
{
    None,
    Tip1,
    Tip2,
    Tip3,
    Tip6,
    Interaction3,
    Interaction4,
    SecondaryShow,
    SecondaryHide,
    Settle_SingleHead,
    Settle_SingleNumber,
    Settle_NumberEnd,
    Settle_SalaryEnd,
    Settle_SelectedField,
}

/// <summary>
/// 天气环境音
/// </summary>
public enum WeatherSFXEnum
{
    None,
    afterworkSFX,
}
