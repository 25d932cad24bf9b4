// Stand-in for the maker's discovery library: builds the WCF channel to the application server
// at valueA (host) and valueB (port), net.tcp with no security.
using System.ServiceModel;

namespace KactusDiscovery
{
	public class ServiceWrapper<T>
	{
		public T Channel { get; private set; }

		public ServiceWrapper(string valueA, string valueB)
		{
			var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
				new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name));
			Channel = factory.CreateChannel();
		}
	}
}
