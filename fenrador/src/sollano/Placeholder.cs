/*
 * Declares an empty class with no members in the sollano namespace.
 */
namespace sollano
{
    public class Placeholder
    {
    }
}
