using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EventDispatcherTests
{
    [Fact]
    public void DispatchReachesEachListenerOnceAndOnceDispatchClearsThem()
    {
        EventDispatcher dispatcher = new EventDispatcher();
        List<string> got = new List<string>();
        EventDelegate listener = ie => got.Add(((StringEventParam)ie).value);

        // With no listener for the event, dispatch reports false.
        Assert.False(dispatcher.DispatchEvent(MyEventType.ViewSwitch, new StringEventParam("none")));
        dispatcher.AddEventListener(MyEventType.ViewSwitch, listener);
        // The same listener is added twice, yet the expected list holds each value once, so a
        // duplicate add must not make it run twice.
        dispatcher.AddEventListener(MyEventType.ViewSwitch, listener);
        Assert.True(dispatcher.DispatchEvent(MyEventType.ViewSwitch, new StringEventParam("a")));
        Assert.True(dispatcher.DispatchEventOnce(MyEventType.ViewSwitch, new StringEventParam("b")));

        Assert.Equal(new[] { "a", "b" }, got);
        Assert.False(dispatcher.HasEventListener(MyEventType.ViewSwitch));
    }

    [Fact]
    public void RemovingTheLastListenerForgetsTheEvent()
    {
        EventDispatcher dispatcher = new EventDispatcher();
        EventDelegate listener = ie => { };
        dispatcher.AddEventListener(MyEventType.Login, listener);
        dispatcher.RemoveEventListener(MyEventType.Login, listener);
        Assert.False(dispatcher.HasEventListener(MyEventType.Login));
        // Once the last listener is gone, dispatch finds nothing and reports false.
        Assert.False(dispatcher.DispatchEvent(MyEventType.Login));
    }
}
