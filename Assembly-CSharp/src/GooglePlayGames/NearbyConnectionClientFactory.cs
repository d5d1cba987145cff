/*
 * Supplies an INearbyConnectionClient through a callback. In the editor a dummy client is passed
 * straight back; elsewhere creation is handed to the native factory along with the same callback.
 */
using System;
using GooglePlayGames.BasicApi.Nearby;
using GooglePlayGames.Native;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.OurUtils;
using UnityEngine;
using Logger = GooglePlayGames.OurUtils.Logger;

namespace GooglePlayGames
{
  public static class NearbyConnectionClientFactory
  {
    public static void Create(Action<INearbyConnectionClient> callback)
    {
      if (Application.isEditor)
      {
        Logger.d(Module1.ps<string>(538118496U));
        callback(new DummyNearbyConnectionClient());
      }
      else
      {
        Logger.d(Module1.pr<string>(2011516150U));
        NativeNearbyConnectionClientFactory.Create(callback);
      }
    }

    /// <summary>
    /// Maps a native initialization status to the API's enum. Any value other than the three listed
    /// is logged as a warning and treated as InternalError, so callers never get an unmapped
    /// status.
    /// </summary>
    private static InitializationStatus ToStatus(NearbyConnectionsStatus.InitializationStatus status)
    {
      switch (status)
      {
        case NearbyConnectionsStatus.InitializationStatus.ERROR_VERSION_UPDATE_REQUIRED:
          return InitializationStatus.VersionUpdateRequired;
        case NearbyConnectionsStatus.InitializationStatus.ERROR_INTERNAL:
          return InitializationStatus.InternalError;
        case NearbyConnectionsStatus.InitializationStatus.VALID:
          return InitializationStatus.Success;
        default:
          Logger.w(Module1.pq<string>(2193577489U) + status);
          return InitializationStatus.InternalError;
      }
    }
  }
}
