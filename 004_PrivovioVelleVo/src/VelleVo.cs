/*
 * Validates an entry code, optionally paired with a second code, by calling a stored procedure on
 * a SQL Server database and returning its output status and message in a response. Initialize must
 * run first, because it builds the connection string that isDBopen uses to open the shared static
 * connection. Each validation call runs under a lock and reopens the connection if needed. It
 * turns a connection or procedure failure into an error response instead of throwing.
 */
using System;
using Privovio.CommonLib;
using Unity;
using Unity.Lifetime;
using System.Data;
using System.Data.SqlClient;
using Privovio.Model;

namespace Privovio.VelleVo
{
    [PluginName("PlantApps")]
    public class VelleVo : IBasePlugin, IPlantAppsPlugin
    {
        /// <summary>
        /// Because of the lifetime manager registered in the static constructor, every call returns
        /// the same container-held object.
        /// </summary>
        public static VelleVo Instance
        {
            get
            {
                return ContainerFactory.DIContainer.Resolve<VelleVo>();
            }
        }

        static VelleVo()
        {
            ContainerFactory.DIContainer.RegisterType<VelleVo>(
                new ContainerControlledLifetimeManager());
        }

        readonly object thisLock = new object();

        public VelleVo()
        {
            // Keeps an Initialized state if one is already set.
            if (PluginState != PluginStateEnum.Initialized)
                PluginState = PluginStateEnum.Constructed;
        }

        public void Finalize()
        {
            PluginState = PluginStateEnum.Finalized;
        }

        public PluginStateEnum PluginState { get; private set; }

        static private SqlConnection sqlConn { get; set; }
        static private String sqlConnString { get; set; }

        public void Initialize(ConfigSettings config)
        {
            // The state is set before the connection attempt, so it stays Initialized even when
            // the database cannot be opened.
            PluginState = PluginStateEnum.Initialized;
            using (PassDecode pd = new PassDecode())
                sqlConnString = pd.GetSqlConnString(config.PublicNumber, config.ConnectionString);

            // The result is only logged, so a failed open does not stop initialization, and later
            // calls retry.
            bool db = isDBopen();
            Logger.DefaultLogger.Log(String.Format("VelleVo Initialize plugin: db={0}",db ? "open" : "close"));
        }

        bool isDBopen()
        {
            try
            {
                // An open connection is reused, while a null or non-open one is replaced by a new
                // connection built from sqlConnString.
                if (sqlConn != null && sqlConn.State == ConnectionState.Open)
                    return true;

                sqlConn = new SqlConnection(sqlConnString);
                sqlConn.Open();
                return sqlConn.State == ConnectionState.Open;
            }
            catch (Exception e)
            {
                // Open failures are logged and reported as false rather than thrown.
                Logger.DefaultLogger.Log(String.Format("VelleVo: db error: {0}", e.Message));
                return false;
            }
        }


        public PlantAppsResponse GetAccept(string entryCode, string tambor)
        {
            return getAccept(entryCode, tambor);
        }

        private PlantAppsResponse getAccept(string entryCode, string tambor)
        {
            // Serializes calls on this instance, since they all use one static connection.
            lock (thisLock)
            {
                // An empty tambor selects the entry-code-only procedure. For example, ("123","")
                // passes just @InputCodeNr, while ("123","7") calls the event-code procedure and
                // also passes @EventCodeNr.
                bool chkT = tambor == "";
                
                string strProc = chkT ? "spLocal_VIX_Entry_Code_Validation" : "spLocal_VIX_Entry_Code_Event_Code_Validation";
                Logger.DefaultLogger.Log("VelleVo: wywołanie " + strProc);
                if (!isDBopen())
                {
                    Logger.DefaultLogger.Log("VelleVo: Brak dostępu do bazy danych PlantApps");
                    return new PlantAppsResponse() { IsError = true, Message = "Brak dostępu do bazy danych PlantApps." };
                }

                String retVal = "";
                String message = "";
                try
                {
                    using (SqlCommand sqlComm = new SqlCommand())
                    {
                        sqlComm.Connection = sqlConn;
                        sqlComm.Parameters.Clear();

                        sqlComm.CommandType = CommandType.StoredProcedure;
                        sqlComm.CommandText = strProc;

                        sqlComm.Parameters.AddWithValue("@InputCodeNr", entryCode);
                        if (!chkT)
                            sqlComm.Parameters.AddWithValue("@EventCodeNr", tambor);

                        // The procedure's outcome comes back through these two output parameters.
                        SqlParameter param1 = new SqlParameter("@ReturnStatus", SqlDbType.Int);
                        param1.Direction = ParameterDirection.Output;
                        sqlComm.Parameters.Add(param1);

                        SqlParameter param2 = new SqlParameter("@ReturnMessage", SqlDbType.VarChar);
                        param2.Size = 255;
                        param2.Direction = ParameterDirection.Output;
                        sqlComm.Parameters.Add(param2);

                        object result = sqlComm.ExecuteScalar();

                        // A parameter the procedure leaves unset holds DBNull, whose ToString
                        // gives an empty string.
                        retVal = param1.Value.ToString(); //response code
                        message = param2.Value.ToString(); //response message
                    }
                }
                catch (Exception e)
                {
                    Logger.DefaultLogger.Log(String.Format("VelleVo: procedure error: {0}", e.Message));
                    return new PlantAppsResponse() { IsError = true, Message = e.Message };
                }

                // IsError false means only that the procedure ran, and the validation outcome is
                // in ResponseCode and Message.
                return new PlantAppsResponse() { IsError = false, Message = message, ResponseCode = retVal } ;
            }
        }
    }
}
