// Stand-in for Google Play Games for Unity (GooglePlayGames.BasicApi.SavedGame): saved games kept as files
// in the folder "PlayGamesSavedGames" under persistentDataPath, one file per saved game. Open creates a
// missing one; with a single device there is never a conflict to resolve. Answers come on a later frame and
// need a signed-in player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData,
        ISavedGameMetadata unmerged, byte[] unmergedData);

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public enum SavedGameRequestStatus
    {
        Success = 1,
        AuthenticationError = -3,
        BadInputError = -4
    }

    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        DateTime LastModifiedTimestamp { get; }
    }

    public struct SavedGameMetadataUpdate { }

    public interface ISavedGameClient
    {
        void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict,
            ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void Delete(ISavedGameMetadata metadata);
    }

    class SavedGameMetadata : ISavedGameMetadata
    {
        public string Filename { get; }
        public DateTime LastModifiedTimestamp { get; }
        public readonly bool IsOpen;

        public SavedGameMetadata(string filename, bool open)
        {
            Filename = filename;
            LastModifiedTimestamp = File.GetLastWriteTime(PlayGamesStandIn.SavedGamePath(filename));
            IsOpen = open;
        }
    }

    class SavedGameClient : ISavedGameClient
    {
        static readonly Regex ValidName = new Regex(@"^[a-zA-Z0-9\-._~]{1,100}$");

        readonly Func<bool> signedIn;

        public SavedGameClient(Func<bool> signedIn)
        {
            this.signedIn = signedIn;
        }

        static void Answer<T>(Action<SavedGameRequestStatus, T> callback, SavedGameRequestStatus status, T value)
        {
            PlayGamesHelperObject.RunOnGameThread(() => callback(status, value));
        }

        public void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback)
        {
            if (!signedIn())
            {
                Answer(callback, SavedGameRequestStatus.AuthenticationError, new List<ISavedGameMetadata>());
                return;
            }
            string folder = PlayGamesStandIn.SavedGamesFolder;
            var all = Directory.Exists(folder)
                ? Directory.GetFiles(folder).Select(f => (ISavedGameMetadata)new SavedGameMetadata(Path.GetFileName(f), false)).ToList()
                : new List<ISavedGameMetadata>();
            Answer(callback, SavedGameRequestStatus.Success, all);
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Open(filename, callback);
        }

        public void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict,
            ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            Open(filename, completedCallback);
        }

        void Open(string filename, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!signedIn())
            {
                Answer(callback, SavedGameRequestStatus.AuthenticationError, null);
            }
            else if (filename == null || !ValidName.IsMatch(filename))
            {
                Answer(callback, SavedGameRequestStatus.BadInputError, null);
            }
            else
            {
                string path = PlayGamesStandIn.SavedGamePath(filename);
                if (!File.Exists(path))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllBytes(path, new byte[0]);
                }
                Answer(callback, SavedGameRequestStatus.Success, (ISavedGameMetadata)new SavedGameMetadata(filename, true));
            }
        }

        SavedGameRequestStatus Check(ISavedGameMetadata metadata)
        {
            return !signedIn() ? SavedGameRequestStatus.AuthenticationError
                : metadata is SavedGameMetadata m && m.IsOpen && File.Exists(PlayGamesStandIn.SavedGamePath(m.Filename))
                    ? SavedGameRequestStatus.Success : SavedGameRequestStatus.BadInputError;
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameRequestStatus status = Check(metadata);
            Answer(completedCallback, status,
                status == SavedGameRequestStatus.Success ? File.ReadAllBytes(PlayGamesStandIn.SavedGamePath(metadata.Filename)) : null);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameRequestStatus status = Check(metadata);
            if (status == SavedGameRequestStatus.Success)
            {
                File.WriteAllBytes(PlayGamesStandIn.SavedGamePath(metadata.Filename), updatedBinaryData ?? new byte[0]);
                metadata = new SavedGameMetadata(metadata.Filename, false);
            }
            Answer(callback, status, metadata);
        }

        public void Delete(ISavedGameMetadata metadata)
        {
            if (signedIn() && metadata != null)
            {
                File.Delete(PlayGamesStandIn.SavedGamePath(metadata.Filename));
            }
        }
    }
}
