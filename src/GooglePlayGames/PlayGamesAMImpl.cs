/*
 * Declares only ReportProgress, a delegate that takes an ID, a progress value and a bool callback.
 */
namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.Android;
    using Com.Google.Android.Gms.Common.Api;
    using Com.Google.Android.Gms.Games.Stats;

    internal delegate void ReportProgress(string id, double progress,
        System.Action<bool> callback);

}
