using System.Collections.Generic;

namespace GardeRen.Utils.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// 随机取一项（使用Unity的随机数，受随机种子控制）
        /// </summary>
        public static T GetRandomItem<T>(this IList<T> list)
        {
            // An empty list throws, because Range(0, 0) returns 0 and index 0 is out of range.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}
