using System.Globalization;

namespace FenleRix.Util
{
    /// <summary>
    /// The culture the app was told to use with lc:&lt;culture&gt;, or else the thread's UI culture.
    /// </summary>
    public class CultureHelper
    {
        public static CultureHelper Instance = new CultureHelper();

        private string _cultureName;

        public void SetCulture(string cultureName)
        {
            _cultureName = cultureName;
        }

        public CultureObject CultureObject
        {
            get
            {
                return new CultureObject(string.IsNullOrEmpty(_cultureName) ? CultureInfo.CurrentUICulture.Name : _cultureName);
            }
        }
    }

    public class CultureObject
    {
        /// <summary>
        /// A culture name such as "fr-FR".
        /// </summary>
        public string FullNameCode { get; private set; }

        public CultureObject(string fullNameCode)
        {
            FullNameCode = fullNameCode;
        }
    }
}
