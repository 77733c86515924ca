using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Creates the WCF client channel for contract T at valueA + "/" + valueB over net.tcp, which
    /// gives the sessions the contract requires.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress(valueA + "/" + valueB));
            Channel = factory.CreateChannel();
        }
    }
}
