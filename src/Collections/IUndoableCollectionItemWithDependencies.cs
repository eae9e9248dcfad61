namespace SafeMoveCommon.Collections
{
    /// <summary>
    /// Notified when an undo step takes it out of, or records it in, a collection.
    /// </summary>
    public interface IUndoableCollectionItemWithDependencies
    {
        void RemovedFromCollection();
    }
}
