// Stand-in for the Kactus KGnCadneWCF application server: serves the contract IKGnCadneWCF of
// KGnCadneBD's Reference.cs and answers each call from its input, printing what it got.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using KGnCadneBD.ServiceReference;

namespace KGnCadneWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class Servicio : IKGnCadneWCF
    {
        private string usuario;
        private Dictionary<string, object[]> parametros = new Dictionary<string, object[]>();

        static void Main(string[] args)
        {
            string direccion = args.Length > 0 ? args[0] : "net.tcp://localhost:8090/KGnCadneWCF";
            ServiceHost host = new ServiceHost(typeof(Servicio));
            host.AddServiceEndpoint(typeof(IKGnCadneWCF), new NetTcpBinding(SecurityMode.None), direccion);
            host.Open();
            Console.WriteLine("KGnCadneWCF escuchando en " + direccion);
            Thread.Sleep(Timeout.Infinite);
        }

        private static string Unir(string separador, IEnumerable<object> valores)
        {
            List<string> textos = new List<string>();
            foreach (object valor in valores ?? new object[0])
            {
                textos.Add(Convert.ToString(valor));
            }
            return string.Join(separador, textos);
        }

        private void Recibir(string operacion, params object[] argumentos)
        {
            Console.WriteLine(operacion + "(" + Unir(", ", Array.ConvertAll(argumentos, a => a is object[] ? "[" + Unir("|", (object[])a) + "]" : a)) + ")");
            if (usuario == null && operacion != "ProgramLogin")
            {
                throw new FaultException("Sesión no iniciada");
            }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Recibir("ProgramLogin", pDataIN);
            string usuarioIN = Convert.ToString(pDataIN[0]);
            if (usuarioIN == "")
            {
                pDataOUT = new object[0];
                pStError = "Falta el usuario";
                return 1;
            }
            usuario = usuarioIN;
            pDataOUT = new object[] { usuario };
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Recibir("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Recibir("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            parametros[ProviderName] = Params;
            RecsOut = Params.Length;
            return ProviderName + "|" + CommandText + "|" + Unir("|", Params);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Recibir("AS_DataRequest", ProviderName, Data);
            return Unir("|", Data);
        }

        public object AS_GetProviderNames()
        {
            Recibir("AS_GetProviderNames");
            return Unir(",", parametros.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Recibir("AS_GetParams", ProviderName, OwnerData);
            object[] parametrosProveedor;
            parametros.TryGetValue(ProviderName, out parametrosProveedor);
            return Unir("|", parametrosProveedor);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Recibir("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Recibir("AS_Execute", ProviderName, CommandText, Params, OwnerData);
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Recibir("Generic", pDataIN);
            pDataOUT = pDataIN;
            return 0;
        }

        public DateTime BuscarFechaServidor()
        {
            Recibir("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Recibir("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Recibir("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Recibir("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Recibir("AsignaEmpresa", pDataIN);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Recibir("EjecutarSQL", pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public int Procesar(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Recibir("Procesar", pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public int Progreso(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Recibir("Progreso", pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }
}
