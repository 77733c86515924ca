using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Creates the WCF client channel for contract T at address + "/" + serviceName over net.tcp,
    /// which gives the sessions the contract requires.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string address, string serviceName)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress(address + "/" + serviceName));
            Channel = factory.CreateChannel();
        }
    }
}
