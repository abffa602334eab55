/*
 * MonoBehaviour with no members, so attaching it adds no behaviour.
 */
using UnityEngine;

namespace ResumePlease.UI.Start
{
    public class SettingPanelUI : MonoBehaviour
    {
    }
}
