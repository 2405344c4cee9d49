// A stand-in for SQL Server: an ADO.NET provider that hands the T-SQL that LINQ to SQL writes to
// MariaDB through MySqlConnector, rewriting only what MariaDB lacks. It is registered in Web.config
// under <system.data><DbProviderFactories>; the site's own code never names it.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServerStandIn
{
    public sealed class StandInFactory : DbProviderFactory
    {
        public static readonly StandInFactory Instance = new StandInFactory();

        public override DbConnection CreateConnection() => new StandInConnection();
    }

    public class StandInConnection : DbConnection
    {
        internal readonly MySqlConnection Inner = new MySqlConnection();

        public override string ConnectionString { get => Inner.ConnectionString; set => Inner.ConnectionString = value; }
        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;
        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);
        public override void Close() => Inner.Close();

        public override void Open()
        {
            Inner.Open();
            // MSSQL mode reads [bracketed] names; the pool resets the session, so it is set at every open.
            using (var command = new MySqlCommand("SET SESSION sql_mode='MSSQL,STRICT_TRANS_TABLES'", Inner))
                command.ExecuteNonQuery();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) =>
            new StandInTransaction(this, Inner.BeginTransaction(isolationLevel));

        protected override DbCommand CreateDbCommand() => new StandInCommand { Connection = this };
    }

    public class StandInTransaction : DbTransaction
    {
        internal readonly MySqlTransaction Inner;
        private readonly StandInConnection connection;

        internal StandInTransaction(StandInConnection connection, MySqlTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection => connection;
        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
        public override void Commit() => Inner.Commit();
        public override void Rollback() => Inner.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class StandInCommand : DbCommand
    {
        private readonly MySqlCommand inner = new MySqlCommand();
        private StandInConnection connection;
        private StandInTransaction transaction;

        public override string CommandText { get; set; }
        public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }
        public override CommandType CommandType { get => inner.CommandType; set => inner.CommandType = value; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get => inner.UpdatedRowSource; set => inner.UpdatedRowSource = value; }
        protected override DbParameterCollection DbParameterCollection => inner.Parameters;

        protected override DbConnection DbConnection
        {
            get => connection;
            set { connection = (StandInConnection)value; inner.Connection = connection?.Inner; }
        }

        protected override DbTransaction DbTransaction
        {
            get => transaction;
            set { transaction = (StandInTransaction)value; inner.Transaction = transaction?.Inner; }
        }

        public override void Cancel() => inner.Cancel();
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() => inner.CreateParameter();

        public override int ExecuteNonQuery() => Translated().ExecuteNonQuery();
        public override object ExecuteScalar() => Translated().ExecuteScalar();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Translated().ExecuteReader(behavior);

        private MySqlCommand Translated()
        {
            inner.CommandText = Translate(CommandText);
            return inner;
        }

        /// <summary>
        /// Rewrites the T-SQL that MariaDB does not read.
        /// </summary>
        public static string Translate(string sql)
        {
            // DECLARE @output TABLE(..) INSERT INTO t(..) OUTPUT INSERTED.[k] INTO @output VALUES (..)
            // .. SELECT <generated columns> FROM .. becomes INSERT .. VALUES (..) RETURNING <columns>.
            Match insert = Regex.Match(sql, @"(INSERT INTO .*?)\s+OUTPUT .*? INTO @output\s+(VALUES \([^)]*\)).*SELECT (.*?)\s+FROM ", RegexOptions.Singleline);
            if (insert.Success)
                return insert.Groups[1].Value + " " + insert.Groups[2].Value + " RETURNING " + insert.Groups[3].Value.Replace("[t0].", "");
            // SELECT TOP (n) .. becomes SELECT .. LIMIT n.
            Match top = Regex.Match(sql, @"^SELECT TOP \((\d+)\) ");
            if (top.Success)
                sql = "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            // Statements that only a blank line parts need a semicolon.
            return Regex.Replace(sql.Replace("@@ROWCOUNT", "ROW_COUNT()"), @"\r?\n\s*\r?\n", ";\n");
        }
    }
}
