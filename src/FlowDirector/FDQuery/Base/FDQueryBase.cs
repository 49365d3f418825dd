namespace FlowDirector.FDQuery.Base
{
    /// <summary>
    /// A query over the FlowDirectorUnityDB tables. A query holds its own arguments and, once run,
    /// its results; FD_DBQueries.Run runs it.
    /// </summary>
    public abstract class FDQueryBase
    {
        /// <summary>
        /// Reads the tables and fills the results; false when the query could not run.
        /// </summary>
        public abstract bool Execute(FlowDirectorUnityDB db);
    }
}
