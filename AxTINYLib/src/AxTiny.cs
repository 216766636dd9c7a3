/*
 * Hosts an ActiveX control through AxHost and turns its COM events into two .NET events.
 * CreateSink connects a new AxTinyEventMulticaster to the control's _DTinyEvents connection point,
 * and DetachSink disconnects it. The internal RaiseOn methods fire the public events. The tests
 * expect the sink's calls to reach them with this wrapper as sender.
 */
namespace AxTINYLib
{

    public class AxTiny : System.Windows.Forms.AxHost
    {
        
        private AxTinyEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Holds the connection made in CreateSink. DetachSink needs it to disconnect the sink.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        
        // The real control's CLSID can't be had: this GUID is the stand-in's own.
        public AxTiny() : 
                base("6c1d1a52-3f0e-4a8b-9b52-5d2f0e7a4c11")
        {
        }
        
        public event System.EventHandler TinyDisconnect;
        
        public event System.EventHandler TinyHIDDidconnect;
        
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxTinyEventMulticaster(this);
                // If GetOcx or the connection throws, the empty catch swallows it and cookie stays
                // null. The control then raises no events through this wrapper, and the later
                // Disconnect call throws and is swallowed in the same way.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.GetOcx(), this.eventMulticaster, typeof(TINYLib._DTinyEvents));
            }
            catch (System.Exception)
            {
            }
        }
        
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }
        
        internal void RaiseOnTinyDisconnect(object sender, System.EventArgs e)
        {
            // With no subscriber the event field is null, so the call does nothing. The sender is
            // passed on as given, not replaced with this.
            if (this.TinyDisconnect != null)
            {
                this.TinyDisconnect(sender, e);
            }
        }
        
        internal void RaiseOnTinyHIDDidconnect(object sender, System.EventArgs e)
        {
            if (this.TinyHIDDidconnect != null)
            {
                this.TinyHIDDidconnect(sender, e);
            }
        }
    }
}
