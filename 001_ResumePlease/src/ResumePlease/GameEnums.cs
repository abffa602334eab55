namespace ResumePlease
{
    /// <summary>
    /// 游戏难度模式
    /// </summary>
    public enum GameModeEnum
    {
        Easy,
        Normal,
        Piecework,
    }

    /// <summary>
    /// 存档类别
    /// </summary>
    public enum SoltType
    {
        Normal,
        KeyNode,
        BeforOTDeath,
    }

    /// <summary>
    /// 存档时所处的时机
    /// </summary>
    public enum SaveTimingState
    {
        /// <summary>
        /// EnterGame resumes in the dorm only for Dorm. Every other value replays the current day's
        /// interview.
        /// </summary>
        Interview,
        Dorm,
    }

    /// <summary>
    /// 游戏结局，由GameConfig.endSceneConfigs配置到场景
    /// </summary>
    public enum GameEndingEnum
    {
        None,
        JobHop,
        NoJob,
        Regular,
    }

    /// <summary>
    /// 下班后的去处
    /// </summary>
    public enum AfterworkScene
    {
        Dorm,
        Hotel,
    }

    /// <summary>
    /// UI面板
    /// </summary>
    public enum UIPanelEnum
    {
        /// <summary>
        /// GameResourceManager loads each prefab from "UI/" plus the member name, so renaming a
        /// member breaks its prefab lookup.
        /// </summary>
        Start,
        Loading,
        Load,
        Debug,
        CGPanel,
        Interview,
        Afterwork,
        Dorm,
        DormScreen,
        DormWindows,
        A02SavePanel,
        CustomSettlementPanel,
    }

    /// <summary>
    /// 按天记录的条目
    /// </summary>
    public interface IRecord
    {
        string configID { get; set; }

        int recordDay { get; set; }
    }
}
