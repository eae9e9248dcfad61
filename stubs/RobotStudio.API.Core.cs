// Stand-in for the host SDK's RobotStudio.API.Core, written from this library's calls.
using System;
using System.Collections.Generic;

namespace RobotStudio.API.Core
{
    /// <summary>
    /// Change that the host's undo and redo roll back and forth.
    /// </summary>
    public interface IUndoChange
    {
        void Undo();
        void Redo();
        void OnCloseDeltaState();
        void OnReopenDeltaState();
    }

    /// <summary>
    /// The host's undo history: recorded changes can be undone, and undone ones redone.
    /// </summary>
    public static class UndoManager
    {
        private static readonly Stack<IUndoChange> undoSteps = new Stack<IUndoChange>();
        private static readonly Stack<IUndoChange> redoSteps = new Stack<IUndoChange>();

        public static bool IsSuspended { get; set; }

        /// <summary>
        /// Number of the current step in the history.
        /// </summary>
        public static int DeltaStateNum => undoSteps.Count;

        /// <summary>
        /// Records a change; the undone steps can no longer be redone and are disposed.
        /// </summary>
        public static void AddChange(IUndoChange change)
        {
            while (redoSteps.Count > 0)
            {
                (redoSteps.Pop() as IDisposable)?.Dispose();
            }
            undoSteps.Push(change);
        }

        public static void Undo()
        {
            if (undoSteps.Count > 0)
            {
                var change = undoSteps.Pop();
                change.Undo();
                redoSteps.Push(change);
            }
        }

        public static void Redo()
        {
            if (redoSteps.Count > 0)
            {
                var change = redoSteps.Pop();
                change.Redo();
                undoSteps.Push(change);
            }
        }
    }
}
