namespace TinyExample
{
    using System;
    using AxTINYLib;

    public static class Program
    {
        public static void Main()
        {
            AxTiny tiny = new AxTiny();
            tiny.TinyDisconnect += delegate(object sender, EventArgs e)
            {
                Console.WriteLine("TinyDisconnect, sender is the AxTiny: " + (sender == tiny));
            };
            tiny.TinyHIDDidconnect += delegate(object sender, EventArgs e)
            {
                Console.WriteLine("TinyHIDDidconnect, sender is the AxTiny: " + (sender == tiny));
            };
            // Mono's AxHost has no ActiveX, so this program plays the control's part and calls the sink.
            TINYLib._DTinyEvents control = new AxTinyEventMulticaster(tiny);
            control.TinyDisconnect();
            control.TinyHIDDidconnect();
        }
    }
}
