// Ejemplo: hace el papel del cliente COM. Uso: mono Ejemplo.exe ip puerto
namespace Ejemplo
{
    class Programa
    {
        /// <summary>
        /// Renders a value for the console and recurses into nested object arrays, so { "E01", { 1,
        /// 2 } } prints as [E01; [1; 2]].
        /// </summary>
        static string Texto(object pObjDato)
        {
            object[] objArreglo = pObjDato as object[];
            return objArreglo == null ? System.Convert.ToString(pObjDato) : "[" + string.Join("; ", System.Array.ConvertAll(objArreglo, Texto)) + "]";
        }

        static void Main(string[] args)
        {
            // Set_Appserver must run first; args[0] and args[1] are the host and port of the
            // server.
            using (KNmCoftoBD.KNmCofto objCofto = new KNmCoftoBD.KNmCofto())
            {
                objCofto.Set_Appserver(args[0], args[1]);
                object objDataOut;
                string StError;
                int InRespuesta = objCofto.ProgramLogin(new object[] { "admin", "clave", "EJ0001", "C:\\Origen", "", "", "", "EMP01" }, out objDataOut, out StError);
                System.Console.WriteLine("Login: " + InRespuesta + " " + Texto(objDataOut) + " " + StError);

                objCofto.EjecutarSQL(new object[] { "CREATE TABLE Empleados (Codigo TEXT, Sueldo DOUBLE)" }, out objDataOut, out StError);
                // Each parameter is a { name, type, value } triple. Servidor takes the first entry
                // as the name and the last as the value, so @Codigo gets E01 and @Sueldo gets
                // 1800.5.
                InRespuesta = objCofto.EjecutarSQL(new object[] { "INSERT INTO Empleados VALUES (@Codigo, @Sueldo), ('E02', 2500)",
                    new object[] { "@Codigo", "String", "E01" }, new object[] { "@Sueldo", "Double", 1800.5 } }, out objDataOut, out StError);
                System.Console.WriteLine("EjecutarSQL: " + InRespuesta + " " + StError);

                int InRegistros;
                object objParams = System.DBNull.Value, objOwner = null;
                // Count -1 asks for every row, because Servidor's read loop stops only when the
                // row count equals Count.
                object objFilas = objCofto.AS_GetRecords("Empleados", -1, out InRegistros, 0, null, ref objParams, ref objOwner);
                System.Console.WriteLine("AS_GetRecords: " + InRegistros + " " + Texto(objFilas));

                System.Console.WriteLine("BuscarFechaServidor: " + objCofto.BuscarFechaServidor());
            }
        }
    }
}
