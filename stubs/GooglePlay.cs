// Stand-in for Google Play Games for Unity (namespaces GooglePlayGames, GooglePlayGames.BasicApi.SavedGame):
// only the members the scripts (and GPManager) call. PlayGamesPlatform.Activate() makes it Social.Active;
// sign-in, scores, achievements and the opened UIs work and are recorded as on the Local platform
// (stubs/UnityEngine/Social.cs). Saved games are kept in memory for the signed-in stand-in user; the
// last committed data is in SavedGame.LastSavedData. Callbacks arrive a frame later.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GooglePlayGames.BasicApi.SavedGame;
using StandIns;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        readonly SavedGameClient savedGames = new SavedGameClient();
        public ISavedGameClient SavedGame => savedGames;

        public void ShowLeaderboardUI(string leaderboardId) => OpenedUIs.Add("Leaderboard:" + leaderboardId);

        class SavedGameClient : ISavedGameClient
        {
            readonly Dictionary<string, Metadata> saves = new Dictionary<string, Metadata>();

            /// <summary>
            /// Any filename is accepted here, whereas the plugin answers BadInputError for a
            /// filename that breaks its naming rules; there are no conflicts to resolve, so the
            /// strategy and source are ignored.
            /// </summary>
            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                NextFrame.Run(() =>
                {
                    if (!Instance.localUser.authenticated) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
                    if (!saves.TryGetValue(filename, out Metadata game))
                        saves[filename] = game = new Metadata { Filename = filename, Data = new byte[0] };
                    game.IsOpen = true;
                    callback(SavedGameRequestStatus.Success, game);
                });
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                // This stub commits metadata whether or not it is open, whereas the plugin answers
                // BadInputError when the metadata passed is not open.
                var game = metadata as Metadata;
                byte[] data = (byte[])updatedBinaryData.Clone();
                NextFrame.Run(() =>
                {
                    if (game == null) { callback(SavedGameRequestStatus.BadInputError, metadata); return; }
                    game.Data = data;
                    if (updateForMetadata.UpdatedDescription != null) game.Description = updateForMetadata.UpdatedDescription;
                    if (updateForMetadata.UpdatedPlayedTime.HasValue) game.TotalTimePlayed = updateForMetadata.UpdatedPlayedTime.Value;
                    game.LastModifiedTimestamp = DateTime.Now;
                    game.IsOpen = false;
                    Instance.LastSavedData = Encoding.UTF8.GetString(data);
                    Instance.LastSaved = game;
                    callback(SavedGameRequestStatus.Success, game);
                });
            }

            public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
                Action<SelectUIStatus, ISavedGameMetadata> callback)
            {
                Instance.OpenedUIs.Add("SavedGames");
                // The stand-in player picks the most recent save, or closes the list when there is none.
                Metadata latest = saves.Values.OrderByDescending(s => s.LastModifiedTimestamp).FirstOrDefault();
                NextFrame.Run(() =>
                {
                    if (!Instance.localUser.authenticated) callback(SelectUIStatus.AuthenticationError, null);
                    else if (latest == null) callback(SelectUIStatus.UserClosedUI, null);
                    else callback(SelectUIStatus.SavedGameSelected, latest);
                });
            }
        }

        class Metadata : ISavedGameMetadata
        {
            public bool IsOpen { get; set; }
            public string Filename { get; set; }
            public string Description { get; set; } = string.Empty;
            public TimeSpan TotalTimePlayed { get; set; }
            public DateTime LastModifiedTimestamp { get; set; }
            public byte[] Data;
        }

        /// <summary>The text of the last saved game committed, and its metadata.</summary>
        public string LastSavedData { get; private set; }
        public ISavedGameMetadata LastSaved { get; private set; }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum DataSource { ReadCacheOrNetwork }
    public enum ConflictResolutionStrategy { UseLongestPlaytime }
    public enum SavedGameRequestStatus { Success, AuthenticationError, BadInputError }
    public enum SelectUIStatus { SavedGameSelected, UserClosedUI, AuthenticationError }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
        DateTime LastModifiedTimestamp { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public struct Builder
        {
            string description;
            TimeSpan? playedTime;
            public Builder WithUpdatedDescription(string description) { this.description = description; return this; }
            public Builder WithUpdatedPlayedTime(TimeSpan playedTime) { this.playedTime = playedTime; return this; }
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate { UpdatedDescription = description, UpdatedPlayedTime = playedTime };
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
    }
}
