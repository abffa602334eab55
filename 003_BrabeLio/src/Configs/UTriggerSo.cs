/*
 * Wraps a UTriggerConfig in an asset. The asset name becomes the config id at creation, and the id
 * itself is used as the save file name.
 */
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.SaveSystem;
using GardeRen.UTrigger;

namespace BrabeLio.Configs {
    [CreateAssetMenu(fileName = "UTrigger", menuName = "GardeRen/UTrigger")]
    public class UTriggerSo : GameScriptableObject
    {
        public override GardeRen.ConfigSo.BaseConfigSo Config => config;

        public override void OnCreated(string name)
        {
            config.Id = name;
        }

        public override string GetFileName(string id)
        {
            // A null id gives an empty file name instead of null.
            return id ?? "";
        }

        public UTriggerConfig config = new ();
    }
}
