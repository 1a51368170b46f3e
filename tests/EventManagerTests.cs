/*
 * Checks the process-wide EventManager singleton: listeners are keyed by event name and receiver
 * object, a notification reaches each receiver of that name in the order added, and removal works
 * per receiver or per whole event. Since the instance is shared, each test removes the event names
 * it added at its end.
 */
using System;
using System.Collections.Generic;
using Altator.MessageSystem;
using Xunit;

[Collection(GameState.Name)]
public class EventManagerTests
{
    private readonly EventManager events = EventManager.Instance;
    private readonly List<string> heard = new List<string>();
    private readonly object a = new object(), b = new object();

    private EventManager.OnEvent Hear(string who)
    {
        // Records the receiver's tag with the first argument, so one list shows both who heard and
        // in what order.
        return (sender, args) => heard.Add(who + ":" + args[0]);
    }

    [Fact]
    public void PostReachesEveryReceiverOfTheTypeUntilRemoved()
    {
        events.AddListener("T_POST", a, Hear("a"));
        events.AddListener("T_POST", b, Hear("b"));
        events.AddListener("T_OTHER", a, Hear("other"));

        events.PostNotification("T_POST", this, 1);
        Assert.Equal(new[] { "a:1", "b:1" }, heard);

        events.RemoveListener("T_POST", a);
        events.PostNotification("T_POST", this, 2);
        Assert.Equal(new[] { "a:1", "b:1", "b:2" }, heard);

        events.RemoveEvent("T_POST");
        events.PostNotification("T_POST", this, 3);
        // After RemoveEvent nothing more arrives, so the count stays at the three entries above.
        Assert.Equal(3, heard.Count);
        events.RemoveEvent("T_OTHER");
    }

    [Fact]
    public void SecondListenerOfTheSameReceiverThrows()
    {
        events.AddListener("T_TWICE", a, Hear("a"));
        Assert.Throws<ArgumentException>(() => events.AddListener("T_TWICE", a, Hear("a")));
        events.RemoveEvent("T_TWICE");
    }
}
