/*
 * Opens a named resource as a FileInputStream on that path.
 */
using System.IO;

namespace java.io
{
	public abstract class InputStream : Stream
	{
        public static InputStream getResourceAsStream(string file){
            return new FileInputStream(file);
        }
	}
}
