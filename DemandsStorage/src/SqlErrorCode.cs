namespace Demands.Storage
{
    /// <summary>
    /// You can find Sql Server errors in your current installation by running the 
    /// following SQL query selecting from sys.messsages. For example, 
    /// to display the native English-language version of all system error message numbers 
    /// and the accompanying text, use the following query:
    ///  SELECT *
    ///  FROM master.sys.messages
    ///  WHERE language_id = 1033;
    ///  For more information check the link <a href="https://docs.microsoft.com/en-us/sql/relational-databases/errors-events/mssqlserver-database-engine-events-and-errors"/>
    /// 
    /// </summary>
    public static class SqlErrorCode
    {
        /// <summary>
        /// Both server and client use this value. Client: the time-out period elapsed prior to obtaining a connection from the pool. 
        /// This may have occurred because all pooled connections were in use and max pool size was reached.
        /// </summary>
        public const int TimeoutExpired= -2;

        /// <summary>
        /// Transaction (Process ID %d) was deadlocked on %.*ls resources with another process and has been chosen as the deadlock victim. Rerun the transaction.
        /// </summary>
        public const int Deadlock = 1205;

        ///<summary>
        /// An error has occurred while establishing a connection to the server. When connecting to SQL Server 2005, this failure may be caused by  
        /// the fact that under the default settings SQL Server does not allow remote connections.;   
        /// Network error 0x2749 (10025)
        /// </summary>
        public const int CouldNotOpenConnection= 53;

        ///<summary>
        ///An error has occurred while establishing a connection to the server. When connecting to SQL Server 2005, this failure may be caused by  
        ///the fact that under the default settings SQL Server does not allow remote connections.; (121)
        ///</summary>
        public const int TransportFail= 121;

        /// <summary>
        /// Execution Timeout Expired.  The timeout period elapsed prior to completion of the operation or the server is not responding.
        /// </summary>
        public const int OperationCancelledByUser = 0;
    }
}
