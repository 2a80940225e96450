/*
 * Exposes a remote WCF service to COM clients. Each IKNmAucau and IAppServer call is forwarded to
 * the channel held in com, its results are handed back, and service errors are rethrown as
 * COMException. Set_Appserver must run first to build the channel. ProgramLogin saves its input so
 * that InicializaServer can later rebuild the channel and log in again from the saved host, port
 * and login data. On CommunicationException several methods call InicializaServer and retry the
 * request once, while the others and most timeouts only report the failure. Dispose closes the
 * channel, or aborts it when it has faulted.
 */
using Midas;
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
namespace KNmAucauBD
{
    /// <summary>
    /// Registered for COM with a fixed class GUID and ProgId, so clients can create it by that
    /// ProgId; AutoDual also exposes the public methods through a generated dual interface.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("4388B88B-000B-4FD0-9A6C-83EA27833076")]
    [ProgId("KNmAucauBD.KNmAucau")]
    public class KNmAucau : IKNmAucau, IAppServer, IDisposable
    {
        /// <summary>
        /// Stays null until Set_Appserver runs. Any call made before that raises
        /// NullReferenceException inside its try, which the general catch turns into a
        /// COMException.
        /// </summary>
        KNmAucauBD.ServiceReference.IKNmAucauWCF com = null;
        /// <summary>
        /// Appended directly after the exception's full type name in the timeout and communication
        /// messages, so the COM client sees the type name followed by this text.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Holds the last ProgramLogin input so InicializaServer can replay the same login after
        /// the connection is lost.
        /// </summary>
        private object g_data_in = null;
        private object g_data_out = null;
        private string g_Txterror = null;
        /// <summary>
        /// Saved by Set_Appserver so InicializaServer can rebuild the channel against the same
        /// endpoint.
        /// </summary>
        private string g_host = null;
        private string g_port = null;
        /// <summary>
        /// Rebuilds the channel from the saved host and port and logs in again with the saved
        /// input. It only works after both Set_Appserver and ProgramLogin have run once, since
        /// otherwise the saved values are still null.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
            // ProgramLogin returns 1 both for a server-side refusal and for a communication or
            // timeout failure, so a failed reconnection surfaces here as a COMException carrying
            // that error text.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }
        /// <summary>
        /// Forwards a delta for the named provider to the service and returns its result. After a
        /// communication failure it reconnects and retries once.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object ret = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                // A null result is replaced by DBNull.Value before it goes back to the COM caller.
                if (ret == null)
                    return DBNull.Value;
                else
                    return ret;
            }
            catch (FaultException fx)
            {
                // FaultException derives from CommunicationException, so this clause has to stay
                // first; in a later position, server-side faults would trigger a reconnect and a
                // retry instead of being reported.
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                // The retry runs once. Anything it or InicializaServer throws leaves the method
                // unwrapped, because exceptions raised inside a catch block are not handled by its
                // sibling catch clauses.
                InicializaServer();
                object ret = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (ret == null)
                    return DBNull.Value;
                else
                    return ret;
            }
            catch (TimeoutException tex)
            {
                // After a timeout the session is rebuilt but the request is not repeated; the
                // caller gets the error and has to issue the call again.
                InicializaServer();
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// The contract takes Params as object[], so the COM value is normalised first. For
        /// example, DBNull becomes {""}, a scalar 5 becomes {5}, and an object[] {1, 2} is passed
        /// as it is.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null command text is sent as an empty string.
            if (CommandText == null)
                CommandText = "";
            if (Params is System.DBNull)
                Params = "";
            object[] sParams;
            if (Params is object[] && !(Params is System.DBNull))
            {
                sParams = (object[])Params;
            }
            else
            {
                sParams = new object[1];
                sParams[0] = Params;
            }

            try
            {
                object ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref sParams, ref OwnerData);

                // On success the caller's Params is overwritten with an empty string, so any
                // values the service writes back into sParams never reach the COM caller.
                Params = "";
                return ret;
            }
            catch (FaultException fx)
            {
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                InicializaServer();
                object ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref sParams, ref OwnerData);
                Params = "";
                return ret;
            }
            catch (TimeoutException tex)
            {
                // Unlike the other methods, a timeout here leads to a reconnect and one retry
                // rather than an error.
                InicializaServer();
                object ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref sParams, ref OwnerData);
                Params = "";
                return ret;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Sends a data request for the named provider and returns the service's reply,
        /// reconnecting and retrying once after a communication failure.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] sData;
            // This cast runs before the try block, so a non-DBNull value that is not an object[]
            // raises InvalidCastException directly instead of a COMException.
            if (!(Data is System.DBNull))
            {
                sData = (object[])Data;
            }
            else
            {
                // DBNull is sent as a one-element array holding an empty string.
                sData = new object[1];
                sData[0] = "";
            }

            try
            {
                return com.AS_DataRequest(ProviderName, sData);
            }
            catch (FaultException fx)
            {
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, sData);
            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {

                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Returns the provider names reported by the service. A communication failure leads to one
        /// reconnect and retry, and a timeout is only reported.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();

            }
            catch (FaultException fx)
            {
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Fetches the parameters of the named provider, passing OwnerData both ways, with the same
        /// reconnect-once handling as AS_GetProviderNames.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException fx)
            {
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Sends a row request for the named provider, with the same reconnect-once handling on a
        /// communication failure.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException fx)
            {
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Runs a command on the named provider. Here a communication failure is not retried: every
        /// failure is reported as a COMException.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException fx)
            {
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                throw new COMException(cex.Message);
            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        //-----------------------------------------------------------------------------//
        //-------------------------   INTERFAZ IKNmAucau   ---------------------------//
        //-----------------------------------------------------------------------------//
        public KNmAucau() { }
        /// <summary>
        /// Must be the first call on a new instance, because every other method uses the channel
        /// built here; calling it again replaces com with a new channel.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;

            com = new KactusDiscovery.ServiceWrapper<KNmAucauBD.ServiceReference.IKNmAucauWCF>(host, port).Channel;
        }
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Saved before the cast and the call, so later reconnects replay exactly this
                // input even if this login fails.
                g_data_in = p_data_in;

                // A value that is not an object[] throws InvalidCastException, which the last
                // clause reports as a COMException with only the message text.
                object[] sIn = (object[])p_data_in;
                object[] sOut;
                int result = com.ProgramLogin(sIn, out sOut, out p_txtError);
                p_data_out = sOut;

                return result;
            }
            catch (FaultException fx)
            {
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                // Connection problems are not thrown; they return 1 with the exception text, the
                // convention InicializaServer relies on to detect a failed re-login.
                p_data_out = 0;
                p_txtError = cex.Message;
                return 1;
            }
            catch (TimeoutException tex)
            {
                p_data_out = 0;
                p_txtError = tex.Message;
                return 1;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }
        /// <summary>
        /// Forwards an object array to the service's Generic operation and returns its status code
        /// and output array, without reconnecting on failure.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {

            object[] sIn;
            // As in AS_DataRequest, DBNull becomes {""}, and a non-array value fails its cast
            // before the try block.
            if (pDataIN is System.DBNull)
            {
                sIn = new object[1];
                sIn[0] = "";
            }
            else
                sIn = (object[])pDataIN;
            try
            {
                object[] sOut;
                int result = com.Generic(sIn, out sOut);
                pDataOUT = sOut;
                return result;
            }
            catch (FaultException fx)
            {
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                throw new COMException(cex.GetType().FullName + Message);
            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Returns the server's current date and time; every failure becomes a COMException.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException fx)
            {
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                // From here on the messages put two spaces between the exception type name and the
                // text, unlike the AS_ methods.
                throw new COMException(cex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {

                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException fx)
            {
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                throw new COMException(cex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// Sends the program array, parameter string and user type and code, and hands back the
        /// service's output array.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] sIn = (object[])pArrPrograma;
                object[] sOut;
                com.BuscarPathProgramaArreglo(sIn, pStParams, pStTipUsua, pStCodUsua, out sOut);
                pDataOUT = sOut;
            }
            catch (FaultException fx)
            {
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                throw new COMException(cex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// Sends the input array to the service and returns its integer result.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] sIn = (object[])pDataIN;

                return com.GenerarRMT(sIn);
            }
            catch (FaultException fx)
            {
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                throw new COMException(cex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// Sends the input array to the service, which returns nothing.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] sIN = (object[])pDataIN;
                com.AsignaEmpresa(sIN);
            }
            catch (FaultException fx)
            {
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                throw new COMException(cex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException tex)
            {
                throw new COMException(tex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        /// <summary>
        /// Runs the request described by the input array on the service and returns its status
        /// code, output array and error text. After a communication failure it reconnects and
        /// retries once; after a timeout it reconnects and then reports the error.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] sIN = (object[])pDataIN;

                object[] sOUT;
                int result = com.EjecutarSQL(sIN, out sOUT, out pStError);

                pDataOUT = sOUT;

                return result;
            }
            catch (FaultException fx)
            {
                throw new COMException(fx.Message);
            }
            catch (System.ServiceModel.CommunicationException cex)
            {
                // The input is cast again here because the variable declared in the try block is
                // out of scope in the catch.
                InicializaServer();

                object[] sIN = (object[])pDataIN;

                object[] sOUT;
                int result = com.EjecutarSQL(sIN, out sOUT, out pStError);

                pDataOUT = sOUT;

                return result;
            }
            catch (TimeoutException tex)
            {
                InicializaServer();
                throw new COMException(tex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {

                throw new COMException(ex.GetType().FullName+ "  " + ex.Message);
            }
        }


        private void OnChannelFaulted(object sender, EventArgs e)
        {
 
        }
        /// <summary>
        /// Releases the WCF channel; nothing is done if Set_Appserver never ran.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                // Close on a faulted channel throws, so a faulted channel is aborted instead. The
                // cast assumes the channel object implements IClientChannel.
                if (((IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                    ((IClientChannel)com).Abort();
                else
                    ((IClientChannel)com).Close();
            }
        }
    }
}
