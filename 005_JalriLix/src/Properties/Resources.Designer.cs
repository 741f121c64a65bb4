namespace JalriLix.Properties {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JalriLix.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the copyright notice.
        /// </summary>
        public static string About_copyright {
            get {
                return ResourceManager.GetString("About_copyright", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AM.
        /// </summary>
        public static string AM {
            get {
                return ResourceManager.GetString("AM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AUTO.
        /// </summary>
        public static string AUTO {
            get {
                return ResourceManager.GetString("AUTO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To return to your presentation, please press start or F5..
        /// </summary>
        public static string BackToPresentation_Message {
            get {
                return ResourceManager.GetString("BackToPresentation_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BAFFIN.
        /// </summary>
        public static string Baffin {
            get {
                return ResourceManager.GetString("Baffin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low battery.
        /// </summary>
        public static string Baffin_LowBatteryText {
            get {
                return ResourceManager.GetString("Baffin_LowBatteryText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Baffin Settings.
        /// </summary>
        public static string Baffin_SettingsHeader {
            get {
                return ResourceManager.GetString("Baffin_SettingsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string Baffin_Unknown {
            get {
                return ResourceManager.GetString("Baffin_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown Device.
        /// </summary>
        public static string Baffin_Unknown_SettingsHeader {
            get {
                return ResourceManager.GetString("Baffin_Unknown_SettingsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Baffin needs a quick charge to get back in the game!.
        /// </summary>
        public static string BaffinBattery_PleaseCharge {
            get {
                return ResourceManager.GetString("BaffinBattery_PleaseCharge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to https://www.brand.example/{0}/support/baffin.
        /// </summary>
        public static string BaffinSupportPage {
            get {
                return ResourceManager.GetString("BaffinSupportPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BATTERY.
        /// </summary>
        public static string Battery_alert {
            get {
                return ResourceManager.GetString("Battery_alert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Charged.
        /// </summary>
        public static string Battery_Charged {
            get {
                return ResourceManager.GetString("Battery_Charged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Charging.
        /// </summary>
        public static string Battery_Charging {
            get {
                return ResourceManager.GetString("Battery_Charging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnected.
        /// </summary>
        public static string Battery_Disconnected {
            get {
                return ResourceManager.GetString("Battery_Disconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fully Charged.
        /// </summary>
        public static string Battery_FullyCharged {
            get {
                return ResourceManager.GetString("Battery_FullyCharged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Half full.
        /// </summary>
        public static string Battery_HalfFull {
            get {
                return ResourceManager.GetString("Battery_HalfFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low.
        /// </summary>
        public static string Battery_LowBattery {
            get {
                return ResourceManager.GetString("Battery_LowBattery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no devices paired.
        /// </summary>
        public static string Battery_NoDevices {
            get {
                return ResourceManager.GetString("Battery_NoDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Battery needs a charge!.
        /// </summary>
        public static string Battery_PleaseCharge {
            get {
                return ResourceManager.GetString("Battery_PleaseCharge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to term is plural if there are 2 devices connected.
        /// </summary>
        public static string Battery_TwoDevices {
            get {
                return ResourceManager.GetString("Battery_TwoDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string Battery_Unknown {
            get {
                return ResourceManager.GetString("Battery_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  GET YOUR PRESENTATION REMOTE.
        /// </summary>
        public static string Buy_PresentationRemote {
            get {
                return ResourceManager.GetString("Buy_PresentationRemote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect via Bluetooth?.
        /// </summary>
        public static string Connect_Bluetooth {
            get {
                return ResourceManager.GetString("Connect_Bluetooth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection.
        /// </summary>
        public static string Connection_alert {
            get {
                return ResourceManager.GetString("Connection_alert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt; Back.
        /// </summary>
        public static string Connection_Back {
            get {
                return ResourceManager.GetString("Connection_Back", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please put your Spotlight into pairing mode. Refer to the User Guide for additional details..
        /// </summary>
        public static string Connection_Your_SPOTLIGHT_Bluetooth {
            get {
                return ResourceManager.GetString("Connection_Your_SPOTLIGHT_Bluetooth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please put your Spotlight into pairing mode. Refer to the User Guide for additional details. May take up to 30 seconds..
        /// </summary>
        public static string Connection_Your_SPOTLIGHT_Receiver {
            get {
                return ResourceManager.GetString("Connection_Your_SPOTLIGHT_Receiver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection sequence timed out. Please retry..
        /// </summary>
        public static string ConnectionError_ConnectionSequenceTimeout {
            get {
                return ResourceManager.GetString("ConnectionError_ConnectionSequenceTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection failed due to the device running out of memory..
        /// </summary>
        public static string ConnectionError_DeviceOutOfMemory {
            get {
                return ResourceManager.GetString("ConnectionError_DeviceOutOfMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to connect.
        /// </summary>
        public static string ConnectionError_Header {
            get {
                return ResourceManager.GetString("ConnectionError_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection failed due to the nano-receiver running out of memory..
        /// </summary>
        public static string ConnectionError_ReceiverOutOfMemory {
            get {
                return ResourceManager.GetString("ConnectionError_ReceiverOutOfMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection timed out..
        /// </summary>
        public static string ConnectionError_Timeout {
            get {
                return ResourceManager.GetString("ConnectionError_Timeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection failed due to more than 4 devices paired..
        /// </summary>
        public static string ConnectionError_TooManyDevices {
            get {
                return ResourceManager.GetString("ConnectionError_TooManyDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection failed due to an unplugged nano-receiver which requires a restart..
        /// </summary>
        public static string ConnectionError_UnpluggedReceiver {
            get {
                return ResourceManager.GetString("ConnectionError_UnpluggedReceiver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsupported device type..
        /// </summary>
        public static string ConnectionError_UnsupportedDevice {
            get {
                return ResourceManager.GetString("ConnectionError_UnsupportedDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The nano-receiver is not found..
        /// </summary>
        public static string ConnectionStatus_NotConnected_LostReceiverMessage {
            get {
                return ResourceManager.GetString("ConnectionStatus_NotConnected_LostReceiverMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Put it down for a while to wake it up and save your battery..
        /// </summary>
        public static string ConnectionStatus_Sleeping_Instructions {
            get {
                return ResourceManager.GetString("ConnectionStatus_Sleeping_Instructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup.
        /// </summary>
        public static string CONNECTIVITY {
            get {
                return ResourceManager.GetString("CONNECTIVITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Launch Spotlight.
        /// </summary>
        public static string ContextMenu_LaunchSpotlight {
            get {
                return ResourceManager.GetString("ContextMenu_LaunchSpotlight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CURSOR.
        /// </summary>
        public static string CURSOR {
            get {
                return ResourceManager.GetString("CURSOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cursor centering.
        /// </summary>
        public static string Cursor_centering {
            get {
                return ResourceManager.GetString("Cursor_centering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cursor speed.
        /// </summary>
        public static string Cursor_speed {
            get {
                return ResourceManager.GetString("Cursor_speed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back to Presentation.
        /// </summary>
        public static string CustomAction_BackActionHeader_AllActions {
            get {
                return ResourceManager.GetString("CustomAction_BackActionHeader_AllActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back to Presentation.
        /// </summary>
        public static string CustomAction_BackActionHeader_BacktoPresentation {
            get {
                return ResourceManager.GetString("CustomAction_BackActionHeader_BacktoPresentation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blank Screen.
        /// </summary>
        public static string CustomAction_BackActionHeader_BlankScreen {
            get {
                return ResourceManager.GetString("CustomAction_BackActionHeader_BlankScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do Nothing.
        /// </summary>
        public static string CustomAction_BackActionHeader_DoNothing {
            get {
                return ResourceManager.GetString("CustomAction_BackActionHeader_DoNothing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key Stroke.
        /// </summary>
        public static string CustomAction_BackActionHeader_Keystroke {
            get {
                return ResourceManager.GetString("CustomAction_BackActionHeader_Keystroke", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pan.
        /// </summary>
        public static string CustomAction_BackActionHeader_Pan {
            get {
                return ResourceManager.GetString("CustomAction_BackActionHeader_Pan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scroll.
        /// </summary>
        public static string CustomAction_BackActionHeader_Scroll {
            get {
                return ResourceManager.GetString("CustomAction_BackActionHeader_Scroll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume Control.
        /// </summary>
        public static string CustomAction_BackActionHeader_Volume {
            get {
                return ResourceManager.GetString("CustomAction_BackActionHeader_Volume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back to Presentation.
        /// </summary>
        public static string CustomAction_CustomActionHeader_AllActions {
            get {
                return ResourceManager.GetString("CustomAction_CustomActionHeader_AllActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back to Presentation.
        /// </summary>
        public static string CustomAction_CustomActionOption_BackToPresentation {
            get {
                return ResourceManager.GetString("CustomAction_CustomActionOption_BackToPresentation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blank Screen.
        /// </summary>
        public static string CustomAction_CustomActionOption_BlankScreen {
            get {
                return ResourceManager.GetString("CustomAction_CustomActionOption_BlankScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Keystroke.
        /// </summary>
        public static string CustomAction_CustomActionOption_CustomKeystroke {
            get {
                return ResourceManager.GetString("CustomAction_CustomActionOption_CustomKeystroke", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do Nothing.
        /// </summary>
        public static string CustomAction_CustomActionOption_DoNothing {
            get {
                return ResourceManager.GetString("CustomAction_CustomActionOption_DoNothing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fast Backward.
        /// </summary>
        public static string CustomAction_CustomActionOption_FastBackward {
            get {
                return ResourceManager.GetString("CustomAction_CustomActionOption_FastBackward", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fast Forward.
        /// </summary>
        public static string CustomAction_CustomActionOption_FastForward {
            get {
                return ResourceManager.GetString("CustomAction_CustomActionOption_FastForward", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pan.
        /// </summary>
        public static string CustomAction_CustomActionOption_Pan {
            get {
                return ResourceManager.GetString("CustomAction_CustomActionOption_Pan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scroll.
        /// </summary>
        public static string CustomAction_CustomActionOption_Scroll {
            get {
                return ResourceManager.GetString("CustomAction_CustomActionOption_Scroll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Presentation.
        /// </summary>
        public static string CustomAction_CustomActionOption_StartPresentation {
            get {
                return ResourceManager.GetString("CustomAction_CustomActionOption_StartPresentation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type Keystroke.
        /// </summary>
        public static string CustomAction_CustomActionOption_TypeKeystroke {
            get {
                return ResourceManager.GetString("CustomAction_CustomActionOption_TypeKeystroke", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume Control.
        /// </summary>
        public static string CustomAction_CustomActionOption_VolumeControl {
            get {
                return ResourceManager.GetString("CustomAction_CustomActionOption_VolumeControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blank Screen.
        /// </summary>
        public static string CustomAction_NextActionHeader_BlankScreen {
            get {
                return ResourceManager.GetString("CustomAction_NextActionHeader_BlankScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do Nothing.
        /// </summary>
        public static string CustomAction_NextActionHeader_DoNothing {
            get {
                return ResourceManager.GetString("CustomAction_NextActionHeader_DoNothing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Key Stroke.
        /// </summary>
        public static string CustomAction_NextActionHeader_Keystroke {
            get {
                return ResourceManager.GetString("CustomAction_NextActionHeader_Keystroke", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pan.
        /// </summary>
        public static string CustomAction_NextActionHeader_Pan {
            get {
                return ResourceManager.GetString("CustomAction_NextActionHeader_Pan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scroll.
        /// </summary>
        public static string CustomAction_NextActionHeader_Scroll {
            get {
                return ResourceManager.GetString("CustomAction_NextActionHeader_Scroll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Presentation.
        /// </summary>
        public static string CustomAction_NextActionHeader_StartPresentation {
            get {
                return ResourceManager.GetString("CustomAction_NextActionHeader_StartPresentation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume Control.
        /// </summary>
        public static string CustomAction_NextActionHeader_Volume {
            get {
                return ResourceManager.GetString("CustomAction_NextActionHeader_Volume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CUSTOMER SUPPORT.
        /// </summary>
        public static string CUSTOMERSUPPORT {
            get {
                return ResourceManager.GetString("CUSTOMERSUPPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the customer support URL.
        /// </summary>
        public static string CustomerSupportURL {
            get {
                return ResourceManager.GetString("CustomerSupportURL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please press any button to wake up the device..
        /// </summary>
        public static string Device_NotConnected_Instructions {
            get {
                return ResourceManager.GetString("Device_NotConnected_Instructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to remove the device paired.
        /// </summary>
        public static string Do_you_want_to_remove_the_device_paired {
            get {
                return ResourceManager.GetString("Do_you_want_to_remove_the_device_paired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DOWNLOAD KIROS.
        /// </summary>
        public static string DownloadKirosActionButtonText {
            get {
                return ResourceManager.GetString("DownloadKirosActionButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DOWNLOAD KIROS FROM THE APP STORE.
        /// </summary>
        public static string DownloadKirosActionButtonTextLite {
            get {
                return ResourceManager.GetString("DownloadKirosActionButtonTextLite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For more information visit our online Getting Started guide.
        /// </summary>
        public static string DownloadKirosBodyLinkText {
            get {
                return ResourceManager.GetString("DownloadKirosBodyLinkText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To enable enhanced functions of your presenter, you will need to download and install Kiros presentation software.  Would you like to take us to website to download Kiros?.
        /// </summary>
        public static string DownloadKirosBodyText {
            get {
                return ResourceManager.GetString("DownloadKirosBodyText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To enable the enhanced functions of your presenter, you will need to download the Kiros presentation software for Mac from the App Store. Would you like to open the App Store?.
        /// </summary>
        public static string DownloadKirosBodyTextLite {
            get {
                return ResourceManager.GetString("DownloadKirosBodyTextLite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CANCEL.
        /// </summary>
        public static string DownloadKirosCancelButtonText {
            get {
                return ResourceManager.GetString("DownloadKirosCancelButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NOT NOW.
        /// </summary>
        public static string DownloadKirosCancelButtonTextLite {
            get {
                return ResourceManager.GetString("DownloadKirosCancelButtonTextLite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ENHANCED HIGHLIGHTING COMES TO LIFE WITH KIROS.
        /// </summary>
        public static string DownloadKirosTitleText {
            get {
                return ResourceManager.GetString("DownloadKirosTitleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ENHANCED KIROS FUNCTIONS ARE ONLY WITH KIROS.
        /// </summary>
        public static string DownloadKirosTitleTextLite {
            get {
                return ResourceManager.GetString("DownloadKirosTitleTextLite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LATER.
        /// </summary>
        public static string EmptyReceiver_Later {
            get {
                return ResourceManager.GetString("EmptyReceiver_Later", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PAIR NOW.
        /// </summary>
        public static string EmptyReceiver_PairNow {
            get {
                return ResourceManager.GetString("EmptyReceiver_PairNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ERROR.
        /// </summary>
        public static string ERROR {
            get {
                return ResourceManager.GetString("ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SOFTWARE LICENSE AGREEMENT.
        /// </summary>
        public static string Eula {
            get {
                return ResourceManager.GetString("Eula", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the license agreement URL.
        /// </summary>
        public static string EulaLink {
            get {
                return ResourceManager.GetString("EulaLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Alert.
        /// </summary>
        public static string FeatureName_CustomAction {
            get {
                return ResourceManager.GetString("FeatureName_CustomAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No &lt;1/b&gt; device paired. Please tap On Air Key to connect to nano receiver..
        /// </summary>
        public static string FeatureName_EmptyBaffinReceiverDetails {
            get {
                return ResourceManager.GetString("FeatureName_EmptyBaffinReceiverDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No device paired. Please turn on your device and press button to connect to nano receiver.
        /// </summary>
        public static string FeatureName_EmptyReceiverDetails {
            get {
                return ResourceManager.GetString("FeatureName_EmptyReceiverDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No devices paired.
        /// </summary>
        public static string FeatureName_EmptyReceiverTitle {
            get {
                return ResourceManager.GetString("FeatureName_EmptyReceiverTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No &lt;1/b&gt; devices paired. Please turn on your device and press button to connect to nano receiver.
        /// </summary>
        public static string FeatureName_EmptySpotlightReceiverDetails {
            get {
                return ResourceManager.GetString("FeatureName_EmptySpotlightReceiverDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hold Back.
        /// </summary>
        public static string FeatureName_HoldBack {
            get {
                return ResourceManager.GetString("FeatureName_HoldBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hold Back Button.
        /// </summary>
        public static string FeatureName_HoldBackButton {
            get {
                return ResourceManager.GetString("FeatureName_HoldBackButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hold Next.
        /// </summary>
        public static string FeatureName_HoldNext {
            get {
                return ResourceManager.GetString("FeatureName_HoldNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low Battery Message.
        /// </summary>
        public static string FeatureName_LowBatteryTitle {
            get {
                return ResourceManager.GetString("FeatureName_LowBatteryTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pointer.
        /// </summary>
        public static string FeatureName_Pointer {
            get {
                return ResourceManager.GetString("FeatureName_Pointer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spotlight.
        /// </summary>
        public static string FeatureName_Spotlight {
            get {
                return ResourceManager.GetString("FeatureName_Spotlight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timer.
        /// </summary>
        public static string FeatureName_TimerSetup {
            get {
                return ResourceManager.GetString("FeatureName_TimerSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CLOSE.
        /// </summary>
        public static string Firmware_Action_Close {
            get {
                return ResourceManager.GetString("Firmware_Action_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to REMIND LATER.
        /// </summary>
        public static string Firmware_Action_RemindLater {
            get {
                return ResourceManager.GetString("Firmware_Action_RemindLater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RETRY.
        /// </summary>
        public static string Firmware_Action_Retry {
            get {
                return ResourceManager.GetString("Firmware_Action_Retry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UPDATE NOW.
        /// </summary>
        public static string Firmware_Action_UpdateNow {
            get {
                return ResourceManager.GetString("Firmware_Action_UpdateNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update unable to be completed. The device battery is too low, please re-start the firmware update after charging.
        /// </summary>
        public static string Firmware_Instruction_LowBatteryError {
            get {
                return ResourceManager.GetString("Firmware_Instruction_LowBatteryError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your firmware update has not been completed. Please re-try the update while the device is paired and within range of your nano-receiver..
        /// </summary>
        public static string Firmware_Instruction_OutOfRangeError {
            get {
                return ResourceManager.GetString("Firmware_Instruction_OutOfRangeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please plug a nano-receiver into the computer to attempt the firmware update..
        /// </summary>
        public static string Firmware_Instruction_PlugInReceiver {
            get {
                return ResourceManager.GetString("Firmware_Instruction_PlugInReceiver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your firmware update has not been completed. Please wait and try again or charge your device and reconnect with your nano-receiver to retry. If this issue persists please contact Technical Support to replace your device.
        /// </summary>
        public static string Firmware_Instruction_UpdateError {
            get {
                return ResourceManager.GetString("Firmware_Instruction_UpdateError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An important device firmware update is available. Please update to ensure you will have the best experience with this product..
        /// </summary>
        public static string Firmware_Instruction_UpdateIsAvailable {
            get {
                return ResourceManager.GetString("Firmware_Instruction_UpdateIsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware update is available. Plug in your device to launch LPM for Presenter. LPM for Presenter needs to be running in order to update your firmware..
        /// </summary>
        public static string Firmware_Instruction_UpdateIsAvailable_Plug {
            get {
                return ResourceManager.GetString("Firmware_Instruction_UpdateIsAvailable_Plug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An important firmware update is available. Please unplug your SPOTLIGHT from your computer launch LPM for Presenter. LPM for Presenter needs to be running in order to update your firmware..
        /// </summary>
        public static string Firmware_Instruction_UpdateIsAvailable_UnPlug {
            get {
                return ResourceManager.GetString("Firmware_Instruction_UpdateIsAvailable_UnPlug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Software and firmware update in progress. Please do not unplug or power off your device or receiver..
        /// </summary>
        public static string Firmware_Instruction_Updating {
            get {
                return ResourceManager.GetString("Firmware_Instruction_Updating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware update in progress. Please keep your SPOTLIGHT plugged in and within 24 inches away from the computer to avoid interruption until the completion of your firmware update. Thank you for your patience..
        /// </summary>
        public static string Firmware_Instruction_Updating_Plug {
            get {
                return ResourceManager.GetString("Firmware_Instruction_Updating_Plug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware update in progress. Please keep the SPOTLIGHT powered on until the completion of your firmware update. Thank you for your patience..
        /// </summary>
        public static string Firmware_Instruction_Updating_Unplug {
            get {
                return ResourceManager.GetString("Firmware_Instruction_Updating_Unplug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FIRMWARE VERSION.
        /// </summary>
        public static string Firmware_Software_Version {
            get {
                return ResourceManager.GetString("Firmware_Software_Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware Error.
        /// </summary>
        public static string Firmware_Title_LowBatteryError {
            get {
                return ResourceManager.GetString("Firmware_Title_LowBatteryError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware Error.
        /// </summary>
        public static string Firmware_Title_OutOfRangeError {
            get {
                return ResourceManager.GetString("Firmware_Title_OutOfRangeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware Error.
        /// </summary>
        public static string Firmware_Title_PlugInReceiver {
            get {
                return ResourceManager.GetString("Firmware_Title_PlugInReceiver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SPOTLIGHT Updated.
        /// </summary>
        public static string Firmware_Title_SpotlightUpdated {
            get {
                return ResourceManager.GetString("Firmware_Title_SpotlightUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware Error.
        /// </summary>
        public static string Firmware_Title_UpdateError {
            get {
                return ResourceManager.GetString("Firmware_Title_UpdateError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware Update is Available.
        /// </summary>
        public static string Firmware_Title_UpdateIsAvailable {
            get {
                return ResourceManager.GetString("Firmware_Title_UpdateIsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating.
        /// </summary>
        public static string Firmware_Title_Updating {
            get {
                return ResourceManager.GetString("Firmware_Title_Updating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware version unknown.
        /// </summary>
        public static string Firmware_version_unknown {
            get {
                return ResourceManager.GetString("Firmware_version_unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Force SPOTLIGHT update.
        /// </summary>
        public static string Force_update {
            get {
                return ResourceManager.GetString("Force_update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle.
        /// </summary>
        public static string Highlight_HighlightHeader_Circle {
            get {
                return ResourceManager.GetString("Highlight_HighlightHeader_Circle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Magnify.
        /// </summary>
        public static string Highlight_HighlightHeader_Magnify {
            get {
                return ResourceManager.GetString("Highlight_HighlightHeader_Magnify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spotlight.
        /// </summary>
        public static string Highlight_HighlightHeader_Spotlight {
            get {
                return ResourceManager.GetString("Highlight_HighlightHeader_Spotlight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cursor off.
        /// </summary>
        public static string Highlight_HighlightHint_CursorOff {
            get {
                return ResourceManager.GetString("Highlight_HighlightHint_CursorOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Press.
        /// </summary>
        public static string Highlight_HighlightHint_DoublePress {
            get {
                return ResourceManager.GetString("Highlight_HighlightHint_DoublePress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Freeze on.
        /// </summary>
        public static string Highlight_HighlightHint_FreezeOn {
            get {
                return ResourceManager.GetString("Highlight_HighlightHint_FreezeOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No effects.
        /// </summary>
        public static string Highlight_HighlightHint_NoEffects {
            get {
                return ResourceManager.GetString("Highlight_HighlightHint_NoEffects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press and Hold.
        /// </summary>
        public static string Highlight_HighlightHint_PressAndHold {
            get {
                return ResourceManager.GetString("Highlight_HighlightHint_PressAndHold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Highly recommend using Kiros.
        /// </summary>
        public static string Highlight_HighlightHint_Recommend {
            get {
                return ResourceManager.GetString("Highlight_HighlightHint_Recommend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle.
        /// </summary>
        public static string Highlight_HighlightOption_Circle {
            get {
                return ResourceManager.GetString("Highlight_HighlightOption_Circle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Magnify.
        /// </summary>
        public static string Highlight_HighlightOption_Magnify {
            get {
                return ResourceManager.GetString("Highlight_HighlightOption_Magnify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple.
        /// </summary>
        public static string Highlight_HighlightOption_Multiple {
            get {
                return ResourceManager.GetString("Highlight_HighlightOption_Multiple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string Highlight_HighlightOption_None {
            get {
                return ResourceManager.GetString("Highlight_HighlightOption_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spotlight.
        /// </summary>
        public static string Highlight_HighlightOption_Spotlight {
            get {
                return ResourceManager.GetString("Highlight_HighlightOption_Spotlight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cursor Control.
        /// </summary>
        public static string Highlight_HighlightSwitch_CursorControl {
            get {
                return ResourceManager.GetString("Highlight_HighlightSwitch_CursorControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Freeze Effect.
        /// </summary>
        public static string Highlight_HighlightSwitch_FreezeEffect {
            get {
                return ResourceManager.GetString("Highlight_HighlightSwitch_FreezeEffect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon icon_1_TopBar_MaestroConnected_32x32 {
            get {
                object obj = ResourceManager.GetObject("icon_1_TopBar_MaestroConnected_32x32", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon icon_2_TopBar_MaestroConnected_AppOpen_32x32 {
            get {
                object obj = ResourceManager.GetObject("icon_2_TopBar_MaestroConnected-AppOpen_32x32", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon icon_3_TopBar_MaestroNotConnected_32x32 {
            get {
                object obj = ResourceManager.GetObject("icon_3_TopBar_MaestroNotConnected_32x32", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon iconactive {
            get {
                object obj = ResourceManager.GetObject("iconactive", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon iconinactive {
            get {
                object obj = ResourceManager.GetObject("iconinactive", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert your nano-receiver until it is firmly seated in the USB receptacle..
        /// </summary>
        public static string Insert_your_receiver {
            get {
                return ResourceManager.GetString("Insert_your_receiver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the presenter application name.
        /// </summary>
        public static string Calbelia_Presentation {
            get {
                return ResourceManager.GetString("Calbelia_Presentation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the presentation menu header.
        /// </summary>
        public static string CalbeliaPresentation_MenuHeader {
            get {
                return ResourceManager.GetString("CalbeliaPresentation_MenuHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to https://www.brand.example/{0}/support/presentation.
        /// </summary>
        public static string CalbeliaSupportPage {
            get {
                return ResourceManager.GetString("CalbeliaSupportPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple receivers detected.
        /// </summary>
        public static string MULTIPLE_RECEIVERS_DETECTED {
            get {
                return ResourceManager.GetString("MULTIPLE_RECEIVERS_DETECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced settings.
        /// </summary>
        public static string NoDevice_AdvancedSettingsHeader {
            get {
                return ResourceManager.GetString("NoDevice_AdvancedSettingsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NOTICE.
        /// </summary>
        public static string NOTICE {
            get {
                return ResourceManager.GetString("NOTICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This feature will be made available shortly after the launch date. Please try again later..
        /// </summary>
        public static string NotImplementedMessage {
            get {
                return ResourceManager.GetString("NotImplementedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OFF.
        /// </summary>
        public static string OFF {
            get {
                return ResourceManager.GetString("OFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ON.
        /// </summary>
        public static string ON {
            get {
                return ResourceManager.GetString("ON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UPDATE KIROS.
        /// </summary>
        public static string OpenKirosActionButtonText {
            get {
                return ResourceManager.GetString("OpenKirosActionButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UPDATE KIROS IN THE APP STORE.
        /// </summary>
        public static string OpenKirosActionButtonTextLite {
            get {
                return ResourceManager.GetString("OpenKirosActionButtonTextLite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To enable enhanced functions and updated firmware of your presenter, you will need Kiros version 3.0.4 or later. Would you like to update Kiros to enable these functions?.
        /// </summary>
        public static string OpenKirosBodyText {
            get {
                return ResourceManager.GetString("OpenKirosBodyText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To enable enhanced functions of your presenter, you will need the latest version of Kiros, which can be downloaded for free from the App Store..
        /// </summary>
        public static string OpenKirosBodyTextLite {
            get {
                return ResourceManager.GetString("OpenKirosBodyTextLite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CANCEL.
        /// </summary>
        public static string OpenKirosCancelButtonText {
            get {
                return ResourceManager.GetString("OpenKirosCancelButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NOT NOW.
        /// </summary>
        public static string OpenKirosCancelButtonTextLite {
            get {
                return ResourceManager.GetString("OpenKirosCancelButtonTextLite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ENHANCED HIGHLIGHTING COMES TO LIFE WITH KIROS.
        /// </summary>
        public static string OpenKirosTitleText {
            get {
                return ResourceManager.GetString("OpenKirosTitleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UPDATE KIROS.
        /// </summary>
        public static string OpenKirosTitleTextLite {
            get {
                return ResourceManager.GetString("OpenKirosTitleTextLite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PAIR.
        /// </summary>
        public static string PAIR {
            get {
                return ResourceManager.GetString("PAIR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PAIR NEW RECEIVER.
        /// </summary>
        public static string PAIR_NEW_RECEIVER {
            get {
                return ResourceManager.GetString("PAIR_NEW_RECEIVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PAIR VIA BLUETOOTH.
        /// </summary>
        public static string PAIR_VIA_BLUETOOTH {
            get {
                return ResourceManager.GetString("PAIR_VIA_BLUETOOTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pairing timed out.
        /// </summary>
        public static string PairingTimeout_Header {
            get {
                return ResourceManager.GetString("PairingTimeout_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please remove all but one receiver to avoid a conflict.&lt;Br /&gt;&lt;Br /&gt;.
        /// </summary>
        public static string Please_remove_any_additional_receivers {
            get {
                return ResourceManager.GetString("Please_remove_any_additional_receivers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PM.
        /// </summary>
        public static string PM {
            get {
                return ResourceManager.GetString("PM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press and hold these buttons simultaneously. Your remote&apos;s indicator lights will flash..
        /// </summary>
        public static string Press_and_hold_these {
            get {
                return ResourceManager.GetString("Press_and_hold_these", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PRIVACY POLICY.
        /// </summary>
        public static string PrivacyPolicy {
            get {
                return ResourceManager.GetString("PrivacyPolicy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the privacy policy URL.
        /// </summary>
        public static string PrivacyPolicyLink {
            get {
                return ResourceManager.GetString("PrivacyPolicyLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Another Baffin device is already paired to this nano-receiver.  Would you like to replace the paired device with this one?.
        /// </summary>
        public static string R500_ALREADY_PAIRED {
            get {
                return ResourceManager.GetString("R500_ALREADY_PAIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Baffin is connected.
        /// </summary>
        public static string R500_CONNECTED {
            get {
                return ResourceManager.GetString("R500_CONNECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BAFFINs are connected.
        /// </summary>
        public static string R500_PAIRED {
            get {
                return ResourceManager.GetString("R500_PAIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BAFFIN.
        /// </summary>
        public static string R500S {
            get {
                return ResourceManager.GetString("R500S", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Another Baffin device is already paired to this nano-receiver.&lt;BR /&gt; Would you like to replace the paired device with this one?.
        /// </summary>
        public static string R500S_ALREADY_PAIRED {
            get {
                return ResourceManager.GetString("R500S_ALREADY_PAIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Baffin is connected.
        /// </summary>
        public static string R500S_CONNECTED {
            get {
                return ResourceManager.GetString("R500S_CONNECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low battery.
        /// </summary>
        public static string R500S_LowBatteryText {
            get {
                return ResourceManager.GetString("R500S_LowBatteryText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Baffin Settings.
        /// </summary>
        public static string R500S_SettingsHeader {
            get {
                return ResourceManager.GetString("R500S_SettingsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RANGE.
        /// </summary>
        public static string Range_alert {
            get {
                return ResourceManager.GetString("Range_alert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow collection of anonymous telemetry and usage data..
        /// </summary>
        public static string Settings_CollectAnonymousData {
            get {
                return ResourceManager.GetString("Settings_CollectAnonymousData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Application Settings.
        /// </summary>
        public static string SettingsMenu_ExportFeature {
            get {
                return ResourceManager.GetString("SettingsMenu_ExportFeature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application Info.
        /// </summary>
        public static string SettingsMenu_ExportFeatureNEW {
            get {
                return ResourceManager.GetString("SettingsMenu_ExportFeatureNEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced Settings.
        /// </summary>
        public static string SettingsMenuName_AdvancedSettings {
            get {
                return ResourceManager.GetString("SettingsMenuName_AdvancedSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature Tour.
        /// </summary>
        public static string SettingsMenuName_FeatureTour {
            get {
                return ResourceManager.GetString("SettingsMenuName_FeatureTour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Support.
        /// </summary>
        public static string SettingsMenuName_CalbeliaSupport {
            get {
                return ResourceManager.GetString("SettingsMenuName_CalbeliaSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quit.
        /// </summary>
        public static string SettingsMenuName_Quit {
            get {
                return ResourceManager.GetString("SettingsMenuName_Quit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SOFTWARE AUTO UPDATE.
        /// </summary>
        public static string Software_auto_update {
            get {
                return ResourceManager.GetString("Software_auto_update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatically update the software when new software becomes available..
        /// </summary>
        public static string Software_Auto_Update_Hint {
            get {
                return ResourceManager.GetString("Software_Auto_Update_Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are up to date..
        /// </summary>
        public static string Software_Instruction_Up_To_Date {
            get {
                return ResourceManager.GetString("Software_Instruction_Up_To_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A Software update is available..
        /// </summary>
        public static string Software_Instruction_UpdateIsAvailable {
            get {
                return ResourceManager.GetString("Software_Instruction_UpdateIsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Software Update is Available.
        /// </summary>
        public static string Software_Title_UpdateIsAvailable {
            get {
                return ResourceManager.GetString("Software_Title_UpdateIsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Up To Date.
        /// </summary>
        public static string Software_Title_UpToDate {
            get {
                return ResourceManager.GetString("Software_Title_UpToDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SOFTWARE VERSION.
        /// </summary>
        public static string Software_version {
            get {
                return ResourceManager.GetString("Software_version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SPOTLIGHT.
        /// </summary>
        public static string Spotlight {
            get {
                return ResourceManager.GetString("Spotlight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Another SPOTLIGHT is already paired to this nano-receiver.  Would you like to replace the paired SPOTLIGHT with this one?.
        /// </summary>
        public static string SPOTLIGHT_ALREADY_PAIRED {
            get {
                return ResourceManager.GetString("SPOTLIGHT_ALREADY_PAIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SPOTLIGHT is connected.
        /// </summary>
        public static string SPOTLIGHT_CONNECTED {
            get {
                return ResourceManager.GetString("SPOTLIGHT_CONNECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Low battery.
        /// </summary>
        public static string Spotlight_LowBatteryText {
            get {
                return ResourceManager.GetString("Spotlight_LowBatteryText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SPOTLIGHT is paired.
        /// </summary>
        public static string SPOTLIGHT_PAIRED {
            get {
                return ResourceManager.GetString("SPOTLIGHT_PAIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pairing.
        /// </summary>
        public static string SPOTLIGHT_PAIRING {
            get {
                return ResourceManager.GetString("SPOTLIGHT_PAIRING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SPOTLIGHT Settings.
        /// </summary>
        public static string Spotlight_SettingsHeader {
            get {
                return ResourceManager.GetString("Spotlight_SettingsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to https://www.brand.example/{0}/support/spotlight.
        /// </summary>
        public static string SpotlightSupportPage {
            get {
                return ResourceManager.GetString("SpotlightSupportPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visit the SPOTLIGHT website.
        /// </summary>
        public static string SpotlightWebsite {
            get {
                return ResourceManager.GetString("SpotlightWebsite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start SPOTLIGHT.
        /// </summary>
        public static string Start_SPOTLIGHT {
            get {
                return ResourceManager.GetString("Start_SPOTLIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To start the presentation, please press start or F5..
        /// </summary>
        public static string StartPresentation_Message {
            get {
                return ResourceManager.GetString("StartPresentation_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TIME MANAGEMENT.
        /// </summary>
        public static string Time_management {
            get {
                return ResourceManager.GetString("Time_management", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your Baffin will vibrate 20 and 5 seconds before your timer reaches zero..
        /// </summary>
        public static string Timer_AlertHint_Baffin {
            get {
                return ResourceManager.GetString("Timer_AlertHint_Baffin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your remote will vibrate when the presentation has one minute remaining..
        /// </summary>
        public static string Timer_AlertHint_Default {
            get {
                return ResourceManager.GetString("Timer_AlertHint_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to edit.
        /// </summary>
        public static string Timer_CustomAlert_ClickToEdit {
            get {
                return ResourceManager.GetString("Timer_CustomAlert_ClickToEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Alert.
        /// </summary>
        public static string Timer_CustomAlert_CustomAlert {
            get {
                return ResourceManager.GetString("Timer_CustomAlert_CustomAlert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom time.
        /// </summary>
        public static string Timer_CustomAlert_CustomTime {
            get {
                return ResourceManager.GetString("Timer_CustomAlert_CustomTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to H.
        /// </summary>
        public static string Timer_CustomAlert_HH {
            get {
                return ResourceManager.GetString("Timer_CustomAlert_HH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to M.
        /// </summary>
        public static string Timer_CustomAlert_MM {
            get {
                return ResourceManager.GetString("Timer_CustomAlert_MM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For best results, start and resume your presentation with the timer displayed..
        /// </summary>
        public static string Timer_TimerDescription {
            get {
                return ResourceManager.GetString("Timer_TimerDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Battery is low.
        /// </summary>
        public static string Timer_TimerDisplay_BatteryIsLow {
            get {
                return ResourceManager.GetString("Timer_TimerDisplay_BatteryIsLow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device battery is unknown. Please check your battery life..
        /// </summary>
        public static string Timer_TimerDisplay_BatteryIsUnknown {
            get {
                return ResourceManager.GetString("Timer_TimerDisplay_BatteryIsUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Charging.
        /// </summary>
        public static string Timer_TimerDisplay_Charging {
            get {
                return ResourceManager.GetString("Timer_TimerDisplay_Charging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device is Out of Range.
        /// </summary>
        public static string Timer_TimerDisplay_DeviceIsOutOfRange {
            get {
                return ResourceManager.GetString("Timer_TimerDisplay_DeviceIsOutOfRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device is shutting down, Timer is reset.
        /// </summary>
        public static string Timer_TimerDisplay_DeviceIsShuttingDown {
            get {
                return ResourceManager.GetString("Timer_TimerDisplay_DeviceIsShuttingDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset timer?.
        /// </summary>
        public static string Timer_TimerDisplay_ResetTimer {
            get {
                return ResourceManager.GetString("Timer_TimerDisplay_ResetTimer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your remote will vibrate when time has elapsed according to your selected timer..
        /// </summary>
        public static string Timer_TimerHint_Default {
            get {
                return ResourceManager.GetString("Timer_TimerHint_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clock.
        /// </summary>
        public static string Timer_TimerOption_Clock {
            get {
                return ResourceManager.GetString("Timer_TimerOption_Clock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        public static string Timer_TimerOption_Custom {
            get {
                return ResourceManager.GetString("Timer_TimerOption_Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hours and minutes.
        /// </summary>
        public static string Timer_TimerOption_CustomTimeHint {
            get {
                return ResourceManager.GetString("Timer_TimerOption_CustomTimeHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Less than a minute left.
        /// </summary>
        public static string Timer_TimerOption_DisplayLessThanMin {
            get {
                return ResourceManager.GetString("Timer_TimerOption_DisplayLessThanMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One minute left.
        /// </summary>
        public static string Timer_TimerOption_DisplayMin {
            get {
                return ResourceManager.GetString("Timer_TimerOption_DisplayMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} minutes left.
        /// </summary>
        public static string Timer_TimerOption_DisplayMinLeft {
            get {
                return ResourceManager.GetString("Timer_TimerOption_DisplayMinLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} minutes left.
        /// </summary>
        public static string Timer_TimerOption_DisplayMinLeftUpper {
            get {
                return ResourceManager.GetString("Timer_TimerOption_DisplayMinLeftUpper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select your custom timer.
        /// </summary>
        public static string Timer_TimerOption_Hint {
            get {
                return ResourceManager.GetString("Timer_TimerOption_Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 15 Minutes.
        /// </summary>
        public static string Timer_TimerOption_Minutes15 {
            get {
                return ResourceManager.GetString("Timer_TimerOption_Minutes15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 30 Minutes.
        /// </summary>
        public static string Timer_TimerOption_Minutes30 {
            get {
                return ResourceManager.GetString("Timer_TimerOption_Minutes30", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 60 Minutes.
        /// </summary>
        public static string Timer_TimerOption_Minutes60 {
            get {
                return ResourceManager.GetString("Timer_TimerOption_Minutes60", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string Timer_TimerOption_None {
            get {
                return ResourceManager.GetString("Timer_TimerOption_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Countdown.
        /// </summary>
        public static string Timer_TimerSection_Countdown {
            get {
                return ResourceManager.GetString("Timer_TimerSection_Countdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current time.
        /// </summary>
        public static string Timer_TimerSection_CurrentTime {
            get {
                return ResourceManager.GetString("Timer_TimerSection_CurrentTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timer.
        /// </summary>
        public static string Timer_TimerSwitch_TimersAndAlerts {
            get {
                return ResourceManager.GetString("Timer_TimerSwitch_TimersAndAlerts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to change color.
        /// </summary>
        public static string Tooltip_Circle_Color {
            get {
                return ResourceManager.GetString("Tooltip_Circle_Color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move slider to adjust size.
        /// </summary>
        public static string Tooltip_Circle_Size {
            get {
                return ResourceManager.GetString("Tooltip_Circle_Size", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select preview color.
        /// </summary>
        public static string Tooltip_Color_Icon {
            get {
                return ResourceManager.GetString("Tooltip_Color_Icon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select preview contrast.
        /// </summary>
        public static string Tooltip_Contrast_Icon {
            get {
                return ResourceManager.GetString("Tooltip_Contrast_Icon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drag slider to adjust contrast.
        /// </summary>
        public static string Tooltip_Contrast_Slider {
            get {
                return ResourceManager.GetString("Tooltip_Contrast_Slider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to turn cursor on.
        /// </summary>
        public static string Tooltip_Cursor_Off {
            get {
                return ResourceManager.GetString("Tooltip_Cursor_Off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to turn cursor off.
        /// </summary>
        public static string Tooltip_Cursor_On {
            get {
                return ResourceManager.GetString("Tooltip_Cursor_On", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to turn alert off.
        /// </summary>
        public static string Tooltip_CustomTimerAlert_Off {
            get {
                return ResourceManager.GetString("Tooltip_CustomTimerAlert_Off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to turn alert on.
        /// </summary>
        public static string Tooltip_CustomTimerAlert_On {
            get {
                return ResourceManager.GetString("Tooltip_CustomTimerAlert_On", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to turn freeze off.
        /// </summary>
        public static string Tooltip_Freeze_Off {
            get {
                return ResourceManager.GetString("Tooltip_Freeze_Off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to turn freeze on.
        /// </summary>
        public static string Tooltip_Freeze_On {
            get {
                return ResourceManager.GetString("Tooltip_Freeze_On", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move slider to adjust size.
        /// </summary>
        public static string Tooltip_Highlight_Size {
            get {
                return ResourceManager.GetString("Tooltip_Highlight_Size", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to change color.
        /// </summary>
        public static string Tooltip_Magnifier_Color {
            get {
                return ResourceManager.GetString("Tooltip_Magnifier_Color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move slider to adjust size.
        /// </summary>
        public static string Tooltip_Magnifier_Size {
            get {
                return ResourceManager.GetString("Tooltip_Magnifier_Size", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview window size.
        /// </summary>
        public static string Tooltip_Size_Icon {
            get {
                return ResourceManager.GetString("Tooltip_Size_Icon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please turn on your Bluetooth settings for your PC from the Control Panel. For more information, please refer to your product user manual..
        /// </summary>
        public static string TURN_ON_YOUR_BLUETOOTH {
            get {
                return ResourceManager.GetString("TURN_ON_YOUR_BLUETOOTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UNPAIR.
        /// </summary>
        public static string UNPAIR {
            get {
                return ResourceManager.GetString("UNPAIR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UPDATES.
        /// </summary>
        public static string UPDATES {
            get {
                return ResourceManager.GetString("UPDATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VIBRATION.
        /// </summary>
        public static string VIBRATION {
            get {
                return ResourceManager.GetString("VIBRATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vibration intensity.
        /// </summary>
        public static string Vibration_intensity {
            get {
                return ResourceManager.GetString("Vibration_intensity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visit our website to see how Kiros can make your presentations stand out from the crowd..
        /// </summary>
        public static string Visit_our_website {
            get {
                return ResourceManager.GetString("Visit_our_website", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your SPOTLIGHT is in pairing mode. Press PAIR NEW RECEIVER on your SPOTLIGHT application. If you have trouble accessing the app, please refer to the SPOTLIGHT User Guide..
        /// </summary>
        public static string Your_SPOTLIGHT_is_in_pairing_mode {
            get {
                return ResourceManager.GetString("Your_SPOTLIGHT_is_in_pairing_mode", resourceCulture);
            }
        }
    }
}
