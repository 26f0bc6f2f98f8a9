namespace Galdetec.App.Core.Synchronization
{
    /// <summary>
    /// State of a local row in synchronization. The store counts every state other than Unchanged
    /// and 20 as a pending change, and after a sync resets the states below 10 to Unchanged, so
    /// the failed states (10 and up) stay until the row is sent again.
    /// The upload conflicts are states of their own; the other names are the ones callers use for
    /// the first five states.
    /// </summary>
    public enum SynchronizationState
    {
        Unchanged = 0,
        Added = 1,
        Updated = 2,
        AddFailed = 10,
        UpdateFailed = 11,
        ConflictUploadPending = 12,
        ConflictUploadPreProcessed = 13,

        Synchronized = Unchanged,
        Synced = Unchanged,
        Sync = Unchanged,
        None = Unchanged,
        NoChanges = Unchanged,
        AddedSynchronized = Unchanged,

        InsertPending = Added,
        PendingAdd = Added,
        Pending = Added,
        ReadOnlySynchronized = Added,
        Modified = Added,

        UpdatePending = Updated,

        DeleteUpdatePending = AddFailed,
        CreateFailed = AddFailed,
        AddError = AddFailed,
        ErrorAdding = AddFailed,
        AddedModified = AddFailed,
        PendingError = AddFailed,
        Failed = AddFailed,
        FailSyncing = AddFailed,
        MarkedForUploadFailed = AddFailed,
        Deleted = AddFailed,

        UploadError = UpdateFailed,
        ErrorUpdating = UpdateFailed,
        AddedModifiedSynchronized = UpdateFailed,
        PendingConflict = UpdateFailed,
        ReportAddOrUploadFailed = UpdateFailed,
        FailSaving = UpdateFailed,
        FailedStateActions = UpdateFailed,
        NewAndDeleted = UpdateFailed
    }
}
