/*
 * Reserves and reads document numbers by running SQL Server stored procedures on the connection of
 * the EF context given to the constructor. Every method opens that shared connection if it is not
 * already open, builds a stored-procedure command with named parameters, runs it and converts the
 * scalar or parameter result. DBNull becomes null or false. ReserveNumber is keyed by a prefix
 * alone; the other three methods key numbering by a context string and a registration date.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.EntityFrameworkCore;
using Demands.Core.Data.Interfaces;
using Demands.Storage.DataServices;

namespace Demands.Storage.EF.SqlServer.DataServices
{
    internal sealed class SqlServerDocumentNumberDataService : EFDataService, IDocumentNumberDataService
    {
        public int ReserveNumber(string prefix)
        {
            // The connection belongs to the EF context, so it is opened on demand but never closed
            // or disposed here; only the command is disposed by the using block.
            DbConnection connection = Context.Database.GetDbConnection();
            if(connection.State != System.Data.ConnectionState.Open)
            {
                connection.Open();
            }

            using(DbCommand cmd = Context.Database.GetDbConnection().CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "[dbo].[GenerateNumber]";

                var param = cmd.CreateParameter();
                param.ParameterName = "@prefix";
                param.Value = prefix;

                cmd.Parameters.Add(param);

                // The unboxing cast needs the procedure to return an int: a DBNull result throws
                // InvalidCastException, and no result row gives null, which throws
                // NullReferenceException.
                return (Int32) cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Unlike ReserveNumber, the result is nullable, so a procedure that yields no number is
        /// reported as null instead of throwing.
        /// </summary>
        public int? ReserveRegistrationNumber(string context, DateTime date, int reserve)
        {
            DbConnection connection = Context.Database.GetDbConnection();
            if(connection.State != System.Data.ConnectionState.Open)
            {
                connection.Open();
            }

            using(DbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "[dbo].[GenerateNumberByDate]";

                var param = cmd.CreateParameter();
                param.ParameterName = "@Context";
                param.Value = context;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter();
                param.ParameterName = "@RegistrationDate";
                param.Value = date;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter();
                param.ParameterName = "@Reserve";
                param.Value = reserve;
                cmd.Parameters.Add(param);

                var result = cmd.ExecuteScalar();
                // DBNull becomes null, and a missing row makes ExecuteScalar return a C# null,
                // which the nullable cast also passes through as null; a non-int value would still
                // throw InvalidCastException.
                return result == DBNull.Value ? null : (int?)result;
            }
        }

        public int? GetLastRegistrationNumber(string context, DateTime date)
        {
            DbConnection connection = Context.Database.GetDbConnection();
            if(connection.State != System.Data.ConnectionState.Open)
            {
                connection.Open();
            }

            using(DbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "[dbo].[GetLastNumberByDate]";

                var param = cmd.CreateParameter();
                param.ParameterName = "@Context";
                param.Value = context;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter();
                param.ParameterName = "@RegistrationDate";
                param.Value = date;
                cmd.Parameters.Add(param);

                var result = cmd.ExecuteScalar();
                return result == DBNull.Value ? null : (int?)result;
            }
        }

        public bool TrySetNumberByContext(string context, DateTime date, int newMaxValue)
        {
            DbConnection connection = Context.Database.GetDbConnection();
            if(connection.State != System.Data.ConnectionState.Open)
            {
                connection.Open();
            }

            using(DbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "[dbo].[SetNumberByContext]";

                var param = cmd.CreateParameter();
                param.ParameterName = "@Context";
                param.Value = context;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter();
                param.ParameterName = "@RegistrationDate";
                param.Value = date;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter();
                param.ParameterName = "@NewMaxValue";
                param.Value = newMaxValue;
                cmd.Parameters.Add(param);

                cmd.ExecuteNonQuery();
                // Index 2 is @NewMaxValue, the third parameter added above, so reordering the Add
                // calls changes what is read here.
                var result = cmd.Parameters[2].Value;
                // A DBNull value gives false; otherwise, for newMaxValue 120, a value of 120 gives
                // true and 95 gives false.
                return result == DBNull.Value ? false : (int?)result == newMaxValue;
            }
        }

        public SqlServerDocumentNumberDataService(NoTrackingDemandsContext context) : base(context)
        {
        }
    }
}
