// Stand-in for the host program's service controller: hands out the profile store it is given.
namespace KFPrinter.Core
{
    public class ServiceController : IServiceController
    {
        public ServiceController(ISDKService sdkService)
        {
            SDKService = sdkService;
        }

        public ISDKService SDKService { get; }
    }
}
