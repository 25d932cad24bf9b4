// Stand-in for the maker's remote application server (its business rules and database, which
// can't be had): a Mono ServiceHost that implements IPdissService and answers each call from that
// call's own input. Started as: PdissServer.exe PORT
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using KNmPdissBD.ServiceReference;

namespace PdissServer
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
	public class PdissService : IPdissService
	{
		private string usuario;
		private string programa;
		private string empresa;
		private readonly List<string> proveedores = new List<string>();

		#region Host

		public static ServiceHost AbrirHost(int puerto)
		{
			var host = new ServiceHost(typeof(PdissService));
			host.AddServiceEndpoint(typeof(IPdissService), new NetTcpBinding(SecurityMode.None),
				"net.tcp://localhost:" + puerto + "/IPdissService");
			host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
			host.Open();
			return host;
		}

		static void Main(string[] args)
		{
			AbrirHost(int.Parse(args[0]));
			Console.WriteLine("PdissServer escuchando en net.tcp://localhost:" + args[0] + "/IPdissService");
			Thread.Sleep(Timeout.Infinite);
		}

		private void ValidarSesion()
		{
			if (usuario == null)
				throw new FaultException("Sesión no iniciada");
		}

		private static string PrimerItem(object[] datos)
		{
			return datos == null || datos.Length == 0 ? "" : Convert.ToString(datos[0]);
		}

		#endregion

		#region IPdissService

		public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			if (PrimerItem(pDataIN) == "")
			{
				pDataOUT = new object[0];
				pStError = "Falta el usuario";
				return 1;
			}
			usuario = PrimerItem(pDataIN);
			pDataOUT = pDataIN;
			pStError = "";
			return 0;
		}

		public int Generic(object[] pDataIN, out object[] pDataOUT)
		{
			ValidarSesion();
			pDataOUT = pDataIN;
			return pDataIN.Length;
		}

		public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			pStError = "";
			return Generic(pDataIN, out pDataOUT);
		}

		public int GenerarRMT(object[] pDataIN)
		{
			ValidarSesion();
			return pDataIN.Length;
		}

		public DateTime BuscarFechaServidor()
		{
			ValidarSesion();
			return DateTime.Now;
		}

		public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
		{
			ValidarSesion();
			pDataOUT = pArrPrograma;
		}

		public void ActualizarSalidas(string pStCodProg)
		{
			ValidarSesion();
			if (string.IsNullOrEmpty(pStCodProg))
				throw new FaultException("Falta el código del programa");
			programa = pStCodProg;
			Console.WriteLine("Salidas actualizadas del programa " + programa);
		}

		public void AsignaEmpresa(object[] pDataIN)
		{
			ValidarSesion();
			if (PrimerItem(pDataIN) == "")
				throw new FaultException("Falta la empresa");
			empresa = PrimerItem(pDataIN);
			Console.WriteLine("Empresa asignada: " + empresa);
		}

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			ValidarSesion();
			ErrorCount = 0;
			return Delta;
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
		{
			ValidarSesion();
			RecsOut = Params.Length;
			proveedores.Add(ProviderName);
			return CommandText;
		}

		public object AS_GetProviderNames()
		{
			ValidarSesion();
			return string.Join(",", proveedores);
		}

		public object AS_DataRequest(string ProviderName, object[] Data)
		{
			ValidarSesion();
			return Data.Length;
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			ValidarSesion();
			return ProviderName;
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			ValidarSesion();
			return Row;
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			ValidarSesion();
			Params = CommandText;
		}

		#endregion
	}
}
