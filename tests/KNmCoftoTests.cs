using Xunit;

namespace KNmCoftoBD.Tests
{
    /// <summary>
    /// Cada prueba pasa por KNmCofto, el canal de ServiceWrapper y el servidor de stubs/KNmCoftoWCF.
    /// </summary>
    public class KNmCoftoTests
    {
        static readonly int g_InPuerto = PuertoLibre();
        static readonly System.ServiceModel.ServiceHost g_objHost = KNmCoftoWCF.Servidor.Hospedar(g_InPuerto);

        static int PuertoLibre()
        {
            System.Net.Sockets.TcpListener objListener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            objListener.Start();
            int InPuerto = ((System.Net.IPEndPoint)objListener.LocalEndpoint).Port;
            objListener.Stop();
            return InPuerto;
        }

        static KNmCofto Conectar(int pInPuerto, string pStLogin, out int pInRespuesta, out object pDataOUT, out string pStError)
        {
            KNmCofto objCofto = new KNmCofto();
            objCofto.Set_Appserver("127.0.0.1", pInPuerto.ToString());
            pInRespuesta = objCofto.ProgramLogin(new object[] { pStLogin, "clave", "PR01", "C:\\Origen", "", "", "", "EMP01" }, out pDataOUT, out pStError);
            return objCofto;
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
                Assert.Equal(new object[] { "admin", "", "EMP01", "", "C:\\Origen", "127.0.0.1", g_InPuerto }, (object[])objDataOut);
            }
            using (Conectar(g_InPuerto, "", out InRespuesta, out objDataOut, out StError))
            {
                Assert.Equal(1, InRespuesta);
                Assert.Equal("Login o password vacío", StError);
            }
        }
    }
}
