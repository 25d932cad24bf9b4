// Stand-in for the maker's discovery library: builds the WCF channel to the application server
// at the given host and port, net.tcp with no security.
using System.ServiceModel;

namespace KactusDiscovery
{
	public class ServiceWrapper<T>
	{
		public T Channel { get; private set; }

		public ServiceWrapper(string host, string puerto)
		{
			var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
				new EndpointAddress("net.tcp://" + host + ":" + puerto + "/" + typeof(T).Name));
			Channel = factory.CreateChannel();
		}
	}
}
