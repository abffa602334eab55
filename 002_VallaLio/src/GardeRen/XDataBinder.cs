using UnityEngine;

namespace GardeRen
{
    /// <summary>
    /// 数据绑定：UI对象持有一条数据，绑定时由子类把数据显示出来
    /// </summary>
    public class XDataBinder<T> : MonoBehaviour
    {
        public T Data { get; private set; }

        public void Bind(T data)
        {
            // Data is set before OnBind, so overrides may read either.
            Data = data;
            OnBind(data);
        }

        protected virtual void OnBind(T data)
        {
        }
    }
}
