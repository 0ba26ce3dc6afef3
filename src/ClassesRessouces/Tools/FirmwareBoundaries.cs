namespace Product_Configuration_Tool.ClassesRessouces.Tools
{
    /// <summary>
    /// define the minimum and maximum firmware versions
    /// </summary>
    class FirmwareBoundaries
    {
        /// <summary>
        /// Kept as strings and parsed only at comparison time.
        /// </summary>
        public string MinVersion { get; set; }

        public string MaxVersion { get; set; }

        public FirmwareBoundaries(string minVersion, string maxVersion)
        {
            this.MinVersion = minVersion;
            this.MaxVersion = maxVersion;
        }
    }
}
