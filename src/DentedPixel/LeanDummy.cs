/*
 * Declares an empty class with no fields, members or behavior.
 */
namespace DentedPixel
{
    public class LeanDummy
    {
    }
}
