/*
 * Checks that an observer can remove itself inside its own handler while SendMessage is
 * delivering. The other observer still gets that message, and the removed one gets nothing
 * afterwards.
 */
using System.Collections.Generic;
using echo.common.structures;
using Xunit;

// Messages between systems and screens.
public class MessageTests
{
    [Fact]
    public void ObserverMayRemoveItselfWhileItsMessageIsDelivered()
    {
        const string name = "MessageTests_Close";
        var calls = new List<string>();
        // Declared as null first so the lambda can refer to itself when it unregisters.
        MsgHandler closing = null;
        closing = msg =>
        {
            calls.Add("closing " + msg[0]);
            Singleton<MsgManager>.Instance.RemoveObserver(name, closing);
        };
        MsgHandler staying = msg => calls.Add("staying " + msg[0]);
        Singleton<MsgManager>.Instance.AddObserver(name, closing);
        // The test relies on Singleton<MsgManager>.Instance and MsgManager.Instance naming the
        // same manager.
        MsgManager.Instance.AddObserver(name, staying);

        MsgManager.Instance.SendMessage(name, 1);
        MsgManager.Instance.SendMessage(name, 2);

        Assert.Equal(new[] { "closing 1", "staying 1", "staying 2" }, calls);
        // Unregisters the remaining observer so no handler is left on the shared manager for later
        // tests.
        MsgManager.Instance.RemoveObserver(name, staying);
    }
}
