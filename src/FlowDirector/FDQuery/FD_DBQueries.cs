using FlowDirector.FDQuery.Base;

/// <summary>
/// Runs the flow director queries against the database given in the query data.
/// </summary>
public static class FD_DBQueries
{
    /// <summary>
    /// Runs the query; on success the query data's listener gets the query, with its results
    /// filled, before this returns true.
    /// </summary>
    public static bool Run(FDQueryBase query, QueryInternalData queryData)
    {
        if (!query.Execute(queryData.db))
        {
            return false;
        }

        queryData.OnQuerySuccessfull?.Invoke(query);
        return true;
    }
}
