using ZenteTo.EnumType;

namespace TalriVio
{
    /// <summary>
    /// Define the Printer method.
    /// </summary>
    public class PrinterObject
    {
        /// <summary>
        /// Define the printer port type.
        /// </summary>
        public PrinterPort PortType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the printer port is open.
        /// </summary>
        public bool IsOpen { get; set; } = false;

        /// <summary>
        /// Gets or sets a value indicating whether the printer is connected.
        /// </summary>
        /// <value><c>true</c> if this instance is connect; otherwise, <c>false</c>.</value>
        public bool IsConnect { get; set; } = false;

        /// <summary>
        /// Establish the connection/communication for printing.
        /// </summary>
        public virtual void OpenPort() { }

        /// <summary>
        /// Close the connection between the PC and the printer.
        /// </summary>
        public virtual void ClosePort() { }

        /// <summary>
        /// Dispose the current object.
        /// </summary>
        public virtual void Dispose() { }

        /// <summary>
        /// Base versions do nothing and the read methods return null, so a subclass that does not
        /// override them yields null, not an empty array.
        /// </summary>
        public virtual void ClearBuffer() { }

        /// <summary>
        /// Recieves until data reception is completed.
        /// </summary>
        /// <returns>The data.</returns>
        public virtual byte[] ReadData() { return null; }
        /// <summary>
        /// Reads the response.(optional size)
        /// </summary>
        /// <returns>The data.</returns>
        /// <param name="intLength">Int length.</param>
        public virtual byte[] ReadData(int intLength) { return null; }
        /// <summary>
        /// readCount is set before returning so callers can rely on it even when no data came back.
        /// </summary>
        public virtual byte[] ReadData(int intLength, out int readCount) { readCount = 0; return null; }

        /// <summary>
        /// Sends the command of the specified string for the printer.
        /// </summary>
        /// <param name="byteData">Byte data.</param>
        public virtual void WriteData(byte[] byteData) { }
        /// <summary>
        /// intOffset and intLength select the part of byteData to send; subclasses write exactly
        /// that range.
        /// </summary>
        public virtual void WriteData(byte[] byteData, int intOffset, int intLength) { }

        /// <summary>
        /// Sends the print data(For example , show the information of the insufficient  wifi or bluetooth printer.(this only for the TCPPort),you can send data to printer when wifi or bluetooth does not connect).
        /// </summary>
        /// <param name="strData">String data.</param>
        public virtual void WritePrintData(string strData){ }

        /// <summary>
        /// Create the PrinterObject Instance to control printer.
        /// </summary>
        public static PrinterObject CreatePrinterObject(string strPortSetting)
        {
            // Fields are split on commas; the first field picks the port kind, and the whole text
            // goes on to the port class, which parses the rest itself.
            string[] arrPortParams = strPortSetting.Split(',');

            // Matching is case-insensitive and ignores surrounding spaces, so " usb ,..." and
            // "Usb" both select USB.
            switch (arrPortParams[0].Trim().ToUpper())
            {
                case "USB":
                    // The USB branch ignores every field after the first.
                    return new Ports.UsbObject();

                case "COM":
                    return new Ports.SerialPortObject(strPortSetting);

                case "TCP":
                    return new Ports.TcpObject(strPortSetting);

                // Any other first field, including an empty string, fails here before a port
                // object exists.
                default:
                    throw new System.Exception("Invalid param:" + strPortSetting);
            }
        }
    }
}
