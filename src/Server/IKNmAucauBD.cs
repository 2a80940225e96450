/*
 * Declares the COM-visible contract that COM clients call. The KNmAucau class below implements it
 * by forwarding each call to a WCF channel and returning status codes, output arrays or the server
 * date.
 */
using System;
using System.Runtime.InteropServices;
namespace KNmAucauBD
{
    [ComVisible(true)]
    [Guid("11097847-FB62-4E8B-B20A-8BDE13549428")]
    public interface IKNmAucau
    {
        void Set_Appserver(string host, string port);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(String pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
