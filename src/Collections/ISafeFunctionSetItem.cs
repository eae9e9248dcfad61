/*
 * Gives an item the integer Id that picks its slot in a SafeFunctionSet.
 */
namespace SafeMoveCommon.Collections
{
    public interface ISafeFunctionSetItem
    {
        int Id { get; }
    }
}
