// The game keeps its state in statics (EventManager.Instance, UnityEngine.Random), so tests run one at a time.
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
