/*
 * Exposes a remote service to COM clients: each IAppServer and IKGnCadne call is forwarded over a
 * WCF channel, and errors are rethrown as COMException. Set_Appserver must run first to build the
 * channel. ProgramLogin should follow, because it records the login input that reconnection
 * replays. For several operations a CommunicationException or TimeoutException triggers
 * InicializaServer, which rebuilds the channel from the stored repository and service names, logs
 * in again and repeats the call once. Other operations convert these errors straight into a
 * COMException, and ProgramLogin reports them through its out error text. Some inputs arriving as
 * COM variants are normalised to object[] before sending, with DBNull mapped to a one-element
 * array holding an empty string.
 */
using System;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using Midas;
using System.ServiceModel;
using System.ServiceModel.Channels;
using KactusDiscovery;

namespace KGnCadneBD
{
    // Note: run the "Register for Interop" option to enable this as a
    //       cominterfacewrapper.


    [Guid("5BA7B3A4-45AB-45BE-A547-303CA44C36EE"), ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual), ProgId("KGnCadneBD.KGnCadne")]
    public class KGnCadne : IAppServer, IKGnCadne, IDisposable
    {

        /// <summary>
        /// Text appended to the exception type name when a timeout, or in some methods a
        /// communication error, is reported to COM instead of being retried.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Client channel to the service. It is null until Set_Appserver runs, so a forwarding call
        /// made earlier fails with a NullReferenceException, which that call's general handler
        /// wraps in a COMException.
        /// </summary>
        private KGnCadneBD.ServiceReference.IKGnCadneWCF com;

        /// <summary>
        /// Last input passed to ProgramLogin, kept so InicializaServer can log in again with the
        /// same data after rebuilding the channel.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Receive the outputs of the replayed login; only g_Txterror is read, as the exception
        /// message when the re-login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Repository and service names from the last Set_Appserver call, reused by
        /// InicializaServer to build a replacement channel.
        /// </summary>
        private string g_Repositorio;
        private string g_Servicio;

        #region  Interface IAppServer

        /// <summary>
        /// Forwards a batch of changes. On a communication error or a timeout the channel is
        /// rebuilt and the call is repeated once with the same arguments.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
     
                object varRetorno;

                varRetorno = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                
                // A null result is replaced by DBNull.Value so the COM caller receives a null
                // variant rather than a null reference.
                if (varRetorno == null)
                {
                    varRetorno = DBNull.Value;
                }

                return varRetorno;

            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so this clause must stay
                // ahead of the next one; faults raised by the service itself are reported without
                // reconnecting.
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                
                // Rebuilds the channel and logs in again before the retry. If this or the retried
                // call throws, the exception leaves the method directly, because the handlers of a
                // try do not cover code inside its own catch blocks.
                InicializaServer();

                object varRetorno;
                
                varRetorno = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (varRetorno == null)
                {
                    varRetorno = DBNull.Value;
                }
                return varRetorno;

            }
            catch (TimeoutException)
            {
                InicializaServer();

                object varRetorno;

                varRetorno = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (varRetorno == null)
                {
                    varRetorno = DBNull.Value;
                }
                return varRetorno;
            }
            catch (Exception ex)
            {
                // Any other error reaches COM with its type name directly in front of the message,
                // with no separator, e.g. "System.InvalidCastException" followed immediately by
                // the exception text.
                throw new COMException(ex.GetType().FullName + ex.Message);
                
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // The service receives an empty string instead of a null command text.
            if (CommandText == null)
            {
                CommandText = "";
            }

            // Normalises Params to an array. Examples: DBNull becomes "" and then {""}; a scalar
            // such as 5 becomes {5}; an object[] passes through unchanged.
            if (Params is DBNull)
            {
                Params = "";
            }

            object[] arrParams;

            if (Params is object[] && !(Params is DBNull))
            {

                arrParams = (object[])Params;
            }
            else
            {
                arrParams = new object[1];
                arrParams[0] = Params;
            }

            try
            {
                object varRetorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrParams, ref OwnerData);
                // The caller's Params always comes back as an empty string; values the service
                // writes into arrParams are not copied back.
                Params = "";
                return varRetorno;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Reconnects and retries with the same normalised arrParams and OwnerData;
                // timeouts below are handled the same way.
                InicializaServer();
                object varRetorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrParams, ref OwnerData);
                Params = "";
                return varRetorno;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object varRetorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrParams, ref OwnerData);
                Params = "";
                return varRetorno;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
                
            }
        }
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] arrData;

            // Any value other than DBNull is cast to object[]. A value of another type throws
            // here, before the try, so none of the handlers below wrap it. A null Data passes
            // through as a null array.
            if (!(Data is DBNull))
            {

                arrData = (object[])Data;
            }
            else
            {
                arrData = new object[1];
                arrData[0] = "";
            }

            try
            {

                return com.AS_DataRequest(ProviderName, arrData);

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Only communication errors trigger a reconnect in this method; a timeout is
                // reported with the session-expiry text instead of being retried.
                InicializaServer();

                return com.AS_DataRequest(ProviderName, arrData);
                
            }
            catch (TimeoutException ex)
            {
                // For example, a timeout produces "System.TimeoutException" immediately followed
                // by Message.
                throw new COMException(ex.GetType().FullName + Message);
                
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetProviderNames()
        {

            try
            {
                return com.AS_GetProviderNames();

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Same reconnect-and-retry as AS_DataRequest; the retried call gets no further
                // handling.
                InicializaServer();

                return com.AS_GetProviderNames();
                
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
                
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {

            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                InicializaServer();

                return com.AS_GetParams(ProviderName, ref OwnerData);
                
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
                
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Passes Row, RequestType and OwnerData through unchanged; error handling follows
        /// AS_DataRequest.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {

            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
             
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
                
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
                
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {

            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Unlike the other IAppServer calls, a communication error here is not retried;
                // the WCF message goes to COM as is.
                throw new COMException(ex.Message);
                
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
                
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        #endregion

        #region Interface IKGnCadne

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the call, even if the login then fails, so later reconnects replay
                // this input.
                g_data_in = p_data_in;

                object[] dataOut;
                // p_data_in must be an object[] or null. Otherwise the cast throws inside the try
                // and reaches COM as a COMException carrying only the message.
                int varReturn = com.ProgramLogin((object[])p_data_in, out dataOut, out p_txtError);
                p_data_out = dataOut;
                return varReturn;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException e) //Comunicación con el servidor
            {
                // Connection problems are not thrown: the method returns 0, a boxed 0 as output,
                // and the exception text as the error. InicializaServer treats only 1 as failure,
                // so a re-login that cannot reach the server lets the retry go ahead.
                p_data_out = 0;
                p_txtError = e.Message; 
                return 0;
            }
            catch (TimeoutException e)//Comunicación con el servidor
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {

            object[] dataIn;

            // DBNull becomes {""}. Any other value must be an object[], and a failing cast here
            // happens before the try.
            if (pDataIN is DBNull)
            {
                dataIn = new object[1];
                dataIn[0] = "";
            }
            else
            {
                dataIn = (object[])pDataIN;
            }
            try
            {
                object[] dataOut;
                int varReturn = com.Generic(dataIn, out dataOut);
                pDataOUT = dataOut;
                return varReturn;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // No retry in this method: both connection errors and timeouts report the
                // session-expiry text.
                throw new COMException(ex.GetType().FullName + Message);
                
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
                
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Methods from here to AsignaEmpresa separate the type name from the text with two
                // spaces, e.g. "System.TimeoutException  " followed by Message.
                throw new COMException(ex.GetType().FullName + "  " + Message);
                
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
                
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
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
                
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
                
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }


        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {

            try
            {
                object[] dataOut;

                // pArrPrograma must be an object[]; the returned array is handed back as a plain
                // object so COM sees a variant.
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out dataOut);
                pDataOUT = dataOut;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
                
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
                
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }


        /// <summary>
        /// Returns the service's result unchanged and, like the methods around it, does not
        /// reconnect on connection errors.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
                
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
                
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
                
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
                
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] dataOut;
                int iReturn = com.EjecutarSQL((object[])pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return iReturn;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Reconnects and repeats the call once; pDataIN is cast again for the retry, and
                // pStError comes from the retried call.
                InicializaServer();
                object[] dataOut;
                int iReturn = com.EjecutarSQL((object[])pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return iReturn;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] dataOut;
                int iReturn = com.EjecutarSQL((object[])pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return iReturn;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        //// I N I C I O
        public int Procesar(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] dataOut;
                int iReturn = com.Procesar((object[])pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return iReturn;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Same single retry after reconnecting as EjecutarSQL, with the same input array.
                InicializaServer();
                object[] dataOut;
                int iReturn = com.Procesar((object[])pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return iReturn;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] dataOut;
                int iReturn = com.Procesar((object[])pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return iReturn;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        //// F I N 


        public int Progreso(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] dataOut;
                int iReturn = com.Progreso((object[])pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return iReturn;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Same retry pattern as EjecutarSQL and Procesar; a failure during the retry
                // leaves the method unwrapped.
                InicializaServer();
                object[] dataOut;
                int iReturn = com.Progreso((object[])pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return iReturn;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] dataOut;
                int iReturn = com.Progreso((object[])pDataIN, out dataOut, out pStError);
                pDataOUT = dataOut;
                return iReturn;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Leaves com null; Set_Appserver must be called before any forwarding method.
        /// </summary>
        public KGnCadne()
        {
            
        }

        /// <summary>
        /// Called only from the retry paths. The service contract requires a session, so a rebuilt
        /// channel starts a new session and the login is replayed with the stored input. A return
        /// of 1 stops the retry with the login's error text. If ProgramLogin never ran, g_data_in
        /// is null and that null is sent as the login input.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_Repositorio, g_Servicio);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        /// <summary>
        /// Records the names for InicializaServer, then builds a new channel through
        /// ServiceWrapper; any earlier channel is replaced by the new one.
        /// </summary>
        public void Set_Appserver(string pStRepositorio, string pStServicio){
            //Para la s versiones que trae el parámetro
            g_Repositorio = pStRepositorio;
            g_Servicio = pStServicio;
            //Busca configuración en el repositorio de configuración del API KactusDiscovery
            com = new ServiceWrapper<KGnCadneBD.ServiceReference.IKGnCadneWCF>(pStRepositorio, pStServicio).Channel;
        }

        void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        public void Dispose()
        {
            
                if (com != null)
            {
                // A faulted WCF channel must be aborted because Close on it throws; otherwise
                // Close ends the session in an orderly way.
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
