// Stand-in for the application server that KBiIxtetix reaches over WCF. It runs no database: each
// call is answered from what it brings, the session's user and company, and the data packets kept
// per provider name across sessions.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KBiIxtetixBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KBiIxtetixService : IKBiIxtetixWCF
    {
        static readonly ConcurrentDictionary<string, object> paquetes = new ConcurrentDictionary<string, object>();
        object usuario;
        object empresa;

        static object Paquete(string ProviderName)
        {
            object paquete;
            if (ProviderName == null || !paquetes.TryGetValue(ProviderName, out paquete))
                throw new FaultException("No hay datos guardados para el proveedor '" + ProviderName + "'");
            return paquete;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            paquetes[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            RecsOut = 1;
            return Paquete(ProviderName);
        }
        public object AS_DataRequest(string ProviderName, object[] Data) { return Paquete(ProviderName); }
        public object AS_GetProviderNames() { return string.Join(",", paquetes.Keys); }
        public object AS_GetParams(string ProviderName, ref object OwnerData) { return Paquete(ProviderName); }
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) { return Paquete(ProviderName); }
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) { Paquete(ProviderName); }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pDataOUT = new object[0];
                pStError = "Usuario no valido: ingrese un usuario";
                return 1;
            }
            usuario = pDataIN[0];
            pDataOUT = new object[] { usuario };
            pStError = "";
            return 0;
        }
        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }
        public DateTime BuscarFechaServidor() { return DateTime.Now; }
        public void ActualizarSalidas(string pStCodProg)
        {
            if (string.IsNullOrEmpty(pStCodProg))
                throw new FaultException("Codigo de programa vacio");
        }
        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma.Select(p => (object)(p + pStParams)).ToArray();
        }
        public int GenerarRMT(object[] pDataIN) { return pDataIN.Length; }
        public void AsignaEmpresa(object[] pDataIN) { empresa = pDataIN[0]; }
        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pDataOUT = new object[0];
                pStError = "Sentencia SQL vacia";
                return 1;
            }
            pDataOUT = new object[] { usuario, empresa, pDataIN[0] };
            pStError = "";
            return 0;
        }
    }

    public static class Program
    {
        public static ServiceHost Abrir(string address)
        {
            var host = new ServiceHost(typeof(KBiIxtetixService));
            host.AddServiceEndpoint(typeof(IKBiIxtetixWCF), new NetTcpBinding(SecurityMode.None), address);
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            var address = args.Length > 0 ? args[0] : "net.tcp://127.0.0.1:8523/KBiIxtetixWCF";
            Abrir(address);
            Console.WriteLine("Servidor de aplicaciones escuchando en " + address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
