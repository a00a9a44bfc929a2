namespace ObviVo.Unity.Base.SDK.Model
{
    /// <summary>
    /// Parsed from {"localData": {...}, "remoteData": {...}}.
    /// </summary>
    public class MergeConflict
    {
        public MergeConflictData localData;
        public MergeConflictData remoteData;
    }

    /// <summary>
    /// One side of a merge conflict. No field of it is read yet.
    /// </summary>
    public class MergeConflictData
    {
    }

    /// <summary>
    /// Game state of other users. No field of it is read yet.
    /// </summary>
    public class OtherUsersGameStateData
    {
    }
}
