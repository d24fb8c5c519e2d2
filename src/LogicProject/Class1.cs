/*
 * Declares an empty public class with no fields or methods.
 */
namespace LogicProject
{
    public class Class1
    {
    }
}
