/*
 * Adds a Transform helper that destroys every child GameObject.
 */
using System;
using UnityEngine;

namespace BrabeLio.Extensions
{
    /// <summary>
    /// Destroy is deferred to the end of the frame, so the children still exist and childCount is
    /// unchanged right after the call.
    /// </summary>
    public static class TransformExtension
    {
        /// <summary>
        /// 销毁Transform下的所有子对象
        /// </summary>
        /// <param name="transform">要销毁子对象的Transform</param>
        public static void DestroyChildren(this Transform transform)
        {
            // 遍历所有子对象
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                // 使用Destroy方法销毁每个子对象
                UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
}
