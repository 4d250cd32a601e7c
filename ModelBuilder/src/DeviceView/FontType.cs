/*
 * Three font sizes, from small to large, numbered 0 through 2.
 */
namespace ModelBuilder.DeviceView
{
    public enum FontType
    {
        Small = 0,
        Medium = 1,
        Large = 2
    }
}
