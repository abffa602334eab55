/*
 * On awake, writes Application.version into the TextMeshPro text on the same GameObject.
 */
using TMPro;
using UnityEngine;

namespace ResumePlease.UI
{
    public class VersionUIComponent : GameUIComponentBhv
    {
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            GetComponent<TextMeshProUGUI>().text = Application.version;
        }
    }
}
