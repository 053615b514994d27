using ImageState = global::QUARORIO.Caching.Interfaces.ImageState;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// The older state codes of jobs and images. Callers compare them with a job's PrintStatus and
    /// an image's ImageState cast to int, so each code has the value of the state it stands for.
    /// </summary>
    public static class Constants
    {
        public enum PaperStates
        {
            state_waiting = PrintStatus.Waiting,
            state_completed = PrintStatus.Ready,
            state_prep = PrintStatus.Held,
            state_printing = PrintStatus.Processing,
            state_error = PrintStatus.Error,
            state_cancel = PrintStatus.Canceled,
            state_p_finished = PrintStatus.WaitForFinish,
            state_finished = PrintStatus.Finished,
            state_preparing = PrintStatus.Preprocessing,
            state_input_needed = PrintStatus.WaitForUserAction,
            state_rip_process = PrintStatus.InRip,
            state_pouring = PrintStatus.Drying,
            state_analize = PrintStatus.Measuring,
            state_submitted = PrintStatus.InHistory,
            state_ImagesDeleted = PrintStatus.InHistoryImagesDeleted,
            state_last = PrintStatus.HeldWaitngForConfig,
            state_export = PrintStatus.WaitingForDigitalPrinterQueue,
            state_paused = PrintStatus.JobPaused
        }

        public enum ImageStatus
        {
            state_charged = ImageState.Ready,
            state_needed = ImageState.Error
        }
    }
}
