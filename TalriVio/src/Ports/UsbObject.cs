/*
 * Wraps a native I/O library so the printer layer can talk to a device over USB. The constructor
 * creates a native port handle from the ASCII setting "USB" and stores it in usbport. Every later
 * call passes that handle: OpenPort and ClosePort, the ReadData overloads, the WriteData
 * overloads, and finally Dispose, which destroys it. Native calls return 0 on success. Other codes
 * are turned into exception messages by Code2Msg, which looks them up in the LR_UsbObject
 * resources. The inherited IsOpen flag is set and cleared here as opens, closes, reads and writes
 * succeed or fail, and WriteData uses it to decide whether to reopen the port and retry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using ZenteTo;
using TalriVio.Properties;
using LR_UsbObject = TalriVio.Properties.LR_UsbObject;

namespace TalriVio.Ports
{
/// <summary>
/// Usb Device
/// </summary>
public class UsbObject : PrinterObject
{
    /// <summary>
    /// Dll file name.
    /// </summary>
    private const string DllFile = "hprtio.dll";

    /// <summary>
    /// Set up the communication port.
    /// </summary>
    /// <param name="handle">Port handle.</param>
    /// <param name="setting">Communication port name.</param>
    /// <returns>
    /// 0 : Succeeded.<para/>
    /// OTHER : Error code.
    /// </returns>
    [DllImport(DllFile, CallingConvention = CallingConvention.Cdecl)]
    private static extern int dalnerix_io_port_creator(ref IntPtr handle, byte[] setting);

    /// <summary>
    /// Destroy the communication port.
    /// </summary>
    /// <param name="handle">Port handle.</param>
    /// <returns>
    /// 0 : Succeeded.<para/>
    /// OTHER : Error code.
    /// </returns>
    [DllImport(DllFile, CallingConvention = CallingConvention.Cdecl)]
    private static extern int dalnerix_io_port_destroy(IntPtr handle);

    /// <summary>
    /// Open the port.
    /// </summary>
    /// <param name="handle">Port handle.</param>
    /// <returns>
    /// 0 : Succeeded.<para/>
    /// OTHER : Error code.
    /// </returns>
    [DllImport(DllFile, CallingConvention = CallingConvention.Cdecl)]
    private static extern int dalnerix_io_open(IntPtr handle);

    /// <summary>
    /// Close the port.
    /// </summary>
    /// <param name="handle">Port handle.</param>
    /// <returns>
    /// 0 : Succeeded.<para/>
    /// OTHER : Error code.
    /// </returns>
    [DllImport(DllFile, CallingConvention = CallingConvention.Cdecl)]
    private static extern int dalnerix_io_close(IntPtr handle);

    /// <summary>
    /// Read data from the port.
    /// </summary>
    /// <param name="handle">Port handle.</param>
    /// <param name="buf">Data buffer.</param>
    /// <param name="offset">Offset.</param>
    /// <param name="nBytesToRead">Read size.</param>
    /// <param name="pnBytesReaded">Read size.</param>
    /// <returns>
    /// 0 : Succeeded.<para/>
    /// OTHER : Error code.
    /// </returns>
    [DllImport(DllFile, CallingConvention = CallingConvention.Cdecl)]
    private static extern int dalnerix_io_read(IntPtr handle, byte[] buf, int offset, int nBytesToRead,
        ref int pnBytesReaded);

    /// <summary>
    /// Read data from the port.
    /// </summary>
    /// <param name="handle">Port handle.</param>
    /// <param name="buf">Data buffer.</param>
    /// <param name="offset">Offset.</param>
    /// <param name="nBytesToRead">Read size.</param>
    /// <param name="pnBytesReaded">Read size.</param>
    /// <returns>
    /// 0 : Succeeded.<para/>
    /// OTHER : Error code.
    /// </returns>
    [DllImport(DllFile, CallingConvention = CallingConvention.Cdecl)]
    private static extern int dalnerix_io_readexist(IntPtr handle, byte[] buf, int offset, int nBytesToRead,
        ref int pnBytesReaded);

    /// <summary>
    /// Write data to the port.
    /// </summary>
    /// <param name="handle">Port handle.</param>
    /// <param name="buf">Data buffer.</param>
    /// <param name="offset">Value of the offset.</param>
    /// <param name="buf_size">The size of the data to be written.</param>
    /// <param name="writed_count">Actually written size.</param>
    /// <returns>0 for normal and others for error.</returns>
    [DllImport(DllFile, CallingConvention = CallingConvention.Cdecl)]
    private static extern int dalnerix_io_write(IntPtr handle, byte[] buf, int offset, int buf_size, ref int writed_count);

    /// <summary>
    /// Send control code.
    /// </summary>
    /// <param name="handle">Port handle.</param>
    /// <param name="controlid">Control code.</param>
    /// <param name="valuename">Control name.</param>
    /// <param name="inbuf">Input data buffer.</param>
    /// <param name="inbuf_size">Data buffer size.</param>
    /// <param name="outbuf">Output data buffer.</param>
    /// <param name="outbuf_size">Data buffer size.</param>
    /// <param name="returned">Returened</param>
    /// <returns>
    /// 0 : Succeeded.<para/>
    /// OTHER : Error code.
    /// </returns>
    [DllImport(DllFile, CallingConvention = CallingConvention.Cdecl)]
    private static extern int dalnerix_io_control(IntPtr handle, int controlid, string valuename,
        byte[] inbuf, int inbuf_size, byte[] outbuf, int outbuf_size, ref int returned);

    /// <summary>
    /// Constants class.
    /// </summary>
    private static class Constants
    {
        /// <summary>
        /// The one code every native call in this class is compared against; anything else counts
        /// as failure.
        /// </summary>
        public const int DALNERIX_SUCCESS = 0;
        /// <summary>
        /// Codes from -1 to -30 are general library errors; Code2Msg maps most of them to a
        /// resource message.
        /// </summary>
        public const int DALNERIX_E_INVALID_PARAMETER = -1;
        public const int DALNERIX_E_NOT_ENOUGH_BUFFER = -2;
        public const int DALNERIX_E_INVALID_MODEL_TYPE = -3;
        public const int DALNERIX_E_NOT_SUPPORT = -4;
        public const int DALNERIX_E_BAD_HANDLE = -6;
        public const int DALNERIX_E_NOT_IMPLEMENTED = -7;
        public const int DALNERIX_E_INVALID_MODEL = -8;
        public const int DALNERIX_E_NOT_ENOUGH_MEMORY = -9;
        public const int DALNERIX_E_NOT_TARGET_PRINTER = -10;
        public const int DALNERIX_E_INVALID_ENVIRONMENT = -11;
        public const int DALNERIX_E_OPEN_FILE_ERROR = -20;
        public const int DALNERIX_E_LOAD_IMAGE_ERROR = -21;
        public const int DALNERIX_E_ANALYSIS_IMAGE_ERROR = -22;
        public const int DALNERIX_E_IMAGE_BAD_SIZE = -25;
        public const int DALNERIX_E_INVALID_DATA = -30;
        /// <summary>
        /// The -100 group holds driver-level errors.
        /// </summary>
        public const int DALNERIX_E_BASE = -100;
        public const int DALNERIX_E_DRIVER_INCORRECT_DATA = -101;
        public const int DALNERIX_E_DRIVER_PRINTER_STATE_ERROR = -102;
        /// <summary>
        /// The -300 group holds port I/O errors, split by operation: open and attributes in the
        /// -310s, write in the -320s, read in the -330s, and serial settings in the -350s.
        /// </summary>
        public const int DALNERIX_E_IO_ERROR = -300;
        public const int DALNERIX_E_IO_INVALID_SETTING = -301;
        public const int DALNERIX_E_IO_NAME_TOO_LONG = -302;
        public const int DALNERIX_E_IO_OS_VERSION_TOO_LOW = -304;
        public const int DALNERIX_E_IO_INVALID_HANDLE = -308;
        public const int DALNERIX_E_IO_PORT_NOT_OPEN = -309;
        public const int DALNERIX_E_IO_PORT_ALREADY_OPEN = -310;
        public const int DALNERIX_E_IO_OPEN_FAILED = -311;
        public const int DALNERIX_E_IO_GETATTR_ERROR = -312;
        public const int DALNERIX_E_IO_SETATTR_ERROR = -313;
        public const int DALNERIX_E_IO_WRITE_FAILED = -321;
        public const int DALNERIX_E_IO_WRITE_TIMEOUT = -322;
        public const int DALNERIX_E_IO_READ_FAILED = -331;
        public const int DALNERIX_E_IO_READ_TIMEOUT = -332;
        public const int DALNERIX_E_IO_FLUSH_FAILED = -341;
        public const int DALNERIX_E_IO_SERIAL_INVALID_BAUDRATE = -351;
        public const int DALNERIX_E_IO_SERIAL_INVALID_HANDSHAKE = -352;
        public const int DALNERIX_E_IO_SERIAL_INVALID_PARITY = -353;
        public const int DALNERIX_E_IO_SERIAL_INVALID_BYTESIZE = -354;
        public const int DALNERIX_E_IO_SERIAL_INVALID_STOPBITS = -355;
        public const int DALNERIX_E_IO_SERIAL_INVALID_FLOWCONTROL = -356;
        public const int DALNERIX_E_IO_EHTERNET_CONNECT_ABORT = -361;
        public const int DALNERIX_E_IO_INVALID_USB_PATH = -371;
        public const int DALNERIX_E_IO_USB_DEVICE_NOT_FOUND = -372;
        public const int DALNERIX_E_IO_USB_DEVICE_BUSY = -373;
        /// <summary>
        /// These two values mark the ends of the band reserved for libusb errors; the specific
        /// libusb codes below fall between them.
        /// </summary>
        public const int DALNERIX_E_IO_LIBUSB_E_START = -1100;
        public const int DALNERIX_E_IO_LIBUSB_E_END = -1200;
        /// <summary>
        /// This is an error code in the libusb range even though its name says success; it is not
        /// the same as DALNERIX_SUCCESS.
        /// </summary>
        public const int DALNERIX_E_LIBUSB_SUCCESS = -1101;
        public const int DALNERIX_E_LIBUSB_ERROR_IO = -1102;
        public const int DALNERIX_E_LIBUSB_ERROR_INVALID_PARAM = -1103;
        public const int DALNERIX_E_LIBUSB_ERROR_ACCESS = -1104;
        public const int DALNERIX_E_LIBUSB_ERROR_NO_DEVICE = -1105;
        public const int DALNERIX_E_LIBUSB_ERROR_NOT_FOUND = -1106;
        public const int DALNERIX_E_LIBUSB_ERROR_BUSY = -1107;
        public const int DALNERIX_E_LIBUSB_ERROR_TIMEOUT = -1108;
        public const int DALNERIX_E_LIBUSB_ERROR_OVERFLOW = -1109;
        public const int DALNERIX_E_LIBUSB_ERROR_PIPE = -1110;
        public const int DALNERIX_E_LIBUSB_ERROR_INTERRUPTED = -1111;
        public const int DALNERIX_E_LIBUSB_ERROR_NO_MEM = -1112;
        public const int DALNERIX_E_LIBUSB_ERROR_NOT_SUPPORTED = -1113;
        public const int DALNERIX_E_LIBUSB_ERROR_OTHER = -1199;
        /// <summary>
        /// These device-feature codes sit outside the I/O bands but are still mapped by Code2Msg.
        /// </summary>
        public const int DALNERIX_E_MSR_TRACK_NOT_READY = -401;
        public const int DALNERIX_E_SMART_CARD_NOT_READY = -411;
        public const int DALNERIX_E_EH_SET_ERROR = -501;
        public const int DALNERIX_E_EH_DECRYPT_ERROR = -511;

        /// <summary>
        /// Control IDs passed as the controlid argument of dalnerix_io_control.
        /// </summary>
        public const int IO_CONTROL_LPT_GETREADSUPPORT = 2;
        /// <summary>
        /// OpenPort queries this control first, with a one-byte output buffer.
        /// </summary>
        public const int IO_CONTROL_USB_ISUSBLPT = 5;
        /// <summary>
        /// OpenPort queries this control only when the previous query wrote a nonzero byte.
        /// </summary>
        public const int IO_CONTROL_USB_USBLPTGETREADSUPPORT = 7;
    }

    /// <summary>
    /// USB port handle
    /// </summary>
    private IntPtr usbport = IntPtr.Zero;

    /// <summary>
    /// constructor
    /// </summary>
    /// <exception cref="System.Exception">port creation error</exception>
    public UsbObject()
    {
        // The setting is passed as raw ASCII bytes, not as a marshalled string, and the handle is
        // written back through the ref argument. If creation fails, the constructor throws, so no
        // instance exists without a handle.
        int r = dalnerix_io_port_creator(ref usbport, Encoding.ASCII.GetBytes("USB"));
        if (r != Constants.DALNERIX_SUCCESS) throw new Exception(Code2Msg(r));

        // PortType is assigned only after the handle was created successfully.
        PortType = ZenteTo.EnumType.PrinterPort.USB;
    }

    /// <summary>
    /// The finalizer runs the same cleanup as Dispose, so a handle is destroyed even when Dispose
    /// was never called.
    /// </summary>
    ~UsbObject()
    {
        Dispose();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Release unmanaged resource.
    /// </summary>
    public override void Dispose()
    {
        // The zero check together with the reset below makes Dispose idempotent: a second call, or
        // the finalizer after an explicit Dispose, does not destroy the handle twice.
        if (usbport != IntPtr.Zero)
        {
            // The native result is not inspected, so Dispose never throws.
            dalnerix_io_port_destroy(usbport);
            // After this reset, the other methods pass IntPtr.Zero to the native library.
            usbport = IntPtr.Zero;
        }
    }

    /// <summary>
    /// open port communication
    /// </summary>
    public override void OpenPort()
    {
        // The port must be opened before reads or writes. A nonzero code throws with the message
        // from Code2Msg.
        int r = dalnerix_io_open(usbport);
        if (r != Constants.DALNERIX_SUCCESS) throw new Exception(Code2Msg(r));

        byte[] byteResult = new byte[1];
        int returned = 0;
        byteResult[0] = 0;
        // Asks whether the USB device behaves as a USB-LPT port, with a one-byte output. byteResult
        // is reset to 0 first so that a call which writes nothing reads as "no".
        r = dalnerix_io_control(usbport, Constants.IO_CONTROL_USB_ISUSBLPT, "", null, 0, byteResult, 1, ref returned);
        // The second query reuses the same buffer, so its answer overwrites the first answer.
        if (byteResult[0] != 0)
        {
            r = dalnerix_io_control(usbport, Constants.IO_CONTROL_USB_USBLPTGETREADSUPPORT, "", null, 0, byteResult, 1, ref returned);
        }
        // IsOpen is set only after dalnerix_io_open succeeded; a failed open throws above and
        // leaves the flag as it was.
        IsOpen = true;
    }

    /// <summary>
    /// close port communication
    /// </summary>
    public override void ClosePort()
    {
        // If the close fails, the method throws before IsOpen is cleared, so the flag still
        // reports the port as open.
        int r = dalnerix_io_close(usbport);
        if (r != Constants.DALNERIX_SUCCESS) throw new Exception(Code2Msg(r));
        IsOpen = false;
    }

    /// <summary>
    /// clear buffer
    /// </summary>
    public override void ClearBuffer()
    {
        // Drains pending input by reading until a short chunk arrives; the bytes read are
        // discarded.
        ReadData();
    }

    /// <summary>
    /// read data
    /// </summary>
    /// <returns></returns>
    public override byte[] ReadData()
    {
        // Collects the chunks in order, so the result is their concatenation.
        List<byte> lstByte = new List<byte>();
        // Chunk size. The loop takes a full 1024-byte chunk as a sign that more data may follow.
        int intLength = 1024;

        while (true)
        {
            // Each pass calls ReadData(int), so a failed read clears IsOpen here too.
            byte[] data = ReadData(intLength);
            lstByte.AddRange(data);
            // Stops on the first chunk shorter than the request, including an empty one. With 2500
            // bytes pending, the calls return 1024, 1024 and 452 bytes, and 2500 bytes come back.
            // With exactly 1024 pending, a second call returns 0 bytes and ends the loop.
            if (data.Length < intLength) break;
        }

        return lstByte.ToArray();
    }

    /// <summary>
    /// Returns at most intLength bytes, sized to the count the native read reports. A failure is
    /// signalled only through IsOpen, never by an exception.
    /// </summary>
    public override byte[] ReadData(int intLength)
    {
        // The buffer is sized to the request, and the native read is told it may fill all of it
        // starting at offset 0.
        byte[] data = new byte[intLength];
        int readCount = 0;
        int r = dalnerix_io_readexist(usbport, data, 0, data.Length, ref readCount);
        // A failed read (any code but success) clears IsOpen; no read failure is thrown from here.
        if (r != Constants.DALNERIX_SUCCESS) IsOpen = false;
        // The result is trimmed to the reported count. With intLength 1024 and readCount 10, ans
        // holds 10 bytes.
        byte[] ans = new byte[readCount];
        // The copy length is capped at intLength. If a reported count exceeded the buffer, only
        // intLength bytes would be copied and the rest of ans would stay zero.
        Array.Copy(data, ans, ans.Length > intLength ? intLength : ans.Length);

        return ans;
    }

    /// <summary>
    /// Same read as ReadData(int), but the byte count is also handed back through readCount.
    /// </summary>
    public override byte[] ReadData(int intLength, out int readCount)
    {
        byte[] data = new byte[intLength];

        int rc = 0;
        // The result code r is not compared with success here, so this overload leaves IsOpen
        // unchanged whatever the native read returns.
        int r = dalnerix_io_readexist(usbport, data, 0, data.Length, ref rc);
        // The returned array is exactly rc bytes long, and readCount repeats that length.
        byte[] ans = new byte[rc];
        Array.Copy(data, ans, ans.Length);
        readCount = rc;

        return ans;
    }

    public override void WriteData(byte[] byteData)
    {
        // Writes the whole array from offset 0. A null array throws a NullReferenceException at
        // the Length access, before any native call.
        WriteData(byteData, 0, byteData.Length);
    }

    /// <summary>
    /// Writes intLength bytes starting at intOffset. On a failed write to a port marked open, it
    /// closes, reopens and retries once; a second failure throws.
    /// </summary>
    public override void WriteData(byte[] byteData, int intOffset, int intLength)
    {
        int writtenCount = 0;
        // writtenCount is not checked against intLength, so a partial write with a zero result
        // counts as success.
        int r = dalnerix_io_write(usbport, byteData, intOffset, intLength, ref writtenCount);
        // The first failure does not throw straight away when the port is marked open.
        if (r != Constants.DALNERIX_SUCCESS)
        {
            // When IsOpen is false, nothing is retried and the first error is thrown at once.
            if (IsOpen)
            {
                // The close result is overwritten by the next assignment, so a failed close still
                // goes on to the reopen.
                r = dalnerix_io_close(usbport);
                // OpenPort repeats the USB-LPT queries and sets IsOpen again. If the reopen fails,
                // its exception is thrown from here instead of the write error.
                OpenPort();
                // Only one retry is made. The same buffer, offset and length are sent again, and
                // writtenCount is overwritten.
                r = dalnerix_io_write(usbport, byteData, intOffset, intLength, ref writtenCount);
                if (r != Constants.DALNERIX_SUCCESS)
                {
                    throw new Exception(Code2Msg(r));
                }
            }
            else throw new Exception(Code2Msg(r));
        }
    }

    /// <summary>
    /// Turns a native return code into a localized message from the LR_UsbObject resources, with
    /// one case per mapped constant.
    /// </summary>
    private string Code2Msg(int ErrorCode)
    {
        // A switch on the constants. Codes with no case here, such as 0, -20, -22, -30 and -353 to
        // -356, fall through to the unknown-error message.
        switch (ErrorCode)
        {
            case Constants.DALNERIX_E_INVALID_PARAMETER:
                return LR_UsbObject.DALNERIX_E_INVALID_PARAMETER;
            case Constants.DALNERIX_E_NOT_ENOUGH_BUFFER:
                return LR_UsbObject.DALNERIX_E_NOT_ENOUGH_BUFFER;
            case Constants.DALNERIX_E_INVALID_MODEL_TYPE:
                return LR_UsbObject.DALNERIX_E_INVALID_MODEL_TYPE;
            case Constants.DALNERIX_E_NOT_SUPPORT:
                return LR_UsbObject.DALNERIX_E_NOT_SUPPORT;
            case Constants.DALNERIX_E_BAD_HANDLE:
                return LR_UsbObject.DALNERIX_E_BAD_HANDLE;
            case Constants.DALNERIX_E_NOT_IMPLEMENTED:
                return LR_UsbObject.DALNERIX_E_NOT_IMPLEMENTED;
            case Constants.DALNERIX_E_INVALID_MODEL:
                return LR_UsbObject.DALNERIX_E_INVALID_MODEL;
            case Constants.DALNERIX_E_NOT_ENOUGH_MEMORY:
                return LR_UsbObject.DALNERIX_E_NOT_ENOUGH_MEMORY;
            case Constants.DALNERIX_E_NOT_TARGET_PRINTER:
                return LR_UsbObject.DALNERIX_E_NOT_TARGET_PRINTER;
            case Constants.DALNERIX_E_INVALID_ENVIRONMENT:
                return LR_UsbObject.DALNERIX_E_INVALID_ENVIRONMENT;
            case Constants.DALNERIX_E_LOAD_IMAGE_ERROR:
                return LR_UsbObject.DALNERIX_E_LOAD_IMAGE_ERROR;
            case Constants.DALNERIX_E_IMAGE_BAD_SIZE:
                return LR_UsbObject.DALNERIX_E_IMAGE_BAD_SIZE;
            case Constants.DALNERIX_E_BASE:
                return LR_UsbObject.DALNERIX_E_BASE;
            case Constants.DALNERIX_E_DRIVER_INCORRECT_DATA:
                return LR_UsbObject.DALNERIX_E_DRIVER_INCORRECT_DATA;
            case Constants.DALNERIX_E_DRIVER_PRINTER_STATE_ERROR:
                return LR_UsbObject.DALNERIX_E_DRIVER_PRINTER_STATE_ERROR;
            case Constants.DALNERIX_E_IO_ERROR:
                return LR_UsbObject.DALNERIX_E_IO_ERROR;
            case Constants.DALNERIX_E_IO_INVALID_SETTING:
                return LR_UsbObject.DALNERIX_E_IO_INVALID_SETTING;
            case Constants.DALNERIX_E_IO_NAME_TOO_LONG:
                return LR_UsbObject.DALNERIX_E_IO_NAME_TOO_LONG;
            case Constants.DALNERIX_E_IO_OS_VERSION_TOO_LOW:
                return LR_UsbObject.DALNERIX_E_IO_OS_VERSION_TOO_LOW;
            case Constants.DALNERIX_E_IO_INVALID_HANDLE:
                return LR_UsbObject.DALNERIX_E_IO_INVALID_HANDLE;
            case Constants.DALNERIX_E_IO_PORT_NOT_OPEN:
                return LR_UsbObject.DALNERIX_E_IO_PORT_NOT_OPEN;
            case Constants.DALNERIX_E_IO_PORT_ALREADY_OPEN:
                return LR_UsbObject.DALNERIX_E_IO_PORT_ALREADY_OPEN;
            case Constants.DALNERIX_E_IO_OPEN_FAILED:
                return LR_UsbObject.DALNERIX_E_IO_OPEN_FAILED;
            case Constants.DALNERIX_E_IO_GETATTR_ERROR:
                return LR_UsbObject.DALNERIX_E_IO_GETATTR_ERROR;
            case Constants.DALNERIX_E_IO_SETATTR_ERROR:
                return LR_UsbObject.DALNERIX_E_IO_SETATTR_ERROR;
            case Constants.DALNERIX_E_IO_WRITE_FAILED:
                return LR_UsbObject.DALNERIX_E_IO_WRITE_FAILED;
            case Constants.DALNERIX_E_IO_WRITE_TIMEOUT:
                return LR_UsbObject.DALNERIX_E_IO_WRITE_TIMEOUT;
            case Constants.DALNERIX_E_IO_READ_FAILED:
                return LR_UsbObject.DALNERIX_E_IO_READ_FAILED;
            case Constants.DALNERIX_E_IO_READ_TIMEOUT:
                return LR_UsbObject.DALNERIX_E_IO_READ_TIMEOUT;
            case Constants.DALNERIX_E_IO_FLUSH_FAILED:
                return LR_UsbObject.DALNERIX_E_IO_FLUSH_FAILED;
            case Constants.DALNERIX_E_IO_SERIAL_INVALID_BAUDRATE:
                return LR_UsbObject.DALNERIX_E_IO_SERIAL_INVALID_BAUDRATE;
            case Constants.DALNERIX_E_IO_SERIAL_INVALID_HANDSHAKE:
                return LR_UsbObject.DALNERIX_E_IO_SERIAL_INVALID_HANDSHAKE;
            case Constants.DALNERIX_E_IO_EHTERNET_CONNECT_ABORT:
                return LR_UsbObject.DALNERIX_E_IO_EHTERNET_CONNECT_ABORT;
            case Constants.DALNERIX_E_IO_INVALID_USB_PATH:
                return LR_UsbObject.DALNERIX_E_IO_INVALID_USB_PATH;
            case Constants.DALNERIX_E_IO_USB_DEVICE_NOT_FOUND:
                return LR_UsbObject.DALNERIX_E_IO_USB_DEVICE_NOT_FOUND;
            case Constants.DALNERIX_E_IO_USB_DEVICE_BUSY:
                return LR_UsbObject.DALNERIX_E_IO_USB_DEVICE_BUSY;
            // The two bounds of the libusb band have their own messages, apart from the specific
            // libusb codes that follow.
            case Constants.DALNERIX_E_IO_LIBUSB_E_START:
                return LR_UsbObject.DALNERIX_E_IO_LIBUSB_E_START;
            case Constants.DALNERIX_E_IO_LIBUSB_E_END:
                return LR_UsbObject.DALNERIX_E_IO_LIBUSB_E_END;
            // Despite its name, -1101 is an error code with its own message; it is not the 0
            // success value.
            case Constants.DALNERIX_E_LIBUSB_SUCCESS:
                return LR_UsbObject.DALNERIX_E_LIBUSB_SUCCESS;
            case Constants.DALNERIX_E_LIBUSB_ERROR_IO:
                return LR_UsbObject.DALNERIX_E_LIBUSB_ERROR_IO;
            case Constants.DALNERIX_E_LIBUSB_ERROR_INVALID_PARAM:
                return LR_UsbObject.DALNERIX_E_LIBUSB_ERROR_INVALID_PARAM;
            case Constants.DALNERIX_E_LIBUSB_ERROR_ACCESS:
                return LR_UsbObject.DALNERIX_E_LIBUSB_ERROR_ACCESS;
            case Constants.DALNERIX_E_LIBUSB_ERROR_NO_DEVICE:
                return LR_UsbObject.DALNERIX_E_LIBUSB_ERROR_NO_DEVICE;
            case Constants.DALNERIX_E_LIBUSB_ERROR_NOT_FOUND:
                return LR_UsbObject.DALNERIX_E_LIBUSB_ERROR_NOT_FOUND;
            case Constants.DALNERIX_E_LIBUSB_ERROR_BUSY:
                return LR_UsbObject.DALNERIX_E_LIBUSB_ERROR_BUSY;
            case Constants.DALNERIX_E_LIBUSB_ERROR_TIMEOUT:
                return LR_UsbObject.DALNERIX_E_LIBUSB_ERROR_TIMEOUT;
            case Constants.DALNERIX_E_LIBUSB_ERROR_OVERFLOW:
                return LR_UsbObject.DALNERIX_E_LIBUSB_ERROR_OVERFLOW;
            case Constants.DALNERIX_E_LIBUSB_ERROR_PIPE:
                return LR_UsbObject.DALNERIX_E_LIBUSB_ERROR_PIPE;
            case Constants.DALNERIX_E_LIBUSB_ERROR_INTERRUPTED:
                return LR_UsbObject.DALNERIX_E_LIBUSB_ERROR_INTERRUPTED;
            case Constants.DALNERIX_E_LIBUSB_ERROR_NO_MEM:
                return LR_UsbObject.DALNERIX_E_LIBUSB_ERROR_NO_MEM;
            case Constants.DALNERIX_E_LIBUSB_ERROR_NOT_SUPPORTED:
                return LR_UsbObject.DALNERIX_E_LIBUSB_ERROR_NOT_SUPPORTED;
            case Constants.DALNERIX_E_LIBUSB_ERROR_OTHER:
                return LR_UsbObject.DALNERIX_E_LIBUSB_ERROR_OTHER;
            case Constants.DALNERIX_E_MSR_TRACK_NOT_READY:
                return LR_UsbObject.DALNERIX_E_MSR_TRACK_NOT_READY;
            case Constants.DALNERIX_E_SMART_CARD_NOT_READY:
                return LR_UsbObject.DALNERIX_E_SMART_CARD_NOT_READY;
            case Constants.DALNERIX_E_EH_SET_ERROR:
                return LR_UsbObject.DALNERIX_E_EH_SET_ERROR;
            case Constants.DALNERIX_E_EH_DECRYPT_ERROR:
                return LR_UsbObject.DALNERIX_E_EH_DECRYPT_ERROR;
            // Every unmapped code, including any value inside the libusb band without its own
            // case, gets the same generic message, so the numeric code itself is lost from the
            // exception text.
            default:
                return LR_UsbObject.DALNERIX_E_UNKNOWN_ERROR;
        }
    }
}
}
