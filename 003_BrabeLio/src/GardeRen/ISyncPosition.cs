/*
 * Contract for objects that expose a readable and writable Vector3 position.
 */
using UnityEngine;

namespace GardeRen {
    public interface ISyncPosition {
        Vector3 Position { get; set; }
    }
}
