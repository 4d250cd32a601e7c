/*
 * Declares an abstract base that requires every subclass to provide a settable Filename.
 */
namespace DeviceDataLibrary
{
    public abstract class Common
    {
        public abstract string Filename { get; set; }
    }
}
