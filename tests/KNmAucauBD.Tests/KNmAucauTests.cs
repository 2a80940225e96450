/*
 * Runs KNmAucau against the in-memory Servidor over net.tcp. xUnit builds a new instance per test,
 * so the constructor opens a server on a free loopback port with the one account ana:secreto,
 * points the client at it and logs in, and Dispose closes both. Reiniciar reopens the server on
 * the same port and drops the client's session, so tests can check whether a call is repeated
 * after an automatic new login or fails with COMException. The provider store and Salidas are
 * static, so they outlive restarts and are shared between tests, which is why tests that store
 * records each use their own provider name.
 */
using AppServer;
using KNmAucauBD;
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Xunit;
namespace KNmAucauBD.Tests
{
    public class KNmAucauTests : IDisposable
    {
        string puerto;
        ServiceHost servidor;
        KNmAucau com = new KNmAucau();
        object owner = null;
        public KNmAucauTests()
        {
            // Port 0 lets the system pick a free port, which is read and released so the server
            // can open on it.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            puerto = ((IPEndPoint)libre.LocalEndpoint).Port.ToString();
            libre.Stop();
            servidor = Servidor.Abrir("localhost", puerto, new[] { "ana:secreto" });
            com.Set_Appserver("localhost", puerto);
            object datos;
            string error;
            Assert.Equal(0, com.ProgramLogin(new object[] { "ana", "secreto" }, out datos, out error));
            Assert.Equal(new object[] { "ana" }, datos);
        }
        public void Dispose()
        {
            com.Dispose();
            servidor.Close();
        }
        /// <summary>
        /// The client still points at the same address, but its session died with the old host;
        /// with no accounts given, no new login can succeed.
        /// </summary>
        void Reiniciar(params string[] usuarios)
        {
            servidor.Close();
            servidor = Servidor.Abrir("localhost", puerto, usuarios);
        }
        [Fact]
        public void ProgramLoginConClaveErrada()
        {
            object datos;
            string error;
            Assert.Equal(1, com.ProgramLogin(new object[] { "ana", "mala" }, out datos, out error));
            Assert.Equal("Usuario o clave no válidos", error);
            Reiniciar("ana:secreto");
            // After the restart, this client, whose last login had failed, is expected to get 1
            // even with the right password.
            Assert.Equal(1, com.ProgramLogin(new object[] { "ana", "secreto" }, out datos, out error));
        }
        [Fact]
        public void GuardaYLeeRegistros()
        {
            int errores, registros;
            // The stub returns null, and the client is expected to hand that back as DBNull.Value.
            Assert.Equal(DBNull.Value, com.AS_ApplyUpdates("Cargos", new byte[] { 1, 2 }, 0, out errores, ref owner));
            com.AS_ApplyUpdates("Cargos", new byte[] { 3 }, 0, out errores, ref owner);
            Assert.Equal(0, errores);
            object parametros = new object[] { "p" };
            // Count 1 takes only the first stored delta, so the result is {1, 2} and RecsOut is 1;
            // Params come back as an empty string although the stub leaves them untouched.
            Assert.Equal(new byte[] { 1, 2 }, com.AS_GetRecords("Cargos", 1, out registros, 0, "", ref parametros, ref owner));
            Assert.Equal(1, registros);
            Assert.Equal("", parametros);
            Reiniciar("ana:secreto");
            // Over the dropped session the update must fail, not be repeated; the read after it
            // gives 1, 2, 3, so 4 was never stored and the static store kept the earlier deltas.
            Assert.Throws<COMException>(() => com.AS_ApplyUpdates("Cargos", new byte[] { 4 }, 0, out errores, ref owner));
            Assert.Equal(new byte[] { 1, 2, 3 }, com.AS_GetRecords("Cargos", -1, out registros, 0, "", ref parametros, ref owner));
        }
        [Fact]
        public void CorrigeEntradasDBNullYNulas()
        {
            int errores, registros;
            com.AS_ApplyUpdates("Bancos", new byte[] { 7 }, 0, out errores, ref owner);
            object parametros = DBNull.Value;
            Assert.Equal(new byte[] { 7 }, com.AS_GetRecords("Bancos", -1, out registros, 0, null, ref parametros, ref owner));
            // Both results fit DBNull reaching the server as a one-element array holding "":
            // joined it gives "", and Generic returns length 1 with "ana", no company, then "".
            Assert.Equal("", com.AS_DataRequest("Bancos", DBNull.Value));
            object salida;
            Assert.Equal(1, com.Generic(DBNull.Value, out salida));
            Assert.Equal(new object[] { "ana", null, "" }, salida);
        }
        [Fact]
        public void NombresYParametrosDeProveedores()
        {
            int errores;
            com.AS_ApplyUpdates("Sedes", new byte[] { 1 }, 0, out errores, ref owner);
            // Contains, not Equal, because the static store also holds other tests' providers.
            Assert.Contains("Sedes", ((string)com.AS_GetProviderNames()).Split(','));
            // The stub answers with the number of stored deltas, here 1.
            Assert.Equal(1, com.AS_GetParams("Sedes", ref owner));
        }
        [Fact]
        public void PeticionesDeDatosFilasYEjecucion()
        {
            Assert.Equal("a,b", com.AS_DataRequest("P", new object[] { "a", "b" }));
            Assert.Equal(new byte[] { 9 }, com.AS_RowRequest("P", new byte[] { 9 }, 0, ref owner));
            object parametros = null;
            // The stub sets Params to the command text, so this checks that the ref value travels
            // back.
            com.AS_Execute("P", "delete", ref parametros, ref owner);
            Assert.Equal("delete", parametros);
        }
        [Fact]
        public void Generic()
        {
            object salida;
            Assert.Equal(2, com.Generic(new object[] { "x", 5 }, out salida));
            // The output is the session user, the company (null until AsignaEmpresa), then the
            // input; the result is the input length, 2.
            Assert.Equal(new object[] { "ana", null, "x", 5 }, salida);
        }
        [Fact]
        public void BuscarFechaServidor()
        {
            Assert.InRange(com.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }
        [Fact]
        public void ActualizarSalidas()
        {
            com.ActualizarSalidas("NM001");
            Assert.Contains("Salida NM001 de ana", Servidor.Salidas);
        }
        [Fact]
        public void BuscarPathProgramaArreglo()
        {
            object rutas;
            com.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "-a", "U", "ana", out rutas);
            Assert.Equal(new object[] { "NM001.exe -a", "NM002.exe -a" }, rutas);
        }
        [Fact]
        public void GenerarRMT()
        {
            Assert.Equal(3, com.GenerarRMT(new object[] { 1, 2, 3 }));
        }
        [Fact]
        public void AsignaEmpresa()
        {
            com.AsignaEmpresa(new object[] { "E01" });
            object salida;
            com.Generic(new object[0], out salida);
            // The company is kept per server session and appears second in Generic's output.
            Assert.Equal(new object[] { "ana", "E01" }, salida);
        }
        [Fact]
        public void EjecutarSQL()
        {
            object salida;
            string error;
            Assert.Equal(0, com.EjecutarSQL(new object[] { "select 1" }, out salida, out error));
            Assert.Equal(new object[] { "select 1" }, salida);
            Assert.Equal("", error);
            Reiniciar("ana:secreto");
            // Over the dropped session the insert must throw, and the select after it must
            // succeed.
            Assert.Throws<COMException>(() => com.EjecutarSQL(new object[] { "insert" }, out salida, out error));
            Assert.Equal(0, com.EjecutarSQL(new object[] { "select 1" }, out salida, out error));
        }
        [Fact]
        public void FallaDelServidorEsErrorCOM()
        {
            int registros;
            object parametros = "";
            COMException ex = Assert.Throws<COMException>(() => com.AS_GetRecords("Nadie", -1, out registros, 0, "", ref parametros, ref owner));
            // The server's FaultException reaches the caller as a COMException with the fault's
            // message.
            Assert.Equal("Proveedor no existe: Nadie", ex.Message);
        }
        [Fact]
        public void SesionPerdidaEntraDeNuevoYRepite()
        {
            int errores, registros;
            com.AS_ApplyUpdates("Turnos", new byte[] { 4 }, 0, out errores, ref owner);
            Reiniciar("ana:secreto");
            object parametros = "", salida;
            // The client logs in again and repeats the read; Generic then shows the new session
            // knows the user but has no company.
            Assert.Equal(new byte[] { 4 }, com.AS_GetRecords("Turnos", -1, out registros, 0, "", ref parametros, ref owner));
            com.Generic(new object[0], out salida);
            Assert.Equal(new object[] { "ana", null }, salida);
        }
        [Fact]
        public void SesionPerdidaConEntradaRechazada()
        {
            Reiniciar();
            int errores;
            COMException ex = Assert.Throws<COMException>(() => com.AS_ApplyUpdates("Cargos", new byte[] { 1 }, 0, out errores, ref owner));
            // The restarted server has no accounts, so the automatic login fails and its error
            // text becomes the exception message.
            Assert.Equal("Usuario o clave no válidos", ex.Message);
        }
        [Fact]
        public void DisposeCierraElCanal()
        {
            com.Dispose();
            Assert.Throws<COMException>(() => com.BuscarFechaServidor());
        }
    }
}
