/*
 * Exposes a flag that suspends undo recording for an object, plus an OnUndoRedo hook.
 */
namespace SafeMoveCommon.UndoRedo
{
    public interface IUndoableObject
    {
        bool IsUndoRedoSuspended { get; set; }
        void OnUndoRedo();        
    }
}
