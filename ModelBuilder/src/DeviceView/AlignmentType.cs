/*
 * Left and right alignment values, numbered 0 and 1, for device views.
 */
namespace ModelBuilder.DeviceView
{
    public enum AlignmentType
    {
        Left = 0,
        Right = 1
    }
}
