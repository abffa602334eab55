namespace ResumePlease.Statistic
{
    using System;
    using System.Collections.Generic;
    using UI;

    /// <summary>
    /// Represents a collection of statistical data for a player, including key-value statistics and ending information.
    /// </summary>
    [Serializable]
    public class PlayerStatisticData
    {
        /// <summary>
        /// A dictionary to store player statistical data where the key is a string, representing the name
        /// or identifier of the statistic, and the value is an integer representing its numeric value.
        /// </summary>
        public Dictionary<string, int> statisticData = new Dictionary<string, int>();

        /// <summary>
        /// A dictionary to store player ending data where the key is the ending type and the value is
        /// how many times that ending was reached.
        /// </summary>
        public Dictionary<GameEndingEnum, int> endingData = new Dictionary<GameEndingEnum, int>();

        /// <summary>
        /// Stores the maximum score achieved by the player for each specific custom game mode.
        /// The key is the custom mode type.
        /// The value is the highest score achieved in that mode.
        /// </summary>
        public Dictionary<CustomModeType, int> customModeMaxScore = new Dictionary<CustomModeType, int>();
    }
}
