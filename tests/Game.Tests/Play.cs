using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Starts the server stand-in on a free 127.0.0.1 port and the host's world with its own PlayerPrefs
    /// folder, and drives the game with the host's commands.
    /// </summary>
    public static class Play
    {
        public static GameServer Server { get; private set; }
        public static string PrefsFolder { get; private set; }
        public static readonly StringBuilder Log = new StringBuilder();

        /// <summary>A first start of a new device against a new server; setup may change the server's data first.</summary>
        public static void Start(string scene = null, Action<GameServer> setup = null)
        {
            Server?.Dispose();
            Server = new GameServer(Path.Combine(AppContext.BaseDirectory, "data.json"));
            setup?.Invoke(Server);
            Server.Start(GameServer.FreePort());
            Environment.SetEnvironmentVariable("SI_SERVER_URL", "http://127.0.0.1:" + Server.Port + "/vs/");
            PrefsFolder = Directory.CreateTempSubdirectory("prefs").FullName;
            Restart(scene);
        }

        /// <summary>A later start of the same device: the PlayerPrefs and the server's state stay.</summary>
        public static void Restart(string scene = null)
        {
            Log.Clear();
            Debug.Sink = line => Log.AppendLine(line);
            // The same rolls every run, so a defence roll or a card draw cannot change a test's path.
            UnityEngine.Random.InitState(7);
            PlayerPrefs.Folder = PrefsFolder;
            Application.DataFolder = PrefsFolder;
            GameHost.Start(Path.Combine(AppContext.BaseDirectory, "assets.txt"), scene);
            GameHost.Execute("wait " + GameHost.SettleSeconds);
        }

        public static void Do(params string[] commands)
        {
            foreach (string command in commands) GameHost.Execute(command);
        }

        /// <summary>A first run up to the Loading scene: English, then the guest login.</summary>
        public static void LogInAsGuest()
        {
            Do("send UILanguage OnClickLang BtnEN", "wait 0.5", "send UILogin OnClickGuest BtnGuest", "wait 0.5",
               "send UINoticeWindow OnClickYes BtnYes", "wait 1");
        }

        /// <summary>From a new start to the StartMenu scene, the data synced.</summary>
        public static void EnterGame()
        {
            LogInAsGuest();
            Do("wait 2", "send LoadingManager OnClickStart", "wait 1");
        }

        /// <summary>Runs game time, half a second at a time, until done holds or the seconds are up.</summary>
        public static void WaitFor(Func<bool> done, float seconds)
        {
            for (float t = 0; t < seconds && !done(); t += 0.5f) Do("wait 0.5");
            Xunit.Assert.True(done());
        }

        public static GameObject Find(string name) { return GameHost.FindObject(name, null); }

        /// <summary>Clicks the live component of type T that matches, as NGUI delivers OnClick to it.</summary>
        public static void Click<T>(System.Func<T, bool> which) where T : Component
        {
            T target = Object.FindObjectsOfType(typeof(T)).Cast<T>().First(which);
            target.gameObject.SendMessage("OnClick");
            Do("wait 0.1");
        }

        public static int Count<T>() { return Object.FindObjectsOfType(typeof(T)).Length; }

        public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }

        public static string Text(string name) { return Get<UILabel>(name).text; }
    }
}
