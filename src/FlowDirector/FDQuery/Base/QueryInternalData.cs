using System;

namespace FlowDirector.FDQuery.Base
{
    /// <summary>
    /// What a query runs against, and who is told when it succeeds.
    /// </summary>
    public class QueryInternalData
    {
        public FlowDirectorUnityDB db;
        public Action<FDQueryBase> OnQuerySuccessfull;
    }
}
