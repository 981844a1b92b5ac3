/*
 * A MonoBehaviour whose OnGUI handler draws nothing.
 */
using UnityEngine;

using Mono.Data.Sqlite;

public class SQLiteDemo : MonoBehaviour
{
    string strcontont;

    public void OnGUI()
    {
    }
}
