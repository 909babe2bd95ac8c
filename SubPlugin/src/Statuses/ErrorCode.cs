/*
 * Reasons sent to the core alongside an Error booking state.
 */
namespace SubPlugin.Statuses
{
    public enum ErrorCode
    {
        Internal,
        TableBusy,
        TableNotFound,
        BookingNotFound
    }
}
