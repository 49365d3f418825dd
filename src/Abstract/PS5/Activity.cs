/*
 * Tracks one activity's availability, progress and completion together with an ordered list of
 * tasks that carry the same three flags. The constructors seed the list and AddTask appends to it.
 * The Set methods rewrite the activity flags and every task's flags in one pass, and the Get
 * methods read the flags back as lists of ids. Task here is Abstract.PS5.Task from this namespace,
 * not the threading type. List order matters because SetTaskInProgress treats tasks before the
 * chosen one as finished and tasks after it as not yet reached.
 */
using System.Collections.Generic;

namespace Abstract.PS5
{
    [System.Serializable]
    public class Activity
    {
        public string activityId;
        public bool available;
        public bool inProgress;
        public bool completed;
        /// <summary>
        /// Initialized at declaration, so every constructor starts with an empty, non-null list.
        /// </summary>
        public List<Task> tasks = new List<Task>();
        
        public Activity()
        {
            
        }
    
        /// <summary>
        /// Leaves completed false and the task list empty.
        /// </summary>
        public Activity(string id, bool setAvailable, bool setInProgress)
        {
            activityId = id;
            available = setAvailable;
            inProgress = setInProgress;
        }

        /// <summary>
        /// Every task starts with all flags false, and the activity itself stays unavailable; a
        /// null taskList throws in the foreach.
        /// </summary>
        public Activity(string id, List<string> taskList)
        {
            activityId = id;
            foreach (var task in taskList)
            {
                var newTask = new Task(task, false, false, false);
                tasks.Add(newTask);
            }
        }

        public void AddTask(string taskID, bool setAvailable, bool setInProgress, bool setCompleted)
        {
            // Recreates the list when it has been set to null; duplicate task ids are not checked.
            if (tasks == null)
            {
                tasks = new List<Task>();
            }
            var newTask = new Task(taskID, setAvailable, setInProgress, setCompleted);
            tasks.Add(newTask);
        }

        /// <summary>
        /// With getAvailables true it returns available ids, and with false it returns unavailable
        /// ones; the activity's own id comes first and gates the rest. Example: available false
        /// with getAvailables false gives [activityId plus ids of unavailable tasks], while
        /// available true with getAvailables false gives an empty list even if some tasks are
        /// unavailable.
        /// </summary>
        public List<string> GetAvailableIDS(bool getAvailables = true)
        {
            var idsResult = new List<string>();
        
            if ((available && getAvailables) || (!available && !getAvailables))
            {
                idsResult.Add(activityId);
                if (tasks != null)
                {
                    foreach (var task in tasks)
                    {
                        if ((task.available && getAvailables) || (!task.available && !getAvailables))
                        {
                            idsResult.Add(task.taskId);

                        }
                    }
                }
            }

            return idsResult;
        }
    
        public List<string> GetInProgressTasks()
        {
            var inProgressList = new List<string>();
            foreach (var task in tasks)
            {
                // Only tasks still marked available count, so tasks cleared by SetNotAvailable
                // never appear.
                if (task.available && task.inProgress)
                {
                    inProgressList.Add(task.taskId);
                }
            }
            return inProgressList;
        }
    
        public List<string> GetCompletedTasks()
        {
            var inProgressList = new List<string>();
            foreach (var task in tasks)
            {
                // Requires available as well, and SetCompleted keeps every task available, so all
                // of them are reported after it.
                if (task.available && task.completed)
                {
                    inProgressList.Add(task.taskId);
                }
            }
            return inProgressList;
        }

        /// <summary>
        /// Rewrites each task by its position relative to the first match: earlier tasks become
        /// completed, matching tasks in progress, and later ones unavailable. Example: tasks
        /// [a,b,c] with id b give a completed, b in progress, c unavailable. An id not in the list
        /// marks all tasks completed because found never turns true.
        /// </summary>
        public void SetTaskInProgress(string idtoset)
        {
            available = true;
            inProgress = true;
            completed = false;
            bool found = false;

            foreach (Task task in tasks)
            {
                if (task.taskId == idtoset)
                {
                    task.inProgress = true;
                    task.available = true;
                    task.completed = false;
                    found = true;
                }
                else if (!found)
                {
                    task.inProgress = false;
                    task.available = true;
                    task.completed = true;
                }
                else
                {
                    task.inProgress = false;
                    task.available = false;
                    task.completed = false;
                }
            }
        }

        /// <summary>
        /// The activity becomes unavailable, but its tasks stay available so GetCompletedTasks
        /// still lists them.
        /// </summary>
        public void SetCompleted()
        {
            available = false;
            inProgress = false;
            completed = true;

            foreach (Task task in tasks)
            {
                task.inProgress = false;
                task.available = true;
                task.completed = true;
            }
        }
    
        /// <summary>
        /// Clears every flag, so afterwards only GetAvailableIDS(false) returns ids: the activity
        /// id plus all task ids.
        /// </summary>
        public void SetNotAvailable()
        {
            available = false;
            inProgress = false;
            completed = false;

            foreach (Task task in tasks)
            {
                task.inProgress = false;
                task.available = false;
                task.completed = false;
            }
        }
    }
}
