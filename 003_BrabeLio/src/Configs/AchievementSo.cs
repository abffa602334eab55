/*
 * Wraps an AchievementConfig in a creatable asset and exposes it through the Config override, so
 * the base class reads the achievement settings.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using GardeRen.Achievement;
using GardeRen.ConfigSo;
using GardeRen.Core.Singletons;
using GardeRen.SaveSystem;

namespace BrabeLio.Configs {
    [CreateAssetMenu(fileName = "Achievement", menuName = "GardeRen/Achievement")]
    public class AchievementSo : GameScriptableObject
    {
        public override GardeRen.ConfigSo.BaseConfigSo Config => config;

        public AchievementConfig config = new();
    }
}
