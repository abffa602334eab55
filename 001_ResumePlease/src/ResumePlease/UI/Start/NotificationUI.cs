/*
 * A menu that adds nothing beyond MenuUI's focus and panel registration.
 */
using UnityEngine;

namespace ResumePlease.UI.Start
{
    public class NotificationUI : MenuUI
    {
    
    }
}
