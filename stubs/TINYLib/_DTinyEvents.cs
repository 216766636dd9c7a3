// Stand-in for the event interface of the TINY control's COM type library (its tlbimp interop
// assembly), which can't be had here. The device itself is not rebuilt.
namespace TINYLib
{
    public interface _DTinyEvents
    {
        void TinyDisconnect();

        void TinyHIDDidconnect();
    }
}
