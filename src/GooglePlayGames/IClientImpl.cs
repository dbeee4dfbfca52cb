/*
 * Platform hooks for creating a per-player token client and a platform configuration, and for
 * fetching player stats through a callback that carries a status code.
 */
namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.Native;
    using GooglePlayGames.Native.PInvoke;

    internal interface IClientImpl
    {
        TokenClient CreateTokenClient(string playerId, bool reset);

        PlatformConfiguration CreatePlatformConfiguration();

        void GetPlayerStats(IntPtr apiClientPtr,
            Action<CommonStatusCodes, PlayerStats> callback);
    }
}
