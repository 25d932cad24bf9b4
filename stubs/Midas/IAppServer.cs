// Stand-in for the Midas type library's IAppServer interface, through which the desktop client
// calls its application server. Only the members KNmPdiss implements, with its signatures.
using System;

namespace Midas
{
	public interface IAppServer
	{
		object AS_ApplyUpdates(string ProviderName, Object Delta, int MaxErrors, out int ErrorCount, ref Object OwnerData);

		object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref Object Params, ref Object OwnerData);

		object AS_DataRequest(string ProviderName, Object Data);

		Object AS_GetProviderNames();

		Object AS_GetParams(string ProviderName, ref Object OwnerData);

		Object AS_RowRequest(string ProviderName, Object Row, int RequestType, ref Object OwnerData);

		void AS_Execute(string ProviderName, string CommandText, ref Object Params, ref Object OwnerData);
	}
}
