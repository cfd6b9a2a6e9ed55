/*
 * Integration tests that drive KNmCofto against the Servidor in this document, hosted on a free
 * loopback port when the class is first used. Most tests log in through Sesion, which calls
 * Conectar with a fixed login array, and then compare each operation's result with what Servidor
 * computes from its input. Every Servidor in the process shares one static in-memory SQLite
 * connection, so each test creates its own table names (Sql1, Rec1, Upd1, Desc1). Server faults
 * and failures are expected to reach the client as COMException, with the server's text or the
 * exception type in the message.
 */
using Xunit;

namespace KNmCoftoBD.Tests
{
    /// <summary>
    /// Cada prueba pasa por KNmCofto, el canal de ServiceWrapper y el servidor de stubs/KNmCoftoWCF.
    /// </summary>
    public class KNmCoftoTests
    {
        /// <summary>
        /// Static initialisers run top to bottom, so the port is chosen before g_objHost hosts the
        /// shared server on it.
        /// </summary>
        static readonly int g_InPuerto = PuertoLibre();
        static readonly System.ServiceModel.ServiceHost g_objHost = KNmCoftoWCF.Servidor.Hospedar(g_InPuerto);

        /// <summary>
        /// Binding port 0 makes the OS pick a free loopback port, which is read and released; it is
        /// only known to be free at that moment, before Hospedar binds it.
        /// </summary>
        static int PuertoLibre()
        {
            System.Net.Sockets.TcpListener objListener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            objListener.Start();
            int InPuerto = ((System.Net.IPEndPoint)objListener.LocalEndpoint).Port;
            objListener.Stop();
            return InPuerto;
        }

        /// <summary>
        /// Counts established connections whose remote end is the given port, which are the
        /// client-side ends of connections to the server; the server-side ends have that port as
        /// their local end and don't match.
        /// </summary>
        static int ConexionesAbiertas(int pInPuerto)
        {
            return System.Array.FindAll(System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections(),
                objConexion => objConexion.RemoteEndPoint.Port == pInPuerto && objConexion.State == System.Net.NetworkInformation.TcpState.Established).Length;
        }

        /// <summary>
        /// Returns the client whatever the login result, so a test can also use a client whose
        /// login failed. Servidor reads the array by position: [0] login, [1] password, [3] origin
        /// path, [7] company.
        /// </summary>
        static KNmCofto Conectar(int pInPuerto, string pStLogin, out int pInRespuesta, out object pDataOUT, out string pStError)
        {
            KNmCofto objCofto = new KNmCofto();
            objCofto.Set_Appserver("127.0.0.1", pInPuerto.ToString());
            pInRespuesta = objCofto.ProgramLogin(new object[] { pStLogin, "clave", "PR01", "C:\\Origen", "", "", "", "EMP01" }, out pDataOUT, out pStError);
            return objCofto;
        }

        static KNmCofto Sesion()
        {
            int InRespuesta;
            object objDataOut;
            string StError;
            return Conectar(g_InPuerto, "admin", out InRespuesta, out objDataOut, out StError);
        }

        [Fact]
        public void ProgramLogin_DevuelveDatosDeSesion_YLoginVacioDaError()
        {
            object objDataOut;
            string StError;
            int InRespuesta;
            using (Conectar(g_InPuerto, "admin", out InRespuesta, out objDataOut, out StError))
            {
                Assert.Equal(0, InRespuesta);
                // Servidor builds { login, "", item 7, "", item 3, host, port }, so this login
                // gives admin, EMP01 and C:\Origen in those places, and the host and port of the
                // endpoint that was called.
                Assert.Equal(new object[] { "admin", "", "EMP01", "", "C:\\Origen", "127.0.0.1", g_InPuerto }, (object[])objDataOut);
            }
            // An empty login makes Servidor return 1 with its message before it marks the session
            // as logged in.
            using (Conectar(g_InPuerto, "", out InRespuesta, out objDataOut, out StError))
            {
                Assert.Equal(1, InRespuesta);
                Assert.Equal("Login o password vacío", StError);
            }
        }

        [Fact]
        public void EjecutarSQL_CreaLlenaYLee_YSentenciaErradaDaError()
        {
            using (KNmCofto objCofto = Sesion())
            {
                object objDataOut;
                string StError;
                Assert.Equal(0, objCofto.EjecutarSQL(new object[] { "CREATE TABLE Sql1 (Codigo TEXT, Valor DOUBLE)" }, out objDataOut, out StError));
                objCofto.EjecutarSQL(new object[] { "INSERT INTO Sql1 VALUES (@Codigo, @Valor)",
                    new object[] { "@Codigo", "String", "A1" }, new object[] { "@Valor", "Double", 2.5 } }, out objDataOut, out StError);
                Assert.Equal(0, objCofto.EjecutarSQL(new object[] { "SELECT * FROM Sql1" }, out objDataOut, out StError));
                Assert.Equal("", StError);
                // Servidor wraps the result set in one more array, so the single row { A1, 2.5 }
                // comes back three arrays deep.
                Assert.Equal(new object[] { new object[] { new object[] { "A1", 2.5 } } }, (object[])objDataOut);
                // Servidor catches the SqliteException and turns it into return code 1 with
                // SQLite's message, not a fault.
                Assert.Equal(1, objCofto.EjecutarSQL(new object[] { "SELECT * FROM NoExiste" }, out objDataOut, out StError));
                Assert.Contains("no such table", StError);
            }
        }

        [Fact]
        public void AS_GetRecords_LimitaFilas_NormalizaParams_YVaciaParams()
        {
            using (KNmCofto objCofto = Sesion())
            {
                object objDataOut;
                string StError;
                objCofto.EjecutarSQL(new object[] { "CREATE TABLE Rec1 (N INTEGER); INSERT INTO Rec1 VALUES (1), (2), (3)" }, out objDataOut, out StError);
                int InRegistros;
                object objParams = new object[] { 1 }, objOwner = null;
                // Params bind by position: 1 fills the ?, which leaves rows 2 and 3. SQLite
                // integers come back as long, hence 2L and 3L.
                Assert.Equal(new object[] { new object[] { 2L }, new object[] { 3L } },
                    (object[])objCofto.AS_GetRecords("Rec1", -1, out InRegistros, 0, "SELECT N FROM Rec1 WHERE N > ?", ref objParams, ref objOwner));
                // The client is expected to replace the Params array with an empty string after
                // the call. With a null CommandText the next call reads the table, and Count 2
                // stops Servidor's read loop after two rows.
                Assert.Equal("", objParams);
                Assert.Equal(2, ((object[])objCofto.AS_GetRecords("Rec1", 2, out InRegistros, 0, null, ref objParams, ref objOwner)).Length);
                Assert.Equal(2, InRegistros);
                // A value that is not an array becomes a single parameter through EnOrden, so
                // SELECT ? returns 5 as 5L.
                objParams = 5;
                Assert.Equal(new object[] { new object[] { 5L } }, (object[])objCofto.AS_GetRecords("Rec1", -1, out InRegistros, 0, "SELECT ?", ref objParams, ref objOwner));
                // DBNull is expected to reach the server as an empty string, which is what SELECT
                // ? echoes back.
                objParams = System.DBNull.Value;
                Assert.Equal(new object[] { new object[] { "" } }, (object[])objCofto.AS_GetRecords("Rec1", -1, out InRegistros, 0, "SELECT ?", ref objParams, ref objOwner));
            }
        }

        [Fact]
        public void AS_ApplyUpdates_YAS_Execute_EscribenElProveedor()
        {
            using (KNmCofto objCofto = Sesion())
            {
                object objDataOut;
                string StError;
                objCofto.EjecutarSQL(new object[] { "CREATE TABLE Upd1 (Codigo TEXT, N INTEGER)" }, out objDataOut, out StError);
                int InErrores;
                object objOwner = null;
                // When no row fails, AS_ApplyUpdates returns null, and the client is expected to
                // hand it back as DBNull.
                Assert.Equal(System.DBNull.Value, objCofto.AS_ApplyUpdates("Upd1", new object[] { new object[] { "A", 1 }, new object[] { "B", 2 } }, 0, out InErrores, ref objOwner));
                Assert.Equal(0, InErrores);
                // A one-value row against the two-column Upd1 makes the INSERT fail in SQLite, so
                // the row comes back in the failed list and ErrorCount is 1.
                object objFallidas = objCofto.AS_ApplyUpdates("Upd1", new object[] { new object[] { "C" } }, 0, out InErrores, ref objOwner);
                Assert.Equal(1, InErrores);
                Assert.Equal(new object[] { new object[] { "C" } }, (object[])objFallidas);
                object objParams = new object[] { 10, "B" };
                // The parameters bind in order: 10 goes to N and B goes to Codigo.
                objCofto.AS_Execute("Upd1", "UPDATE Upd1 SET N = ? WHERE Codigo = ?", ref objParams, ref objOwner);
                objCofto.EjecutarSQL(new object[] { "SELECT * FROM Upd1" }, out objDataOut, out StError);
                // Rows A and B come from the first AS_ApplyUpdates, with B updated to 10. Row C
                // was never inserted.
                Assert.Equal(new object[] { new object[] { "A", 1L }, new object[] { "B", 10L } }, (object[])((object[])objDataOut)[0]);
            }
        }

        [Fact]
        public void AS_GetProviderNames_AS_GetParams_YAS_RowRequest_DescribenElProveedor()
        {
            using (KNmCofto objCofto = Sesion())
            {
                object objDataOut;
                string StError;
                objCofto.EjecutarSQL(new object[] { "CREATE TABLE Desc1 (Clave TEXT, Nombre TEXT); INSERT INTO Desc1 VALUES ('K1', 'Uno'), ('K2', 'Dos')" }, out objDataOut, out StError);
                object objOwner = null;
                // Contains and not Equal, because the shared database also holds the tables of the
                // other tests.
                Assert.Contains("Desc1", (object[])objCofto.AS_GetProviderNames());
                Assert.Equal(new object[] { "Clave", "Nombre" }, (object[])objCofto.AS_GetParams("Desc1", ref objOwner));
                // Servidor matches the value against the first column (Clave), reads at most one
                // row and returns that row without the outer array.
                Assert.Equal(new object[] { "K2", "Dos" }, (object[])objCofto.AS_RowRequest("Desc1", "K2", 0, ref objOwner));
            }
        }

        [Fact]
        public void AS_DataRequest_YGeneric_DevuelvenLosDatos_YDBNullSaleComoVacio()
        {
            using (KNmCofto objCofto = Sesion())
            {
                // AS_DataRequest echoes its data. DBNull is expected to arrive as a single empty
                // string.
                Assert.Equal(new object[] { "x", 1 }, (object[])objCofto.AS_DataRequest("P", new object[] { "x", 1 }));
                Assert.Equal(new object[] { "" }, (object[])objCofto.AS_DataRequest("P", System.DBNull.Value));
                object objDataOut;
                Assert.Equal(0, objCofto.Generic(new object[] { "RE0002NTP", "RE0002", 5 }, out objDataOut));
                // Generic puts 0 after the first element, so { RE0002NTP, RE0002, 5 } becomes {
                // RE0002NTP, 0, RE0002, 5 }.
                Assert.Equal(new object[] { "RE0002NTP", 0, "RE0002", 5 }, (object[])objDataOut);
                objCofto.Generic(System.DBNull.Value, out objDataOut);
                Assert.Equal(new object[] { "", 0 }, (object[])objDataOut);
            }
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFechaDelServidor()
        {
            using (KNmCofto objCofto = Sesion())
            {
                // The server runs in this process and returns DateTime.Now, so a one-minute window
                // on each side is enough.
                Assert.InRange(objCofto.BuscarFechaServidor(), System.DateTime.Now.AddMinutes(-1), System.DateTime.Now.AddMinutes(1));
            }
        }

        [Fact]
        public void BuscarPathProgramaArreglo_YGenerarRMT_CalculanDeLosArreglos_YNoArregloDaInvalidCast()
        {
            using (KNmCofto objCofto = Sesion())
            {
                object objDataOut;
                objCofto.BuscarPathProgramaArreglo(new object[] { "PR01", "PR02" }, "a=1", "A", "U1", out objDataOut);
                // Servidor appends .aspx to each code, and then ? plus the parameters when they
                // are not empty.
                Assert.Equal(new object[] { "PR01.aspx?a=1", "PR02.aspx?a=1" }, (object[])objDataOut);
                // GenerarRMT returns the length of the array in the first element, here 3.
                Assert.Equal(3, objCofto.GenerarRMT(new object[] { new object[] { "D1", "D2", "D3" }, "PROP", "CLP" }));
                // Passing something that is not an array is expected to fail, with the
                // InvalidCastException name in the COMException message.
                Assert.Contains("InvalidCastException", Assert.Throws<System.Runtime.InteropServices.COMException>(() => objCofto.BuscarPathProgramaArreglo("PR01", "", "", "", out objDataOut)).Message);
                Assert.Contains("InvalidCastException", Assert.Throws<System.Runtime.InteropServices.COMException>(() => objCofto.GenerarRMT("D1")).Message);
            }
        }

        [Fact]
        public void ActualizarSalidas_YAsignaEmpresa_LleganAlServidor()
        {
            using (KNmCofto objCofto = new KNmCofto())
            {
                objCofto.Set_Appserver("127.0.0.1", g_InPuerto.ToString());
                // The client has no login here, so the PerSession Servidor's flag is false and
                // Registrar throws the fault "Sesión no iniciada". The client is expected to pass
                // that text on unchanged.
                Assert.Equal("Sesión no iniciada", Assert.Throws<System.Runtime.InteropServices.COMException>(() => objCofto.ActualizarSalidas("PR01")).Message);
                Assert.Equal("Sesión no iniciada", Assert.Throws<System.Runtime.InteropServices.COMException>(() => objCofto.AsignaEmpresa(new object[] { "EMP02" })).Message);
            }
            using (KNmCofto objCofto = Sesion())
            {
                // Servidor only logs the code, so null is accepted.
                objCofto.ActualizarSalidas(null);
                objCofto.AsignaEmpresa(new object[] { "EMP02" });
            }
        }

        [Fact]
        public void Reconexion_RepiteElLoginEnElNuevoServidor_YLoginFallidoDaError()
        {
            int InPuerto = PuertoLibre(), InRespuesta;
            object objDataOut, objOwner = null, objParams = 7;
            string StError;
            // A private host, so this test can abort and restart it without touching the shared
            // server.
            System.ServiceModel.ServiceHost objHost = KNmCoftoWCF.Servidor.Hospedar(InPuerto);
            using (KNmCofto objCofto = Conectar(InPuerto, "admin", out InRespuesta, out objDataOut, out StError))
            using (KNmCofto objSinLogin = Conectar(InPuerto, "", out InRespuesta, out objDataOut, out StError))
            {
                // Restarting on the same port drops the PerSession login flag. The next call on
                // objCofto succeeds only if the client repeats its login on the new server.
                objHost.Abort();
                objHost = KNmCoftoWCF.Servidor.Hospedar(InPuerto);
                Assert.Equal(new object[] { new object[] { 7L } }, (object[])objCofto.AS_GetRecords("", -1, out InRespuesta, 0, "SELECT ?", ref objParams, ref objOwner));
                // The client whose login failed is expected to report the login error again
                // instead of running the SQL.
                Assert.Equal("Login o password vacío", Assert.Throws<System.Runtime.InteropServices.COMException>(
                    () => objSinLogin.EjecutarSQL(new object[] { "SELECT 1" }, out objDataOut, out StError)).Message);
                // Takes a snapshot of the connection count, then re-points the client and logs in,
                // to check that the call does not leave an extra open connection.
                int InConexiones = ConexionesAbiertas(InPuerto);
                objCofto.Set_Appserver("127.0.0.1", InPuerto.ToString());
                Assert.Equal(0, objCofto.ProgramLogin(new object[] { "admin", "clave" }, out objDataOut, out StError));
                Assert.Equal(InConexiones, ConexionesAbiertas(InPuerto));
            }
            objHost.Close();
        }

        [Fact]
        public void Dispose_CierraElCanal_YSinSet_AppserverDaCOMException()
        {
            KNmCofto objCofto = new KNmCofto();
            // Before Set_Appserver the client has no channel, so the call is expected to fail with
            // NullReferenceException in the COMException message.
            Assert.Contains("NullReferenceException", Assert.Throws<System.Runtime.InteropServices.COMException>(() => objCofto.BuscarFechaServidor()).Message);
            objCofto.Dispose();
            objCofto = Sesion();
            objCofto.Dispose();
            // After Dispose, calls are expected to fail as well.
            Assert.Throws<System.Runtime.InteropServices.COMException>(() => objCofto.BuscarFechaServidor());
        }
    }
}
