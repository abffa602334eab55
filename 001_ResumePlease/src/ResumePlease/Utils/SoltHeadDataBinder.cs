using UnityEngine;
using GardeRen;

namespace ResumePlease.Utils
{
    /// <summary>
    /// Data binder type for SoltHeadData.
    /// </summary>
    public class SoltHeadDataBinder : XDataBinder<SoltHeadData>
    {
    }
}
