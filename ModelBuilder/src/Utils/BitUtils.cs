namespace ModelBuilder.Utils
{
    /// <summary>
    /// Utility functions on bits such as integers, array converters, etc.
    /// </summary>
    public class BitUtils
    {
    }
}
