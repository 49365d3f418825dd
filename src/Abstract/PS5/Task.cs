/*
 * Holds one task's id and its available, in-progress and completed flags, serialized alongside its
 * Activity.
 */
namespace Abstract.PS5
{
    [System.Serializable]
    public class Task
    {
        public string taskId;
        public bool inProgress;
        public bool available;
        public bool completed;
    
        /// <summary>
        /// Parameters come in available, in-progress, completed order, which differs from the field
        /// order.
        /// </summary>
        public Task(string id, bool setAvailable, bool setInProgress, bool setCompleted)
        {
            taskId = id;
            available = setAvailable;
            inProgress = setInProgress;
            completed = setCompleted;
        }
    }
}
