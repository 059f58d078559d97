/*
 * Produces jittering offsets and zoom factors for titles, making new values at most once every
 * frequency milliseconds as measured by java.lang.system.currentTimeMillis. getPosition and
 * getZoom each keep their own timer and cached vector, but both write the shared x and y fields.
 * getFactor returns whichever of the two ran last, after its POPCASUAL check.
 */
using System;
using Microsoft.Xna.Framework;

namespace Sasquatch.helpers.effects
{
	public class titles
	{
        private float fade;

        public const int POPCASUAL = 0; // Popupeffekt: Casual
		private long startTimeP;
		private long startTimeZ;
		private int whicheffect;
		private float x;
		private float y;
		private float intensity;
		private long frequency;
		private int counter;
		// are we decreasing the zoom amount?
		private bool reverse;
		// whicheffect             what are we going to do?
		private int TYPE;
		private Random RAN;
	
		/*------------------------CONSTRUCTOR---------------------------*/
		public titles(long freq, float intensity, int type)
		{
			RAN = new Random();
			this.TYPE = type;
			startTimeP = java.lang.system.currentTimeMillis();
			frequency = freq;
			startTimeZ = startTimeP;
			x = 1;
			y = 1;
			counter = 0;
			reverse = false;
			this.intensity = intensity;
		}
	
		/*---------------------getFactor---------------------------------*/
		/*returns the x and y factor*/
		public Vector2 getFactor()
		{
			return getFactor(true);
		}
		public Vector2 getFactor(bool update)
		{
			if(update)
			{
				switch (TYPE)
				{
					case (POPCASUAL) :
                        // Only POPCASUAL is handled here, and only when update is true: an x or y
                        // outside the open range 0 to 2, such as a negative offset left by
                        // getPosition, snaps back to 1.
                        if (this.x <= 0 || this.x >= 2)
                            this.x = 1f;
                        if (this.y <= 0 || this.y >= 2)
						    this.y = 1f;

						break;
				}
			}
            return new Vector2(x, y);
		}




		public Vector2 getPosition()
		{
            if ((java.lang.system.currentTimeMillis() - startTimeP) > frequency)
			{
                startTimeP = java.lang.system.currentTimeMillis();
                // NextDouble lies in [0, 1), so each offset falls in [-2 * intensity, 2 *
                // intensity); with intensity 3 and a draw of 0.75 it is (1.5 - 1) * 3 * 2 = 3.
                x = (float)((RAN.NextDouble() * 2 - 1) * intensity) * 2;
                y = (float)((RAN.NextDouble() * 2 - 1) * intensity) * 2;
                bufferedPos = new Vector2(x, y);
			}
            return bufferedPos;
		}

        private Vector2 bufferedPos = new Vector2();
		public Vector2 getZoom()
		{
			if((java.lang.system.currentTimeMillis() - startTimeZ) > frequency)
			{

                startTimeZ = java.lang.system.currentTimeMillis();
                // Zoom starts at 0.75 and grows by up to a tenth of intensity: intensity 5 and a
                // draw of 0.4 give 0.75 + 0.4 * 5 / 10 = 0.95.
                x = (float)(0.75 + (RAN.NextDouble()) * intensity / 10);
                y = (float)(0.75 + (RAN.NextDouble()) * intensity / 10);

                bufferedZoom = new Vector2(x, y);
			}
            return bufferedZoom;
		}
        private Vector2 bufferedZoom = new Vector2();
	}
}
