/*
 * Stages a flash or download task reports, and the callback that receives each one.
 */
namespace TorraTo
{
    public delegate void TaskProgressEventHandler(TaskProgress taskProgress);
    
    public enum TaskProgress
    {
        INITIALIZED = 0,
        FLASH_STARTED,
        FLASH_NEED_CONFIRM,
        FLASH_CONFIRMED,
        FLASH_FLASHING,
        FLASH_RECONNECTING,
        FLASH_COMPLETE,
        FLASH_CANCELED,
        DOWNLOAD_STARTED,
        DOWNLOAD_FINISHED,
        UPDATE_NOTAVAILABLE,
    }
}
