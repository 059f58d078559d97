namespace javax.microedition.midlet
{
	internal class MIDlet
	{
		/// <summary>
		/// Protected, so only subclasses can create an instance.
		/// </summary>
		protected MIDlet()
		{
		}

		// this can't be casually accessed by applications
        protected virtual void startApp()
        {
        }

        protected virtual void pauseApp() {
        }
	}
}
