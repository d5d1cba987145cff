/*
 * Chooses the IPlayGamesClient for the current runtime and logs the choice: a DummyClient in the
 * editor, otherwise a NativeClient built from the config and a new AndroidClient.
 */
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native;
using GooglePlayGames.OurUtils;
using UnityEngine;
using Logger = GooglePlayGames.OurUtils.Logger;

namespace GooglePlayGames
{
  internal class PlayGamesClientFactory
  {
    internal static IPlayGamesClient GetPlatformPlayGamesClient(PlayGamesClientConfiguration config)
    {
      if (Application.isEditor)
        Logger.d(Module1.ps<string>(1335680367U));
      else
        Logger.d(Module1.ps<string>(4051966122U));
      return Application.isEditor ? (IPlayGamesClient) new DummyClient() : (IPlayGamesClient) new NativeClient(config, new AndroidClient());
    }
  }
}
