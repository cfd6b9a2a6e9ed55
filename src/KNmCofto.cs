using Midas;
using System;
using KactusDiscovery;
using KNmCoftoBD.ServiceReference;


namespace KNmCoftoBD
{
    #region Interface

    /// <summary>
    /// Interfaz de acceso a los métodos del componente.
    /// </summary>
  
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.GuidAttribute("55A81882-0603-49F0-86CD-51B9431C1C11")]
    public interface IKNmCofto
    {
        /// <summary>
        /// Establece la dirección de conexión a servidor de Negocio
        /// </summary>
        /// <param name="pStIP">IP</param>
        /// <param name="pStPuerto">Puerto</param>    
        void Set_Appserver(
        string pStIP,
        string pStPuerto);
        /// <summary>
        /// Establece el login y password del servidor de Negocio y devuelve el acceso de la aplicacion.
        /// </summary>
        /// <param name="p_data_in">Matriz con los datos de programa [0-Login;1-Password;2-Codigo del programa;3-Path origen;4-Path destino;5-Dll a Ejecutar (si es compilación del resultado);6-Tipo de Sesion;7-Code empresa;8-Cultura,9-Act Tarea,10-Código Caso,11-Código Ciclo,12-Home Path]</param>
        /// <param name="p_data_out">Matriz con los datos de programa [NameUser; TipoUser; CodeCompany; TaxID; sPath; IP; nPuerto]</param>
        /// <param name="p_txtError">texto que contiene el mensaje de error que se produjo al recibir los parametros</param>
        /// <returns>código de respuesta [1 error en programa]</returns>    
        int ProgramLogin(
        object p_data_in,
        out object p_data_out,
        out string p_txtError);


        /// <summary>
        /// Método que puede ser usado para pasar datos a método genéricos sin representación directa [método generico].
        /// </summary>
        /// <param name="pDataIN">Matriz con los datos de entrada en el siguiente formato: (1) Código de función, (...) parámetros, por ej: ["RE0002NTP"; RE0002; ""; ""; 0; 0; 0; D"1990/01/01"]</param>
        /// <param name="pDataOUT">Matriz con los datos de salida en el siguiente formato: (1) Código de función, (2) resultado, (...) parámetros, por ej: ["RE0002NTP"; 0; 5; Dt"2007/07/26"; True; "MR2_Trabajadores_Ficha.aspx"; "GNE000001"]</param>
        /// <returns>Código de retorno (0=ok,1=error)</returns>
        int Generic(
                    object pDataIN,
                    out object pDataOUT);

        /// <summary>
        /// Método que busca fecha en el servidor de aplicación.
        /// </summary>
        /// <returns>Fecha del servidor de aplicación.</returns>
        System.DateTime BuscarFechaServidor();

        /// <summary>
        /// Actualizar pagina de salida en caso de reconexion a servidor
        /// </summary>
        /// <param name="pStCodProg">Código programa a actualizar, nulo todos</param>
        void ActualizarSalidas(string pStCodProg);

        
        /// <summary>
        /// Buscar path del programa en una matriz
        /// </summary>
        /// <param name="pArrPrograma">Arreglo para acceder</param>
        /// <param name="pStParams">Parametro fijo</param>
        /// <param name="pStTipUsua">Tipo de usuario</param>
        /// <param name="pStCodUsua">Código usuario</param>
        /// <param name="pDataOUT">Path encontrado</param>
        void BuscarPathProgramaArreglo(
                object pArrPrograma,
                string pStParams,
                string pStTipUsua,
                string pStCodUsua,
                out object pDataOUT);

        /// <summary>
        /// Generar RMT
        /// </summary>
        /// <param name="pDataIN">[collDocumentos-> document,document,..;sEdtProp -> Código de propuesta;sCodClp -> Cliente prospecto];</param>
        /// <returns>int</returns>
        int GenerarRMT(
                    object pDataIN);

        /// <summary>
        /// The input must be an object array, because it is cast before it is sent.
        /// </summary>
        void AsignaEmpresa(
                    object pDataIN);

        /// <summary>
        /// Ejecutar SQL en el server
        /// </summary>
        /// <param name="pDataIN">[Consulta SQL,..Arrays de parametros][Ejemplo :
        /// Str oSQL,ProgsXUser[iX,0] i
        /// e.Codigo - String (10)
        /// De - double
        /// A - double
        /// Fecha - Date
        /// Ex - Double'Nvarchar(10)1'1'2010-01-01]
        /// </param>
        /// <param name="pDataOUT">[dsTemp]</param>
        /// <param name="pStError">Descrpción de error</param>
        /// <returns>0</returns>
        int EjecutarSQL(
                    object pDataIN,
                    out object pDataOUT,
                    out string pStError);
    }
    #endregion

    #region Metodos Clase
    //Atributos del componente
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.GuidAttribute("CFB2A5A8-57A4-4153-BA1E-55CADBA22459")]
    [System.Runtime.InteropServices.ProgId("KNmCoftoBD.KNmCofto")]
    [System.Runtime.InteropServices.ComVisible(true)]

    public class KNmCofto : IKNmCofto, IAppServer, IDisposable
    {
        /// <summary>
        /// No channel exists until Set_Appserver is called. Any request made before that fails
        /// inside its try block and reaches the caller as a COMException through the general
        /// handler.
        /// </summary>
        public KNmCofto()
        {
        }

        #region Members
        /// <summary>
        /// This is the text COM callers see when a communication failure or timeout is not retried.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// This one channel is shared by every member. InicializaServer and Set_Appserver replace
        /// it.
        /// </summary>
        KNmCoftoBD.ServiceReference.IKNmCoftoWCF com;
        /// <summary>
        /// These hold the last login input and address so that a session can be rebuilt after a
        /// failure. g_data_out and g_Txterror only receive the replayed login's results.
        /// </summary>
        object g_data_in;
        object g_data_out;
        string g_Txterror;
        string g_StIP, g_StPuerto;

        #endregion

        #region IAppServer Members

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                // A null result is replaced by DBNull so that COM callers receive a Null variant
                // rather than a null reference. Both retry paths below repeat the same mapping.
                object objTemp = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (objTemp == null)
                {
                    return System.DBNull.Value;
                }
                return objTemp;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // The retry runs once, outside the try block. If the second call fails, the WCF
                // exception reaches the COM caller as it is, without being wrapped in a
                // COMException.
                InicializaServer();
                object objTemp = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (objTemp == null)
                {
                    return System.DBNull.Value;
                }
                return objTemp;
            }
            catch (System.TimeoutException)
            {
                // Timeouts are retried here as well, unlike most other members, which only report
                // the inactivity message.
                InicializaServer();
                object objTemp = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (objTemp == null)
                {
                    return System.DBNull.Value;
                }
                return objTemp;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }



        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // The service contract takes a string and an object array, so a null command text and
            // DBNull parameters are normalised before the call.
            if (CommandText == null)
            {
                CommandText = "";
            }
            if (Params is System.DBNull)
            {
                Params = "";
            }
            object[] objParamsIn;
            if (!(Params is object[]) | (Params is System.DBNull))
            {
                // Any value that is not already an array, including the empty string that replaces
                // DBNull, is sent as a one-element array. For example, Params = 5 goes out as [5].
                objParamsIn = new object[1];
                objParamsIn[0] = Params;
            }                   
            else  objParamsIn = (object[])Params;
            try
            {
                object objTemp = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref objParamsIn, ref OwnerData);
                // After every successful call, including the retries, the caller's Params is
                // overwritten with an empty string. Any parameters the server returns through
                // objParamsIn are therefore not passed back.
                Params = "";
                return objTemp;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();
                object objTemp = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref objParamsIn, ref OwnerData);
                Params = "";
                return objTemp;
            }
            catch (System.TimeoutException)
            { 
                InicializaServer();
                object objTemp = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref objParamsIn, ref OwnerData);
                Params = "";
                return objTemp;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] objdatain;
            // DBNull becomes a one-element array holding an empty string. Any other non-array
            // value fails this cast before the try block, so that failure is not turned into a
            // COMException.
            if(!(Data is System.DBNull))
            objdatain = (object[])Data;
            else
            {
                objdatain = new object[1];
                objdatain[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, objdatain);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Only communication failures are retried here. A timeout is reported with the
                // inactivity message and no reconnection is attempted.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, objdatain);
            }
            catch (System.TimeoutException ex)
            {
                // The exception type name is joined directly to the inactivity message, with no
                // separator, to form the COM error text.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // This is a single retry after a fresh login. A second failure propagates
                // unwrapped.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }


        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // A new channel and login are created before the call is repeated with the same
                // OwnerData reference.
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Retries the row request once on the rebuilt channel.
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// There is no reconnection here. A communication failure reaches the caller as a
        /// COMException with the WCF message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        #endregion

        

        /// <summary>
        /// Rebuilds the channel from the address cached by Set_Appserver and replays the last input
        /// given to ProgramLogin, so both must have run once before any reconnection can work. A
        /// login result of 1 is turned into a COMException carrying the server's error text, which
        /// stops the caller's retry.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_StIP, g_StPuerto);
            // ProgramLogin returns 0, not 1, when the server still cannot be reached, so this
            // check passes in that case and the caller's retry call then fails on its own.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }


        /// <summary>
        /// The address is stored for InicializaServer. Each call aborts the previous channel, which
        /// may be faulted, and replaces it with the one that all later requests will use.
        /// </summary>
        public void Set_Appserver(string pStIP, string pStPuerto)
        {
            g_StIP = pStIP;
            g_StPuerto = pStPuerto;
            if (com != null)
            {
                ((System.ServiceModel.IClientChannel)com).Abort();
            }
            com = new ServiceWrapper<KNmCoftoBD.ServiceReference.IKNmCoftoWCF>(pStIP, pStPuerto).Channel;
        }
                
       

        /// <summary>
        /// Establece el login y password del servidor de Negocio y devuelve el acceso de la aplicacion.
        /// </summary>
        /// <param name="p_data_in">Matriz con los datos de programa [0-Login;1-Password;2-Codigo del programa;3-Path origen;4-Path destino;5-Dll a Ejecutar (si compilación del resultado)]</param>
        /// <param name="p_data_out">Matriz con los datos de programa [NameUser; TipoUser; CodeCompany; TaxID; Path]</param>
        /// <param name="p_txtError">texto que contiene el mensaje de error que se produjo al recibir los parametros</param>
        /// <returns>código de respuesta [1 error en programa]</returns>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The raw input is cached before the cast so that InicializaServer can replay the
                // same login after a reconnection. It is cached even if the cast or the call below
                // then fails.
                g_data_in = p_data_in;
                object[] objDataOut;
                int InTemp = com.ProgramLogin((object[])p_data_in, out objDataOut, out p_txtError);
                p_data_out=objDataOut;
                return InTemp;
            }
            catch (System.ServiceModel.FaultException f)
            {
                throw new System.Runtime.InteropServices.COMException(f.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // A communication failure or timeout is reported through the out values and the
                // return code 0 rather than by throwing. This keeps InicializaServer from raising
                // an error at this point.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;// se mantiene por q el server fue inicializado anteriormente
            }
            catch (System.TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
        }

        /// <summary>
        /// Método que puede ser usado para pasar datos a método genéricos sin representación directa [método generico].
        /// </summary>
        /// <param name="pDataIN">Matriz con los datos de entrada en el siguiente formato: (1) Código de función, (...) parámetros, por ej: ["RE0002NTP"; RE0002; ""; ""; 0; 0; 0; D"1990/01/01"]</param>
        /// <param name="pDataOUT">Matriz con los datos de salida en el siguiente formato: (1) Código de función, (2) resultado, (...) parámetros, por ej: ["RE0002NTP"; 0; 5; Dt"2007/07/26"; True; "MR2_Trabajadores_Ficha.aspx"; "GNE000001"]</param>
        /// <returns>Código de retorno (0=ok,1=error)</returns>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] objDataIN;

            // DBNull is sent as a one-element array holding an empty string. Any other non-array
            // input fails this cast before the try block.
            if (pDataIN is System.DBNull)
            {
                objDataIN = new object[1];
                objDataIN[0] = "";
            }
            else
            {
                 objDataIN  = (object[])pDataIN;
            }
            try
            {
                object[] objDataOut;
                int InTemp = com.Generic(objDataIN, out objDataOut);
                pDataOUT = objDataOut;
                return InTemp;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Generic calls are not retried. A lost connection is reported as an expired
                // session.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Método que busca fecha en el servidor de aplicación.
        /// </summary>
        /// <returns>Fecha del servidor de aplicación.</returns>
        public System.DateTime BuscarFechaServidor()
        {
            try
            {
                // The date comes from the server's clock. Any failure reaches the caller as a
                // COMException.
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Type name and message are separated by two spaces in the COM error text of this
                // and the following members.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Actualizar pagina de salida en caso de reconexion a servidor
        /// </summary>
        /// <param name="pStCodProg">Código programa a actualizar, nulo todos</param>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                // A null program code is passed through unchanged. The interface documents it as
                // meaning all programs.
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }


        /// <summary>
        /// Buscar path del programa en una matriz
        /// </summary>
        /// <param name="pArrPrograma">Arreglo para acceder</param>
        /// <param name="pStParams">Parametro fijo</param>
        /// <param name="pStTipUsua">Tipo de usuario</param>
        /// <param name="pStCodUsua">Código usuario</param>
        /// <param name="pDataOUT">Path encontrado</param>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The array of programs must be an object array. Any other value produces a
                // COMException naming InvalidCastException.
                object[] objDataOut;
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out objDataOut);
                pDataOUT = objDataOut;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Generar RMT
        /// </summary>
        /// <param name="pDataIN">[collDocumentos-> document,document,..;sEdtProp -> Código de propuesta;sCodClp -> Cliente prospecto];</param>
        /// <returns>int</returns>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // The input must be an object array. The server's integer result is returned
                // without any change.
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // There is no reconnection here. A lost session is reported with the inactivity
                // message.
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Ejecutar SQL en el server
        /// </summary>
        /// <param name="pDataIN">[Consulta SQL,..Arrays de parametros][Ejemplo :
        /// Str oSQL,ProgsXUser[iX,0] i
        /// e.Codigo - String (10)
        /// De - double
        /// A - double
        /// Fecha - Date
        /// Ex - Double'Nvarchar(10)1'1'2010-01-01]
        /// </param>
        /// <param name="pDataOUT">[dsTemp]</param>
        /// <param name="pStError">Descrpción de error</param>
        /// <returns>0</returns>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                // The input must be an object array holding the SQL text first and parameter
                // arrays after it.
                object[] objDataOut;
                int InTemp = com.EjecutarSQL((object[])pDataIN, out objDataOut, out pStError);
                pDataOUT = objDataOut;
                return InTemp;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Communication failures and timeouts both trigger one fresh login and one retry.
                InicializaServer();
                object[] objDataOut;
                int InTemp = com.EjecutarSQL((object[])pDataIN, out objDataOut, out pStError);
                pDataOUT = objDataOut;
                return InTemp;
            }
            catch (System.TimeoutException)
            {
                // This retry path is the same as the communication-failure path above. A second
                // failure propagates unwrapped.
                InicializaServer();
                object[] objDataOut;
                int InTemp = com.EjecutarSQL((object[])pDataIN, out objDataOut, out pStError);
                pDataOUT = objDataOut;
                return InTemp;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        
        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Calling Close on a faulted WCF channel throws, so a faulted channel is aborted instead.
        /// Nothing is done if Set_Appserver was never called.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                // The proxy returned by the wrapper's Channel property is also an IClientChannel,
                // which is what makes this cast succeed.
                System.ServiceModel.IClientChannel channel = (System.ServiceModel.IClientChannel)com;
                if (channel.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    channel.Abort();
                    return;
                }
                channel.Close();
            }
        }
    }
    
    #endregion

    
}
