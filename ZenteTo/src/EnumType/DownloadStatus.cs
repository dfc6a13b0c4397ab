/*
 * Lists download and firmware-send results: 0 is success, -1 is an exception, 1 to 3 are start,
 * progress and cancel, and 100 to 111 are failures, with later names reusing these values.
 */
using System;
namespace ZenteTo.EnumType
{
	/// <summary>
	/// Download status.
	/// </summary>
    public enum DownloadStatus
    {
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
        TypeError,
        /// <summary>
        /// Alias names share existing values, so DownloadSuccess and Download_IMGCompleted both
        /// equal Progress (2), and turning such a value into text may give any of its names.
        /// </summary>
        Download_Start = Start,
        DownloadSuccess = Progress,
        DownloadSuccess_Complete = Success,
        Download_IMGCompleted = Progress,
        Download_Stop = Cancel,
        Download_Exception = Exception,
        DownloadFaild = SlaveResponseFailed,
        DownloadFaild_CheckFaild = CrcError,
        DownloadFaild_FileLength = FileIsNull,
        DownloadFaild_OpenPortFaild = RestartPrinterFailed,
        DownloadFaild_PortBusy = EnterModeFailed,
        DownloadFaild_CapacitySmall = SpaceNotEnough,
        /// <summary>
        /// Counting on from TypeError (111) gives 112 to 117 here; SendFirmwareSucessful is 119 and
        /// SendFirmwareFail is 120, so 118 has no name.
        /// </summary>
        Download_FailedBAT = TypeError + 1,
        Download_FailedFirmwareVersion,
        Download_FailedIMG,
        Download_FailedIMGMessage,
        Download_FailedIMGNoResponse,
        Download_FailedIMGReceive,
        Download_FailedWriteData = MemoryWriteError,
        SendFirmwareSucessful = TypeError + 8,
        SendFirmwareFail
    }
}
