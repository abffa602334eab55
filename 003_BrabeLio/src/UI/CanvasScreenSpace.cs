/*
 * The two canvas modes: screen overlay or rendered through a camera.
 */
namespace BrabeLio.UI {
    public enum CanvasScreenSpace {
        ScreenSpaceOverlay,
        ScreenSpaceCamera
    }
}
