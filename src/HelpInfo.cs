namespace DORVODOR.CoreLib
{
    /// <summary>
    /// Help location settings. An empty string means "not set", and ResolveUpwards fills such
    /// fields from a parent.
    /// </summary>
    public class HelpInfo
    {
        public string rootdir = string.Empty; // Root directory for help files.
        public string filepath = string.Empty; // Filename of chm help file.
        public string topic = string.Empty; // Help topic in chm file.

        public HelpInfo()
        {
        }

        /// <summary>
        /// Constructs an object using a config file.
        /// </summary>
        /// <param name="config">XML config for help information.</param>
        public HelpInfo(IConfig config)
        {
            // A key missing from the config leaves its field empty rather than null, so
            // ResolveUpwards can still fill it.
            var keys = config.GetKeys();

            if (keys.ContainsString("helproot"))
            {
                rootdir = config.GetValue("helproot");
            }
            if (keys.ContainsString("helpfile"))
            {
                filepath = config.GetValue("helpfile");
            }
            if (keys.ContainsString("helptopic"))
            {
                topic = config.GetValue("helptopic");
            }
        }

        /// <summary>
        /// Allows the application of another object's help information to this one if this one is incomplete.
        /// </summary>
        /// <param name="parent">Another HelpInfo object containing help information.</param>
        public HelpInfo ResolveUpwards(HelpInfo parent)
        {
            if (parent != null)
            {
                // Each field falls back on its own. A child with only a topic keeps that topic but
                // takes the parent's root and file. A null parent changes nothing.
                rootdir = string.IsNullOrEmpty(rootdir) ? parent.rootdir : rootdir;
                filepath = string.IsNullOrEmpty(filepath) ? parent.filepath : filepath;
                topic = string.IsNullOrEmpty(topic) ? parent.topic : topic;
            }
            // Returns this so calls can be chained up a hierarchy of parents.
            return this;
        }
    }
}
