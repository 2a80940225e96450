// Stand-in for the Kactus application server (WCF contract IKNmAucauWCF): providers' records kept in memory,
// users given at start; where it has no data of its own it answers with what it was sent.
using KNmAucauBD.ServiceReference;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class Servidor : IKNmAucauWCF
    {
        static Dictionary<string, List<byte[]>> proveedores = new Dictionary<string, List<byte[]>>();
        static string[] usuarios;
        public static List<string> Salidas = new List<string>();
        string usuario;
        string empresa;
        public static ServiceHost Abrir(string host, string port, string[] pUsuarios)
        {
            usuarios = pUsuarios;
            ServiceHost sh = new ServiceHost(typeof(Servidor));
            sh.AddServiceEndpoint(typeof(IKNmAucauWCF), new NetTcpBinding(SecurityMode.Transport), "net.tcp://" + host + ":" + port + "/IKNmAucauWCF");
            sh.Open();
            return sh;
        }
        static void Main(string[] args)
        {
            Abrir(args[0], args[1], args.Skip(2).ToArray());
            Console.WriteLine("Servidor de aplicaciones en net.tcp://" + args[0] + ":" + args[1] + "/IKNmAucauWCF");
            Thread.Sleep(Timeout.Infinite);
        }
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            lock (proveedores)
            {
                if (!proveedores.ContainsKey(ProviderName))
                    proveedores[ProviderName] = new List<byte[]>();
                proveedores[ProviderName].Add((byte[])Delta);
            }
            ErrorCount = 0;
            return null;
        }
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            lock (proveedores)
            {
                if (!proveedores.ContainsKey(ProviderName))
                    throw new FaultException("Proveedor no existe: " + ProviderName);
                byte[][] registros = proveedores[ProviderName].Take(Count == -1 ? int.MaxValue : Count).ToArray();
                RecsOut = registros.Length;
                return registros.SelectMany(r => r).ToArray();
            }
        }
        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return string.Join(",", Data);
        }
        public object AS_GetProviderNames()
        {
            lock (proveedores)
            {
                return string.Join(",", proveedores.Keys);
            }
        }
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            lock (proveedores)
            {
                return proveedores[ProviderName].Count;
            }
        }
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return Row;
        }
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Params = CommandText;
        }
        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            pStError = "";
            if (!usuarios.Contains(pDataIN[0] + ":" + pDataIN[1]))
            {
                pStError = "Usuario o clave no válidos";
                return 1;
            }
            usuario = (string)pDataIN[0];
            pDataOUT = new object[] { usuario };
            return 0;
        }
        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = new object[] { usuario, empresa }.Concat(pDataIN).ToArray();
            return pDataIN.Length;
        }
        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }
        public void ActualizarSalidas(string pStCodProg)
        {
            string salida = "Salida " + pStCodProg + " de " + usuario;
            Console.WriteLine(salida);
            lock (Salidas)
            {
                Salidas.Add(salida);
            }
        }
        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma.Select(p => (object)(p + ".exe " + pStParams)).ToArray();
        }
        public int GenerarRMT(object[] pDataIN)
        {
            return pDataIN.Length;
        }
        public void AsignaEmpresa(object[] pDataIN)
        {
            empresa = (string)pDataIN[0];
        }
        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }
}
