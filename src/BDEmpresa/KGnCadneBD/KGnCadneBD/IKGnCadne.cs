/*
 * Declares the COM-visible operations KGnCadne offers beside IAppServer. Each mirrors a service
 * operation but takes plain object and out object parameters, so COM clients can pass variants
 * that the implementation casts to object[].
 */
using System;
using System.Runtime.InteropServices;

namespace KGnCadneBD
{
    [Guid("F8BEC5F1-9EB3-4074-BED7-F9975C81FF2E")]
    [ComVisible(true)]
    public interface IKGnCadne
    {
        /// <summary>
        /// Must be called before the other members, since it creates the channel they all use.
        /// </summary>
        void Set_Appserver(string pStRepositorio, string pStServicio);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int Procesar(object pDataIN, out object pDataOUT, out string pStError);
        int Progreso(object pDataIN, out object pDataOUT, out string pStError);

    }
}
