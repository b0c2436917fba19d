namespace KFPrinter.Core
{
    /// <summary>
    /// The host's access to its services; the host program hands the instance in.
    /// </summary>
    public interface IServiceController
    {
        ISDKService SDKService { get; }
    }
}
