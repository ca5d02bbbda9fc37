/*
 * Shows a user group's daily reservation limits (use time, number of reservations) in the grid as numbers.
 */
namespace ElteLix.Administrator.ContextViews.CostCenters
{
    using System.ComponentModel;

    internal class ReservationTypeConverter : Int32Converter
    {
    }
}
