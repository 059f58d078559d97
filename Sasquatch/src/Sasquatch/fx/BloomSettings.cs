using System;
using Microsoft.Xna.Framework;

namespace Sasquatch.fx
{
    /// <summary>
    /// Immutable preset: every field is readonly, so changing a setting means building a new
    /// instance.
    /// </summary>
    public class BloomSettings
    {
        // Name of a preset bloom setting, for display to the user.
        public readonly string Name;

        // Controls how bright a pixel needs to be before it will bloom.
        // Zero makes everything bloom equally, while higher values
        // select only brighter areas of the image to bloom.
        public readonly float BloomThreshold;

        // Controls how much blurring is applied to the bloom image.
        // The typical range is from 1 up to 10 or so.
        public readonly float BlurAmount;

        // Controls the amount of the bloom and base images that
        // will be mixed into the final scene. Range 0 to 1.
        public readonly float BloomIntensity;
        public readonly float BaseIntensity;

        // Independently control the color saturation of the bloom and
        // base images. Zero is totally desaturated, 1.0 leaves saturation
        // unchanged, while higher values increase the saturation level.
        public readonly float BloomSaturation;
        /// <summary>
        /// The Saturated preset sets this to 0 with bloom saturation 2, leaving the base image grey
        /// under a strongly coloured bloom.
        /// </summary>
        public readonly float BaseSaturation;
        // RandomValue: Effect when there is no moviment
        public readonly float RandomValue;
        // Constructs a new bloom settings descriptor.
        public BloomSettings(string name, float bloomThreshold, float blurAmount,
                             float bloomIntensity, float baseIntensity,
                             float bloomSaturation, float baseSaturation,
                             float randomValue)
        {
            // All parameters after the name are floats, so swapped arguments still compile; the
            // preset table columns depend on this exact order.
            Name = name;

            BloomThreshold = bloomThreshold;
            BlurAmount = blurAmount;
            BloomIntensity = bloomIntensity;
            BaseIntensity = baseIntensity;
            BloomSaturation = bloomSaturation;
            BaseSaturation = baseSaturation;
            // Only the Neon, NeonHigh and NeonHard presets pass a nonzero value here; every other
            // preset uses 0.
            RandomValue = randomValue;
        }

        // Table of preset bloom settings.
        public static BloomSettings[] PresetSettings = 
        {
            //             name         thresh  blur    intens  base    satur   baseSat  rmdVal
            new BloomSettings("Default",    0.25f,  4,     1.25f,  1,      1,      1, 0),
            new BloomSettings("Soft",       0,      3,     1,      1,      1,      1, 0),
            new BloomSettings("Desaturated",0.5f,   8,     2,      1,      0,      1, 0),
            new BloomSettings("Saturated",  0.25f,  4,     2,      1,      2,      0, 0),
            new BloomSettings("Blurry",     0,      2,     1,      0.1f,   1,      1, 0),
            new BloomSettings("Subtle",     0.5f,   2,     1,      1,      1,      1, 0),
            new BloomSettings("Neon",       0.35f,  3,     1.6f,   1f,     2,      1.2f, 0.8f),
            new BloomSettings("NeonSoft",   0.35f,  2,     1.3f,   1f,     2,      1.1f, 0),
            new BloomSettings("NeonHigh",   0.25f,  3,     1.8f,   1.0f,   2.5f,    1.3f, 1.0f),
            new BloomSettings("NeonHard",   0.25f,  4,     1.9f,   1.0f,   3.0f,    1.5f, 1.2f),
        };
    }
}
