using System;
using UnityEngine;

namespace GardeRen.Utils
{
    /// <summary>
    /// 在Inspector里引用一个输入动作（按名称保存）
    /// </summary>
    [Serializable]
    public class XInputActionReference
    {
        /// <summary>
        /// Only the action's name is serialized, and it is set in the Inspector.
        /// </summary>
        [SerializeField] private string actionName;

        public string ActionName => actionName;
    }
}
