/*
 * Declares the COM-visible interface through which COM clients reach KBiIxtetix; each member
 * except Set_Appserver mirrors an operation of the WCF contract, taking object where that contract
 * takes object[].
 */
using System;
using System.Runtime.InteropServices;

namespace KBiIxtetixBD
{
    [
    Guid("74655F1C-059E-4BC0-99EA-602189932B37"),
    ComVisible(true)
    ]
    public interface IKBiIxtetix
    {
        /// <summary>
        /// Must be called before the others, because it creates the channel they use.
        /// </summary>
        void Set_Appserver(string address, string serviceName);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

    }
}
