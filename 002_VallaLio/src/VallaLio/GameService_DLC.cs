namespace VallaLio
{
    /// <summary>
    /// Base for DLC services; Initialize, Update and Destroy default to no-ops and success.
    /// </summary>
    public abstract class GameService_DLC : IService
    {
        public virtual bool Initialize()
        {
            return true;
        }

        public virtual void Update()
        {

        }

        public virtual void Destroy()
        {

        }

        public abstract bool IsDLCInstalled(DLCIdentifier identifier);
    }

    /// <summary>
    /// A DLC as each platform identifies it.
    /// </summary>
    public class DLCIdentifier
    {
        public uint steamIdentifier;
    }
}
