namespace SafeMoveCommon.Collections
{
    /// <summary>
    /// Notified when an undo step takes it out of a collection, or records its removal.
    /// </summary>
    public interface IUndoableCollectionItemWithDependencies
    {
        void RemovedFromCollection();
    }
}
