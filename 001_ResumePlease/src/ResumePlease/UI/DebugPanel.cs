using GardeRen.UI;

namespace ResumePlease.UI
{
    public class DebugPanel : GameUIPanelBhv
    {

    }
}
