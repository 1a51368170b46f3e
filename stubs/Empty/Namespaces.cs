// Stand-ins for three namespaces the game's files import but use nothing from: PathologicalGames,
// WelleVel and Characters. An empty namespace block in this assembly does not make `using X;`
// resolve in the game's assembly (a namespace reaches another assembly only through a type in it),
// so each holds one internal placeholder class.
namespace PathologicalGames
{
    internal static class Placeholder { }
}

namespace WelleVel
{
    internal static class Placeholder { }
}

namespace Characters
{
    internal static class Placeholder { }
}
