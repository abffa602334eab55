namespace VallaLio
{
    /// <summary>
    /// A platform sub-service: initialized by GameService, polled every frame and destroyed with it.
    /// </summary>
    public interface IService
    {
        bool Initialize();

        void Update();

        void Destroy();
    }
}
