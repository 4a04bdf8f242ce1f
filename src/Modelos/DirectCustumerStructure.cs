/*
 * Declares the class with no fields, properties or methods.
 */
namespace Modelos
{
    public class DirectCustumerStructure
    {
    }
}
