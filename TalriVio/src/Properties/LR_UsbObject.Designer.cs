namespace TalriVio.Properties {
    /// <summary>
    ///   指定された型を強く型付けしたリソース クラスです。このクラスは、文字列のローカライズなどのために、
    ///   StronglyTypedResourceBuilder クラスを使用して文書ベースから自動的に生成されました。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して、.ResX ファイルから
    // 自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、
    // /str オプションと共に ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LR_UsbObject {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LR_UsbObject() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TalriVio.Properties.LR_UsbObject", typeof(LR_UsbObject).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースに対する
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Bad handle.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_BAD_HANDLE {
            get {
                return ResourceManager.GetString("DALNERIX_E_BAD_HANDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Base.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_BASE {
            get {
                return ResourceManager.GetString("DALNERIX_E_BASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Communication with the printer driver was interrupted.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_DRIVER_INCORRECT_DATA {
            get {
                return ResourceManager.GetString("DALNERIX_E_DRIVER_INCORRECT_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Printer status malfunction occurred.  Check the printer status and make sure it is turned on.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_DRIVER_PRINTER_STATE_ERROR {
            get {
                return ResourceManager.GetString("DALNERIX_E_DRIVER_PRINTER_STATE_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Decryption error occurred. Check the encryption code.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_EH_DECRYPT_ERROR {
            get {
                return ResourceManager.GetString("DALNERIX_E_EH_DECRYPT_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EH code set error occurred.EH code needs to be set for this printer.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_EH_SET_ERROR {
            get {
                return ResourceManager.GetString("DALNERIX_E_EH_SET_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Image bad size. Image must be 384 dot (48mm).{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IMAGE_BAD_SIZE {
            get {
                return ResourceManager.GetString("DALNERIX_E_IMAGE_BAD_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Invalid environment.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_INVALID_ENVIRONMENT {
            get {
                return ResourceManager.GetString("DALNERIX_E_INVALID_ENVIRONMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Invalid model token E_DALNERIX_INVALID_MODEL_INPUTMODE.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_INVALID_MODEL {
            get {
                return ResourceManager.GetString("DALNERIX_E_INVALID_MODEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Invalid model token E_DALNERIX_INVALID_MODEL_TYPE.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_INVALID_MODEL_TYPE {
            get {
                return ResourceManager.GetString("DALNERIX_E_INVALID_MODEL_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Invalid Parameter.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_INVALID_PARAMETER {
            get {
                return ResourceManager.GetString("DALNERIX_E_INVALID_PARAMETER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   from E_DALNERIX_IO_EHTERNET_CONNECT_ABORT.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_EHTERNET_CONNECT_ABORT {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_EHTERNET_CONNECT_ABORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   I/O error.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_ERROR {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Port flush failed.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_FLUSH_FAILED {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_FLUSH_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   from E_DALNERIX_IO_GETATTR_ERROR.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_GETATTR_ERROR {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_GETATTR_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   from E_DALNERIX_IO_INVALID_HANDLE.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_INVALID_HANDLE {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_INVALID_HANDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   from E_DALNERIX_IO_INVALID_SETTING.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_INVALID_SETTING {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_INVALID_SETTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Invalid USB device path. {0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_INVALID_USB_PATH {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_INVALID_USB_PATH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   LibUsb error end.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_LIBUSB_E_END {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_LIBUSB_E_END", resourceCulture);
            }
        }
        
        /// <summary>
        ///   LibUsb error start.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_LIBUSB_E_START {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_LIBUSB_E_START", resourceCulture);
            }
        }
        
        /// <summary>
        ///   USB device address too long.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_NAME_TOO_LONG {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_NAME_TOO_LONG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Port open failed. {0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_OPEN_FAILED {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_OPEN_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The version of Microsoft Windows is older than assumption.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_OS_VERSION_TOO_LOW {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_OS_VERSION_TOO_LOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Port is already open.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_PORT_ALREADY_OPEN {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_PORT_ALREADY_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   from E_DALNERIX_IO_PORT_NOT_OPEN.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_PORT_NOT_OPEN {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_PORT_NOT_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Port read failed. {0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_READ_FAILED {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_READ_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Port read timeout. {0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_READ_TIMEOUT {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_READ_TIMEOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   from E_DALNERIX_IO_SERIAL_INVALID_BAUDRATE.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_SERIAL_INVALID_BAUDRATE {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_SERIAL_INVALID_BAUDRATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   from E_DALNERIX_IO_SERIAL_INVALID_HANDSHAKE.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_SERIAL_INVALID_HANDSHAKE {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_SERIAL_INVALID_HANDSHAKE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   from E_DALNERIX_IO_SETATTR_ERROR.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_SETATTR_ERROR {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_SETATTR_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   USB device is busy, please close the application that uses the printer.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_USB_DEVICE_BUSY {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_USB_DEVICE_BUSY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   USB device not found. Check the printer.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_USB_DEVICE_NOT_FOUND {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_USB_DEVICE_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Port write failed. {0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_WRITE_FAILED {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_WRITE_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Port write timeout. {0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_IO_WRITE_TIMEOUT {
            get {
                return ResourceManager.GetString("DALNERIX_E_IO_WRITE_TIMEOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   libusb : error [{0}] [{1},{2}] {3}(LIBUSB_ERROR_ACCESS){4} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LIBUSB_ERROR_ACCESS {
            get {
                return ResourceManager.GetString("DALNERIX_E_LIBUSB_ERROR_ACCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   libusb : error [{0}] [{1},{2}] {3}(LIBUSB_ERROR_BUSY){4} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LIBUSB_ERROR_BUSY {
            get {
                return ResourceManager.GetString("DALNERIX_E_LIBUSB_ERROR_BUSY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   libusb : error [{0}] [{1},{2}] {3}(LIBUSB_ERROR_INTERRUPTED){4} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LIBUSB_ERROR_INTERRUPTED {
            get {
                return ResourceManager.GetString("DALNERIX_E_LIBUSB_ERROR_INTERRUPTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   libusb : error [{0}] [{1},{2}] {3}(LIBUSB_ERROR_INVALID_PARAM){4} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LIBUSB_ERROR_INVALID_PARAM {
            get {
                return ResourceManager.GetString("DALNERIX_E_LIBUSB_ERROR_INVALID_PARAM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   libusb : error [{0}] [{1},{2}] {3}(LIBUSB_ERROR_IO){4} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LIBUSB_ERROR_IO {
            get {
                return ResourceManager.GetString("DALNERIX_E_LIBUSB_ERROR_IO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   libusb : error [{0}] [{1},{2}] {3}(LIBUSB_ERROR_NO_DEVICE){4} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LIBUSB_ERROR_NO_DEVICE {
            get {
                return ResourceManager.GetString("DALNERIX_E_LIBUSB_ERROR_NO_DEVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   libusb : error [{0}] [{1},{2}] {3}(LIBUSB_ERROR_NO_MEM){4} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LIBUSB_ERROR_NO_MEM {
            get {
                return ResourceManager.GetString("DALNERIX_E_LIBUSB_ERROR_NO_MEM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   libusb : error [{0}] [{1},{2}] {3}(LIBUSB_ERROR_NOT_FOUND){4} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LIBUSB_ERROR_NOT_FOUND {
            get {
                return ResourceManager.GetString("DALNERIX_E_LIBUSB_ERROR_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   libusb : error [{0}] [{1},{2}] {3}(LIBUSB_ERROR_NOT_SUPPORTED){4} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LIBUSB_ERROR_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("DALNERIX_E_LIBUSB_ERROR_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   libusb : error [{0}] [{1},{2}] {3}(LIBUSB_ERROR_OTHER){4} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LIBUSB_ERROR_OTHER {
            get {
                return ResourceManager.GetString("DALNERIX_E_LIBUSB_ERROR_OTHER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   libusb : error [{0}] [{1},{2}] {3}(LIBUSB_ERROR_OVERFLOW){4} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LIBUSB_ERROR_OVERFLOW {
            get {
                return ResourceManager.GetString("DALNERIX_E_LIBUSB_ERROR_OVERFLOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   libusb : error [{0}] [{1},{2}] {3}(LIBUSB_ERROR_PIPE){4} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LIBUSB_ERROR_PIPE {
            get {
                return ResourceManager.GetString("DALNERIX_E_LIBUSB_ERROR_PIPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   libusb : error [{0}] [{1},{2}] {3}(LIBUSB_ERROR_TIMEOUT){4} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LIBUSB_ERROR_TIMEOUT {
            get {
                return ResourceManager.GetString("DALNERIX_E_LIBUSB_ERROR_TIMEOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   from E_DALNERIX_LIBUSB_SUCCESS.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LIBUSB_SUCCESS {
            get {
                return ResourceManager.GetString("DALNERIX_E_LIBUSB_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Load image error.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_LOAD_IMAGE_ERROR {
            get {
                return ResourceManager.GetString("DALNERIX_E_LOAD_IMAGE_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MSR track 1or2 not ready.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_MSR_TRACK_NOT_READY {
            get {
                return ResourceManager.GetString("DALNERIX_E_MSR_TRACK_NOT_READY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Not enough memory to allocate message buffer.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_NOT_ENOUGH_BUFFER {
            get {
                return ResourceManager.GetString("DALNERIX_E_NOT_ENOUGH_BUFFER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Not enough memory.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_NOT_ENOUGH_MEMORY {
            get {
                return ResourceManager.GetString("DALNERIX_E_NOT_ENOUGH_MEMORY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DALNERIX_E_NOT_IMPLEMENTED.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_NOT_IMPLEMENTED {
            get {
                return ResourceManager.GetString("DALNERIX_E_NOT_IMPLEMENTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Not support function.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_NOT_SUPPORT {
            get {
                return ResourceManager.GetString("DALNERIX_E_NOT_SUPPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   This is not target printer.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_NOT_TARGET_PRINTER {
            get {
                return ResourceManager.GetString("DALNERIX_E_NOT_TARGET_PRINTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   SmartCard not ready.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_SMART_CARD_NOT_READY {
            get {
                return ResourceManager.GetString("DALNERIX_E_SMART_CARD_NOT_READY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   DALNERIX_E_UNKNOWN_ERROR.{0} のようにローカライズされている文字列を検索します。
        /// </summary>
        internal static string DALNERIX_E_UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("DALNERIX_E_UNKNOWN_ERROR", resourceCulture);
            }
        }
    }
}
