namespace JalriLix.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseAppCultureInfo {
            get {
                return ((bool)(this["UseAppCultureInfo"]));
            }
            set {
                this["UseAppCultureInfo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en-US")]
        public string AppCulture {
            get {
                return ((string)(this["AppCulture"]));
            }
            set {
                this["AppCulture"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en-US")]
        public string AppUICulture {
            get {
                return ((string)(this["AppUICulture"]));
            }
            set {
                this["AppUICulture"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int UseTestTimerDataDelta {
            get {
                return ((int)(this["UseTestTimerDataDelta"]));
            }
            set {
                this["UseTestTimerDataDelta"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseTestTimerData {
            get {
                return ((bool)(this["UseTestTimerData"]));
            }
            set {
                this["UseTestTimerData"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowSingleScreenTimer {
            get {
                return ((bool)(this["AllowSingleScreenTimer"]));
            }
            set {
                this["AllowSingleScreenTimer"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisablePresentationFinishedEvent {
            get {
                return ((bool)(this["DisablePresentationFinishedEvent"]));
            }
            set {
                this["DisablePresentationFinishedEvent"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowUiWithoutDeviceConnection {
            get {
                return ((bool)(this["ShowUiWithoutDeviceConnection"]));
            }
            set {
                this["ShowUiWithoutDeviceConnection"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("40")]
        public int UseTestTimerDataStart {
            get {
                return ((int)(this["UseTestTimerDataStart"]));
            }
            set {
                this["UseTestTimerDataStart"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:00")]
        public global::System.TimeSpan OvertimeWarningMinutes {
            get {
                return ((global::System.TimeSpan)(this["OvertimeWarningMinutes"]));
            }
            set {
                this["OvertimeWarningMinutes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool HideUIOnLostFocus {
            get {
                return ((bool)(this["HideUIOnLostFocus"]));
            }
            set {
                this["HideUIOnLostFocus"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        public global::System.TimeSpan WrapUpWarningMinutes {
            get {
                return ((global::System.TimeSpan)(this["WrapUpWarningMinutes"]));
            }
            set {
                this["WrapUpWarningMinutes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int LaunchCount {
            get {
                return ((int)(this["LaunchCount"]));
            }
            set {
                this["LaunchCount"] = value;
            }
        }
    }
}
