/*
 * Extends the generated Settings class with an empty constructor and empty handler methods for
 * setting-changing and settings-saving events.
 */
using System.ComponentModel;
using System.Configuration;

namespace EvalkitSoftware.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, CancelEventArgs e) {
        }
    }
}
