/*
 * Tracks whether a multiplayer game starts from loaded data or from a default state. A non-null
 * cached byte array means the game is loaded, and that array is what gets sent to players who join
 * later. An optional AI state file source is kept alongside it. GetCopyOfLoadedAiState
 * deserialises that file on request.
 */
using System;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.Logger;
using SeltaVel.StrategicAi;

namespace Ftd.Multiplayer
{
    public class IsLoadedOrDefault
    {
        public IFileSource AiStateFileToLoad { get; private set; }

        public void SetLoaded(byte[] data, IFileSource aiState)
        {
            _cachedSentLoadedMap = data;
            AiStateFileToLoad = aiState;
        }

        public void SetLoaded()
        {
            // Marks the game as loaded with a new 10-byte array as the data. AiStateFileToLoad is
            // left as it was.
            _cachedSentLoadedMap = new byte[10];
        }

        public void SetDefault()
        {
            // Clears both the data and the AI state, so IsLoaded returns false and no AI state is
            // loaded.
            _cachedSentLoadedMap = null;
            AiStateFileToLoad = null;
        }

        public bool IsLoaded()
        {
            return _cachedSentLoadedMap != null;
        }

        public byte[] GetDataToSynchToNewJoiner()
        {
            return _cachedSentLoadedMap;
        }

        public ExecutionManager GetCopyOfLoadedAiState()
        {
            if (AiStateFileToLoad != null)
            {
                try
                {
                    // Each call reads the file again, so every caller gets its own
                    // ExecutionManager. A read failure is logged and gives null, just as having no
                    // file does.
                    return AiStateFileToLoad.LoadData<ExecutionManager>(Newtonsoft.Json.PreserveReferencesHandling.None);
                }
                catch (Exception e)
                {
                    AdvLogger.LogException("Did not manage to load the AI state in order to launch the game. Using a fresh state", e, LogOptions.IncludeStackTrace);
                    return null;
                }
            }
            return null;
        }

        private byte[] _cachedSentLoadedMap = null;
    }
}
