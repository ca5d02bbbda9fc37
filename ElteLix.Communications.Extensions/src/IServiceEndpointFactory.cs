using System.ServiceModel.Description;

namespace ElteLix.Communications.Extensions
{
    public interface IServiceEndpointFactory
    {
        ServiceEndpoint CreateServiceEndpoint(string endpointConfigurationName, ContractDescription contractDescription);

        /// <summary>
        /// Determines if the given configuration endpoint is supported by this endpoint factory.
        /// </summary>
        /// <param name="endpointConfigurationName">The name of the configuration to check.</param>
        /// <returns>true if the endpoint is supported by this factory.</returns>
        bool IsEndpointSupported(string endpointConfigurationName);
    }
}
