namespace KFPrinter.Core
{
    /// <summary>
    /// Texts of the host's current language; the host program hands the instance in.
    /// </summary>
    public interface ILanguage
    {
        string MissingParameter { get; }
        string ParameterConversionFailed { get; }
    }
}
