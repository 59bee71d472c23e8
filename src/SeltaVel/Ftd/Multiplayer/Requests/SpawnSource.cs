/*
 * Where a spawn request comes from: a planet or a transfer database variant.
 */
namespace SeltaVel.Ftd.Multiplayer.Requests
{
    public enum SpawnSource
    {
        Planet,

        TransferDatabase,

        TransferDatabaseSubObject,

        TransferDatabaseRetrofit,

        TransferDatabasePrefab,
    }
}
