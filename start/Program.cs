/*
 * The console start of the game: it will set up the stand-in engine, register the game's assets
 * and scenes and run frames from typed commands. It does nothing yet.
 */
namespace MixyCreeps.Start
{
    public static class Program
    {
        public static void Main(string[] args)
        {
        }
    }
}
