/*
 * Produces a two-axis zoom factor, and for one mode a fade value, from the wall-clock time passed
 * between calls. The constructor fixes the mode by type. Each getFactor call with update set
 * advances x and y by that mode's step and returns them. getFading reads the fade from the latest
 * fading update. All timing and position state lives in the instance, so each running effect needs
 * its own object.
 */
using Microsoft.Xna.Framework;
using java.lang;
namespace Sasquatch.helpers.effects
{
    public class bubblezoom
    {
        public bubblezoom(int duration, float intensity, int type)
        {
            firstrun = true;
            TYPE = type;
            this.duration = duration;
            // The bubble and fading modes reset startTime on their first update, so their timing
            // starts at the first getFactor call. The cycle mode instead measures from localTime,
            // which is set here.
            startTime = java.lang.system.currentTimeMillis();
            localTime = startTime;
            x = 1f;
            y = 1f;
            counter = 0;
            reverse = false;
            this.intensity = intensity;
        }

        //effects
        public const int BUBBLEZOOM = 0;
        public const int CYCLEZOOM = 1;
        public const int FADINGZOOM = 2;
        float[][] matrix = new float[][] {  new float[] { 4,8 }, new float[] { 4,8 }, new float[] { 5, 7 },
                                            new float[] { 5,8 }, new float[] { 5, 7 }, new float[] { 4, 8 },
                                            new float[] { 5,8 }, new float[] { 4,8 }, new float[] { 5, 8 },
                                            new float[] { 5,8 }, new float[] { 5, 5 }, new float[] { 5, 4 },
                                            new float[] { 5,3 }, new float[] { 5, 3 }, new float[] { 5, 2 },
                                            new float[] { 5,1 }, new float[] { 1, 5 }, new float[] { 1, 5 },
                                            new float[] { 1,5 }, new float[] { 1, 5 }, new float[] { 1, 5 },
                                            new float[] { 1,5 }, new float[] { 2, 5 }, new float[] { 2, 5 },
                                            new float[] { 3,5 }, new float[] { 3, 5 }, new float[] { 3, 5 },
                                            new float[] { 3,5 }, new float[] { 3, 5 }, new float[] { 4, 8 } };

        long startTime;
        long localTime;
        int whicheffect;
        int duration;

        float x;
        float y;
        float intensity;
        int counter;
        bool reverse;
        int TYPE;
        bool firstrun;
        float fade;

        //generate factor
        public Vector2 getFactor()
        {
            return getFactor(true);
        }

        //get zoom final
        public Vector2 getFactor(bool update)
        {
            // With update false, the current factor comes back unchanged, so it can be read again
            // without advancing. An unknown type also leaves it unchanged.
            if (update)
                switch (TYPE)
                {
                    case BUBBLEZOOM:
                        proceduralZoom();
                        // An axis at or beyond 0 or 2 snaps back to 1, so 2.01 becomes 1. The
                        // fading mode has no such clamp.
                        if (x <= 0 || x >= 2)
                            x = 1;
                        if (y <= 0 || y >= 2)
                            y = 1;
                        break;
                    case CYCLEZOOM:
                        cycleZoom();
                        if (x <= 0 || x >= 2)
                            x = 1;
                        if (y <= 0 || y >= 2)
                            y = 1;
                        break;
                    case FADINGZOOM:
                        fade = fadingZoom();
                        break;
                    default:
                        break;
                }
            return new Vector2(x, y);
        }

        public float getFading()
        {
            // This is 0 until the first fading update, and afterwards the value from the latest
            // one.
            return fade;
        }

        //generate zoomfactor for fade effect
        private float fadingZoom()
        {
            if(firstrun)
            {
                startTime = java.lang.system.currentTimeMillis();
                firstrun = false;
            }
            //factor for time
            int timedif = (int)(java.lang.system.currentTimeMillis() - startTime)+1;
            // The +1 keeps the divisor at least 1 when no time has elapsed. Each step adds
            // intensity / (10 * timedif) to both axes, so growth slows over time.
            float step_factor = 1 / (float)(timedif);

            //rate of change
            x += step_factor * intensity/ 10;
            y += step_factor * intensity/ 10;

            // The fade falls linearly: with duration 1000, 499 ms elapsed gives timedif 500 and
            // fade 0.5. It goes below 0 once timedif exceeds duration.
            return 1.0f - ((float)timedif / duration);
        }

        //generate zoomfactor for bubble effect
        private void proceduralZoom()
        {
            if (firstrun)
            {
                startTime = java.lang.system.currentTimeMillis();
                firstrun = false;
            }
            //factor for time
            int timedif = (int)(java.lang.system.currentTimeMillis() - startTime) + 1;
            // For intensity 1 and timedif 100, step_factor is 0.02, so x grows by 0.01 and y by
            // about 0.0067. y gets two thirds of x's step.
            float step_factor = 2 / (float)(timedif);

            //rate of change
            x += (step_factor / 2) * intensity;
            y += (step_factor / 3) * intensity;
        }

        //generate zoomfactor for cycle effect
        private void cycleZoom()
        {
            // Direction flips once more than 300 ms have passed since the last flip. Both axes
            // start rising, then move by intensity per call in alternating phases.
            int timedif = (int)(java.lang.system.currentTimeMillis() - localTime);
            if (timedif > 300)
            {
                localTime = java.lang.system.currentTimeMillis();
                reverse = !reverse;
            }

            if (!reverse)
            {
                x += intensity;
                y += intensity;
            }
            else
            {
                x -= intensity;
                y -= intensity;
            }
        }

        private void matrixUpdate()
        {
            float[] array = matrix[counter];

            if (!reverse)
            {
                x += (array[0] / 100) * intensity;
                y += (array[1] / 100) * intensity;
            }
            else
            {
                x -= (array[0] / 100) * intensity;
                y -= (array[1] / 100) * intensity;
            }

            if (!reverse && counter < matrix.GetLength(0) - 1) counter++;
            if (counter == matrix.Length - 1) reverse = true;

            if (reverse && counter > 0) counter--;
            if (counter == 0) reverse = false;
        }
    }
}
