/*
 * Outcome states reported to the core for a booking.
 */
namespace SubPlugin.Statuses
{
    public enum BookingState
    {
        Accepted,
        Declined,
        Error
    }
}
