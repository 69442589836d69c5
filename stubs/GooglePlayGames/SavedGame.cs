// Stand-in for Google Play Games for Unity (GooglePlayGames.BasicApi.SavedGame): saved games kept as files
// in the folder "PlayGamesSavedGames" under persistentDataPath, one file per saved game. Open creates a
// missing one. A commit that another device made offline reaches the server on top of an older version and is
// kept beside it under "conflicts" (PlayGamesStandIn.CommitFromOtherDevice); the next open reports the two
// versions and goes on with the one chosen. Answers come on a later frame and need a signed-in player.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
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

    /// <summary>
    /// Empty in this stub, and CommitUpdate ignores it, whereas the plugin's update carries a new
    /// description, played time or cover image to store with the commit.
    /// </summary>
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
        public readonly bool IsUnmerged;

        public SavedGameMetadata(string filename, bool open, bool unmerged = false)
        {
            Filename = filename;
            IsOpen = open;
            IsUnmerged = unmerged;
            LastModifiedTimestamp = File.GetLastWriteTime(FilePath);
        }

        public string FilePath
        {
            get { return IsUnmerged ? PlayGamesStandIn.ConflictPath(Filename) : PlayGamesStandIn.SavedGamePath(Filename); }
        }
    }

    class ConflictResolver : IConflictResolver
    {
        readonly string filename;
        readonly Action<SavedGameRequestStatus, ISavedGameMetadata> completed;

        public ConflictResolver(string filename, Action<SavedGameRequestStatus, ISavedGameMetadata> completed)
        {
            this.filename = filename;
            this.completed = completed;
        }

        public void ChooseMetadata(ISavedGameMetadata chosenMetadata)
        {
            string conflict = PlayGamesStandIn.ConflictPath(filename);
            if (!File.Exists(conflict))
            {
                return;
            }
            if (chosenMetadata is SavedGameMetadata m && m.IsUnmerged)
            {
                File.Move(conflict, PlayGamesStandIn.SavedGamePath(filename), true);
            }
            else
            {
                File.Delete(conflict);
            }
            Engine.Later(() => completed(SavedGameRequestStatus.Success, new SavedGameMetadata(filename, true)));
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
            Engine.Later(() => callback(status, value));
        }

        /// <summary>
        /// The data source is ignored, so ReadCacheOrNetwork and ReadNetworkOnly both list the
        /// files in the folder, whereas the plugin may answer from its cache with the first.
        /// </summary>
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
            // The game records no played time, so under UseLongestPlaytime the versions tie and, as in the
            // plug-in, the original is kept.
            Open(filename, callback, (resolver, original, unmerged) => resolver.ChooseMetadata(original));
        }

        public void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict,
            ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            Open(filename, completedCallback, (resolver, original, unmerged) => conflictCallback(resolver,
                original, prefetchDataOnConflict ? File.ReadAllBytes(original.FilePath) : null,
                unmerged, prefetchDataOnConflict ? File.ReadAllBytes(unmerged.FilePath) : null));
        }

        /// <summary>
        /// The data source passed to both open methods is not forwarded here, so every open reads
        /// the same local file however it was asked for.
        /// </summary>
        void Open(string filename, Action<SavedGameRequestStatus, ISavedGameMetadata> callback,
            Action<IConflictResolver, SavedGameMetadata, SavedGameMetadata> onConflict)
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
                if (File.Exists(PlayGamesStandIn.ConflictPath(filename)))
                {
                    var original = new SavedGameMetadata(filename, false);
                    var unmerged = new SavedGameMetadata(filename, false, true);
                    Engine.Later(() => onConflict(new ConflictResolver(filename, callback), original, unmerged));
                    return;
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
