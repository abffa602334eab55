/*
 * Panel behaviour whose OnUpdate only calls the base class.
 */
using GardeRen.UI;
using ResumePlease.Utils;
namespace ResumePlease
{
    public class GameDefaultUIPanel : GameUIPanelBhv
    {
        public override void OnUpdate()
        {
            base.OnUpdate();
        }
    }
}
