namespace ResumePlease.Statistic
{
    /// <summary>
    /// 统计项，名称即平台统计名和存档键；第N天的两项是 N*10 和 N*10+1
    /// </summary>
    public enum GameStatisticType
    {
        /// <summary>
        /// Day N uses N*10 for Count and N*10+1 for Player, so day 4 is 40 and 41.
        /// HighestScoreInDayN is 100+N. Member names are also save keys, so renaming one changes
        /// its key.
        /// </summary>
        StartGame = 1,
        Day1Count = 10,
        Day1Player = 11,
        Day2Count = 20,
        Day2Player = 21,
        Day3Count = 30,
        Day3Player = 31,
        Day4Count = 40,
        Day4Player = 41,
        Day5Count = 50,
        Day5Player = 51,
        Day6Count = 60,
        Day6Player = 61,
        HighestScoreInDay1 = 101,
        HighestScoreInDay2 = 102,
        HighestScoreInDay3 = 103,
        HighestScoreInDay4 = 104,
        HighestScoreInDay5 = 105,
        HighestScoreInDay6 = 106,
        HighestScoreInUnlimitedMode = 110,
        HighestScoreInRealMode = 111,
        CustomModeCount = 120,
        PlayScriptScoreModeCount = 121,
        PlayExpScoreModeCount = 122,
        HighestScoreInScriptScoreMode = 123,
        HighestScoreInExpScoreMode = 124,
        SumSalary = 200,
        SumRent = 201,
        SumVisa = 202,
        EndA = 300,
        EndB = 301,
        EndC = 302,
        EndD = 303,
    }
}
