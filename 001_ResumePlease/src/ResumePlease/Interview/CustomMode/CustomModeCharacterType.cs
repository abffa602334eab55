namespace ResumePlease.Interview.CustomMode
{
    /// <summary>
    /// 自定义模式可选的面试者类型：应届生（实习类）和社会人士（成人类）
    /// </summary>
    public enum CustomModeCharacterType
    {
        Graduate,
        Social,
    }
}
