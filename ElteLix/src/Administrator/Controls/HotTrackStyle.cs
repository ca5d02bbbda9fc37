/*
 * Hot-track styles. Normal is an alias for Both, whose value is zero.
 */
namespace ElteLix.Administrator.Controls
{
    public enum HotTrackStyle { Both, LinesOnly, FillingOnly, None, Normal = Both }
}
