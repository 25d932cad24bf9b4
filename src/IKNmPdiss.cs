/*
 * Declares the COM-visible contract, under a fixed interface GUID, that KNmPdiss implements.
 * Parameters are typed object so COM callers can pass variant arrays, which the implementation
 * casts to object[] before forwarding them to the remote service.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmPdissBD
{
	[Guid("CC8C8CB6-72D9-4FB6-A725-D15AE7469AD4")]
	[ComVisible(true)]
	public interface IKNmPdiss
	{
		void Set_Appserver(string valueA, string valueB);

		Int32 ProgramLogin (object p_data_in, out object p_data_out, out string p_txtError);

		Int32 Generic(Object pDataIN, out Object pDataOUT);

		DateTime BuscarFechaServidor();

		void ActualizarSalidas (string pStCodProg);

		void BuscarPathProgramaArreglo(Object pArrPrograma, 
										 String pStParams,
										 String pStTipUsua, 
										 String pStCodUsua,
										 out Object pDataOUT);

		Int32 GenerarRMT (Object pDataIN);

		void AsignaEmpresa (Object pDataIN);

		Int32 EjecutarSQL (Object pDataIN,  out Object pDataOUT, out String pStError);
	}
}
