/*
 * Reserves and reads document and registration numbers by calling PostgreSQL stored procedures on
 * the connection that the EF context wraps. Each method takes the context's connection and opens
 * it if it is not already open, leaving it open afterwards. It then builds a CALL command with
 * named input parameters plus one output parameter, runs it, and reads the output back by its
 * position in the parameter collection. Null outputs come back as null or false, except in
 * ReserveNumber, which casts the output directly.
 */
using Demands.Core.Data.Interfaces;
using Demands.Storage.DataServices;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Concurrent;
using System.Data;

namespace Demands.Storage.EF.PostgreSql.DataServices
{
    /// <summary>
    /// Uses the no-tracking context only for its underlying connection; no entity sets are queried
    /// here.
    /// </summary>
    internal sealed class PostgreSqlDocumentNumberDataService : EFDataService, IDocumentNumberDataService
    {
        public PostgreSqlDocumentNumberDataService(NoTrackingDemandsContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns the number produced by GenerateNumber for the given prefix; the direct int cast
        /// throws InvalidCastException if the procedure leaves the output as DBNull.
        /// </summary>
        public int ReserveNumber(string prefix)
        {
            var connection = Context.Database.GetDbConnection();
            // The connection belongs to the context and is not closed here, so later commands on
            // the same context reuse it open.
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }

            var cmd = connection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // The literal NULL fills the procedure's trailing argument slot; its result is read
            // back through the output parameter added below.
            cmd.CommandText = "CALL public.GenerateNumber(@prefix, NULL)";

            var pPrefix = cmd.CreateParameter();
            pPrefix.ParameterName = "prefix";
            pPrefix.Value = prefix;
            cmd.Parameters.Add(pPrefix);

            var pNumber = cmd.CreateParameter();
            pNumber.ParameterName = "numberParam";
            pNumber.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(pNumber);

            cmd.ExecuteNonQuery();
            // Index 1 is the output parameter because it was added second, after the prefix.
            return (int)cmd.Parameters[1].Value;
        }

        /// <summary>
        /// Passes skipCount to the procedure as its reserve argument; returns null when the
        /// procedure reports no number.
        /// </summary>
        public int? ReserveRegistrationNumber(string context, DateTime date, int skipCount)
        {
            var connection = Context.Database.GetDbConnection();
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }

            var cmd = connection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "CALL public.GenerateNumberByDate(@context, @reserve, @regDate, NULL)";

            var pContext = cmd.CreateParameter();
            pContext.ParameterName = "context";
            pContext.Value = context;
            cmd.Parameters.Add(pContext);

            var pReserve = cmd.CreateParameter();
            pReserve.ParameterName = "reserve";
            pReserve.Value = skipCount;
            cmd.Parameters.Add(pReserve);

            var pDate = cmd.CreateParameter();
            pDate.ParameterName = "regDate";
            pDate.Value = date;
            // DbType.Date sends only the calendar date, so the time part of the DateTime is not
            // part of the lookup.
            pDate.DbType = DbType.Date;
            cmd.Parameters.Add(pDate);

            var pNumber = cmd.CreateParameter();
            pNumber.ParameterName = "numberParam";
            pNumber.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(pNumber);

            cmd.ExecuteNonQuery();
            // Index 3 matches the add order context, reserve, regDate, numberParam.
            var result = cmd.Parameters[3].Value;
            // A DBNull output becomes a null result instead of a failed cast.
            if (result != DBNull.Value)
            {
                return (int?)result;
            }
            return null;
        }

        /// <summary>
        /// Reads the last number recorded for the context and date without reserving one; null when
        /// none is reported.
        /// </summary>
        public int? GetLastRegistrationNumber(string context, DateTime date)
        {
            var connection = Context.Database.GetDbConnection();
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }

            var cmd = connection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "CALL public.GetLastNumberByDate(@context, @regDate, NULL)";

            var pContext = cmd.CreateParameter();
            pContext.ParameterName = "context";
            pContext.Value = context;
            cmd.Parameters.Add(pContext);

            var pDate = cmd.CreateParameter();
            pDate.ParameterName = "regDate";
            pDate.Value = date;
            pDate.DbType = DbType.Date;
            cmd.Parameters.Add(pDate);

            var pNumber = cmd.CreateParameter();
            pNumber.ParameterName = "numberParam";
            pNumber.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(pNumber);

            cmd.ExecuteNonQuery();
            // Index 2 is the output parameter after context and regDate.
            var result = cmd.Parameters[2].Value;
            if (result != DBNull.Value)
            {
                return (int?)result;
            }
            return null;
        }

        /// <summary>
        /// Returns true only when the procedure's output equals the requested value; for example,
        /// newMaxValue 50 with output 50 gives true, output 48 gives false, and DBNull gives false.
        /// </summary>
        public bool TrySetNumberByContext(string context, DateTime date, int newMaxValue)
        {
            var connection = Context.Database.GetDbConnection();
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }

            var cmd = connection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "CALL public.SetNumberByContext(@context, @newMaxValue, @regDate, NULL)";

            var pContext = cmd.CreateParameter();
            pContext.ParameterName = "context";
            pContext.Value = context;
            cmd.Parameters.Add(pContext);

            // Parameters are added in a different order than the CALL text lists them; they bind
            // by name, so only the index used to read the output depends on this order.
            var pDate = cmd.CreateParameter();
            pDate.ParameterName = "regDate";
            pDate.Value = date;
            pDate.DbType = DbType.Date;
            cmd.Parameters.Add(pDate);

            var pNewValue = cmd.CreateParameter();
            pNewValue.ParameterName = "newMaxValue";
            pNewValue.Value = newMaxValue;
            cmd.Parameters.Add(pNewValue);

            var pNumber = cmd.CreateParameter();
            pNumber.ParameterName = "numberParam";
            pNumber.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(pNumber);

            cmd.ExecuteNonQuery();
            // Index 3 is numberParam given the add order context, regDate, newMaxValue,
            // numberParam.
            var result = cmd.Parameters[3].Value;
            if (result != DBNull.Value)
            {
                var intResult = (int?)result;
                return intResult == newMaxValue;
            }
            else
            {
                return false;
            }
        }
    }
}
