using System;

namespace SafeMoveCommon.UndoRedo
{
    /// <summary>
    /// Suspends undo recording on an object for the guard's lifetime; Dispose puts back the value
    /// it had before.
    /// </summary>
    public class SuspendUndoRedoGuard : IDisposable
    {
        private readonly IUndoableObject undoableObject;
        private readonly bool wasSuspended;

        public SuspendUndoRedoGuard(IUndoableObject undoableObject)
        {
            this.undoableObject = undoableObject;
            this.wasSuspended = undoableObject.IsUndoRedoSuspended;
            undoableObject.IsUndoRedoSuspended = true;
        }

        public void Dispose()
        {
            this.undoableObject.IsUndoRedoSuspended = this.wasSuspended;
        }
    }
}
