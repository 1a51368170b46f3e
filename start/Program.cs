/*
 * The console start of the game. It does the engine's part that Unity's player and the scene and
 * prefab files would: it sets the project settings, registers the Resources assets and one
 * builder per scene group, opens the intro group, then runs frames at 60 per second of game time
 * as the typed commands on standard input ask (see Host). With --debug it is a development build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MixyCreeps.Start
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // A development build (--debug) carries the debug aids: every event logged, the level drawn.
            Engine.SetDevelopmentBuild(System.Array.IndexOf(args, "--debug") >= 0);
            ProjectSettings.Apply();
            GameAssets.Register();
            SceneBuilders.Register();
            SceneManager.LoadScene(SceneGroup.intro.ToString());
            new Host(System.Console.In).Run();
        }
    }
}
