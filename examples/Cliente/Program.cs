/*
 * Logs in to the server at the host and port in the first two arguments, using the user and
 * password in the next two; a login result of 1 prints the error and exits with 1. Otherwise it
 * stores two employee rows, reads them back with count -1, prints them and the server date, and
 * records the program's exit.
 */
using KNmAucauBD;
using System;
using System.Text;
namespace Cliente
{
    class Program
    {
        static int Main(string[] args)
        {
            KNmAucau com = new KNmAucau();
            com.Set_Appserver(args[0], args[1]);
            object datos;
            string error;
            if (com.ProgramLogin(new object[] { args[2], args[3] }, out datos, out error) == 1)
            {
                Console.WriteLine(error);
                return 1;
            }
            int errores, registros;
            object owner = null, parametros = DBNull.Value;
            com.AS_ApplyUpdates("Empleados", Encoding.UTF8.GetBytes("1;Ana Pérez\n"), 0, out errores, ref owner);
            com.AS_ApplyUpdates("Empleados", Encoding.UTF8.GetBytes("2;Luis Gómez\n"), 0, out errores, ref owner);
            byte[] datosLeidos = (byte[])com.AS_GetRecords("Empleados", -1, out registros, 0, null, ref parametros, ref owner);
            Console.Write(Encoding.UTF8.GetString(datosLeidos));
            Console.WriteLine("Fecha del servidor: " + com.BuscarFechaServidor());
            com.ActualizarSalidas("Cliente");
            com.Dispose();
            return 0;
        }
    }
}
