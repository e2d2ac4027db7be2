/*
 * Sends a level's score to the records server through RemoteDataGetter. The callback gets success,
 * the answer and the level number as request ID.
 */
using System;
using CORE;

public class ServerController
{
    public static ServerController Instance { get; } = new ServerController();

    public void StoreRecord(int levelNumber, int score, Action<bool, string, int> callback)
    {
        // User ID and name are percent-escaped so that spaces or & stay inside their own query
        // values.
        var url = "http://203.0.113.10/pathman/records.php"
            + "?id=" + Uri.EscapeDataString(PlayerData.UserId)
            + "&name=" + Uri.EscapeDataString(PlayerData.Name)
            + "&level=" + levelNumber
            + "&score=" + score;

        SingletonGameObject<RemoteDataGetter>.Instance.Get(url, levelNumber, callback);
    }
}
