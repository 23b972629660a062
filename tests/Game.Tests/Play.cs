using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>Starts the host's world with its own PlayerPrefs folder and drives it with the host's commands.</summary>
    public static class Play
    {
        public static string PrefsFolder { get; private set; }

        /// <summary>A first start of a new device: empty PlayerPrefs.</summary>
        public static void Start(string scene = null)
        {
            PrefsFolder = Directory.CreateTempSubdirectory("prefs").FullName;
            Restart(scene);
        }

        /// <summary>A later start of the same device: the PlayerPrefs stay.</summary>
        public static void Restart(string scene = null)
        {
            PlayerPrefs.Folder = PrefsFolder;
            Application.DataFolder = PrefsFolder;
            GameHost.Start(Path.Combine(AppContext.BaseDirectory, "assets.txt"), scene);
            GameHost.Execute("wait " + GameHost.SettleSeconds);
        }

        public static void Do(params string[] commands)
        {
            foreach (string command in commands) GameHost.Execute(command);
        }

        public static GameObject Find(string name) { return GameHost.FindObject(name, null); }
    }
}
