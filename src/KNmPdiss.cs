/*
 * Exposes a COM-visible server object that forwards each call, including the Midas.IAppServer
 * data-provider calls, to a remote WCF service through an IPdissService channel. Set_Appserver
 * must run first because it creates the channel and stores the two connection values; ProgramLogin
 * then records its input. InicializaServer replays both stored calls to open a new channel and log
 * in again. AS_ApplyUpdates, AS_GetRecords, AS_DataRequest, AS_GetProviderNames, AS_GetParams,
 * AS_RowRequest and EjecutarSQL use it to retry once after a connection failure. Most errors are
 * rethrown as COMException, and Dispose closes or aborts the current channel.
 */
using System;
using System.Runtime.InteropServices;
using KNmPdissBD.ServiceReference;
using System.ServiceModel;
using KactusDiscovery;

namespace KNmPdissBD
{
    [ComVisible(true),
     Guid("159716D1-FA25-49F4-B77F-4A1030916BBF"),
     ProgId("KNmPdissBD.KNmPdiss"),
     ClassInterface(ClassInterfaceType.AutoDual)]
	public class KNmPdiss : IKNmPdiss, Midas.IAppServer, IDisposable
    {        
        /// <summary>
        /// Proxy for the remote service. It is null until Set_Appserver runs, so a call made before
        /// then fails with a NullReferenceException, which the general catch blocks turn into a
        /// COMException. Each reconnect through InicializaServer replaces it with a new channel.
        /// </summary>
        private IPdissService com;

        /// <summary>
        /// Last input passed to ProgramLogin, kept so InicializaServer can log in again with the
        /// same data.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// These receive the output and error text of the login that InicializaServer replays; only
        /// the error text is read, to build the exception on failure.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Connection values from the last Set_Appserver call, which InicializaServer replays to
        /// build a new channel.
        /// </summary>
        private string g_valueA;
        private string g_valueB;
        /// <summary>
        /// User-facing Spanish text saying the inactivity time was exceeded and asking the user to
        /// log in again. Several methods report timeouts and communication failures with it instead
        /// of the exception's own message.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        public KNmPdiss()
        {
        }

        /// <summary>
        /// Reconnects and logs in again by replaying Set_Appserver and ProgramLogin with the stored
        /// values, so it works only after both have run once. A login result of 1 counts as failure
        /// and is thrown as a COMException carrying the login's error text. ProgramLogin returns 1
        /// on communication errors and timeouts, so a failed reconnect also ends up here.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_valueA, g_valueB);
            int result = ProgramLogin(g_data_in, out g_data_out, out g_Txterror);
            if (result == 1) throw new COMException(g_Txterror);
        }

        #region "Metodos propios de cada Dll"

        public void Set_Appserver(string valueA, string valueB)
        {
            this.g_valueA = valueA;
            this.g_valueB = valueB;

            // The channel is taken from a ServiceWrapper built from the two values.
            var discovery = new ServiceWrapper<IPdissService>(valueA, valueB);
            com = discovery.Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }
        #endregion

        #region Metodos Originales de Midas.IAppServer

        /// <summary>
        /// Forwards the update delta and maps a null result to DBNull.Value for the COM caller.
        /// FaultException is caught before CommunicationException, which it derives from, so
        /// service-side faults are reported and not retried. Connection failures and timeouts
        /// reconnect and repeat the call once. The repeated call runs inside a catch block, so any
        /// exception it raises leaves the method unwrapped rather than as a COMException.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, Object Delta, int MaxErrors, out int ErrorCount, ref Object OwnerData)
        {
            try
            {
                Object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (result == null)
                    return DBNull.Value;
                else
                    return result;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();

                Object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (result == null)
                    return DBNull.Value;
                else
                    return result;
            }
            catch (TimeoutException)
            {
                InicializaServer();

                Object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (result == null)
                    return DBNull.Value;
                else
                    return result;
            }

            catch (Exception ex)
            {
                // Type name and message are joined with no separator, so the type's full name runs
                // straight into the message text.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// Normalizes arguments before the call: a null CommandText becomes an empty string, and
        /// Params is wrapped in a one-element array unless it already is an object array. For
        /// example, Params = 5 is sent as {5}, while DBNull is first replaced by an empty string
        /// and sent as {""}. Retry rules match AS_ApplyUpdates.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref Object Params, ref Object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";

            if (Params is System.DBNull)
                Params = "";

            Object[] tmpParams;
            if (Params is Object[] && !(Params is System.DBNull))
                tmpParams = (Object[])Params;
            else
            {
                tmpParams = new Object[1];
                tmpParams[0] = Params;
            }

            try
            {
                object ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref tmpParams, ref OwnerData);
                // Params handed back to the caller is always an empty string; anything the service
                // writes back into tmpParams is not copied out.
                Params = "";
                return ret;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();

                object ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref tmpParams, ref OwnerData);
                Params = "";
                return ret;
            }
            catch (TimeoutException)
            {
                InicializaServer();

                object ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref tmpParams, ref OwnerData);
                Params = "";
                return ret;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }            

        }

        /// <summary>
        /// Sends Data as an object array, or as {""} when the caller passes DBNull. The cast runs
        /// outside the try block, so a non-array value raises InvalidCastException directly instead
        /// of a COMException. Only communication failures reconnect and retry once; a timeout is
        /// reported with the inactivity Message.
        /// </summary>
        public object AS_DataRequest(string ProviderName, Object Data)
        {Object[] tmpData;
            if (!(Data is System.DBNull))
                tmpData = (Object[])Data;
            else
            {
                tmpData = new Object[1];
                tmpData[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, tmpData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();

                return com.AS_DataRequest(ProviderName, tmpData);
            }
            catch (TimeoutException toex)
            {
                throw new COMException(toex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Follows the AS_DataRequest error pattern: reconnect and retry once on a communication
        /// failure, and the inactivity message on a timeout.
        /// </summary>
        public Object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();

                return com.AS_GetProviderNames();
            }
            catch (TimeoutException toex)
            {
                throw new COMException(toex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

         /// <summary>
         /// Same error handling as AS_GetProviderNames. OwnerData is passed by reference, so values
         /// the service returns in it reach the caller.
         /// </summary>
         public Object AS_GetParams(string ProviderName, ref Object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException toex)
            {
                throw new COMException(toex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Same error handling as AS_GetProviderNames, with Row passed through unchanged.
        /// </summary>
        public Object AS_RowRequest(string ProviderName, Object Row, int RequestType, ref Object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
            
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException toex)
            {
                throw new COMException(toex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Never reconnects. A communication failure is thrown as a COMException with its own
        /// message, and a timeout with the inactivity Message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref Object Params, ref Object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException toex)
            {
                throw new COMException(toex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }        
       #endregion

        #region Métodos originales de las DLL

        /// <summary>
        /// Stores the input before casting so InicializaServer can replay it even if this call
        /// fails. The cast to object[] sits inside the try block, so a non-array input reaches the
        /// last catch and becomes a COMException with only the message. A return of 1 marks a
        /// failed login, which is how InicializaServer reads it.
        /// </summary>
        public Int32 ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                Object[] pDataIN = (Object[])p_data_in;
                Object[] pDataOUT;
                int ret = com.ProgramLogin(pDataIN, out pDataOUT, out p_txtError);
                p_data_out = pDataOUT;
                return ret;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Communication failures and timeouts during login are returned as a failed login
                // (1) with the message in p_txtError rather than thrown, and p_data_out holds 0
                // instead of an array.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (TimeoutException toex)
            {
                p_data_out = 0;
                p_txtError = toex.Message;
                return 1;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        /// <summary>
        /// Sends {""} when the caller passes DBNull; otherwise it casts the input to an object
        /// array outside the try block, so a non-array input raises InvalidCastException unwrapped.
        /// There is no retry: communication failures and timeouts are both reported as the
        /// exception type name followed directly by the inactivity Message.
        /// </summary>
        public Int32 Generic(Object pDataIN, out Object pDataOUT)
        {

         
            Object[] tmpDataIN;
            if (pDataIN is System.DBNull)
            {
                tmpDataIN = new Object[1];
                tmpDataIN[0] = "";
            }
            else
                tmpDataIN = (Object[])pDataIN;     

            try
            {
                Object[] tmpDataOUT;
                int ret = com.Generic(tmpDataIN, out tmpDataOUT);
                pDataOUT = tmpDataOUT;
                return ret;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException toex)
            {
                throw new COMException(toex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        /// <summary>
        /// Returns the date from the service. Unlike the methods above, each error message
        /// separates the type name from the text with two spaces, and nothing is retried.
        /// </summary>
        public System.DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException toex)
            {
                throw new COMException(toex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards the code unchanged, with the same two-space error format as BuscarFechaServidor
        /// and no retry.
        /// </summary>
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
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException toex)
            {
                throw new COMException(toex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        
        /// <summary>
        /// Casts the program array inside the try block, so an invalid input becomes a
        /// COMException. The result array from the service is returned through pDataOUT.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, 
                                                  String pStParams,
                                                  String pStTipUsua, 
                                                  String pStCodUsua,
                                                  out Object pDataOUT)
        {
            try
            {
                Object[] pDataIN = (Object[])pArrPrograma;
                Object[] pDataResult;
                com.BuscarPathProgramaArreglo(pDataIN, pStParams, pStTipUsua, pStCodUsua, out pDataResult);
                pDataOUT = pDataResult;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException toex)
            {
                throw new COMException(toex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's integer result unchanged; errors follow the BuscarFechaServidor
        /// format.
        /// </summary>
        public Int32 GenerarRMT(Object pDataIN)
        {
            try
            {
                Object[] tmpDataIN = (Object[])pDataIN;
                return com.GenerarRMT(tmpDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException toex)
            {
                throw new COMException(toex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Same pattern as GenerarRMT, but with no result.
        /// </summary>
        public void AsignaEmpresa(Object pDataIN)
        {
            try
            {
                Object[] tmpDataIN = (Object[])pDataIN;
                com.AsignaEmpresa(tmpDataIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException toex)
            {
                throw new COMException(toex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Retries once after reconnecting on communication failures and timeouts, like
        /// AS_ApplyUpdates. The input is cast again in each retry block because the variables
        /// declared in the try block are out of scope there. Exceptions from the retried call leave
        /// the method unwrapped.
        /// </summary>
        public Int32 EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError) 
        {
            try
            {
                Object[] tmpDataIN = (Object[])pDataIN;
                Object[] tmpDataOUT;
                int ret = com.EjecutarSQL(tmpDataIN, out tmpDataOUT, out pStError);
                pDataOUT = tmpDataOUT;
                return ret;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();

                Object[] tmpDataIN = (Object[])pDataIN;
                Object[] tmpDataOUT;
                int ret = com.EjecutarSQL(tmpDataIN, out tmpDataOUT, out pStError);
                pDataOUT = tmpDataOUT;
                return ret;
            }
            catch (TimeoutException)
            {
                InicializaServer();

                Object[] tmpDataIN = (Object[])pDataIN;
                Object[] tmpDataOUT;
                int ret = com.EjecutarSQL(tmpDataIN, out tmpDataOUT, out pStError);
                pDataOUT = tmpDataOUT;
                return ret;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        } 


        #endregion

        #region IDisposable Members

        /// <summary>
        /// Does nothing if Set_Appserver never ran. A faulted WCF channel throws on Close, so it is
        /// aborted instead; otherwise it is closed normally.
        /// </summary>
        public void Dispose()
        {
            if (com == null)
                return;
            if (((ICommunicationObject)com).State == CommunicationState.Faulted)
            {
                ((ICommunicationObject)com).Abort();
            }
            else
            {
                ((ICommunicationObject)com).Close();

            }
        }

        #endregion
    }

}
