/*
 * The state of a scene group load: isDone once every scene of the group is loaded and active.
 */
namespace Altator.SceneManager
{
    public class AsyncLoadRequest
    {
        public bool isDone { get; internal set; }
    }
}
