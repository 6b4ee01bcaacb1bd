/*
 * Lists the internal Condition values, from InArray at zero to Value at 4.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
