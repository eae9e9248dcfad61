/*
 * Lets an editor ask whether an object may be pasted onto a target, copied or deleted, perform
 * those actions, and read text explaining a refusal, including one for cut.
 */
namespace SafeMoveCommon.GUI
{
    public interface IEditAction
    {
        string CanNotPasteReason { get; }
        string CanNotCutReason { get; }
        string CanNotCopyReason { get; }
        string CanNotDeleteReason { get; }

        bool CanPaste(object objectToPaste, object pasteTarget);
        void Paste(object objectToPaste, object pasteTarget);
        bool CanCopy(object objectToCopy);
        object Copy(object objectToCopy);

        bool CanDelete(object objectToDelete);
        void Delete(object objectToDelete);
    }
}
