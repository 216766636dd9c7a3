/*
 * Receives COM callbacks through the _DTinyEvents interface and relays each one to the AxTiny
 * parent given at construction, which raises the matching .NET event with itself as sender and
 * empty EventArgs.
 */
namespace AxTINYLib
{

    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxTinyEventMulticaster : TINYLib._DTinyEvents
    {
        
        private AxTiny parent;
        
        public AxTinyEventMulticaster(AxTiny parent)
        {
            this.parent = parent;
        }
        
        public virtual void TinyDisconnect()
        {
            System.EventArgs e = new System.EventArgs();
            // Handlers see the parent control as the sender, not this relay object.
            this.parent.RaiseOnTinyDisconnect(this.parent, e);
        }
        
        public virtual void TinyHIDDidconnect()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnTinyHIDDidconnect(this.parent, e);
        }
    }
}
