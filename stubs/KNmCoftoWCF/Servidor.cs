// Stand-in for the business application server behind IKNmCoftoWCF, which can't be had here.
// It hosts the library's own contract over net.tcp; each answer is computed from the input,
// with its data in one in-memory SQLite database shared by all sessions.
using System.Linq;
using Mono.Data.Sqlite;
using KactusDiscovery;
using KNmCoftoBD.ServiceReference;

namespace KNmCoftoWCF
{
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class Servidor : IKNmCoftoWCF
    {
        static readonly SqliteConnection g_objConexion = new SqliteConnection("Data Source=:memory:");
        bool g_boLogin;
        string g_StEmpresa;

        /// <summary>
        /// Uso: mono KNmCoftoWCF.exe puerto
        /// </summary>
        static void Main(string[] args)
        {
            Hospedar(int.Parse(args[0]));
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Abre el servidor en net.tcp://127.0.0.1:puerto/KNmCoftoWCF.
        /// </summary>
        public static System.ServiceModel.ServiceHost Hospedar(int pInPuerto)
        {
            System.ServiceModel.ServiceHost objHost = new System.ServiceModel.ServiceHost(typeof(Servidor));
            System.ServiceModel.Description.ServiceEndpoint objEndpoint = objHost.AddServiceEndpoint(typeof(IKNmCoftoWCF),
                new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.None), "net.tcp://127.0.0.1:" + pInPuerto + "/KNmCoftoWCF");
            TiposConocidosBehavior.Aplicar(objEndpoint.Contract);
            objHost.Open();
            System.Console.WriteLine("KNmCoftoWCF en " + objEndpoint.Address.Uri);
            return objHost;
        }

        /// <summary>
        /// Imprime la operación y sus datos; fuera de ProgramLogin exige una sesión iniciada.
        /// </summary>
        void Registrar(string pStOperacion, params object[] pArrDatos)
        {
            System.Console.WriteLine(pStOperacion + " " + Texto(pArrDatos));
            if (!g_boLogin && pStOperacion != "ProgramLogin")
            {
                throw new System.ServiceModel.FaultException("Sesión no iniciada");
            }
        }

        static string Texto(object pObjDato)
        {
            object[] objArreglo = pObjDato as object[];
            return objArreglo == null ? System.Convert.ToString(pObjDato) : "[" + string.Join("; ", objArreglo.Select(Texto)) + "]";
        }

        /// <summary>
        /// Ejecuta la sentencia y devuelve hasta pInMax filas (-1: todas) como object[] de object[].
        /// </summary>
        static object[] Ejecutar(string pStSQL, int pInMax, params SqliteParameter[] pArrParams)
        {
            lock (g_objConexion)
            {
                if (g_objConexion.State != System.Data.ConnectionState.Open) g_objConexion.Open();
                using (SqliteCommand objComando = new SqliteCommand(pStSQL, g_objConexion))
                {
                    objComando.Parameters.AddRange(pArrParams);
                    using (SqliteDataReader objLector = objComando.ExecuteReader())
                    {
                        System.Collections.Generic.List<object> objFilas = new System.Collections.Generic.List<object>();
                        while (objFilas.Count != pInMax && objLector.Read())
                        {
                            object[] objFila = new object[objLector.FieldCount];
                            objLector.GetValues(objFila);
                            objFilas.Add(objFila.Select(objValor => objValor is System.DBNull ? null : objValor).ToArray());
                        }
                        return objFilas.ToArray();
                    }
                }
            }
        }

        static SqliteParameter[] EnOrden(object pObjParams)
        {
            object[] objArreglo = pObjParams as object[] ?? new object[] { pObjParams };
            return objArreglo.Select(objValor => new SqliteParameter { Value = objValor }).ToArray();
        }

        static string Tabla(string pStNombre)
        {
            return "\"" + pStNombre.Replace("\"", "\"\"") + "\"";
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Registrar("ProgramLogin", pDataIN);
            pDataOUT = null;
            if (string.IsNullOrEmpty(pDataIN[0] as string) || string.IsNullOrEmpty(pDataIN[1] as string))
            {
                pStError = "Login o password vacío";
                return 1;
            }
            g_boLogin = true;
            pStError = "";
            System.Uri objUri = System.ServiceModel.OperationContext.Current.EndpointDispatcher.EndpointAddress.Uri;
            pDataOUT = new object[] { pDataIN[0], "", pDataIN.Length > 7 ? pDataIN[7] : "", "", pDataIN.Length > 3 ? pDataIN[3] : "", objUri.Host, objUri.Port };
            return 0;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Registrar("EjecutarSQL", pDataIN);
            pDataOUT = null;
            try
            {
                pDataOUT = new object[] { Ejecutar((string)pDataIN[0], -1, pDataIN.Skip(1).Cast<object[]>()
                    .Select(objParam => new SqliteParameter((string)objParam[0], objParam[objParam.Length - 1])).ToArray()) };
                pStError = "";
                return 0;
            }
            catch (SqliteException ex)
            {
                pStError = ex.Message;
                return 1;
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Registrar("AS_GetRecords", ProviderName, Count, CommandText, Params);
            object[] objFilas = Ejecutar(CommandText == "" ? "SELECT * FROM " + Tabla(ProviderName) : CommandText, Count, EnOrden(Params));
            RecsOut = objFilas.Length;
            return objFilas;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Registrar("AS_Execute", ProviderName, CommandText, Params);
            Ejecutar(CommandText, -1, EnOrden(Params));
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Registrar("AS_ApplyUpdates", ProviderName, Delta);
            System.Collections.Generic.List<object> objFallidas = new System.Collections.Generic.List<object>();
            foreach (object[] objFila in (object[])Delta)
            {
                try
                {
                    Ejecutar("INSERT INTO " + Tabla(ProviderName) + " VALUES (" + string.Join(",", objFila.Select(objValor => "?")) + ")", -1, EnOrden(objFila));
                }
                catch (SqliteException)
                {
                    objFallidas.Add(objFila);
                }
            }
            ErrorCount = objFallidas.Count;
            return ErrorCount == 0 ? null : objFallidas.ToArray();
        }

        public object AS_GetProviderNames()
        {
            Registrar("AS_GetProviderNames");
            return Ejecutar("SELECT name FROM sqlite_master WHERE type = 'table'", -1).Select(objFila => ((object[])objFila)[0]).ToArray();
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Registrar("AS_GetParams", ProviderName);
            return Columnas(ProviderName);
        }

        static object[] Columnas(string pStTabla)
        {
            return Ejecutar("PRAGMA table_info(" + Tabla(pStTabla) + ")", -1).Select(objFila => ((object[])objFila)[1]).ToArray();
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Registrar("AS_RowRequest", ProviderName, Row);
            return Ejecutar("SELECT * FROM " + Tabla(ProviderName) + " WHERE " + Tabla((string)Columnas(ProviderName)[0]) + " = ?", 1, EnOrden(Row)).FirstOrDefault();
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Registrar("AS_DataRequest", ProviderName, Data);
            return Data;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Registrar("Generic", pDataIN);
            pDataOUT = new object[] { pDataIN[0], 0 }.Concat(pDataIN.Skip(1)).ToArray();
            return 0;
        }

        public System.DateTime BuscarFechaServidor()
        {
            Registrar("BuscarFechaServidor");
            return System.DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Registrar("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Registrar("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(objCodigo => (object)(objCodigo + ".aspx" + (string.IsNullOrEmpty(pStParams) ? "" : "?" + pStParams))).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Registrar("GenerarRMT", pDataIN);
            return ((object[])pDataIN[0]).Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Registrar("AsignaEmpresa", pDataIN);
            g_StEmpresa = (string)pDataIN[0];
            System.Console.WriteLine("Empresa: " + g_StEmpresa);
        }
    }
}
