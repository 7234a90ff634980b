/*
 * Static session state; being logged in depends only on username being non-null.
 */
using UnityEngine;
using UnityEngine.Networking;

public static class DBManager {
    public static string username;
    public static int bytes;
    public static bool LoggedIn { get { return username != null;} }
    public static Color playerColor;
    /// <summary>
    /// Clears only username, so bytes and playerColor keep their old values.
    /// </summary>
    public static void LogOut() {
        username = null;
    }
}
