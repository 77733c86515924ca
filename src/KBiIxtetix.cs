/*
 * KBiIxtetix lets COM clients call a remote WCF service: each operation forwards its arguments to
 * the IKBiIxtetixWCF channel held in com, and most failures become a COMException. Set_Appserver
 * must run first to build the channel. ProgramLogin records its input so that InicializaServer can
 * rebuild the channel from the stored address and service name and log in again. Several members
 * use this to reconnect and retry once after a communication failure, and AS_GetRecords and
 * EjecutarSQL also do so after a timeout; the others report the failure. COM arguments arrive as
 * object and are cast or wrapped into the object[] shapes the contract takes.
 */
using System;
using System.Runtime.InteropServices;
using KactusDiscovery;
using System.ServiceModel;
using KBiIxtetixBD.ServiceReference;

namespace KBiIxtetixBD
{
    /// <summary>
    /// AutoDual exposes the class's own members to COM through a dual interface, and the ProgId
    /// lets COM clients create it by name.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual),
    ComVisible(true),
    Guid("8F961100-F1B0-4503-8C41-37A0243F4240"),
    ProgIdAttribute("KBiIxtetixBD.KBiIxtetix")]
    public class KBiIxtetix : IKBiIxtetix, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// The WCF session channel every operation calls; it is null until Set_Appserver runs and
        /// is replaced each time that runs. Calls made while it is null raise a
        /// NullReferenceException, which the final handlers rethrow as a COMException.
        /// </summary>
        private IKBiIxtetixWCF com;

        /// <summary>
        /// Text appended to the exception type name when a timeout or lost connection is reported
        /// instead of retried.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        public KBiIxtetix()
        {

        }
        /// <summary>
        /// Input of the last ProgramLogin call, which InicializaServer replays after a reconnect.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Receive the output and error text of the replayed login; only g_Txterror is read, to
        /// build the exception when the login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Kept by Set_Appserver so InicializaServer can rebuild the same connection.
        /// </summary>
        private string g_address;
        private string g_serviceName;
        /// <summary>
        /// Rebuilds the channel and logs in again with the stored values before a retry. Only a
        /// result of 1 counts as failure. ProgramLogin returns 0 from its communication and timeout
        /// handlers, so those cases do not throw here, and the retry proceeds on the new channel.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_address, g_serviceName);
            var loginResult = ProgramLogin(g_data_in, out g_data_out, out g_Txterror);
            if (loginResult == 1)
            {
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException derives from CommunicationException, so its handler has to come
            // first; if the order were reversed, the compiler would reject the later clause.
            // TimeoutException is unrelated and needs its own handler.
            try
            {
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is returned as DBNull.Value, which COM interop marshals as a null
                // variant rather than an empty one.
                return result == null ? DBNull.Value : result;
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // A communication failure leads to one reconnect and one retry. An exception from
                // the retry escapes this handler unconverted.
                InicializaServer();
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return result == null ? DBNull.Value : result;
            }
            catch (TimeoutException e)
            {
                // The server may already have applied the delta, so a timeout is reported as
                // expired inactivity instead of sending the delta again.
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        /// <summary>
        /// Retries once after a communication failure and once after a timeout, each time on a
        /// channel rebuilt by InicializaServer; exceptions from the retry are not converted.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";
            // The contract needs an array. DBNull becomes "" and then {""}, an existing object[]
            // is passed as is, and any other value, null included, is wrapped, so 7 becomes {7}.
            if (Params is DBNull)
                Params = "";
            object[] pParams = Params is object[] ? (object[])Params : new object[1] { Params };
            try
            {
                object objRet = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParams, ref OwnerData);
                // The caller's Params is reset to "" after the call, so values the server returns
                // in pParams never reach it.
                Params = "";
                return objRet;
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object objRet = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParams, ref OwnerData);
                Params = "";
                return objRet;
            }
            catch (TimeoutException)
            {
                // A timeout is retried here as well, unlike in AS_ApplyUpdates and AS_DataRequest,
                // which report it.
                InicializaServer();
                object objRet = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParams, ref OwnerData);
                Params = "";
                return objRet;
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        public object AS_DataRequest(string ProviderName, object Data)
        {
            // DBNull becomes {""}; anything else must be an object[] or null. The cast runs before
            // the try, so a wrong type escapes as InvalidCastException, not as a COMException.
            object[] _Data = (!(Data is DBNull)) ? (object[])Data : new object[1] { "" };
            try
            {
                return com.AS_DataRequest(ProviderName, _Data);
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                // The retry reuses _Data, which was already converted before the first attempt.
                return com.AS_DataRequest(ProviderName, _Data);
            }
            catch (TimeoutException e)
            {
                // Unlike AS_GetRecords, a timeout here is reported as expired inactivity instead
                // of being retried.
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                // As in the other retrying members, the second call is outside the try, so its
                // failure reaches the caller as the raw exception type.
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Unlike the other AS_ members, a communication failure is not retried here; it
                // becomes a COMException that carries only the WCF message.
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        /// <summary>
        /// Stores both values so InicializaServer can rebuild the channel after a failure.
        /// Replacing com aborts the previous channel.
        /// </summary>
        public void Set_Appserver(string address, string serviceName)
        {
            g_address = address;
            g_serviceName = serviceName;
            // The first call finds com null and skips this. Later calls drop the old session at
            // once, without a close handshake, which Abort does even for a faulted channel.
            if (com != null)
                ((IClientChannel)com).Abort();
            // The channel proxy also implements IClientChannel, which the casts above and in
            // Dispose depend on.
            com = new KactusDiscovery.ServiceWrapper<IKBiIxtetixWCF>(address, serviceName).Channel;
        }
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the call, so even an input whose login fails is the one
                // InicializaServer replays.
                g_data_in = p_data_in;
                object[] pDataOut;
                // p_data_in must be an object[] or null; any other type throws
                // InvalidCastException, which the last handler turns into a COMException.
                var i = com.ProgramLogin((object[])p_data_in, out pDataOut, out p_txtError);
                p_data_out = pDataOut;
                return i;
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // A lost connection or a timeout is reported as a return value of 0, with the
                // message in p_txtError and the boxed int 0 in p_data_out, not as an exception.
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
            }
            catch (TimeoutException e)
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
        }
        public int Generic(object pDataIN, out object pDataOUT)
        {
            // DBNull becomes {""}; any non-array throws InvalidCastException here, outside the
            // try, so it reaches the caller unconverted.
            object[] pDataIn = (pDataIN is DBNull) ? new object[1] { "" } : (object[])pDataIN;
            try
            {
                object[] pDataOut;
                var r = com.Generic(pDataIn, out pDataOut);
                pDataOUT = pDataOut;
                return r;
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Generic never reconnects: a lost connection or a timeout is reported with the
                // inactivity text.
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
            }
        }
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // From here on, the type name and the text are separated by two spaces, unlike in
                // the members above.
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                // The operations from here to EjecutarSQL report failures the same way as
                // BuscarFechaServidor and never retry.
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] pDataOut;
                // The cast is inside the try, so a non-array argument is reported through the last
                // handler as a COMException naming InvalidCastException.
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out pDataOut);
                pDataOUT = pDataOut;
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] pDataOut;
                var v = com.EjecutarSQL((object[])pDataIN, out pDataOut, out pStError);
                pDataOUT = pDataOut;
                return v;
            }
            catch (FaultException e)
            {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (CommunicationException)
            {
                // Both a communication failure and a timeout lead to InicializaServer and one more
                // send of the same request. The retried call sits outside the try, so its
                // exceptions are not converted.
                InicializaServer();
                object[] pDataOut;
                var v = com.EjecutarSQL((object[])pDataIN, out pDataOut, out pStError);
                pDataOUT = pDataOut;
                return v;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] pDataOut;
                var v = com.EjecutarSQL((object[])pDataIN, out pDataOut, out pStError);
                pDataOUT = pDataOut;
                return v;
            }
            catch (Exception e)
            {
                throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// A faulted channel is aborted because Close on a faulted channel throws. Only the current
        /// channel is released here; Set_Appserver aborts the ones it replaces.
        /// </summary>
        public void Dispose()
        {
            // com is still null if Set_Appserver never ran, and then there is nothing to release.
            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }

    }
}
