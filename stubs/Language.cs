// Stand-in for the host program's language service: the English texts that ConfigHelper reads.
namespace KFPrinter.Core
{
    public class Language : ILanguage
    {
        public string MissingParameter => " parameter is missing";
        public string ParameterConversionFailed => " parameter conversion failed";
    }
}
