/*
 * Per-rating settlement data: the rating, its image, an integer threshold and an integer award.
 */
using DormSystem.DormGame.Map;
using ResumePlease.DormSystem.Config.So;
using System;
using UnityEngine;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class SettlementRatingModel
    {
        public SettlementRatingEnum rating;
        public Sprite ratingRatingImages;
        public int ratingRatingThresholds;
        public int ratingAward;
    }
}
