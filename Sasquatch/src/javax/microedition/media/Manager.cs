namespace javax.microedition.media
{
    /// <summary>
    /// The Manager class is the access point for obtaining system dependent resources such as Players for inputting multimedia content.
    /// 
    /// The methods in this class form a generic interface to the filtering and mixing services provided by a Javax.microedition.media implementation.
    /// 
    /// The implementation must instantiate any static objects required to implement these services during the construction of the Manager; thus, the use of any of these services must be blocked until the construction of Manager instance has completed.
    /// </summary>
    public static class Manager 
    {
        /// <summary>
        /// creates a Player to play back media content delivered from an InputStream.
        /// </summary>
        /// <param name="stream">
        /// the InputStream of bytes.</param>
        /// <param name="type">
        /// the ContentType of the media in InputStream.</param>
        /// <returns>
        /// a Player corresponding to an integrated environment for rendering multimedia content such as video or sounds from InputStream.</returns>
        public static Player createPlayer(java.io.InputStream stream, string type) { 
            // Always returns null, so callers must handle a null Player before using it.
            return null;
        }
        
        /// <summary>
        /// Creates a Player depending on DataSource for playing of the media.
        /// </summary>
        /// <param name="locator">
        /// a string, which is based on URI, pointing to media resource</param>
        /// <returns></returns>
        public static Player createPlayer(string locator) {
            // Always returns null, like the stream overload; any caller must check for null.
            return null;
        }
        
        /// <summary>
        /// Returns an array of content types which are supported by the method: createPlayer()
        /// This returns the exact string defined by the implementation. Some string objects may have parameters.
        /// 
        /// If no supported content/media types can be determined (e.g. since there are not playback
        /// capabilities available for any content/media types), then null may be the return value.
        /// </summary>
        /// <param name="protocol">
        /// null: protocol is not taken into account. Empty string will not return any media type.</param>
        /// <returns>
        /// a string array containing the matching content type strings; may be null.</returns>
        public static string[] getSupportedContentTypes(string protocol) {
            // Always returns null, regardless of protocol, which the contract above allows as
            // "none determinable."
            return null;
        }
        
        /// <summary>
        /// Returns an array of Strings indicating which protocols are supported by the method: createPlayer()
        /// 
        /// If no supported protocol can be determined (e.g. since there are not playback capabilities available for any
        /// content/media types), then null may be the return value.
        /// </summary>
        /// <param name="content_type">
        /// null: content_type is not taken into account. Empty string will not return a protocol.</param>
        /// <returns>
        /// a string array containing the matching protocol strings; may be null.</returns>
        public static string[] getSupportedProtocols(string content_type) {
            // Always returns null, whatever content_type is passed, so callers must treat it as no
            // protocols.
            return null;
        }

        /// <summary>
        /// Private with an empty body, so it has no effect and nothing outside this class can reach
        /// it.
        /// </summary>
        private static void playTone(int note, int duration, int volume)
        {
        }
    }
}
