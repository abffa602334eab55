using UnityEngine;

namespace VallaLio
{
    /// <summary>
    /// Base for save services: each operation reports through the events below rather than a return
    /// value, so a true return only means the request was accepted.
    /// </summary>
    public abstract class GameService_Save : IService
    {
        public enum ErrorCode
        {
            None,
            SaveError,
            LoadError,
            LoadNoData,
        };

        public delegate void GameSavedDelegate(string name);
        public delegate void GameLoadedDelegate(string name, byte[] data);
        public delegate void GameDeletedDelegate(string name);
        public delegate void ErrorDelegate(string name, ErrorCode errorCode);

        /// <summary>
        /// While true, implementations reject new save, load and delete requests.
        /// </summary>
        public abstract bool busy { get; }

        public virtual string GetBasePath()
        {
            return "";
        }

        public virtual bool Initialize()
        {
            return true;
        }

        public virtual void Destroy()
        {

        }

        public virtual void Update()
        {

        }

        public abstract bool SaveGame(string name, byte[] data, int length);
        /// <summary>
        /// Assigning replaces every handler already subscribed to gameSaved, not just adds one; the
        /// same holds for the load and delete overloads.
        /// </summary>
        public bool SaveGame(string name, byte[] data, GameSavedDelegate completeAction)
        {
            gameSaved = completeAction;
            return SaveGame(name, data, data.Length);
        }
        /// <summary>
        /// Sends the whole array; a null array throws here before the abstract overload runs.
        /// </summary>
        public bool SaveGame(string name, byte[] data)
        {
            return SaveGame(name, data, data.Length);
        }

        public abstract bool LoadReplay(string name);
        public abstract bool SaveReplay(string name, byte[] data);
        public abstract bool DeleteReplay(string name);

        public abstract bool SaveExists(string name);

        public abstract bool LoadGame(string name);
        public bool LoadGame(string name, GameLoadedDelegate completeAction)
        {
            gameLoaded = completeAction;
            return LoadGame(name);
        }


        public abstract bool DeleteGame(string name);
        public bool DeleteGame(string name, GameDeletedDelegate completeAction)
        {
            gameDeleted = completeAction;
            return DeleteGame(name);
        }

        public event GameSavedDelegate gameSaved;
        public event GameLoadedDelegate gameLoaded;
        public event GameDeletedDelegate gameDeleted;
        public event ErrorDelegate error;

        /// <summary>
        /// The On* methods are public so a subclass or poller can raise the events once background
        /// work has finished.
        /// </summary>
        public void OnGameSaved(string name)
        {
            if (gameSaved != null)
                gameSaved(name);
        }

        public void OnGameLoaded(string name, byte[] data)
        {
            if (gameLoaded != null)
                gameLoaded(name, data);
        }

        public void OnGameDeleted(string name)
        {
            if (gameDeleted != null)
                gameDeleted(name);
        }

        public void OnError(string name, ErrorCode errorCode)
        {
            if (error != null)
                error(name, errorCode);
        }
    }
}
