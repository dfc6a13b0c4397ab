using System;
namespace ZenteTo.EnumType
{
	/// <summary>
	/// Download status.
	/// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// Failure codes start at 100. The later implicit members count from there, from 101 up to
        /// TypeError at 111.
        /// </summary>
        Exception = -1,
        Success = 0,
        Start,
        Progress,
        Cancel,
        RestartPrinterFailed = 100,
        EnterModeFailed,
        FileIsNull,
        DataIsMissed,
        SlaveResponseFailed,
        SpaceNotEnough,
        CrcError,
        HeadError,
        NameError,
        MemoryWriteError,
        MemoryCrcError,
        TypeError
    }
}
