namespace Ixbeza.IEC61131.NetworkModel 
{
    public interface IDeviceIoBlock {
        ulong Id { get; } // ID of block
    }
}
