namespace SafeMoveCommon.UndoRedo
{
    /// <summary>
    /// Global switch for undo recording; while IsUndoSuspended is true, undoable collections record
    /// no steps.
    /// </summary>
    public static class UndoRedoHelper
    {
        public static bool IsUndoSuspended { get; set; }
    }
}
