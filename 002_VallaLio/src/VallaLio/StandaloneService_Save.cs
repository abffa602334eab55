using System;
using UnityEngine;
using System.Threading;
using System.IO;

namespace VallaLio
{
    /// <summary>
    /// Runs one file operation at a time on a worker thread; Update must be polled each frame to
    /// notice completion and raise the result on the calling thread.
    /// </summary>
    public abstract class StandaloneService_Save : GameService_Save
    {
        private const string SaveFolderName = "Save";
        private const string ReplayFolderName = "ReplayFiles";

        private enum State
        {
            None,
            Save,
            Load,
            Delete,
        }

        public override bool busy
        {
            get
            {
                // The thread reference stays set until Update sees it stopped, so busy covers the
                // gap between finishing and reporting.
                return _thread != null;
            }
        }

        public override string GetBasePath()
        {
            return _basePath;
        }

        public override bool Initialize()
        {
            _thread = null;
            return true;
        }

        public override void Destroy()
        {
            if (_thread != null)
            {
                // Waits at most two seconds; a write still running after that is abandoned and no
                // event is raised for it.
                _thread.Join(2000);
                _thread = null;
            }
            _currentState = State.None;
        }

        public override void Update()
        {
            if (_thread == null)
                return;

            if (_thread.ThreadState == ThreadState.Stopped)
            {
                // Cleared before raising events so a handler can start the next operation straight
                // away.
                _thread = null;


                // Error wins over state; a failed load reports only OnError, never OnGameLoaded
                // with null data.
                if (_errorCode != ErrorCode.None)
                {
                    OnError(_name, _errorCode);
                }
                else
                {
                    switch (_currentState)
                    {
                        case State.Save:
                            OnGameSaved(_name);
                            break;

                        case State.Load:
                            OnGameLoaded(_name, _loadedData);
                            break;

                        case State.Delete:
                            OnGameDeleted(_name);
                            break;
                    }
                }
            }
        }

        public override bool LoadReplay(string name)
        {
            if (busy)
                return false;

            _currentState = State.Load;
            _name = name;
            _loadedData = null;
            _thread = new Thread(LoadReplayThreadFunc);
            _thread.Start();

            return true;
        }

        /// <summary>
        /// Runs synchronously on the caller's thread and ignores busy; success is reported through
        /// gameSaved, the same event as normal saves.
        /// </summary>
        public override bool SaveReplay(string name, byte[] data)
        {
            // 确保为文件夹
            EnsureFolderCreated(_replayPath);
            string savePath = _replayPath + "/" + name;
            try
            {
                File.WriteAllBytes(savePath, data);
                OnGameSaved(name);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override bool DeleteReplay(string name)
        {
            string deletePath = _replayPath + "/" + name;
            // A missing file returns false without raising an error event.
            if (!File.Exists(deletePath))
            {
                return false;
            }
            try
            {
                File.Delete(deletePath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override bool SaveGame(string name, byte[] data, int length)
        {
            if (busy)
                return false;

            _currentState = State.Save;
            _name = name;
            _loadedData = null;

            // Copies only the first length bytes so the caller may reuse its buffer while the
            // thread writes; length larger than data throws here.
            byte[] cloneData = new byte[length];
            Array.Copy(data, cloneData, length);

            _thread = new Thread(SaveThreadFunc);
            _thread.Start(cloneData);

            return true;
        }

        public override bool LoadGame(string name)
        {
            if (busy)
                return false;

            _currentState = State.Load;
            _name = name;
            _loadedData = null;

            _thread = new Thread(LoadThreadFunc);
            _thread.Start();

            return true;
        }

        public override bool DeleteGame(string name)
        {
            if (busy)
                return false;

            _currentState = State.Delete;
            _name = name;
            _loadedData = null;

            _thread = new Thread(DeleteThreadFunc);
            _thread.Start();

            return true;
        }

        public override bool SaveExists(string name)
        {
            // Checks only the save folder, never the replay folder.
            return File.Exists(Path.Combine(_basePath, name));
        }

        void SaveThreadFunc(object param)
        {
            EnsureFolderCreated(_basePath);
            string savePath = _basePath + "/" + _name;
            byte[] data = param as byte[];

            // Reset on the worker thread; Update reads it only after the thread has stopped.
            _errorCode = ErrorCode.None;
            try
            {
                File.WriteAllBytes(savePath, data);
            }
            catch (Exception)
            {
                _errorCode = ErrorCode.SaveError;
            }
        }

        void LoadThreadFunc()
        {
            EnsureFolderCreated(_basePath);

            string filePath = Path.Combine(_basePath, _name);
            if (!File.Exists(filePath))
            {
                // A missing file is reported as LoadNoData, distinct from a read failure.
                _errorCode = ErrorCode.LoadNoData;
                return;
            }

            _errorCode = ErrorCode.None;
            try
            {
                _loadedData = File.ReadAllBytes(filePath);
            }
            catch (Exception e)
            {
                _errorCode = ErrorCode.LoadError;
                Debug.LogError(e);
            }
        }

        void LoadReplayThreadFunc()
        {
            // 确保为文件夹
            EnsureFolderCreated(_replayPath);

            string filePath = Path.Combine(_replayPath, _name);
            if (!File.Exists(filePath))
            {
                _errorCode = ErrorCode.LoadNoData;
                return;
            }

            _errorCode = ErrorCode.None;
            try
            {
                _loadedData = File.ReadAllBytes(filePath);
            }
            catch (Exception)
            {
                _errorCode = ErrorCode.LoadError;
            }
        }

        void DeleteThreadFunc()
        {
            EnsureFolderCreated(_basePath);

            string filePath = Path.Combine(_basePath, _name);
            // A delete that throws is reported as SaveError, so gameDeleted fires only when File.Delete
            // succeeded (a missing file counts as deleted).
            _errorCode = ErrorCode.None;
            try
            {
                File.Delete(filePath);
            }
            catch (Exception)
            {
                _errorCode = ErrorCode.SaveError;
            }
        }

        void EnsureFolderCreated(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Static, so every instance shares one folder, fixed at first use of the class.
        /// </summary>
        private static string _basePath = Path.Combine(ApplicationManager.persistentDataPath, SaveFolderName);
        private static string _replayPath = _basePath + "/" + ReplayFolderName;

        private Thread _thread;

        private State _currentState = State.None;
        private string _name;
        private byte[] _loadedData;
        private ErrorCode _errorCode;
    }
}
