using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmPdissBD;
using PdissServer;
using Xunit;

namespace KNmPdissBD.Tests
{
	// Opens the stand-in server in-process on a free loopback port.
	public class ServidorFixture : IDisposable
	{
		public readonly int Puerto;
		public ServiceHost Host;

		public ServidorFixture()
		{
			// Port 0 lets the OS pick a free loopback port. The listener is stopped right after so
			// that the service host can bind that port.
			var libre = new TcpListener(IPAddress.Loopback, 0);
			libre.Start();
			Puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
			libre.Stop();
			Host = PdissService.AbrirHost(Puerto);
		}

		// Drops every session, as a restart of the application server does.
		public void Reabrir()
		{
			// Reopening on the same port drops every session, so usuario is null again and each
			// call faults with "Sesión no iniciada" until someone logs in again.
			Host.Close();
			Host = PdissService.AbrirHost(Puerto);
		}

		public void Dispose()
		{
			Host.Close();
		}
	}

	public class KNmPdissTests : IClassFixture<ServidorFixture>, IDisposable
	{
		private readonly ServidorFixture servidor;
		/// <summary>
		/// xUnit builds a new test-class instance for each test, so each test gets a fresh client,
		/// and Dispose closes it.
		/// </summary>
		private readonly KNmPdiss pdiss = new KNmPdiss();
		private object salida;
		private object owner;
		private string error;
		private int recs;

		public KNmPdissTests(ServidorFixture servidor)
		{
			this.servidor = servidor;
			pdiss.Set_Appserver("localhost", servidor.Puerto.ToString());
		}

		public void Dispose()
		{
			pdiss.Dispose();
		}

		private void Login()
		{
			Assert.Equal(0, pdiss.ProgramLogin(new object[] { "ana" }, out salida, out error));
		}

		[Fact]
		public void ProgramLogin_DevuelveLosDatosOElErrorDelServidor()
		{
			Login();
			Assert.Equal(new object[] { "ana" }, salida);
			// The server's PrimerItem gives "" for the empty user, so it answers 1 with "Falta el
			// usuario".
			Assert.Equal(1, pdiss.ProgramLogin(new object[] { "" }, out salida, out error));
			Assert.Equal("Falta el usuario", error);
			// With the host closed, the test expects login to return 1 with some error text rather
			// than throw.
			servidor.Host.Close();
			Assert.Equal(1, pdiss.ProgramLogin(new object[] { "ana" }, out salida, out error));
			Assert.NotEqual("", error);
			servidor.Reabrir();
		}

		[Fact]
		public void ErroresDelServidor_LleganComoCOMExceptionConSuTexto()
		{
			Assert.Equal("Sesión no iniciada", Assert.Throws<COMException>(() => pdiss.BuscarFechaServidor()).Message);
			Login();
			Assert.Equal("Falta el código del programa", Assert.Throws<COMException>(() => pdiss.ActualizarSalidas("")).Message);
			Assert.Equal("Falta la empresa", Assert.Throws<COMException>(() => pdiss.AsignaEmpresa(new object[] { "" })).Message);
			pdiss.ActualizarSalidas("NM001");
			pdiss.AsignaEmpresa(new object[] { "01" });
		}

		[Fact]
		public void LlamadasMidas_ConviertenLosValoresCOM()
		{
			Login();
			object prms = 5;
			// The server sets RecsOut from Params.Length, so recs of 1 means the scalar 5 arrived
			// as a one-element array. The null CommandText is expected back as "", both as the
			// result and in prms.
			Assert.Equal("", pdiss.AS_GetRecords("prov1", -1, out recs, 0, null, ref prms, ref owner));
			Assert.Equal(1, recs);
			Assert.Equal("", prms);
			prms = DBNull.Value;
			pdiss.AS_GetRecords("prov2", -1, out recs, 0, "select 1", ref prms, ref owner);
			Assert.Equal(1, recs);
			// Each session's proveedores list keeps the order of the AS_GetRecords calls, and the
			// names are joined by commas.
			Assert.Equal("prov1,prov2", pdiss.AS_GetProviderNames());
			Assert.Equal(DBNull.Value, pdiss.AS_ApplyUpdates("prov1", null, 0, out recs, ref owner));
			Assert.Equal(1, pdiss.AS_DataRequest("prov1", DBNull.Value));
			pdiss.AS_Execute("prov1", "exec x", ref prms, ref owner);
			Assert.Equal("exec x", prms);
			Assert.Equal("prov1", pdiss.AS_GetParams("prov1", ref owner));
			Assert.Equal("fila", pdiss.AS_RowRequest("prov1", "fila", 0, ref owner));
		}

		[Fact]
		public void LlamadasDeLaDll_DevuelvenLoCalculadoDeSuEntrada()
		{
			Login();
			Assert.Equal(2, pdiss.Generic(new object[] { "a", "b" }, out salida));
			Assert.Equal(new object[] { "a", "b" }, salida);
			// DBNull.Value is expected to reach the server as a one-element array holding "", so
			// the call returns 1.
			Assert.Equal(1, pdiss.Generic(DBNull.Value, out salida));
			Assert.Equal(new object[] { "" }, salida);
			Assert.InRange(pdiss.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
			pdiss.BuscarPathProgramaArreglo(new object[] { "NM001" }, "", "A", "ana", out salida);
			Assert.Equal(new object[] { "NM001" }, salida);
			Assert.Equal(3, pdiss.GenerarRMT(new object[] { 1, 2, 3 }));
			// EjecutarSQL returns Generic's count of items, so the 1 here is one item, not the
			// error flag that ProgramLogin uses.
			Assert.Equal(1, pdiss.EjecutarSQL(new object[] { "select 1" }, out salida, out error));
			Assert.Equal(new object[] { "select 1" }, salida);
		}

		[Fact]
		public void SesionCaida_SeReconectaYVuelveAIniciarSesion()
		{
			Login();
			servidor.Reabrir();
			// The session was dropped, so this call succeeding means the client logs in again by
			// itself with the earlier user.
			Assert.Equal(1, pdiss.EjecutarSQL(new object[] { "select 1" }, out salida, out error));
			servidor.Reabrir();
			object prms = "x";
			Assert.Equal("select 2", pdiss.AS_GetRecords("prov", -1, out recs, 0, "select 2", ref prms, ref owner));
		}

		[Fact]
		public void Dispose_CierraElCanal()
		{
			Login();
			pdiss.Dispose();
			Assert.Throws<COMException>(() => pdiss.BuscarFechaServidor());
		}
	}
}
