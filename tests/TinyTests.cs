/*
 * These tests act as the ActiveX control by calling an AxTinyEventMulticaster through
 * _DTinyEvents. They check that each AxTiny event fires once with the wrapper as sender, and that
 * calls with no handlers throw nothing.
 */
namespace Tests
{
    using System;
    using System.Collections.Generic;
    using AxTINYLib;
    using Xunit;

    public class TinyTests
    {
        [Fact]
        public void SinkRaisesEachEventOnTheWrapper()
        {
            AxTiny tiny = new AxTiny();
            List<string> seen = new List<string>();
            tiny.TinyDisconnect += delegate(object sender, EventArgs e)
            {
                seen.Add("TinyDisconnect " + (sender == tiny));
            };
            tiny.TinyHIDDidconnect += delegate(object sender, EventArgs e)
            {
                seen.Add("TinyHIDDidconnect " + (sender == tiny));
            };
            // No control is created or connected here; the sink is built by hand around the
            // wrapper.
            TINYLib._DTinyEvents control = new AxTinyEventMulticaster(tiny);
            control.TinyDisconnect();
            control.TinyHIDDidconnect();
            // The order and names in the list show that each sink method maps to its own event,
            // not to the other one.
            Assert.Equal(new[] { "TinyDisconnect True", "TinyHIDDidconnect True" }, seen);
        }

        [Fact]
        public void SinkWithNoHandlerDoesNothing()
        {
            // Passes only if both RaiseOn methods skip a null event instead of invoking it.
            TINYLib._DTinyEvents control = new AxTinyEventMulticaster(new AxTiny());
            control.TinyDisconnect();
            control.TinyHIDDidconnect();
        }
    }
}
