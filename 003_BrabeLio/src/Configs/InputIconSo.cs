/*
 * Holds the TextMeshPro sprite asset used to draw input icons, and serves one shared instance that
 * is loaded by name from a Resources folder on first request.
 */
using TMPro;
using UnityEngine;
using GardeRen.Core.Singletons;
using BrabeLio.UI;
using Sirenix.OdinInspector;


namespace BrabeLio.Configs
{
    public enum GamepadIconStyle
    {
        Gamepad,
        PlayStation,
        NintendoSwitch
    }


    [CreateAssetMenu(fileName = "InputIcon", menuName = "GardeRen/InputIcon")]
    public class InputIconSo : SerializedScriptableObject
    {
        public TMP_SpriteAsset spriteAsset;

        private static InputIconSo _instance;

        public static InputIconSo GetIconSo()
        {
            // If no asset named InputIcon is found, the method returns null and tries the load
            // again on the next call.
            if (_instance == null)
            {
                _instance = Resources.Load<InputIconSo>("InputIcon");
            }

            return _instance;
        }
    }
}
