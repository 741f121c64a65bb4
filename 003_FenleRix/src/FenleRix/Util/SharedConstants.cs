namespace FenleRix.Util
{
    public static class SharedConstants
    {
        /// <summary>
        /// The user options file is &lt;folder&gt;\options.xml.
        /// </summary>
        public const string kUserOptionsFileBaseName = "options";
    }
}
