using System.Text;

namespace KFPrinter.Core
{
    /// <summary>
    /// The printer SDK's profile store: text entries under string keys.
    /// </summary>
    public interface ISDKService
    {
        /// <summary>
        /// Appends the text stored under the key to value; returns false when there is none.
        /// </summary>
        bool GetProfile_SDK(string key, StringBuilder value);

        /// <summary>
        /// Stores the text under the key; returns false when the store refuses it.
        /// </summary>
        bool SetProfile_SDK(string key, string value);
    }
}
