/*
 * Declares an interface whose only member is a readable and writable IsValueChange flag.
 */
namespace EipExplicit.Model
{
    public interface MapType
    {

        bool IsValueChange { get; set; }
    }

}
