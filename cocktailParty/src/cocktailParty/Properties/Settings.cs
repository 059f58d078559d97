/*
 * Declares an internal sealed settings class with only a parameterless constructor.
 */
namespace COCKTAILPARTY.Properties {
    
    
    internal sealed class Settings {
        
        public Settings() {
        }
    }
}
