/*
 * Delegate that reports progress for an ID and takes a callback with a bool.
 */
using System;
namespace GooglePlayGames {
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
