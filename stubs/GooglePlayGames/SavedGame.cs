// Stand-in for the Google Play Games saved games (the cloud save; the service is not available
// here). Each named save is a file in a folder of its own that the setting GAME_CLOUD_PATH points at
// (a folder "GameCloud" beside Application.persistentDataPath by default), so a new device (a new
// GAME_DATA_PATH) finds it. A commit from a device that opened an older version than the one stored
// is kept as the unmerged version; the next open hands both to the conflict callback.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
    }

    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);

    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate();
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict, ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.BasicApi.SavedGame;

    class CloudSavedGameClient : ISavedGameClient
    {
        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
            public bool IsOpen { get; set; }
            public long Version;
            public string DataFile;
        }

        class Resolver : IConflictResolver
        {
            public Metadata Chosen;
            public void ChooseMetadata(ISavedGameMetadata chosenMetadata) => Chosen = (Metadata)chosenMetadata;
        }

        static string Folder
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_CLOUD_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "GameCloud");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        static string SaveFile(string name) => Path.Combine(Folder, name + ".save");
        static string UnmergedFile(string name) => Path.Combine(Folder, name + ".unmerged");
        static long VersionOf(string file) => File.Exists(file) ? File.GetLastWriteTimeUtc(file).Ticks : 0;
        static byte[] Read(string file) => File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];

        /// <summary>
        /// The data source and prefetchDataOnConflict are ignored: the conflict callback always
        /// gets both byte arrays, where the real client passes null data when prefetch is off.
        /// </summary>
        public void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict, ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            PlayerLoop.Post(() =>
            {
                string save = SaveFile(filename), unmerged = UnmergedFile(filename);
                if (File.Exists(unmerged))
                {
                    var original = new Metadata { Filename = filename, DataFile = save };
                    var other = new Metadata { Filename = filename, DataFile = unmerged };
                    var resolver = new Resolver();
                    conflictCallback(resolver, original, Read(save), other, Read(unmerged));
                    if (resolver.Chosen == null) return;
                    File.WriteAllBytes(save, Read(resolver.Chosen.DataFile));
                    File.Delete(unmerged);
                }
                // The stub only ever answers Success or BadInputError; the real client can also
                // report timeout, authentication and internal errors.
                completedCallback(SavedGameRequestStatus.Success, new Metadata { Filename = filename, IsOpen = true, Version = VersionOf(save), DataFile = save });
            });
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            var meta = (Metadata)metadata;
            PlayerLoop.Post(() => completedCallback(meta.IsOpen ? SavedGameRequestStatus.Success : SavedGameRequestStatus.BadInputError, Read(meta.DataFile)));
        }

        /// <summary>
        /// The metadata update is ignored, so no description, cover image or played time is stored,
        /// unlike the real client.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            var meta = (Metadata)metadata;
            PlayerLoop.Post(() =>
            {
                if (!meta.IsOpen) { callback(SavedGameRequestStatus.BadInputError, meta); return; }
                bool stale = VersionOf(meta.DataFile) != meta.Version;
                File.WriteAllBytes(stale ? UnmergedFile(meta.Filename) : meta.DataFile, updatedBinaryData);
                meta.IsOpen = false;
                callback(SavedGameRequestStatus.Success, meta);
            });
        }
    }
}
