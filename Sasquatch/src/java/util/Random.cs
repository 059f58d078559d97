 using System;
 
namespace java.util
{

   // Represents a pseudo-random number generator, which is a device that
   // produces a sequence of numbers that meet certain statistical
   // requirements for randomness.
   public class Random : System.Random {
        // Summary:
        //     Initializes a new instance of the Random class, using
        //     a time-dependent default seed value.
        public Random() {}
        public void setSeed(double v) {
        }
        // Returns a non-negative random integer.
        public int nextInt() {
            return base.Next();
        }
        /// <summary>
        /// Returns 0 to max - 1. A max of 0 returns 0, and a negative max throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int nextInt(int max) {
            return base.Next(max);
        }

   } 
} 
