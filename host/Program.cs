// The host's console entry: `Host [scene]` starts the game from scene 0 (Logo) or the named scene,
// then reads one command a line from standard input.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        // The account the sign-in stand-in logs in with: "id;name;email[;friend id;friend name...]".
        string account = Environment.GetEnvironmentVariable("SI_FACEBOOK_ACCOUNT");
        if (!string.IsNullOrEmpty(account))
        {
            string[] parts = account.Split(';');
            Facebook.LogIn(parts[0], parts[1], parts[2], parts[3..]);
        }
        // The game's data folder (a screenshot's) is the PlayerPrefs folder, as the tests set it.
        UnityEngine.Application.DataFolder = UnityEngine.PlayerPrefs.Folder;
        string assets = Path.Combine(AppContext.BaseDirectory, "assets.txt");
        GameHost.Start(assets, args.Length > 0 ? args[0] : null);
        GameHost.Execute("wait " + GameHost.SettleSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!GameHost.Execute(line)) break;
            }
            catch (ArgumentException e)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
        return 0;
    }
}
