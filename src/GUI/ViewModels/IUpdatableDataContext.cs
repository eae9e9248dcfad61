/*
 * Declares one parameterless Update method for a data context object.
 */
namespace SafeMoveCommon.GUI.ViewModels
{
    public interface IUpdatableDataContext
    {
        void Update();
    }
}
