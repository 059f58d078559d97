/*
 * Empty internal settings class with only a parameterless constructor.
 */
namespace BRICKS4EVER.Properties
{
    
    
    internal sealed class Settings
    {
        public Settings() {
        }
    }
}
